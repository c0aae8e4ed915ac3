/*
 * Checks, before a function is activated, whether the hardware inputs it needs are already claimed
 * by the scope's eight channel selectors, the scope's external trigger source, or the phasor
 * display's per-input on/off switches and reference selector. Each validator asks its own
 * sub-controller which function type (and sometimes which control mode or feedback) is configured,
 * then runs a fixed sequence of membership tests against scope or phasor settings read from the
 * shared scopeController or phasorController. Every test that matches overwrites the single error
 * variable instead of returning early, so when several conflicts exist only the last-tested one is
 * reported. A NO_ERROR result means no test matched or the configured type has no checks here.
 */
using System;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.LVEmsCommon.Primitives;

namespace RaltaLia.GarmeTec.Acq
{
    partial class LVEmsDaiController : MarshalByRefObject, IEmsDaiController, IController, IBufferController
    {
        /// <summary>
        /// Validate Scope input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForGenerator()
        {
            // Stays NO_ERROR when the configured generator type is none of the four handled below
            // or when no channel matches any tested selector.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] valueScopeCh = new int[8];

            // Only indices 0 to 7 of the returned array are read, so it must hold at least eight
            // entries or the loops throw.
            valueScopeCh = scopeController.GetScopeChInput();

            // Each branch re-queries the control type; a type not named in this else-if chain
            // skips every check.
            if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.AutomaticSynch)
            {
                // Each loop scans all eight channels and accepts either the plain or the _ac
                // variant of a selector. Matches assign rather than return, so later loops
                // overwrite earlier ones. Example: Terminal_voltage on channel 0 and
                // Generator_output_current on channel 5 first give GENERATOR_E2, then the final
                // loop replaces it with GENERATOR_I4.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E2;
                }

                // Overrides GENERATOR_E2 when both kinds of selector are present.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }

                // Overrides E2 and E3 results from the loops above.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }

                // Overrides any voltage or infinite-bus-current result found above.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }

                // Tested last in this branch, so GENERATOR_I4 wins over every other conflict.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBusBal)
            {
                // This type runs the same checks as AutomaticSynch except Terminal_voltage, so
                // GENERATOR_E2 can never come from this branch.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Overrides GENERATOR_E3 when both are selected.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Overrides the E3/E4 results above.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Last test in this branch, so it takes precedence.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBus)
            {
                // Identical four tests, in the same order and with the same precedence, as the
                // HydropowerInfiniteBusBal branch.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Last test here; GENERATOR_I4 beats any earlier match.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerGenParalleling)
            {
                // Same five tests in the same order as AutomaticSynch, including Terminal_voltage.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E2;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Last loop, so GENERATOR_I4 is reported whenever that selector is present,
                    // whatever else matched.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current_ac)
                        error = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
            }

            // Holds the last matching error, or NO_ERROR.
            return error;
        }

        /// <summary>
        /// Validate Scope input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForPwmRectifier()
        {
            // NO_ERROR is returned for rectifier types other than the two handled below.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] valueScopeCh = new int[8];

            // The loops read channels 0 to 7 of this array directly.
            valueScopeCh = scopeController.GetScopeChInput();

            // Both rectifier types run the same eight tests in the same order. Precedence follows
            // that order, from PWMRECT_E1 tested first to PWMRECT_I1 tested last.
            if (pwmRectifierController.GetPwmRectifierType() == LVEmsPwmRectifier.FunctionType.ThreePhasePWMRectifier)
            {
                for (int i = 0; i < 8; i++)
                {
                    // First test; any later match replaces PWMRECT_E1.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_voltage_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_E1;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_E2;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_E3;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_E4;
                }

                for (int i = 0; i < 8; i++)
                {
                    // A channel matches this test if it selects Generator_output_current or
                    // Input_current_ac, as written.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_current_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_I4;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_I3;
                }

                for (int i = 0; i < 8; i++)
                {
                    // A channel matches this test if it selects DC_link_load_current or
                    // Inverter_output_current_ac.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.DC_link_load_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Inverter_output_current_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_I2;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Tested last, so PWMRECT_I1 wins over any other match. Example: Input_voltage
                    // on one channel and Input_current on another give PWMRECT_E1, then
                    // PWMRECT_I1.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.PWM_rectifier_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_current)
                        error = LVEmsGlobal.ErrorType.PWMRECT_I1;
                }
            }
            else if (pwmRectifierController.GetPwmRectifierType() == LVEmsPwmRectifier.FunctionType.PWMWithBuckBoost)
            {
                // Same checks, selector pairs and precedence as the ThreePhasePWMRectifier branch.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_voltage_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_E1;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_E2;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_E3;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_E4;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_current_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_I4;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_I3;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.DC_link_load_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Inverter_output_current_ac)
                        error = LVEmsGlobal.ErrorType.PWMRECT_I2;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Last test for this type, so PWMRECT_I1 takes precedence.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.PWM_rectifier_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_current)
                        error = LVEmsGlobal.ErrorType.PWMRECT_I1;
                }
            }

