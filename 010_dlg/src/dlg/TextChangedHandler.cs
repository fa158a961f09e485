/*
 * Forwards text-change notifications to Module1.NotifyTextChanged for a native rich-text element
 * held as a raw pointer, skipping the call when that pointer is null. Disposing releases nothing
 * and only suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;


namespace dlg
{
    internal class TextChangedHandler : garlaFen.SymerixDevExpress.TextChangedHandler, IDisposable
    {
        unsafe private CfivDevExpressRtfControlElement* m_RtfControl;

        public unsafe TextChangedHandler(CfivDevExpressRtfControlElement* rtfControl)
        {
            m_RtfControl = rtfControl;
        }


        public unsafe void OnRtfTextChanged(EventArgs e)
        {
            CfivDevExpressRtfControlElement* rtfControl = m_RtfControl;

            if (rtfControl != null)
            {
                Module1.NotifyTextChanged(rtfControl);
            }
            // Keeps this handler reachable until the native call returns, because after the copy
            // only the raw pointer is in use.
            GC.KeepAlive(this);
        }


        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
