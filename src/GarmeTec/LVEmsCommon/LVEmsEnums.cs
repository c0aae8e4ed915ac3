namespace RaltaLia.GarmeTec.LVEmsCommon.Primitives
{
    /// <summary>
    /// The inputs as each function names them. The values are the input numbers of the scope and
    /// of the phasor reference, so several names can share a value.
    /// </summary>
    internal class LVEmsEnums
    {
        #region enumDef
        /// <summary>
        /// A scope channel's input, as LVEmsScope.Input numbers it. A quantity shown AC or DC/RMS
        /// is one input: the coupling is set apart.
        /// </summary>
        public enum Scope_input_selector
        {
            Input_voltage = LVEmsScope.Input.E1,
            Input_voltage_ac = LVEmsScope.Input.E1,
            Terminal_voltage = LVEmsScope.Input.E2,
            Terminal_voltage_ac = LVEmsScope.Input.E2,
            Infinite_bus_voltage = LVEmsScope.Input.E3,
            Infinite_bus_voltage_ac = LVEmsScope.Input.E3,
            Infinite_bus_current = LVEmsScope.Input.E4,
            Infinite_bus_current_ac = LVEmsScope.Input.E4,
            PWM_rectifier_current = LVEmsScope.Input.I1,
            Input_current = LVEmsScope.Input.I1,
            DC_link_load_current = LVEmsScope.Input.I2,
            Inverter_output_current_ac = LVEmsScope.Input.I2,
            Generator_line_current = LVEmsScope.Input.I3,
            Generator_line_current_ac = LVEmsScope.Input.I3,
            Inverter_output_current = LVEmsScope.Input.I3,
            Generator_output_current = LVEmsScope.Input.I4,
            Generator_output_current_ac = LVEmsScope.Input.I4,
            Input_current_ac = LVEmsScope.Input.I4,
            Capacitor_current_dc_or_rms = LVEmsScope.Input.I4,
            Capacitor_current_ac = LVEmsScope.Input.I4,
            User_input_AI1 = LVEmsScope.Input.AI1,
            User_input_AI2 = LVEmsScope.Input.AI2,
            User_input_AI3 = LVEmsScope.Input.AI3
        };

        /// <summary>
        /// The external trigger source, as LVEmsScope.SourceExt numbers it.
        /// </summary>
        public enum Scope_trigger_source_ext
        {
            Synch_Controller = LVEmsScope.SourceExt.Sync
        };

        /// <summary>
        /// The phasor reference, in acquisition channels (see LVEmsGlobal.FromOrgToAcq): E3 = 4,
        /// I3 = 5, E4 = 6, I4 = 7.
        /// </summary>
        public enum Phasor_ref
        {
            Capacitor_voltage = 4,
            Generator_output_current = 5,
            Infinite_bus_voltage = 6,
            Infinite_bus_current = 7
        };
        #endregion
    }
}
