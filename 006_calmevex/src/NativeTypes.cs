// Stand-in for the native program's types: opaque structs that the visitor holds only behind pointers.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Size = 8 fixes each struct at one long; the visitor holds these only behind pointers, so no
/// field is read on this side.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct IfivProject
{
    private long m_Storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct IapFloorStack
{
    private long m_Storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct IapFloor
{
    private long m_Storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct Unit
{
    private long m_Storage;
}

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct x
    {
        private long m_Storage;
    }
}
