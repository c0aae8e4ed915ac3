using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Off is 0 and the default.
    /// </summary>
    internal enum OnOffEnum
    {
        [Description("LKEY_ENUM_10")]
        Off,

        [Description("LKEY_11")]
        On
    }
}
