namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the permanent-magnet machine functions.
    /// </summary>
    internal class LVEmsPmsm
    {
        #region enumDef
        public enum FunctionType { BrushlessDCMotor = 0, PmsmController, PmsgController };

        public enum ControlModeEnum { ConstantVfRatio = 0, VectorControl };

        public enum CommandInputEnum { Off = 0, Manual, Internal };

        public enum MPPTrackerEnum { Off = 0, On };

        /// <summary>
        /// No value is named by the code yet: the value is sent as its number.
        /// </summary>
        public enum ModulationTypeEnum { };

        /// <summary>
        /// No value is named by the code yet: the value is sent as its number.
        /// </summary>
        public enum PhaseSequenceEnum { };

        public enum QState { Off = 0, On, PWM };
        #endregion
    }
}
