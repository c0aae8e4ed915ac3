/*
 * Closed is declared first, so it is zero and the default value.
 */
using System.ComponentModel;

namespace RaltaLia
{
    internal enum OpenedClosedEnum
    {
        [Description("LKEY_ENUM_28")]
        Closed,
    
        [Description("LKEY_ENUM_27")]
        Opened
    }
}
