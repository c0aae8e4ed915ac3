namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Up-down control of the suite; its type names the assembly whose resources hold the
    /// toolbox bitmaps.
    /// </summary>
    internal class LVDomainUpDown : System.Windows.Forms.DomainUpDown
    {
    }
}
