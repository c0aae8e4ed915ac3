/*
 * Two device kinds numbered from 1, so a zero-initialized DeviceType holds 0, which matches
 * neither member.
 */
namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Device type enumeration
    /// </summary>
    internal enum DeviceType
    {
        [System.Runtime.InteropServices.ComVisible(true)]
        Analog = 1,
        [System.Runtime.InteropServices.ComVisible(true)]
        Digital = 2
    } ;
}
