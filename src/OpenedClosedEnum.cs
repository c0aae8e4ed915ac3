using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Closed is declared first, so it is 0 and the default, though its key is higher.
    /// </summary>
    internal enum OpenedClosedEnum
    {
        [Description("LKEY_28")]
        Closed,
    
        [Description("LKEY_27")]
        Opened
    }
}
