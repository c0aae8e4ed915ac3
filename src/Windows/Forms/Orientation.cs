namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Side of a graphic panel, or of an axis, at which a drawable is placed.
    /// </summary>
    internal enum Orientation
    {
        [System.Runtime.InteropServices.ComVisible(true)]
        North,
        [System.Runtime.InteropServices.ComVisible(true)]
        South,
        [System.Runtime.InteropServices.ComVisible(true)]
        East,
        [System.Runtime.InteropServices.ComVisible(true)]
        West,
        /// <summary>
        /// The centre of the panel, where the curves are drawn.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        Middle
    }
}
