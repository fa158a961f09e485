using System;

namespace garlaFen.SymerixDevExpress
{
    /// <summary>
    /// Told by the RTF control each time its text changes.
    /// </summary>
    public interface TextChangedHandler
    {
        void OnRtfTextChanged(EventArgs e);
    }
}
