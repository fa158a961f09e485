// Stand-in for the native program's side of the IFC handler: its opaque types, the character read and the stream it hands over.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using std;

namespace garlaFen.xbim
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct IfcViewerImpl
    {
        private long m_Storage;
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct NativeIfcStream
    {
        private long m_Storage;
    }
}

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct NativeCharStream
    {
        private long m_Storage;
    }
}

internal unsafe partial class Module1
{
    // Without the native reader there is nothing to read; the character stays as it is.
    internal static void ReadStreamChar(NativeCharStream* stream, sbyte* ch)
    {
    }
}

namespace Eyeshot
{
    partial class EventHandlerIfc
    {
        // No native stream is handed over here, so the handler is at its end.
        private unsafe bool EoF() => ifcStream == null;

        private void ReleaseResources()
        {
        }
    }
}
