/*
 * Declares a native C++ type as an opaque 36-byte value, flagged with UnsafeValueType, exposing
 * nothing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal unsafe struct _s__RTTIBaseClassDescriptor
{
    private int m_Storage;
}
