/*
 * Checks the metering and scope setup against the function type chosen on several controllers, and
 * returns an error code naming the first conflict it finds in reverse order. The metering checks
 * read a boolean enabled-flag array from meteringController and test fixed indices. The scope
 * checks read one integer per channel from scopeController and scan its first eight entries for
 * fixed values. The PMSM check also reads the external trigger source. Every method starts from
 * NO_ERROR and never returns early, so when several conditions hold, the one tested last in code
 * order sets the result. The methods write no fields themselves; they only query the controllers
 * held by the partial class.
 */
using System;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Acq;
namespace RaltaLia.GarmeTec.Acq
{
	internal partial class LVEmsDaiController : MarshalByRefObject,
                                 LVEmsCommon.IEmsDaiController, IController, IBufferController
	{        
        /// <summary>
        /// Maps enabled metering inputs 0 to 7 to PWMRECT_E1 through PWMRECT_I4 when the rectifier
        /// is ThreePhasePWMRectifier or PWMWithBuckBoost. Any other rectifier type returns NO_ERROR
        /// whatever inputs are enabled.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateMeteringInputForPwmRectifier()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] input = new bool[16];
            // The array returned by GetInputEnabled is used directly, so it must hold at least
            // eight elements here. A shorter array throws IndexOutOfRangeException, and a null one
            // throws NullReferenceException.
            input = meteringController.GetInputEnabled();
            if (pwmRectifierController.GetPwmRectifierType() == LVEmsPwmRectifier.FunctionType.ThreePhasePWMRectifier)
            {
                // Each flag is tested in its own if with no else, so later indices overwrite
                // earlier ones. For example, with inputs 0 and 3 enabled, the result is first
                // PWMRECT_E1 and then PWMRECT_I2, and PWMRECT_I2 is what is returned.
                if (input[0] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_E1;
                }
                if (input[1] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_I1;

                }
                if (input[2] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_E2;

                }
                if (input[3] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_I2;

                }
                if (input[4] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_E3;
                }
                if (input[5] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_I3;
                }
                if (input[6] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_E4;
                }
                if (input[7] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_I4;
                }
            }
            else if (pwmRectifierController.GetPwmRectifierType() == LVEmsPwmRectifier.FunctionType.PWMWithBuckBoost)
            {
                // The PWMWithBuckBoost branch applies the same index-to-error mapping as the
                // three-phase branch, so both types report identical codes for the same enabled
                // inputs.
                if (input[0] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_E1;
                }
                if (input[1] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_I1;

                }
                if (input[2] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_E2;

                }
                if (input[3] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_I2;

                }
                if (input[4] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_E3;

                }
                if (input[5] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_I3;
                }
                if (input[6] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_E4;
                }
                if (input[7] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.PWMRECT_I4;
                }
            }
            // NO_ERROR comes back when the type matched neither branch or when none of inputs 0 to
            // 7 is enabled.
            return valResult;
        }

        /// <summary>
        /// Only the StatCom function type is checked. For it, enabled inputs 0 to 7 map in order to
        /// STATCOM_E1 through STATCOM_I4, and the highest enabled index among them wins.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateMeteringInputForStatCom()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] input = new bool[16];
            input = meteringController.GetInputEnabled();

