using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>
    /// The user32 calls of the docking code. They exist on Windows only.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(Point point);
    }
}
