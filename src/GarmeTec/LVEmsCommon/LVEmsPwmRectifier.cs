namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the PWM rectifier functions.
    /// </summary>
    internal class LVEmsPwmRectifier
    {
        #region enumDef
        public enum FunctionType { ThreePhasePWMRectifier = 0, PWMWithBuckBoost };
        #endregion
    }
}
