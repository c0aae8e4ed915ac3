using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Each value is a single bit, so instruments combine with |: Oscilloscope | Spectrum gives
    /// 0x3.
    /// </summary>
    internal enum LVInstruments
    {
        [Description( "LKEY_1")]
        None = 0x0,

        [Description( "LKEY_2")]
        Oscilloscope = 0x1,

        [Description( "LKEY_3")]
        Spectrum = 0x2,

        [Description( "LKEY_4")]
        DataMonitor = 0x4,

        [Description( "LKEY_5")]
        RadarDisplay = 0x8,

        [Description( "LKEY_6")]
        TRMS = 0x10,

        [Description( "LKEY_7")]
        LogicAnalyser = 0x20
    }
}
