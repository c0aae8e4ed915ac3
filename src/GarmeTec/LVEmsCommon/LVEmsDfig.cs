namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the doubly-fed induction generator functions.
    /// </summary>
    internal class LVEmsDfig
    {
        #region enumDef
        public enum FunctionType { VectorControl = 0, DfigSingleConverter, DfigDualConverter };

        /// <summary>
        /// The 2-bit switch state sent to the module: 0 off, 1 on, 2 PWM.
        /// </summary>
        public enum QState { Off = 0, On, PWM };
        #endregion
    }
}
