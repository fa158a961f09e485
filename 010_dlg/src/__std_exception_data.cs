/*
 * Declares a native C++ type as an opaque 16-byte value with no accessible fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct __std_exception_data
{
    private long m_Storage;
}
