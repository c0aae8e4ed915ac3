/*
 * Button kinds with explicit values from 0 to 5, so the numbers stay fixed if members are
 * reordered. None is 0 and is the default.
 */
using System;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Button Type enumeration
    /// </summary>
    internal enum ButtonTypeEnum
    {
        /// <summary>
        /// Each member carries its own ComVisible(true) attribute.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        None = 0,
        [System.Runtime.InteropServices.ComVisible(true)]
        OnOff = 1,
        [System.Runtime.InteropServices.ComVisible(true)]
        Mode = 2,
        [System.Runtime.InteropServices.ComVisible(true)]
        Scale = 3,
        [System.Runtime.InteropServices.ComVisible(true)]
        Function = 4,
        [System.Runtime.InteropServices.ComVisible(true)]
        AnalogDisplay = 5
    };
}
