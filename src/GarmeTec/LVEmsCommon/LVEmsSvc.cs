namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the static var compensator.
    /// </summary>
    internal class LVEmsSvc
    {
        #region enumDef
        /// <summary>
        /// The input checks call the one SVC function by four names; they are one value.
        /// </summary>
        public enum FunctionType
        {
            Svc = 0,
            SVC = Svc,
            SvcControl = Svc,
            AutomaticStaticVarCompensator = Svc
        };

        public enum CtrlModeSVC { AutomaticVoltage = 0, AutomaticReactivePower };

        public enum TscState { Off = 0, On };
        #endregion
    }
}
