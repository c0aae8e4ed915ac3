using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// No is 0 and the default; LKEY_6 and LKEY_7 also label TRMS and LogicAnalyser.
    /// </summary>
    internal enum YesNoEnum
    {
        [Description("LKEY_6")]
        No,

        [Description("LKEY_7")]
        Yes
    }
}
