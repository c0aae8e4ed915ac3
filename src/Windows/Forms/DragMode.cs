namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Scale mouse drag mode enumeration
    /// </summary>
    internal enum DragMode
    {
        /// <summary>
        /// None is 0, so the default is no drag.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        None = 0,
        [System.Runtime.InteropServices.ComVisible(true)]
        Radial = 1,
        [System.Runtime.InteropServices.ComVisible(true)]
        Linear = 2
    } ;
}
