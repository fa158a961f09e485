/*
 * Presents a raw native window handle as an IWin32Window, usable as a WinForms owner.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

/// <summary>
/// Four-byte opaque struct that serves only as the pointee type of the handle pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HWND__
{
	private int unused;
}

namespace Eyeshot
{
	public class WindowWrapper : System.Windows.Forms.IWin32Window
	{
		IntPtr hwnd;
		public unsafe WindowWrapper(HWND__ *handle)
		{
			hwnd = new System.IntPtr(handle);
		}

		#region IWin32Window Members

		public virtual IntPtr Handle
		{
			get { return (hwnd); }
		}
		#endregion
	}
}
