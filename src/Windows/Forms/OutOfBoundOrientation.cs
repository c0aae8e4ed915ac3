namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Dimension of the window that a point has crossed: Width for a horizontal axis, Height for
    /// a vertical one.
    /// </summary>
    internal enum OutOfBoundOrientation
    {
        [System.Runtime.InteropServices.ComVisible(true)]
        Width,
        [System.Runtime.InteropServices.ComVisible(true)]
        Height
    }
}
