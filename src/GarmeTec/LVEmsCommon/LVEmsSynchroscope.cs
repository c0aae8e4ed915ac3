namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the synchroscope.
    /// </summary>
    internal class LVEmsSynchroscope
    {
        #region enumDef
        public enum FunctionType { Synchroscope = 0 };
        #endregion
    }
}
