using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Disabled is 0 and the default.
    /// </summary>
    internal enum EnabledDisabledEnum
    {
        [Description("LKEY_8")]
        Disabled,

        [Description("LKEY_ENUM_9")]
        Enabled
    }
}