            // Any other StatCom type skips every check and returns NO_ERROR.
            if (statComController.GetStatComType() == LVEmsStatCom.FunctionType.StatCom)
            {
                if (input[0] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.STATCOM_E1;
                }
                if (input[1] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.STATCOM_I1;
                }
                if (input[2] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.STATCOM_E2;
                }
                if (input[3] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.STATCOM_I2;
                }
                if (input[4] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.STATCOM_E3;
                }
                if (input[5] == true)
	            {
                    valResult = LVEmsGlobal.ErrorType.STATCOM_I3;
	            }
                if (input[6] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.STATCOM_E4;
                }
                if (input[7] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.STATCOM_I4;
                }
                
            }
            return valResult;
        }

        /// <summary>
        /// Only inputs 4 and 6 are examined, and only for the Synchroscope type. If both are
        /// enabled, SYNC_E4 is returned because index 6 is tested after index 4.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateMeteringInputForSynchroscope()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] input = new bool[16];
            input = meteringController.GetInputEnabled();

            if (synchroscopeController.GetSynchroscopeType()==LVEmsSynchroscope.FunctionType.Synchroscope)
            {
                if (input[4] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.SYNC_E3;
                }
                if (input[6] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.SYNC_E4;
                }
            }
            return valResult;
        }

        /// <summary>
        /// Unlike the other metering checks, part of this method applies whatever the home energy
        /// type is. Type-specific checks run before and after that shared part, so their position
        /// decides which code survives.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateMeteringInputForHomeEnergy()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] input = new bool[16];
            input = meteringController.GetInputEnabled();
 
            // For SolarWindPowerInverterHF, inputs 2, 3 and 5 give HOME_E2, HOME_I2 and HOME_I3.
            // The unconditional checks below can still replace these.
            if (homeEnergyController.GetHomeEnergyType()==LVEmsHomeEnergy.FunctionType.SolarWindPowerInverterHF)
            {
                if (input[2] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.HOME_E2;
                }
                if (input[3] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.HOME_I2;
                }
                if (input[5] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.HOME_I3;
                }
                
            }
            // Inputs 4, 6 and 7 are tested outside any type condition, so any home energy type,
            // including ones with no other checks, returns HOME_E3, HOME_E4 or HOME_I4 when they
            // are enabled. For example, an HF type with inputs 2 and 4 enabled returns HOME_E3.
            if (input[4] == true)
            {
                valResult = LVEmsGlobal.ErrorType.HOME_E3;
            }
            if (input[6] == true)
            {
                valResult = LVEmsGlobal.ErrorType.HOME_E4;
            }
            if (input[7] == true)
            {
                valResult = LVEmsGlobal.ErrorType.HOME_I4;
                
            }

            // These checks come last, so for SolarPowerInverterLF they override the shared ones.
            // For example, with inputs 5 and 7 enabled, HOME_I4 is set first and then replaced by
            // HOME_I3.
            if (homeEnergyController.GetHomeEnergyType() == LVEmsHomeEnergy.FunctionType.SolarPowerInverterLF)
            {
                if (input[3] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.HOME_I2;
                }
                if (input[5] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.HOME_I3;
                }
            }
            return valResult;
        }

        /// <summary>
        /// Indices 8 to 10 are read here, so the enabled-flag array must have at least eleven
        /// elements whenever the DFIG type is DfigSingleConverter or DfigDualConverter.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateMeteringInputForDfig()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] input = new bool[16];
            input = meteringController.GetInputEnabled();
            if (dfigController.GetDfigType()==LVEmsDfig.FunctionType.DfigSingleConverter)
            {
                if (input[8] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_AI1;
                }
                if (input[9] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_AI2;
                }
                if (input[10] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_AI3;
                }
                // Indices 5, 6 and 7 are tested after 8 to 10, so they take precedence. For
                // example, with inputs 9 and 5 enabled, the result is DFIG_I3 rather than
                // DFIG_AI2.
                if (input[5] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_I3;
                }
                if (input[6] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_E4;
                }
                if (input[7] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_I4;
                }
            }
            else if (dfigController.GetDfigType()==LVEmsDfig.FunctionType.DfigDualConverter)
            {
                // The DfigDualConverter branch repeats the single-converter mapping exactly, so
                // both types report the same codes. Any other DFIG type returns NO_ERROR.
                if (input[8] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_AI1;
                }
                if (input[9] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_AI2;
                }
                if (input[10] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_AI3;
                }
                if (input[5] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_I3;
                }
                if (input[6] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_E4;
                }
                if (input[7] == true)
                {
                    valResult = LVEmsGlobal.ErrorType.DFIG_I4;
                }
            }
            return valResult;
        }

        /// <summary>
        /// Scans the scope channel inputs for values tied to the chopper's reference input, its
        /// feedback selection, or the insulated DC-to-DC type. The value of the last check that
        /// matches is returned.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForChopper()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] scopeInput = new int[8];
            // Each loop reads indices 0 to 7, so GetScopeChInput must return at least eight
            // entries. Each entry is compared against fixed integers, and any channel holding a
            // listed value triggers the error.
            scopeInput = scopeController.GetScopeChInput();
            //Check Chopper
            if (chopperController.GetChopperType() == LVEmsChopper.FunctionType.FeedbackBuckChopper || chopperController.GetChopperType() == LVEmsChopper.FunctionType.FeedbackBoostChopper)
            {
                // The reference-input check applies only to the two feedback chopper types, and
                // only when the reference is AI1 or AI1Full. A channel equal to 13 then gives
                // CHOPPER_REFINPUT_AI1.
                if (chopperController.GetChopperRefInput() == LVEmsChopper.ReferenceInputEnum.AI1 || chopperController.GetChopperRefInput() == LVEmsChopper.ReferenceInputEnum.AI1Full)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 13)
                        {
                            valResult = LVEmsGlobal.ErrorType.CHOPPER_REFINPUT_AI1;
                        }
                    }
                }
                if (chopperController.GetChopperFeedback() == LVEmsChopper.FeedbackEnum.E4)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // The value 12 is matched by the E4, I4 and E4I4 checks alike. For
                        // example, with feedback E4I4 and one channel at 12, the result is
                        // CHOPPER_FEEDBACK_E4I4.
                        if ((scopeInput[i] == 4) || (scopeInput[i] == 12))
                        {
                            valResult = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_E4;
                        }
                    }
                }
                if (chopperController.GetChopperFeedback() == LVEmsChopper.FeedbackEnum.I4)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if ((scopeInput[i] == 8) || (scopeInput[i] == 12))
                        {
                            valResult = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_I4;
                        }
                    }
                }
                // The feedback checks run after the reference check, so a feedback match replaces
                // CHOPPER_REFINPUT_AI1. For example, with reference AI1, feedback AI2 and channels
                // 13 and 14, the result is CHOPPER_FEEDBACK_AI2.
                if (chopperController.GetChopperFeedback() == LVEmsChopper.FeedbackEnum.AI2)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 14)
                        {
                            valResult = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_AI2;
                        }
                    }
                }
                if (chopperController.GetChopperFeedback() == LVEmsChopper.FeedbackEnum.E4I4)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if ((scopeInput[i] == 4) || (scopeInput[i] == 8) || (scopeInput[i] == 12))
                        {
                            valResult = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_E4I4;
                        }
                    }
                }
            }
            // This is a separate if rather than an else, but it tests a different chopper type
            // from the block above, so for any single type at most one of the two blocks applies.
            // Here channel values 4 or 12 give CHOPPER_E4.
            if (chopperController.GetChopperType() == LVEmsChopper.FunctionType.InsulatedDCToDCConverter)
            {
                for (int i = 0; i < 8; i++)
                {
                    if ((scopeInput[i] == 4) || (scopeInput[i] == 12))
                    {
                        valResult = LVEmsGlobal.ErrorType.CHOPPER_E4;
                    }
                }
            }
            return valResult;
        }

        /// <summary>
        /// Builds the PMSM result from both the scope channel values and the external trigger
        /// source. Each PMSM type tests its own set of conditions.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForPmsm()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] scopeInput = new int[8];
            int scopeTrigSource;
            // The trigger source is read once and compared only to 22, in the PmsmController and
            // PmsgController branches.
            scopeTrigSource = scopeController.GetTrigSourceExt();
            scopeInput = scopeController.GetScopeChInput();

            //Check PMSM   
            if (pmsmController.GetPmsmType() == LVEmsPmsm.FunctionType.BrushlessDCMotor)
            {
                // For BrushlessDCMotor, three separate scans look for 13, 14 and 15. Because they
                // run in that order, PMSM_AI3 beats PMSM_AI2, which beats PMSM_AI1, whatever
                // channel each value sits on.
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 13)
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_AI1;
                    }
                }
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 14)
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_AI2;
                    }
                }
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 15)
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_AI3;
                    }
                }
                
            }

            else if (pmsmController.GetPmsmType() == LVEmsPmsm.FunctionType.PmsmController)
            {
                // In ConstantVfRatio mode, only the trigger source is checked and the channel
                // values are ignored, so a channel at 13 still returns NO_ERROR there.
                if (pmsmController.GetPmsmControlMode() == LVEmsPmsm.ControlModeEnum.ConstantVfRatio)
                {
                    //Check for Sync Source
                    if (scopeTrigSource==22)
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_SYNC;
                    }
                }
                else
                {
                    //Check for Chopper Reference Voltage AI1
                    for (int i = 0; i < 8; i++)
                    {
                        // In every other control mode, channel scans run in a fixed order,
                        // followed by the trigger check and then the AI4 check. The last one that
                        // matches determines the code returned.
                        if (scopeInput[i] == 13)
                        {
                            valResult = LVEmsGlobal.ErrorType.PMSM_AI1;
                        }
                    }

                    //Check for Chopper Reference Voltage AI2
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 14)
                        {
                            valResult = LVEmsGlobal.ErrorType.PMSM_AI2;
                        }
                    }

                    //Check for Chopper Reference Voltage AI3
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 15)
                        {
                            valResult = LVEmsGlobal.ErrorType.PMSM_AI3;
                        }
                    }

                    //Check for DC Link Voltage E4
                    for (int i = 0; i < 8; i++)
                    {
                        if ((scopeInput[i] == 4) || (scopeInput[i] == 12))
                        {
                            valResult = LVEmsGlobal.ErrorType.PMSM_E4;
                        }
                    }

                    //Check for DC Link Current I4
                    for (int i = 0; i < 8; i++)
                    {
                        // The value 12 also matches the E4 scan just above, and since this scan
                        // runs later, a channel at 12 yields CHOPPER_I4 rather than PMSM_E4.
                        if ((scopeInput[i] == 8) || (scopeInput[i] == 12))
                        {
                            valResult = LVEmsGlobal.ErrorType.CHOPPER_I4;
                        }
                    }

                    //Check for Line Current I3
                    for (int i = 0; i < 8; i++)
                    {
                        if ((scopeInput[i] == 7) || (scopeInput[i] == 11))
                        {
                            // Values 7 and 11 both give PMSM_I3. This scan follows the AI and
                            // DC-link scans, so it overrides them.
                            valResult = LVEmsGlobal.ErrorType.PMSM_I3;
                        }
                    }

                    //Check for Sync Source
                    if (scopeTrigSource == 22)
                    {
                        // The trigger test comes after all the channel scans. A trigger source of
                        // 22 therefore replaces any channel-based error found so far.
                        valResult = LVEmsGlobal.ErrorType.PMSM_SYNC;
                    }

                    //Check for Command AI4    
                    if (pmsmController.GetPmsmCommandInput() != LVEmsPmsm.CommandInputEnum.Manual)
                    {
                        // AI4 is checked last and only when the command input is not Manual. In
                        // that case a channel at 16 overrides even PMSM_SYNC.
                        for (int i = 0; i < 8; i++)
                        {
                            if (scopeInput[i] == 16)
                            {
                                valResult = LVEmsGlobal.ErrorType.PMSM_AI4;
                            }
                        }
                    }
                }
            }

            else if (pmsmController.GetPmsmType() == LVEmsPmsm.FunctionType.PmsgController)
            {
                //Check for Chopper Reference Voltage AI1
                for (int i = 0; i < 8; i++)
                {
                    // PmsgController repeats the controller-mode scans in the same order with the
                    // same codes. It has no control-mode condition, so the channel scans always
                    // run for this type.
                    if (scopeInput[i] == 13)
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_AI1;
                    }
                }

                //Check for Chopper Reference Voltage AI2
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 14)
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_AI2;
                    }
                }

                //Check for Chopper Reference Voltage AI3
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 15)
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_AI3;
                    }
                }

                //Check for DC Link Voltage E4
                for (int i = 0; i < 8; i++)
                {
                    if ((scopeInput[i] == 4) || (scopeInput[i] == 12))
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_E4;
                    }
                }

                //Check for DC Link Current I4
                for (int i = 0; i < 8; i++)
                {
                    if ((scopeInput[i] == 8) || (scopeInput[i] == 12))
                    {
                        valResult = LVEmsGlobal.ErrorType.CHOPPER_I4;
                    }
                }

                //Check for Line Current I3
                for (int i = 0; i < 8; i++)
                {
                    if ((scopeInput[i] == 7) || (scopeInput[i] == 11))
                    {
                        valResult = LVEmsGlobal.ErrorType.PMSM_I3;
                    }
                }

                //Check for Sync Source
                if (scopeTrigSource == 22)
                {
                    valResult = LVEmsGlobal.ErrorType.PMSM_SYNC;
                }

                //Check for Command AI4
                if (pmsmController.GetPmsmMPPTracker() == LVEmsPmsm.MPPTrackerEnum.On)
                {
                    // Here AI4 depends on the MPP tracker being On rather than on the command
                    // input. A channel at 16 with the tracker On therefore returns PMSM_AI4.
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 16)
                        {
                            valResult = LVEmsGlobal.ErrorType.PMSM_AI4;
                        }
                    }
                }
            }
            return valResult;
        }

        /// <summary>
        /// Reports scope channel conflicts for the thyristor function types in three stages: a base
        /// check by type, a reference-input check, and a bridge-feedback check. Each later stage
        /// can replace what an earlier one set.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForThyristor()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] scopeInput = new int[8];
            scopeInput = scopeController.GetScopeChInput();

            // DirectOnLineStarter looks only for the value 8 and reports THYRISTOR_I4.
            if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.DirectOnLineStarter)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 8)
                    {
                        valResult = LVEmsGlobal.ErrorType.THYRISTOR_I4;
                    }
                }
            }
            else if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SoftStarter)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 8)
                    {
                        valResult = LVEmsGlobal.ErrorType.THYRISTOR_I4;
                    }
                }
                // For SoftStarter, the value 4 is scanned after 8, so with channels at both 8 and
                // 4 the result is THYRISTOR_E4.
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 4)
                    {
                        valResult = LVEmsGlobal.ErrorType.THYRISTOR_E4;
                    }
                }
            }
            else
            {
                // Every type other than the two starters gets the value-4 scan, including the
                // types handled again in the stages below.
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 4)
                    {
                        valResult = LVEmsGlobal.ErrorType.THYRISTOR_E4;
                    }
                }
            }
            if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SinglePhaseBuck || 
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SinglePhaseBridge ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseBridge ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SinglePhaseACPower ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseACPower)
            {
                // For the listed types, an AI1 or CompAI1 reference with a channel at 13 gives
                // THYRISTOR_AI1. This overrides THYRISTOR_E4 from the base stage.
                if (thyristorController.GetThyristorRefInput() == LVEmsThyristor.ControlInputEnum.AI1 ||
                    thyristorController.GetThyristorRefInput() == LVEmsThyristor.ControlInputEnum.CompAI1)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 13)
                        {
                            valResult = LVEmsGlobal.ErrorType.THYRISTOR_AI1;
                        }
                    }
                }
            }
            // This stage runs last and only for ThreePhaseBridgeFeedback, so a feedback match here
            // replaces both THYRISTOR_E4 and THYRISTOR_AI1.
            if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback)
            {
                if (thyristorController.GetThyristorFeedback() == LVEmsThyristor.FeedbackEnum.E3)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if ((scopeInput[i] == 3) || (scopeInput[i] == 11))
                        {
                            valResult = LVEmsGlobal.ErrorType.THYRISTOR_E3;
                        }
                    }
                }
                if (thyristorController.GetThyristorFeedback() == LVEmsThyristor.FeedbackEnum.I4)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if ((scopeInput[i] == 8) || (scopeInput[i] == 12))
                        {
                            // For ThreePhaseBridgeFeedback, the value 8 never reaches this point
                            // through the base stage, because that type only gets the value-4
                            // scan. This feedback scan is therefore the only one that matches 8 or
                            // 12 for that type.
                            valResult = LVEmsGlobal.ErrorType.THYRISTOR_I4;
                        }
                    }
                }
                if (thyristorController.GetThyristorFeedback() == LVEmsThyristor.FeedbackEnum.AI2)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 14)
                        {
                            valResult = LVEmsGlobal.ErrorType.THYRISTOR_AI2;
                        }
                    }
                }
                if (thyristorController.GetThyristorFeedback() == LVEmsThyristor.FeedbackEnum.E3I4)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // E3I4 matches any of 3, 8, 11 or 12. For example, channels {0, 8, 0, 0,
                        // 0, 0, 0, 0} give THYRISTOR_E3I4.
                        if ((scopeInput[i] == 3) || (scopeInput[i] == 8) || (scopeInput[i] == 11) || (scopeInput[i] == 12))
                        {
                            valResult = LVEmsGlobal.ErrorType.THYRISTOR_E3I4;
                        }
                    }
                }
                if (thyristorController.GetThyristorFeedback() == LVEmsThyristor.FeedbackEnum.E3RMS)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // E3RMS scans the same values as E3 and returns the same THYRISTOR_E3
                        // code, so the two feedback settings cannot be told apart from the result.
                        if ((scopeInput[i] == 3) || (scopeInput[i] == 11))
                        {
                            valResult = LVEmsGlobal.ErrorType.THYRISTOR_E3;
                        }
                    }
                }
            }
            return valResult;
        }

        /// <summary>
        /// Only the SvcControl type is checked. A channel at 4 gives SVC_E4, and the mode-dependent
        /// scans that follow can replace it.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateScopeInputForSvc()
        {
            LVEmsGlobal.ErrorType valResult = LVEmsGlobal.ErrorType.NO_ERROR;
            int[] scopeInput = new int[8];
            scopeInput = scopeController.GetScopeChInput();

            if (svcController.GetSvcType() == LVEmsSvc.FunctionType.SvcControl)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (scopeInput[i] == 4)
                    {
                        valResult = LVEmsGlobal.ErrorType.SVC_E4;
                    }
                }
                // In AutomaticVoltage mode, a channel at 3 gives SVC_E3, which overrides SVC_E4.
                if (svcController.GetSvcModeSVC() == LVEmsSvc.CtrlModeSVC.AutomaticVoltage)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 3)
                        {
                            valResult = LVEmsGlobal.ErrorType.SVC_E3;
                        }
                    }
                }
                // In AutomaticReactivePower mode, the value 8 is scanned after 7. For example,
                // channels at 4, 7 and 8 give SVC_E4, then SVC_I3, and finally SVC_I4, which is
                // returned.
                if (svcController.GetSvcModeSVC() == LVEmsSvc.CtrlModeSVC.AutomaticReactivePower)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 7)
                        {
                            valResult = LVEmsGlobal.ErrorType.SVC_I3;
                        }
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        if (scopeInput[i] == 8)
                        {
                            valResult = LVEmsGlobal.ErrorType.SVC_I4;
                        }
                    }
                }
            }
            // Any SVC type other than SvcControl returns NO_ERROR without reading the channel
            // values.
            return valResult;
        }
    }

}
