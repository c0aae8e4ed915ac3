using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// No is 0 and the default.
    /// </summary>
    internal enum YesNoEnum
    {
        [Description("LKEY_ENUM_6")]
        No,

        [Description("LKEY_ENUM_7")]
        Yes
    }
}
