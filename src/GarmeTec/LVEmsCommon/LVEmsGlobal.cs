namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Constants shared by the modules, the receivers and the controllers.
    /// </summary>
    internal class LVEmsGlobal
    {
        #region enumDef
        /// <summary>
        /// The modules; the value is the product index the USB driver opens them by.
        /// </summary>
        public enum Module
        {
            Module9063 = 0,
            Module8960,
            Module8540
        };

        /// <summary>
        /// The instruments that own a controller.
        /// </summary>
        public enum Instrument
        {
            Metering = 0,
            Phasor,
            Harmonic,
            Dfig,
            _8960Ctrl,
            _8540Ctrl
        };

        /// <summary>
        /// Encoder resolutions, in pulses per revolution.
        /// </summary>
        public enum EncoderEnum
        {
            Encoder360 = 0,
            Encoder512,
            Encoder1024,
            Encoder2048
        };

        /// <summary>
        /// How a command joins a receiver's pool: always, only when the same command is not
        /// queued yet, or in place of the queued command of the same name.
        /// </summary>
        public enum PoolAdding
        {
            Always = 0,
            IfNotAdded,
            Replace
        };

        /// <summary>
        /// Range of a voltage input. Low sets the input relay and scales the reading by ten.
        /// </summary>
        public enum InputRangeE
        {
            High = 0,
            Low
        };

        /// <summary>
        /// Range of a current input. ScaleHigh is the same setting as Low: the high scale is
        /// reached by the low range.
        /// </summary>
        public enum InputRangeI
        {
            High = 0,
            Low,
            ScaleHigh = Low
        };

        /// <summary>
        /// The AC network the lab is fed from, as voltage and frequency.
        /// </summary>
        public enum ACNetwork
        {
            Net120_60 = 0,
            Net220_50,
            Net220_60,
            Net240_50
        };

        /// <summary>
        /// The commands queued for the modules; the receivers and the devices switch on them.
        /// </summary>
        public enum Commands
        {
            // 9063
            SetInitTable = 0,
            SetRelayOrEncoderTable,
            SetInitTableForPhasorRef,
            SetInitControl,
            SetOutputTable,
            AskScopeData,
            AskScopeHardData,
            AskHarmonicData,
            AskHarmonicDataAutomatic,
            AskPhasorRef,
            AskPhasorData,
            AskMeteringData,
            AskSeriesCompensationData,
            AskDfigData,
            OpenDfig,
            CloseDfig,
            OpenChoppers,
            CloseChoppers,
            AskChopperData,
            OpenThyristors,
            CloseThyristors,
            AskThyristorData,
            OpenPmsm,
            ClosePmsm,
            AskPmsmData,
            OpenHomeEnergy,
            CloseHomeEnergy,
            AskHomeEnergyData,
            OpenSvc,
            CloseSvc,
            AskSvcData,
            OpenPwmRectifier,
            ClosePwmRectifier,
            AskPwmRectifierData,
            OpenStatCom,
            CloseStatCom,
            AskStatComData,
            OpenGeneratorCtrl,
            CloseGeneratorCtrl,
            AskGeneratorCtrlData,
            OpenSynchroscope,
            CloseSynchroscope,
            AskSynchroscopeData,
            CloseLVDAM,
            // 8960
            SetInit8960,
            Ask8960Data,
            Ask8960Speed,
            Ask8960Switch,
            Start8960,
            Close8960,
            Set8960LanguageAndUnits,
            SetFrictionLookup8960,
            SetLookup8960,
            SetFrictionCompensationMode,
            SetCopyDefaultFriction,
            OverwriteFrictionLUT,
            // 8540
            Initialize8540,
            SetSpeedMode8540,
            SetTorqueMode8540,
            StartSpeedForward8540,
            StartSpeedReverse8540,
            StartTorque8540,
            StopSpeed8540,
            StopTorque8540,
            Set8540Speed,
            Set8540Torque,
            Ask8540Data
        };

        /// <summary>
        /// Result of the input checks made before a function starts. Each name tells the function
        /// and the input it reserves, e.g. GENERATOR_E2 when a generator function needs E2.
        /// </summary>
        public enum ErrorType
        {
            NO_ERROR = 0,
            METERING_TOO_MANY_INPUTS,
            METERING_NOT_ENOUGH_SAMPLE,
            THERMISTOR_NOT_CONNECTED,
            CHOPPER_E4,
            CHOPPER_I4,
            CHOPPER_REFINPUT_AI1,
            CHOPPER_FEEDBACK_E4,
            CHOPPER_FEEDBACK_I4,
            CHOPPER_FEEDBACK_E4I4,
            CHOPPER_FEEDBACK_AI2,
            PMSM_E4,
            PMSM_I3,
            PMSM_I4,
            PMSM_AI1,
            PMSM_AI2,
            PMSM_AI3,
            PMSM_AI4,
            PMSM_SYNC,
            THYRISTOR_E3,
            THYRISTOR_E4,
            THYRISTOR_I4,
            THYRISTOR_E3I4,
            THYRISTOR_AI1,
            THYRISTOR_AI2,
            SVC_E3,
            SVC_E4,
            SVC_I3,
            SVC_I4,
            GENERATOR_E2,
            GENERATOR_E3,
            GENERATOR_E4,
            GENERATOR_I3,
            GENERATOR_I4,
            PWMRECT_E1,
            PWMRECT_E2,
            PWMRECT_E3,
            PWMRECT_E4,
            PWMRECT_I1,
            PWMRECT_I2,
            PWMRECT_I3,
            PWMRECT_I4,
            STATCOM_E1,
            STATCOM_E2,
            STATCOM_E3,
            STATCOM_E4,
            STATCOM_I1,
            STATCOM_I2,
            STATCOM_I3,
            STATCOM_I4,
            SYNC_E3,
            SYNC_E4,
            HOME_E2,
            HOME_E3,
            HOME_E4,
            HOME_I2,
            HOME_I3,
            HOME_I4,
            DFIG_E4,
            DFIG_I3,
            DFIG_I4,
            DFIG_AI1,
            DFIG_AI2,
            DFIG_AI3,
            DFIG_SYNC
        };
        #endregion

        /// <summary>
        /// Turns an input number of the panel (E1..E4 = 0..3, I1..I4 = 4..7, then the analog
        /// inputs) into the acquisition channel, where E and I interleave: E1 = 0, I1 = 1,
        /// E2 = 2 ... I4 = 7. The analog inputs keep their number.
        /// </summary>
        public static int FromOrgToAcq(int input)
        {
            if (input >= 0 && input < 4)
                return input * 2;
            if (input >= 4 && input < 8)
                return (input - 4) * 2 + 1;
            return input;
        }
    }
}
