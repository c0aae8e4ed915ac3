namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the chopper functions.
    /// </summary>
    internal class LVEmsChopper
    {
        #region enumDef
        public enum FunctionType { FeedbackBuckChopper = 0, FeedbackBoostChopper, InsulatedDCToDCConverter };

        public enum ModulationTypeEnum { Unipolar = 0, Bipolar };

        /// <summary>
        /// State of a switch: off, on or driven by the modulation.
        /// </summary>
        public enum QState { Off = 0, On, PWM };

        /// <summary>
        /// The reference comes from inside or from AI1, over half or all of its span.
        /// </summary>
        public enum ReferenceInputEnum { Internal = 0, AI1, AI1Full };

        public enum PulleyRatio { Ratio_1_1 = 0, Ratio_2_1, Ratio_3_1, Ratio_4_1, Ratio_5_1 };

        public enum FeedbackRange { Range1 = 0, Range2, Range3, Range4, Range5, Range6 };

        public enum FeedbackEnum { E4 = 0, I4, E4I4, AI2 };

        public enum RotationEnum { Forward = 0, Reverse };
        #endregion
    }
}
