namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Direction in which the angles of a polar axis grow.
    /// </summary>
    internal enum LVRotationDir
    {
        [System.Runtime.InteropServices.ComVisible(true)]
        Clockwise,
        [System.Runtime.InteropServices.ComVisible(true)]
        CounterClockwise
    }
}
