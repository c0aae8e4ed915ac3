namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Corner of a point at which its tag text is written.
    /// </summary>
    internal enum TextPosition
    {
        [System.Runtime.InteropServices.ComVisible(true)]
        TopLeft,
        [System.Runtime.InteropServices.ComVisible(true)]
        TopRight,
        [System.Runtime.InteropServices.ComVisible(true)]
        BottomLeft,
        [System.Runtime.InteropServices.ComVisible(true)]
        BottomRight
    }
}
