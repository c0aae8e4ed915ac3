using System;
using RaltaLia.Instruments;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// The saved settings of the 8960 control instrument, kept with the board settings
    /// (IGarmeTecSerializable). No setting of LV8960Controller is stored in it yet.
    /// </summary>
    [Serializable]
    internal class LV8960CtrlSerializable : IEmsSerializable
    {
    }
}
