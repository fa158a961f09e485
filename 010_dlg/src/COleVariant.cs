/*
 * Declares a native C++ class as an opaque 24-byte value with no accessible fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal unsafe struct COleVariant
{
    private long m_Storage;
}
