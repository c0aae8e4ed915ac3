using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Off is 0 and the default; LKEY_10 also labels ModuleConnectionMode.Connect.
    /// </summary>
    internal enum OnOffEnum
    {
        [Description("LKEY_10")]
        Off,

        [Description("LKEY_11")]
        On
    }
}
