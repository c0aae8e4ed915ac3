namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the static synchronous compensator.
    /// </summary>
    internal class LVEmsStatCom
    {
        #region enumDef
        public enum FunctionType { StatCom = 0 };

        /// <summary>
        /// No value is named by the code yet: the value is sent as its number.
        /// </summary>
        public enum CtrlMode { };
        #endregion
    }
}
