/*
 * Wraps the library's DWG event handler in the standard dispose pattern: the public Dispose
 * releases local resources and then calls the base cleanup with true, while the false path only
 * forwards to the base.
 */
using System;
using System.Runtime.InteropServices;
using garlaFen;
using garlaFen.SymerixBase;
using garlaFen.SymerixEyeshot;
namespace Eyeshot
{
    class EventHandlerDwg : garlaFen.SymerixEyeshot.EventHandlerDwg, IDisposable
    {
        public EventHandlerDwg(string fileName, string serialNumber):base(fileName, serialNumber)
        {
        }

        private void ReleaseResources()
        {
        }

        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // The early return keeps base.Dispose from running twice on the disposing path.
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
