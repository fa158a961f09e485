/*
 * Adapts the library's IFC event handler to a native viewer and a native character stream. The
 * stream is read one character at a time until the end, and cleanup follows the dispose pattern.
 */
using System;
using System.Runtime.InteropServices;
using garlaFen;
using garlaFen.xbim;
using garlaFen.SymerixBase;
using garlaFen.SymerixEyeshot;
// extra using stds is only for std types on pointer
using std;
namespace Eyeshot
{
    partial class EventHandlerIfc : garlaFen.SymerixEyeshot.EventHandlerIfc, IDisposable
    {
        private unsafe IfcViewerImpl* ifcViewer = null;
        private unsafe NativeIfcStream* ifcStream = null;

        public unsafe EventHandlerIfc(string fileName, string serialNumber, IfcViewerImpl* _ifcViewer):base(fileName, serialNumber)
        {
            ifcViewer = _ifcViewer;
            ifcStream = null;
        }

        /// <summary>
        /// Once EoF reports the end, this returns false and leaves ch untouched. Otherwise it reads
        /// one character from the native stream into ch.
        /// </summary>
        public unsafe bool ReadChar(sbyte* ch)
        {
            if(!EoF())
            {
                Module1.ReadStreamChar((NativeCharStream*)ifcStream, ch);
                // Keeps this object reachable until the native read returns, so finalization
                // cannot run while the stream pointer is in use.
                GC.KeepAlive(this);
                return true;
            }
            GC.KeepAlive(this);
            return false;
        }

        protected unsafe override  void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
                base.Dispose(true);
                return;
            }
            base.Dispose(false);
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
