/*
 * Declares a native C++ class as an opaque 40-byte value with no accessible fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal unsafe struct CByteArray
{
    private long m_Storage;
}
