/*
 * Auto and Manual modes, each carrying a Description key string.
 */
using System.ComponentModel;

namespace RaltaLia
{
    internal enum AutoManualEnum
    {
        [Description("LKEY_ENUM_29")]
        Auto,

        [Description("LKEY_ENUM_30")]
        Manual
    }
}
