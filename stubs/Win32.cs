// Stand-in for the user32.dll call SetForegroundWindow, which does not exist under Mono: it
// brings the window of the given handle to the front through WinForms.
using System;
using System.Windows.Forms;

namespace RaltaLia
{
	internal static class Win32
	{
		public static bool SetForegroundWindow(uint hWnd)
		{
			Control control = Control.FromHandle(new IntPtr((int)hWnd));
			if (control == null)
				return false;
			control.BringToFront();
			if (control is Form)
				((Form)control).Activate();
			return true;
		}
	}
}
