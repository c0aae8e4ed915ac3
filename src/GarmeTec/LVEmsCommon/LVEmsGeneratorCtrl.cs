namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the synchronous generator functions.
    /// </summary>
    internal class LVEmsGeneratorCtrl
    {
        #region enumDef
        /// <summary>
        /// GeneratorCtrl, AutomaticSynch, SynchGenCtrlOpenLoop and Thyristor are one function
        /// (it reserves E2, E3, E4, I3 and I4) under the names the input checks give it.
        /// </summary>
        public enum FunctionType
        {
            GeneratorCtrl = 0,
            AutomaticSynch = GeneratorCtrl,
            SynchGenCtrlOpenLoop = GeneratorCtrl,
            Thyristor = GeneratorCtrl,
            HydropowerInfiniteBusBal,
            HydropowerInfiniteBus,
            HydropowerGenParalleling
        };

        /// <summary>
        /// No value is named by the code yet: the value is sent as its number.
        /// </summary>
        public enum ControlModeEnum { };

        /// <summary>
        /// No value is named by the code yet: the value is sent as its number.
        /// </summary>
        public enum RelayOutputEnum { };
        #endregion
    }
}