            // Last match found, or NO_ERROR.
            return error;
        }

        /// <summary>
        /// Validate Scope input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForSynchroscope()
        {
            // NO_ERROR for any synchroscope type other than Synchroscope.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] valueScopeCh = new int[8];
            // Indices 0 to 7 are read, so at least eight entries are needed.
            valueScopeCh = scopeController.GetScopeChInput();

            // This type has only two tests: infinite-bus voltage and infinite-bus current
            // selectors.
            if (synchroscopeController.GetSynchroscopeType() == LVEmsSynchroscope.FunctionType.Synchroscope)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                        error = LVEmsGlobal.ErrorType.SYNC_E3;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Runs after the voltage test, so SYNC_E4 replaces SYNC_E3 when both selectors
                    // are present.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.SYNC_E4;
                }
            }

            // The last matching code, or NO_ERROR.
            return error;
        }


        /// <summary>
        /// Validate Scope input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForHomeEnergy()
        {
            // Only matching tests change this value; each new match replaces the previous one.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] valueScopeCh = new int[8];
            // The mode is read once and reused by both mode-dependent blocks, so both see the same
            // value.
            LVEmsHomeEnergy.FunctionType lvEmsHomeEnergyCtrlMode = homeEnergyController.GetHomeEnergyType();
            // Channels 0 to 7 of this array are examined below.
            valueScopeCh = scopeController.GetScopeChInput();

            // The HF-only tests run before the mode-independent ones, so they have the lowest
            // precedence in this method.
            if (lvEmsHomeEnergyCtrlMode == LVEmsHomeEnergy.FunctionType.SolarWindPowerInverterHF)
            {
                for (int i = 0; i < 8; i++)
                {
                    // HOME_E2 is checked only in the HF mode.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage_ac)
                        error = LVEmsGlobal.ErrorType.HOME_E2;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.DC_link_load_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Inverter_output_current_ac)
                        error = LVEmsGlobal.ErrorType.HOME_I2;
                }

                for (int i = 0; i < 8; i++)
                {
                    // A channel matches this test if it selects Generator_line_current or
                    // Inverter_output_current, both non-ac variants.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Inverter_output_current)
                        error = LVEmsGlobal.ErrorType.HOME_I3;
                }
            }

            // This loop and the next run for every home-energy mode. They come after the HF block,
            // so in HF mode HOME_E3 or HOME_E4 replace HF results. Example: in HF mode,
            // Infinite_bus_voltage plus DC_link_load_current give HOME_I2, then HOME_E3.
            for (int i = 0; i < 8; i++)
            {
                if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                    error = LVEmsGlobal.ErrorType.HOME_E3;
            }

            // Overrides HOME_E3 when both infinite-bus selectors are present.
            for (int i = 0; i < 8; i++)
            {
                if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                    error = LVEmsGlobal.ErrorType.HOME_E4;
            }

            // The LF tests run after the shared E3/E4 loops, so in LF mode HOME_I2 or HOME_I3
            // replace E3/E4. Example: Infinite_bus_voltage plus DC_link_load_current give HOME_E3,
            // then HOME_I2.
            if (lvEmsHomeEnergyCtrlMode == LVEmsHomeEnergy.FunctionType.SolarPowerInverterLF)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.DC_link_load_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Inverter_output_current_ac)
                        error = LVEmsGlobal.ErrorType.HOME_I2;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Overrides HOME_I2 when both selector pairs are present.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Inverter_output_current)
                        error = LVEmsGlobal.ErrorType.HOME_I3;
                }
            }

            // Runs for every mode and is tested last, so HOME_I4 overrides any other conflict
            // found above.
            for (int i = 0; i < 8; i++)
            {
                if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_current_ac)
                    error = LVEmsGlobal.ErrorType.HOME_I4;
            }
            // NO_ERROR only if none of the applicable tests matched.
            return error;
        }

        /// <summary>
        /// Validate Scope input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForStatCom()
        {
            // Stays NO_ERROR unless the StatCom type is StatCom and a selector matches.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] valueScopeCh = new int[8];
            
            // Only channels 0 to 7 of the returned array are read.
            valueScopeCh = scopeController.GetScopeChInput();

            // Eight tests run in fixed order; the last one to match decides the result.
            if (statComController.GetStatComType() == LVEmsStatCom.FunctionType.StatCom)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Tested first, so STATCOM_E1 is reported only if no later test matches.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_voltage_ac)
                        error = LVEmsGlobal.ErrorType.STATCOM_E1;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Terminal_voltage_ac)
                        error = LVEmsGlobal.ErrorType.STATCOM_E2;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_voltage_ac)
                        error = LVEmsGlobal.ErrorType.STATCOM_E3;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.STATCOM_E4;
                }

                for (int i = 0; i < 8; i++)
                {
                    // A channel matches this test if it selects Generator_output_current or
                    // Input_current_ac.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_output_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_current_ac)
                        error = LVEmsGlobal.ErrorType.STATCOM_I4;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.STATCOM_I3;
                }

                for (int i = 0; i < 8; i++)
                {
                    // A channel matches this test if it selects DC_link_load_current or
                    // Inverter_output_current_ac.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.DC_link_load_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Inverter_output_current_ac)
                        error = LVEmsGlobal.ErrorType.STATCOM_I2;
                }

                for (int i = 0; i < 8; i++)
                {
                    // Last test, so STATCOM_I1 wins over every other match.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.PWM_rectifier_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Input_current)
                        error = LVEmsGlobal.ErrorType.STATCOM_I1;
                }
            }

            // Last match, or NO_ERROR.
            return error;
        }

        /// <summary>
        /// Validate Scope input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForDfig()
        {
            // NO_ERROR is also returned for DFIG types other than the single- and dual-converter
            // ones.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] valueScopeCh = new int[8];
            // The external trigger source is read up front but only checked at the end of each
            // branch.
            int trigSrcExt = scopeController.GetTrigSourceExt();

            // Channels 0 to 7 are compared below.
            valueScopeCh = scopeController.GetScopeChInput();

            // The user-input tests match a single selector each, with no _ac variant; the later
            // tests accept either variant.
            if (dfigController.GetDfigType() == LVEmsDfig.FunctionType.DfigSingleConverter)
            {
                for (int i = 0; i < 8; i++)
                {
                    // First test in this branch, so DFIG_AI1 survives only when nothing later
                    // matches.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.User_input_AI1)
                        error = LVEmsGlobal.ErrorType.DFIG_AI1;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.User_input_AI2)
                        error = LVEmsGlobal.ErrorType.DFIG_AI2;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.User_input_AI3)
                        error = LVEmsGlobal.ErrorType.DFIG_AI3;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.DFIG_E4;
                }

                for (int i = 0; i < 8; i++)
                {
                    // This test returns the chopper error code CHOPPER_I4, not a DFIG code, when a
                    // capacitor-current selector is present.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Capacitor_current_dc_or_rms || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Capacitor_current_ac)
                        error = LVEmsGlobal.ErrorType.CHOPPER_I4;
                }

                for (int i = 0; i < 8; i++)
                {
                    // The last channel test, so DFIG_I3 beats the other channel conflicts.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.DFIG_I3;
                }

                // This trigger check runs after all channel loops, so DFIG_SYNC overrides any
                // channel error. Example: User_input_AI1 on a channel plus the Synch_Controller
                // trigger source give DFIG_AI1, then DFIG_SYNC.
                if (trigSrcExt == (int)LVEmsEnums.Scope_trigger_source_ext.Synch_Controller)
                    error = LVEmsGlobal.ErrorType.DFIG_SYNC;
            }
            else if (dfigController.GetDfigType() == LVEmsDfig.FunctionType.DfigDualConverter)
            {
                // Same tests, order and precedence as the single-converter branch.
                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.User_input_AI1)
                        error = LVEmsGlobal.ErrorType.DFIG_AI1;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.User_input_AI2)
                        error = LVEmsGlobal.ErrorType.DFIG_AI2;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.User_input_AI3)
                        error = LVEmsGlobal.ErrorType.DFIG_AI3;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Infinite_bus_current_ac)
                        error = LVEmsGlobal.ErrorType.DFIG_E4;
                }

                for (int i = 0; i < 8; i++)
                {
                    // As in the single-converter branch, a capacitor-current selector yields
                    // CHOPPER_I4.
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Capacitor_current_dc_or_rms || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Capacitor_current_ac)
                        error = LVEmsGlobal.ErrorType.CHOPPER_I4;
                }

                for (int i = 0; i < 8; i++)
                {
                    if (valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current || valueScopeCh[i] == (int)LVEmsEnums.Scope_input_selector.Generator_line_current_ac)
                        error = LVEmsGlobal.ErrorType.DFIG_I3;
                }

                // The trigger-source check comes last here too and overrides any channel result.
                if (trigSrcExt == (int)LVEmsEnums.Scope_trigger_source_ext.Synch_Controller)
                    error = LVEmsGlobal.ErrorType.DFIG_SYNC;
            }

            // Last conflict found, or NO_ERROR.
            return error;
        }

        /// <summary>
        /// Validate DAI input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForChopper()
        {
            // Only the feedback buck and boost chopper types are checked; any other type returns
            // NO_ERROR.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;

            // The chopper type is read twice in this condition, once for each comparison.
            if (chopperController.GetChopperType() ==
                LVEmsChopper.FunctionType.FeedbackBuckChopper ||
                chopperController.GetChopperType() ==
                LVEmsChopper.FunctionType.FeedbackBoostChopper)
            {
                // The selected feedback decides which phasor inputs and reference values count as
                // conflicts. Each case sets at most one code, so no override happens within this
                // method.
                switch (chopperController.GetChopperFeedback())
                {

                    case LVEmsChopper.FeedbackEnum.E4:

                        // A conflict exists if phasor input 3 is On or if the phasor reference is
                        // set to Infinite_bus_voltage.
                        if ((phasorController.GetPhasorInput(3) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_voltage))
                            error = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_E4;
                        break;

                    case LVEmsChopper.FeedbackEnum.I4:

                        // Uses phasor input 7 and the Infinite_bus_current reference in the same
                        // way that the E4 case uses input 3.
                        if ((phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                            error = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_I4;
                        break;

                    case LVEmsChopper.FeedbackEnum.E4I4:

                        // Combines both E4 and I4 conditions: any one of the four triggers the
                        // single combined code CHOPPER_FEEDBACK_E4I4.
                        if ((phasorController.GetPhasorInput(3) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_voltage) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                            error = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_E4I4;
                        break;

                    // Any other feedback setting is not checked and leaves NO_ERROR.
                    default:
                        break;
                }
            }
            // NO_ERROR or a single feedback-specific code.
            return error;
        }

        /// <summary>
        /// Validate DAI input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForPmsm()
        {
            // NO_ERROR unless one of the two handled PMSM types has a conflict.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            if (pmsmController.GetPmsmType() == LVEmsPmsm.FunctionType.PmsmController)
            {
                // The PmsmController type is checked only in VectorControl mode; its other control
                // modes return NO_ERROR.
                if (pmsmController.GetPmsmControlMode() == LVEmsPmsm.ControlModeEnum.VectorControl)
                {
                    // Each of the three tests pairs a phasor input index with a reference value: 6
                    // with Generator_output_current, 7 with Infinite_bus_current, 3 with
                    // Infinite_bus_voltage.
                    if ((phasorController.GetPhasorInput(6) == OnOffEnumFullText.On) ||
                        (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Generator_output_current))
                        error = LVEmsGlobal.ErrorType.PMSM_I3;

                    if ((phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                        (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                        error = LVEmsGlobal.ErrorType.PMSM_I4;

                    // Last test, so PMSM_E4 overrides PMSM_I3 and PMSM_I4 when several conditions
                    // hold.
                    if ((phasorController.GetPhasorInput(3) == OnOffEnumFullText.On) ||
                        (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_voltage))
                        error = LVEmsGlobal.ErrorType.PMSM_E4;
                }
            }    
            else if (pmsmController.GetPmsmType() == LVEmsPmsm.FunctionType.PmsgController)
            {
                // Runs the same three tests in the same order, without any control-mode condition.
                if ((phasorController.GetPhasorInput(6) == OnOffEnumFullText.On) ||
                    (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Generator_output_current))
                    error = LVEmsGlobal.ErrorType.PMSM_I3;

                if ((phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                    (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                    error = LVEmsGlobal.ErrorType.PMSM_I4;

                // Tested last, so PMSM_E4 takes precedence here too.
                if ((phasorController.GetPhasorInput(3) == OnOffEnumFullText.On) ||
                    (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_voltage))
                    error = LVEmsGlobal.ErrorType.PMSM_E4;
            }    

            // Last matching code, or NO_ERROR.
            return error;
        }

        /// <summary>
        /// Validate DAI input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForThyristor()
        {
            // Two stages set this value: a type-based chain, then a feedback switch that applies
            // only to ThreePhaseBridgeFeedback.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            // DirectOnLineStarter checks only phasor input 7 and the Infinite_bus_current
            // reference.
            if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.DirectOnLineStarter)
            {
                if ((phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                    (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                    error = LVEmsGlobal.ErrorType.THYRISTOR_I4;
            }
            else if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SoftStarter)
            {
                // The soft-starter type tests I4 first and then E4, so THYRISTOR_E4 wins when both
                // conditions hold.
                if ((phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                    (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                    error = LVEmsGlobal.ErrorType.THYRISTOR_I4;
                if ((phasorController.GetPhasorInput(3) == OnOffEnumFullText.On) ||
                    (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_voltage))
                    error = LVEmsGlobal.ErrorType.THYRISTOR_E4;
            }
            else if ((phasorController.GetPhasorInput(3) == OnOffEnumFullText.On) ||
                (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_voltage))
                error = LVEmsGlobal.ErrorType.THYRISTOR_E4;

            // ThreePhaseBridgeFeedback already went through the final else branch above, so
            // THYRISTOR_E4 may already be set. The switch cases below that match replace it.
            // Example: feedback E3 with phasor inputs 2 and 3 both On gives THYRISTOR_E4, then
            // THYRISTOR_E3.
            if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback)
            {
                switch (thyristorController.GetThyristorFeedback())
                {
                    // Speed feedback adds no check, so any THYRISTOR_E4 from the chain above is
                    // kept.
                    case LVEmsThyristor.FeedbackEnum.Speed:

                        break;
                    // AI2 feedback also adds no check and keeps the earlier result.
                    case LVEmsThyristor.FeedbackEnum.AI2:

                        break;
                    case LVEmsThyristor.FeedbackEnum.E3:

                        // Phasor input 2 or the Capacitor_voltage reference conflict with E3
                        // feedback.
                        if ((phasorController.GetPhasorInput(2) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Capacitor_voltage))
                            error = LVEmsGlobal.ErrorType.THYRISTOR_E3;
                        break;

                    case LVEmsThyristor.FeedbackEnum.I4:

                        // Uses the same input-7 and Infinite_bus_current condition as the starter
                        // types.
                        if ((phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                            error = LVEmsGlobal.ErrorType.THYRISTOR_I4;
                        break;

                    case LVEmsThyristor.FeedbackEnum.E3I4:

                        // Any of the four E3 or I4 conditions gives the combined code
                        // THYRISTOR_E3I4.
                        if ((phasorController.GetPhasorInput(2) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Capacitor_voltage) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                            error = LVEmsGlobal.ErrorType.THYRISTOR_E3I4;
                        break;

                    case LVEmsThyristor.FeedbackEnum.E3RMS:

                        // E3RMS runs the same test and returns the same THYRISTOR_E3 code as E3.
                        if ((phasorController.GetPhasorInput(2) == OnOffEnumFullText.On) ||
                            (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Capacitor_voltage))
                            error = LVEmsGlobal.ErrorType.THYRISTOR_E3;
                        break;

                    // Other feedback settings keep whatever the type chain produced.
                    default:
                        break;
                }
            }

            // Either NO_ERROR, the result of the type chain, or the result of the feedback switch,
            // which overrides the chain.
            return error;
        }

        /// <summary>
        /// Validate DAI input before used to activate a function
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForSvc()
        {
            // Only the SVC function type is checked; other SVC types return NO_ERROR.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;

            // The infinite-bus voltage test runs for every SVC mode. The mode-specific tests
            // follow it and can replace its result.
            if (svcController.GetSvcType() == LVEmsSvc.FunctionType.SVC)
            {
                // Phasor input 3 On or an Infinite_bus_voltage reference is a conflict in every
                // mode.
                if ((phasorController.GetPhasorInput(3) == OnOffEnumFullText.On) ||
                    (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_voltage))
                    error = LVEmsGlobal.ErrorType.SVC_E4;

                // In AutomaticVoltage mode, a capacitor-voltage conflict replaces SVC_E4. Example:
                // inputs 2 and 3 both On give SVC_E4, then SVC_E3.
                if (svcController.GetSvcModeSVC() == LVEmsSvc.CtrlModeSVC.AutomaticVoltage)
                {
                    if ((phasorController.GetPhasorInput(2) == OnOffEnumFullText.On) ||
                        (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Capacitor_voltage))
                        error = LVEmsGlobal.ErrorType.SVC_E3;
                }

                // AutomaticReactivePower adds two current tests; any other mode stops after the E4
                // test.
                if (svcController.GetSvcModeSVC() == LVEmsSvc.CtrlModeSVC.AutomaticReactivePower)
                {
                    if ((phasorController.GetPhasorInput(6) == OnOffEnumFullText.On) ||
                        (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Generator_output_current))
                        error = LVEmsGlobal.ErrorType.SVC_I3;

                    // Tested after the I3 test, so SVC_I4 wins when both inputs 6 and 7 are On.
                    if ((phasorController.GetPhasorInput(7) == OnOffEnumFullText.On) ||
                        (phasorController.GetPhasorRef() == (int)LVEmsEnums.Phasor_ref.Infinite_bus_current))
                        error = LVEmsGlobal.ErrorType.SVC_I4;
                }
            }
            // The last matching code, or NO_ERROR.
            return error;
        }        
    }
}
