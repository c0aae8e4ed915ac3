namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Handler of the knob's ValueChanged event
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    internal delegate void KnobButtonChanged(KnobButtonEventArgs e);
}
