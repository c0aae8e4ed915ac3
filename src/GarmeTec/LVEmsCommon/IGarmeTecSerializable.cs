using RaltaLia.Instruments;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    interface IGarmeTecSerializable : IEmsSerializable
    {
        /// <summary>
        /// RangeE1 to RangeE4 are stored as plain ints, not as LVEmsGlobal.InputRangeE, so any cast
        /// between the two is left to the implementer.
        /// </summary>
        int RangeE1 { get; set; }
        int RangeE2 { get; set; }
        int RangeE3 { get; set; }
        int RangeE4 { get; set; }
        int RangeI1 { get; set; }
        int RangeI2 { get; set; }
        int RangeI3 { get; set; }
        int RangeI4 { get; set; }
        /// <summary>
        /// Each of AI1 to AI8 repeats the same four members: a type code, a separate imperial-unit
        /// type code, and a float Max/Min pair.
        /// </summary>
        int AI1Type { get; set; }
        int AI1TypeImperial { get; set; }
        float AI1Max { get; set; }
        float AI1Min { get; set; }
        int AI2Type { get; set; }
        int AI2TypeImperial { get; set; }
        float AI2Max { get; set; }
        float AI2Min { get; set; }
        int AI3Type { get; set; }
        int AI3TypeImperial { get; set; }
        float AI3Max { get; set; }
        float AI3Min { get; set; }
        int AI4Type { get; set; }
        int AI4TypeImperial { get; set; }
        float AI4Max { get; set; }
        float AI4Min { get; set; }
        int AI5TypeImperial { get; set; }
        int AI5Type { get; set; }
        float AI5Max { get; set; }
        float AI5Min { get; set; }
        int AI6Type { get; set; }
        int AI6TypeImperial { get; set; }
        float AI6Max { get; set; }
        float AI6Min { get; set; }
        int AI7Type { get; set; }
        int AI7TypeImperial { get; set; }
        float AI7Max { get; set; }
        float AI7Min { get; set; }
        int AI8Type { get; set; }
        int AI8TypeImperial { get; set; }
        float AI8Max { get; set; }
        float AI8Min { get; set; }
        int DIEncoderValue { get; set; }
        int Units { get; set; }
        /// <summary>
        /// Phasor and LV8960Ctrl are nested serializable objects rather than scalar values.
        /// </summary>
        LVPhasorEmsSerializable Phasor { get; set; }

        LV8960CtrlSerializable LV8960Ctrl { get; set; }
    }
}
