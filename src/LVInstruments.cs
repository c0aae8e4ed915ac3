/*
 * Each instrument has its own bit value, 1, 2, 4 up to 0x20. OR-ing two of them, such as
 * Oscilloscope and Spectrum, gives 3 with no clash, and None is zero.
 */
using System.ComponentModel;

namespace RaltaLia
{
    internal enum LVInstruments
    {
        [Description( "LKEY_INST_1")]
        None = 0x0,

        [Description( "LKEY_INST_2")]
        Oscilloscope = 0x1,

        [Description( "LKEY_INST_3")]
        Spectrum = 0x2,

        [Description( "LKEY_INST_4")]
        DataMonitor = 0x4,

        [Description( "LKEY_INST_5")]
        RadarDisplay = 0x8,

        [Description( "LKEY_INST_6")]
        TRMS = 0x10,

        [Description( "LKEY_INST_7")]
        LogicAnalyser = 0x20
    }
}
