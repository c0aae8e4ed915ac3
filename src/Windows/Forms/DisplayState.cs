/*
 * Three display states with fixed values, where Normal is 0 and is the default.
 */
namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Display state enumeration
    /// </summary>
    internal enum DisplayState
    {
        [System.Runtime.InteropServices.ComVisible(true)]
        Normal = 0,
        /// <summary>
        /// Clipping and Exceeded are kept as separate states with values 1 and 2.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        Clipping = 1,
        [System.Runtime.InteropServices.ComVisible(true)]
        Exceeded = 2
    } ;
}
