/*
 * Defines the scope's fixed sizing constants and four enums whose members are selected by their
 * integer value. Point and channel limits are plain constants: 1024 acquired points, twice the 512
 * read from hardware, with 8 channels and 1 external source. Every enum member carries attributes
 * that pair a string-resource base name with a key. Members are implicitly numbered by declaration
 * order, so the order of each list sets the values.
 */
using RaltaLia.Settings;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Configuration data for scope instruments
    /// </summary>
    internal class LVEmsScope
    {
        /// <summary>
        /// Max number of points acquired for the scope
        /// </summary>
        public const int NB_SCOPE_ACQ_POINTS = 1024;

        /// <summary>
        /// Max number of points acquires by hardware for the scope
        /// </summary>
        public const int NB_SCOPE_HARD_ACQ_POINTS = 512;

        /// <summary>
        /// Max number of channels for the scope
        /// </summary>
        public const int NB_SCOPE_CHANNEL = 8;

        /// <summary>
        /// External sources number
        /// </summary>
        public const int NB_SCOPE_CHANNEL_EXT = 1;

        #region enumDef

        /// <summary>
        /// Different triggers listed in right order
        /// </summary>
        public enum Input
        {            
            /// <summary>
            /// Only Off is given a value, 0, and each later member takes the previous value plus
            /// one. So E1 to E4 are 1 to 4, I1 to I4 are 5 to 8, P1 to P4 are 9 to 12, AI1 to AI8
            /// are 13 to 20, and Pm is 21. Inserting, removing or reordering a member shifts every
            /// value after it.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_450")]
            [System.ComponentModel.Description("LKEY_450")]
            Off=0,
            /// <summary>
            /// Each member repeats one key in both attributes, and Translation also names the
            /// resource base. A key that is renamed must be changed in both places, or the two
            /// attributes will point at different strings.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_451")]
            [System.ComponentModel.Description("LKEY_451")]
            E1,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_452")]
            [System.ComponentModel.Description("LKEY_452")]
            E2,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_453")]
            [System.ComponentModel.Description("LKEY_453")]
            E3,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_454")]
            [System.ComponentModel.Description("LKEY_454")]
            E4,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_455")]
            [System.ComponentModel.Description("LKEY_455")]
            I1,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_456")]
            [System.ComponentModel.Description("LKEY_456")]
            I2,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_457")]
            [System.ComponentModel.Description("LKEY_457")]
            I3,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_458")]
            [System.ComponentModel.Description("LKEY_458")]
            I4,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_459")]
            [System.ComponentModel.Description("LKEY_459")]
            P1,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_460")]
            [System.ComponentModel.Description("LKEY_460")]
            P2,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_461")]
            [System.ComponentModel.Description("LKEY_461")]
            P3,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_462")]
            [System.ComponentModel.Description("LKEY_462")]
            P4,
            /// <summary>
            /// AI1 through AI8 hold the consecutive values 13 to 20. A numeric range test over them
            /// holds only while no member is added inside that run.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_463")]
            [System.ComponentModel.Description("LKEY_463")]
            AI1,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_464")]
            [System.ComponentModel.Description("LKEY_464")]
            AI2,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_465")]
            [System.ComponentModel.Description("LKEY_465")]
            AI3,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_466")]
            [System.ComponentModel.Description("LKEY_466")]
            AI4,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_467")]
            [System.ComponentModel.Description("LKEY_467")]
            AI5,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_468")]
            [System.ComponentModel.Description("LKEY_468")]
            AI6,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_469")]
            [System.ComponentModel.Description("LKEY_469")]
            AI7,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_470")]
            [System.ComponentModel.Description("LKEY_470")]
            AI8,
            /// <summary>
            /// Pm's key, LKEY_473, does not follow on from LKEY_470 the way the earlier keys do.
            /// Its value of 21 comes from its position in the list, not from the key.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_473")]
            [System.ComponentModel.Description("LKEY_473")]
            Pm
        };

        /// <summary>
        /// External Trigger
        /// </summary>
        public enum SourceExt
        {            
            /// <summary>
            /// SourceExt repeats the Input order with None in place of Off, so every name the two
            /// enums share has the same integer, for example E1 = 1 and Pm = 21. A cast between the
            /// two enums therefore keeps the member's name for those members. Adding a member to
            /// only one of the lists would break that match.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtNone")]
            [System.ComponentModel.Description("SourceExtNone")]
            None =0,
            /// <summary>
            /// Unlike Input's numbered keys, the keys here are the member name with a SourceExt
            /// prefix, so renaming a member does not update its key.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtE1")]
            [System.ComponentModel.Description("SourceExtE1")]
            E1,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtE2")]
            [System.ComponentModel.Description("SourceExtE2")]
            E2,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtE3")]
            [System.ComponentModel.Description("SourceExtE3")]
            E3,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtE4")]
            [System.ComponentModel.Description("SourceExtE4")]
            E4,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtI1")]
            [System.ComponentModel.Description("SourceExtI1")]
            I1,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtI2")]
            [System.ComponentModel.Description("SourceExtI2")]
            I2,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtI3")]
            [System.ComponentModel.Description("SourceExtI3")]
            I3,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtI4")]
            [System.ComponentModel.Description("SourceExtI4")]
            I4,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtP1")]
            [System.ComponentModel.Description("SourceExtP1")]
            P1,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtP2")]
            [System.ComponentModel.Description("SourceExtP2")]
            P2,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtP3")]
            [System.ComponentModel.Description("SourceExtP3")]
            P3,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtP4")]
            [System.ComponentModel.Description("SourceExtP4")]
            P4,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtAI1")]
            [System.ComponentModel.Description("SourceExtAI1")]
            AI1,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtAI2")]
            [System.ComponentModel.Description("SourceExtAI2")]
            AI2,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtAI3")]
            [System.ComponentModel.Description("SourceExtAI3")]
            AI3,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtAI4")]
            [System.ComponentModel.Description("SourceExtAI4")]
            AI4,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtAI5")]
            [System.ComponentModel.Description("SourceExtAI5")]
            AI5,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtAI6")]
            [System.ComponentModel.Description("SourceExtAI6")]
            AI6,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtAI7")]
            [System.ComponentModel.Description("SourceExtAI7")]
            AI7,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtAI8")]
            [System.ComponentModel.Description("SourceExtAI8")]
            AI8,
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtPm")]
            [System.ComponentModel.Description("SourceExtPm")]
            Pm,
            /// <summary>
            /// Sync is 22 and has no member with that value in Input. Casting it to Input gives a
            /// value that is not a defined Input name.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "SourceExtSync")]
            [System.ComponentModel.Description("SourceExtSync")]
            Sync
        };

        /// <summary>
        /// DC or AC values
        /// </summary>
        public enum AcDcEnum
        {
            /// <summary>
            /// No values are given, so AC is 0 and DC is 1. These members carry only a Translation
            /// attribute, with no Description, so code that looks up Description finds none on
            /// them.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_25")]
            AC,
            /// <summary>
            /// DC comes second, so moving it above AC would swap the two stored values.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_26")]
            DC
        };

        /// <summary>
        /// On/Off states
        /// </summary>
        public enum OnOffEnumFullText
        {
            /// <summary>
            /// Off gets 0 implicitly because it is declared first, which is what the convention
            /// note on it relies on.
            /// </summary>
            [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_31")]
            Off, //convention: value=0
             /// <summary>
             /// On is implicitly 1, which satisfies the value&gt;0 note. Like AcDcEnum, this enum
             /// has only a Translation attribute on its members and no Description.
             /// </summary>
             [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "LKEY_11")]
            On   //convention: value>0
        }
        #endregion enumDef

    }
}
