/*
 * Declares a native C++ class as an opaque 304-byte value with no accessible fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 304)]

internal unsafe struct CDialog
{
    private long m_Storage;
}
