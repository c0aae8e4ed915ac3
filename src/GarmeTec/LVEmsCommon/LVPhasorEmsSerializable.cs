using System;
using RaltaLia.Instruments;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// The saved settings of the phasor instrument, kept with the board settings
    /// (IGarmeTecSerializable). No setting of LVPhasorController is stored in it yet.
    /// </summary>
    [Serializable]
    internal class LVPhasorEmsSerializable : IEmsSerializable
    {
    }
}
