using System.Collections.Generic;

namespace garlaFen
{
    /// <summary>
    /// Ordinal string order, for keys such as base64 text.
    /// </summary>
    public class symerixStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.CompareOrdinal(x, y);
        }
    }
}
