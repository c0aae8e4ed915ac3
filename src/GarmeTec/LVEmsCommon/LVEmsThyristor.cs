namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the thyristor functions.
    /// </summary>
    internal class LVEmsThyristor
    {
        #region enumDef
        /// <summary>
        /// FiringControl, SinglePhaseBuck and SinglePhaseControlExech are one function under the
        /// names the input checks give it.
        /// </summary>
        public enum FunctionType
        {
            DirectOnLineStarter = 0,
            SoftStarter,
            FiringControl,
            SinglePhaseBuck = FiringControl,
            SinglePhaseControlExech = FiringControl,
            SinglePhaseBridge,
            ThreePhaseBridge,
            ThreePhaseBridgeFeedback,
            SinglePhaseACPower,
            ThreePhaseACPower
        };

        public enum LoadConfiguration { SinglePhase = 0, Delta, WyeClosed, WyeNonClosed };

        public enum CtrlModeSinglePhase { FrontPanelControl = 0, Slaving, Analog };

        public enum CtrlModeThreePhase { FrontPanelControl = 0, PecMode, PrudincialMode };

        /// <summary>
        /// State of a thyristor gate: off, on or fired by the function.
        /// </summary>
        public enum QState { Off = 0, On, PWM };

        public enum RelayControlState { Relay1Closed = 0, Relay1Opened, Relay2Closed, Relay2Opened, Relay3Closed, Relay3Opened };

        /// <summary>
        /// Internal control or the analog input AI1, straight or complemented.
        /// </summary>
        public enum ControlInputEnum { Internal = 0, AI1, CompAI1 };

        public enum OnTimeControlEnum { Off = 0, Internal, External };

        public enum ArcCosineState { Off = 0, On };

        public enum ZeroCrossingState { Off = 0, On };

        public enum CommandInputEnum { Internal = 0, External, Auto };

        public enum StarterModeEnum { Basic = 0, Standard };

        public enum InitialTorqueEnum { Independent = 0, TorqueControl, Constant, Variable };

        public enum CurrentLimitEnum { CurrentLimit1 = 0, CurrentLimit2 };

        public enum KickStartTimeEnum { KickTime1 = 0, KickTime2, KickTime3 };

        public enum SoftStopEnum { Off = 0, On1, On2 };

        public enum OverloadState { Internal = 0, External };

        public enum ClassEnum { Class5 = 0, Class10, Class15, Class20 };

        /// <summary>
        /// The measurement the closed loop follows.
        /// </summary>
        public enum FeedbackEnum { E3 = 0, E3RMS, I4, E3I4, AI2, Speed };
        #endregion
    }
}
