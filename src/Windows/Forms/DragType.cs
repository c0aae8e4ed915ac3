namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Knob drag type enumeration
    /// </summary>
    internal enum DragType
    {
        /// <summary>
        /// Direct is 0, so a knob whose DragType is never set jumps to the clicked angle.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        Direct = 0,
        /// <summary>
        /// The knob follows the mouse motion.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        Mouse = 1,
        /// <summary>
        /// The knob moves by whole fine steps.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        Step = 2
    } ;
}
