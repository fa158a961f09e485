// Stand-in for the Eyeshot licence manager: it refuses every serial number.
using System;

namespace devDept
{
    public static class LicenseManager
    {
        public static void Unlock(Type t, string serial) => throw new InvalidOperationException("Eyeshot licence stand-in: no serial number is accepted.");
    }
}
