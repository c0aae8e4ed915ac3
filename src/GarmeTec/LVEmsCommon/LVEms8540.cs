namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the 8540 prime mover.
    /// </summary>
    internal class LVEms8540
    {
        #region enumDef
        /// <summary>
        /// Torque control, or speed control turning clockwise or counter-clockwise.
        /// </summary>
        public enum Function { Torque = 0, CSPrimeMoverCW, CSPrimeMoverCCW };

        public enum Power { Stop = 0, Start };

        /// <summary>
        /// The commands whose reply the 8540 receiver decodes, numbered as LVEmsGlobal.Commands.
        /// </summary>
        public enum CommandID
        {
            CmdIonEms8540Data = LVEmsGlobal.Commands.Ask8540Data
        };
        #endregion
    }
}
