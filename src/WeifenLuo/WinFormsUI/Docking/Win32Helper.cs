using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    internal static class Win32Helper
    {
        public static Control ControlAtPoint(Point pt)
        {
            // user32 is absent off Windows (Mono), where no control is found.
            return Environment.OSVersion.Platform == PlatformID.Win32NT ? Control.FromChildHandle(NativeMethods.WindowFromPoint(pt)) : null;
        }

        public static uint MakeLong(int low, int high)
        {
            // The high word is shifted up 16 bits, e.g. low 3 and high 2 give 0x20003.
            return (uint)((high << 16) + low);
        }
    }
}
