namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the home energy (solar and wind inverter) functions.
    /// </summary>
    internal class LVEmsHomeEnergy
    {
        #region enumDef
        public enum FunctionType { SolarWindPowerInverterHF = 0, SolarPowerInverterLF };

        public enum QState { Off = 0, On, PWM };

        public enum MPPTrackerEnum { Off = 0, On };
        #endregion
    }
}
