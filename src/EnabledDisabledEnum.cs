using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Disabled is 0 and the default; LKEY_9 also labels ModuleConnectionMode.StandAlone, so both
    /// show the same entry.
    /// </summary>
    internal enum EnabledDisabledEnum
    {
        [Description("LKEY_8")]
        Disabled,

        [Description("LKEY_9")]
        Enabled
    }
}
