/*
 * Wraps the library's PDF event handler in the standard dispose pattern, so disposing releases
 * local resources first and then hands off to the base cleanup.
 */
using System;
using System.Runtime.InteropServices;
using garlaFen;
using garlaFen.SymerixBase;
using garlaFen.SymerixEyeshot;
namespace Eyeshot
{
    class EventHandlerPdfWrapper : garlaFen.SymerixEyeshot.EventHandlerPdf, IDisposable
    {
        public EventHandlerPdfWrapper(string fileName, string serialNumber)
            : base(fileName, serialNumber)
        {
        }

        private void ReleaseResources()
        {
        }

        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
                base.Dispose(true);
                return;
            }
            base.Dispose(false);
        }

        /// <summary>
        /// Sealed so subclasses cannot bypass it. Suppressing finalization after Dispose(true)
        /// prevents a second cleanup pass with false.
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
