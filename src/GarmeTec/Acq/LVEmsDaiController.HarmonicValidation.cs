/*
 * Checks whether the harmonic input code chosen on the harmonic controller conflicts with the
 * current setup of one other module: thyristor, SVC, generator, PWM rectifier, StatCom,
 * synchroscope, home energy or DFIG. Each private method reads that module's function type, plus
 * the control mode, reference input or feedback for some modules, from the class's controller
 * fields. It compares the code returned by harmonicController.GetHarmonicInput() with literal
 * values and returns a module-specific LVEmsGlobal.ErrorType, or NO_ERROR when nothing conflicts.
 * The methods share no state besides those controllers, and none changes anything, so they can be
 * called in any order.
 */
using System;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    internal partial class LVEmsDaiController : MarshalByRefObject, IEmsDaiController, IController, IBufferController
    {
        /// <summary>
        /// Validate the Harmonic Input for the Thyristor module
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForThyristor()
        {
            // The result starts as NO_ERROR and is only replaced when a check matches. A thyristor
            // type or harmonic code that no check covers, such as 0 or 12, therefore passes.
            // Within any one path the checks test different codes, so at most one assignment fires
            // and their order does not change the result.
            LVEmsGlobal.ErrorType errorType = LVEmsGlobal.ErrorType.NO_ERROR;

            // A direct-on-line starter rejects only code 8 here. It is not in the list of types
            // checked further down, so for this type every other code, 9 included, returns
            // NO_ERROR.
            if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.DirectOnLineStarter)
            {
                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.THYRISTOR_I4;
                }
            }
            else if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SoftStarter)
            {
                // A soft starter rejects both code 8 (THYRISTOR_I4) and code 4 (THYRISTOR_E4).
                // Like the direct-on-line starter, it is not checked further down.
                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.THYRISTOR_I4;
                }
                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.THYRISTOR_E4;
                }
            }
            else // this applies to all thyristor types except direct on line and soft starter
            {
                // The three-phase bridge with feedback also lands in this branch. It therefore
                // rejects code 4 here as well as any code that its feedback setting rejects below.
                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.THYRISTOR_E4;
                }
            }

            // This check runs after the if/else chain above, whatever branch that took, and adds
            // the analog-input conflict for these six types only. Example: SinglePhaseBridge with
            // reference input AI1 or CompAI1 and code 9 gives THYRISTOR_AI1. The same type with
            // any other reference input and code 9 gives NO_ERROR.
            if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SinglePhaseControlExech ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SinglePhaseBridge ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseBridge ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.SinglePhaseACPower ||
                thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseACPower)
            {
                // Both the plain AI1 reference and CompAI1 map to the same THYRISTOR_AI1 error,
                // because both read code 9.
                if (thyristorController.GetThyristorRefInput() == LVEmsThyristor.ControlInputEnum.AI1 ||
                    thyristorController.GetThyristorRefInput() == LVEmsThyristor.ControlInputEnum.CompAI1)
                {
                    if (harmonicController.GetHarmonicInput() == 9)
                    {
                        errorType = LVEmsGlobal.ErrorType.THYRISTOR_AI1;
                    }
                }
            }

            // The feedback source matters only for the three-phase bridge with feedback. The
            // switch has no default, so a feedback value not listed adds no error and the result
            // from the checks above stands.
            if (thyristorController.GetThyristorType() == LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback)
            {
                switch (thyristorController.GetThyristorFeedback())
                {
                    // With E3 feedback, code 3 is rejected. Example: feedback E3 and code 3 give
                    // THYRISTOR_E3, while feedback E3 and code 8 give NO_ERROR.
                    case LVEmsThyristor.FeedbackEnum.E3:
                        if (harmonicController.GetHarmonicInput() == 3)
                        {
                            errorType = LVEmsGlobal.ErrorType.THYRISTOR_E3;
                        }
                        break;

                    case LVEmsThyristor.FeedbackEnum.I4:
                        if (harmonicController.GetHarmonicInput() == 8)
                        {
                            errorType = LVEmsGlobal.ErrorType.THYRISTOR_I4;
                        }
                        break;

                    case LVEmsThyristor.FeedbackEnum.AI2:
                        // With AI2 feedback, code 10 is rejected. The reference input is not
                        // consulted for this case, unlike the AI1 check above.
                        if (harmonicController.GetHarmonicInput() == 10)
                        {
                            errorType = LVEmsGlobal.ErrorType.THYRISTOR_AI2;
                        }
                        break;

                    case LVEmsThyristor.FeedbackEnum.E3I4:
                        // The combined feedback blocks both codes 3 and 8 and reports them with
                        // the single THYRISTOR_E3I4 value rather than separate E3 and I4 errors.
                        if (harmonicController.GetHarmonicInput() == 3 || harmonicController.GetHarmonicInput() == 8)
                        {
                            errorType = LVEmsGlobal.ErrorType.THYRISTOR_E3I4;
                        }
                        break;

                    case LVEmsThyristor.FeedbackEnum.E3RMS:
                        // E3RMS feedback blocks code 3 and reports THYRISTOR_E3, the same value as
                        // plain E3 feedback. Callers therefore cannot tell these two feedback
                        // settings apart from the result.
                        if (harmonicController.GetHarmonicInput() == 3)
                        {
                            errorType = LVEmsGlobal.ErrorType.THYRISTOR_E3;
                        }
                        break;
                }
            }

            return errorType;
        }

        /// <summary>
        /// Validate the Harmonic Input for the Svc module
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForSvc()
        {
            // Only the Svc function type is checked; for any other SVC type the method returns
            // NO_ERROR for every code.
            LVEmsGlobal.ErrorType errorType = LVEmsGlobal.ErrorType.NO_ERROR;

            if (svcController.GetSvcType() == LVEmsSvc.FunctionType.Svc)
            {
                // Code 4 is rejected in every SVC control mode. The checks below add codes that
                // only some modes reject.
                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.SVC_E4;
                }

                // The control mode widens the set of rejected codes. Example: AutomaticVoltage
                // with code 3 gives SVC_E3, but AutomaticReactivePower with code 3 gives NO_ERROR.
                // AutomaticReactivePower with code 7 or 8 gives SVC_I3 or SVC_I4, which
                // AutomaticVoltage accepts.
                if (svcController.GetSvcModeSVC() == LVEmsSvc.CtrlModeSVC.AutomaticVoltage)
                {
                    if (harmonicController.GetHarmonicInput() == 3)
                    {
                        errorType = LVEmsGlobal.ErrorType.SVC_E3;
                    }
                }

                if (svcController.GetSvcModeSVC() == LVEmsSvc.CtrlModeSVC.AutomaticReactivePower)
                {
                    if (harmonicController.GetHarmonicInput() == 7)
                    {
                        errorType = LVEmsGlobal.ErrorType.SVC_I3;
                    }

                    if (harmonicController.GetHarmonicInput() == 8)
                    {
                        errorType = LVEmsGlobal.ErrorType.SVC_I4;
                    }
                }
            }

            return errorType;
        }

        /// <summary>
        /// Validate the Harmonic Input for the Generator module
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForGenerator()
        {
            // Four generator control types are checked, and any other type returns NO_ERROR.
            // Thyristor and HydropowerGenParalleling reject codes 2, 3, 4, 7 and 8. The two
            // infinite-bus hydropower types reject 3, 4, 7 and 8 but accept 2.
            LVEmsGlobal.ErrorType errorType = LVEmsGlobal.ErrorType.NO_ERROR;

            // Example: with the Thyristor type, code 2 gives GENERATOR_E2 and code 5 gives
            // NO_ERROR.
            if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.Thyristor)
            {
                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }

                if (harmonicController.GetHarmonicInput() == 2)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E2;
                }

                if (harmonicController.GetHarmonicInput() == 3)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBusBal)
            {
                // The balanced infinite-bus type has no check for code 2, so code 2 returns
                // NO_ERROR here.
                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }

                if (harmonicController.GetHarmonicInput() == 3)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBus)
            {
                // Same code set as the balanced variant above: code 2 is accepted and 3, 4, 7 and
                // 8 are rejected.
                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }

                if (harmonicController.GetHarmonicInput() == 3)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerGenParalleling)
            {
                // Same code set as the Thyristor branch, including code 2 (GENERATOR_E2).
                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }

                if (harmonicController.GetHarmonicInput() == 2)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E2;
                }

                if (harmonicController.GetHarmonicInput() == 3)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
            }

            return errorType;
        }

        /// <summary>
        /// Validate the Harmonic Input for the PwmRectifier module
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForPwmRectifier()
        {
            // Both PWM rectifier types reject the same eight codes, pairing 1–4 with PWMRECT_E1–E4
            // and 5–8 with PWMRECT_I1–I4. Any other code, or any other rectifier type, returns
            // NO_ERROR.
            LVEmsGlobal.ErrorType errorType = LVEmsGlobal.ErrorType.NO_ERROR;

            if (pwmRectifierController.GetPwmRectifierType() == LVEmsPwmRectifier.FunctionType.ThreePhasePWMRectifier)
            {
                // Example: the three-phase PWM rectifier with code 6 gives PWMRECT_I2, while code
                // 9 gives NO_ERROR.
                if (harmonicController.GetHarmonicInput() == 5)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_I1;
                }

                if (harmonicController.GetHarmonicInput() == 6)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_I2;
                }

                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_I4;
                }

                if (harmonicController.GetHarmonicInput() == 1)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_E1;
                }

                if (harmonicController.GetHarmonicInput() == 2)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_E2;
                }

                if (harmonicController.GetHarmonicInput() == 3)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_E3;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_E4;
                }
            }
            else if (pwmRectifierController.GetPwmRectifierType() == LVEmsPwmRectifier.FunctionType.PWMWithBuckBoost)
            {
                // The buck-boost variant repeats the three-phase checks exactly. A change to one
                // branch has to be copied to the other to keep the two types consistent.
                if (harmonicController.GetHarmonicInput() == 5)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_I1;
                }

                if (harmonicController.GetHarmonicInput() == 6)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_I2;
                }

                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_I4;
                }

                if (harmonicController.GetHarmonicInput() == 1)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_E1;
                }

                if (harmonicController.GetHarmonicInput() == 2)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_E2;
                }

                if (harmonicController.GetHarmonicInput() == 3)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_E3;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.PWMRECT_E4;
                }
            }

            return errorType;
        }

        /// <summary>
        /// Validate the Harmonic Input for the StatCom module
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForStatCom()
        {
            LVEmsGlobal.ErrorType errorType = LVEmsGlobal.ErrorType.NO_ERROR;

            // Only the StatCom type rejects codes 1 to 8; every other type returns NO_ERROR.
            if (statComController.GetStatComType() == LVEmsStatCom.FunctionType.StatCom)
            {
                // Codes follow the same pairing as the PWM rectifier: 5–8 map to STATCOM_I1–I4 and
                // 1–4 map to STATCOM_E1–E4.
                if (harmonicController.GetHarmonicInput() == 5)
                {
                    errorType = LVEmsGlobal.ErrorType.STATCOM_I1;
                }

                if (harmonicController.GetHarmonicInput() == 6)
                {
                    errorType = LVEmsGlobal.ErrorType.STATCOM_I2;
                }

                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.STATCOM_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.STATCOM_I4;
                }

                if (harmonicController.GetHarmonicInput() == 1)
                {
                    errorType = LVEmsGlobal.ErrorType.STATCOM_E1;
                }

                if (harmonicController.GetHarmonicInput() == 2)
                {
                    errorType = LVEmsGlobal.ErrorType.STATCOM_E2;
                }

                if (harmonicController.GetHarmonicInput() == 3)
                {
                    errorType = LVEmsGlobal.ErrorType.STATCOM_E3;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.STATCOM_E4;
                }
            }

            return errorType;
        }

        /// <summary>
        /// Validate the Harmonic Input for the Synchroscope module
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForSynchroscope()
        {
            // Only the Synchroscope function type is checked, and it rejects just codes 3 and 4.
            // Any other code or type returns NO_ERROR.
            LVEmsGlobal.ErrorType errorType = LVEmsGlobal.ErrorType.NO_ERROR;

            if (synchroscopeController.GetSynchroscopeType() == LVEmsSynchroscope.FunctionType.Synchroscope)
            {
                if (harmonicController.GetHarmonicInput() == 3)
                {
                    errorType = LVEmsGlobal.ErrorType.SYNC_E3;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.SYNC_E4;
                }
            }

            return errorType;
        }

        /// <summary>
        /// Validate the Harmonic Input for the HomeEnergy module
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForHomeEnergy()
        {
            LVEmsGlobal.ErrorType errorType = LVEmsGlobal.ErrorType.NO_ERROR;

            // The two type-specific blocks below add conflicts on top of the codes that all home
            // energy types reject further down. The HF inverter rejects codes 2, 6 and 7, and the
            // LF inverter rejects 6 and 7.
            if (homeEnergyController.GetHomeEnergyType() == LVEmsHomeEnergy.FunctionType.SolarWindPowerInverterHF)
            {
                if (harmonicController.GetHarmonicInput() == 2)
                {
                    errorType = LVEmsGlobal.ErrorType.HOME_E2;
                }

                if (harmonicController.GetHarmonicInput() == 6)
                {
                    errorType = LVEmsGlobal.ErrorType.HOME_I2;
                }

                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.HOME_I3;
                }
            }

            // This is a separate if, not else-if, but the two types cannot both match, so at most
            // one of these blocks runs. The LF inverter has no check for code 2.
            if (homeEnergyController.GetHomeEnergyType() == LVEmsHomeEnergy.FunctionType.SolarPowerInverterLF)
            {
                if (harmonicController.GetHarmonicInput() == 6)
                {
                    errorType = LVEmsGlobal.ErrorType.HOME_I2;
                }

                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.HOME_I3;
                }
            }

            // These last three checks sit outside any type test, so every home energy type,
            // including ones with no block above, rejects codes 8, 3 and 4. Example: any type with
            // code 3 gives HOME_E3. Code 2 gives HOME_E2 only for the HF inverter and NO_ERROR for
            // other types.
            if (harmonicController.GetHarmonicInput() == 8)
            {
                errorType = LVEmsGlobal.ErrorType.HOME_I4;
            }

            if (harmonicController.GetHarmonicInput() == 3)
            {
                errorType = LVEmsGlobal.ErrorType.HOME_E3;
            }

            if (harmonicController.GetHarmonicInput() == 4)
            {
                errorType = LVEmsGlobal.ErrorType.HOME_E4;
            }

            return errorType;
        }

        /// <summary>
        /// Validate the Harmonic Input for the Dfig module
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForDfig()
        {
            // Both DFIG types reject the same codes: 9–11 as DFIG_AI1–AI3, 7 and 8 as DFIG_I3 and
            // DFIG_I4, and 4 as DFIG_E4. Codes 1, 2, 3, 5 and 6 are accepted, and other DFIG types
            // return NO_ERROR.
            LVEmsGlobal.ErrorType errorType = LVEmsGlobal.ErrorType.NO_ERROR;

            if (dfigController.GetDfigType() == LVEmsDfig.FunctionType.DfigSingleConverter)
            {
                // Example: the single-converter DFIG with code 11 gives DFIG_AI3, and with code 5
                // gives NO_ERROR.
                if (harmonicController.GetHarmonicInput() == 9)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_AI1;
                }

                if (harmonicController.GetHarmonicInput() == 10)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_AI2;
                }

                if (harmonicController.GetHarmonicInput() == 11)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_AI3;
                }

                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_I4;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_E4;
                }
            }
            else if (dfigController.GetDfigType() == LVEmsDfig.FunctionType.DfigDualConverter)
            {
                // The dual-converter branch repeats the single-converter checks exactly. A change
                // to one branch has to be copied to the other.
                if (harmonicController.GetHarmonicInput() == 9)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_AI1;
                }

                if (harmonicController.GetHarmonicInput() == 10)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_AI2;
                }

                if (harmonicController.GetHarmonicInput() == 11)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_AI3;
                }

                if (harmonicController.GetHarmonicInput() == 7)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_I3;
                }

                if (harmonicController.GetHarmonicInput() == 8)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_I4;
                }

                if (harmonicController.GetHarmonicInput() == 4)
                {
                    errorType = LVEmsGlobal.ErrorType.DFIG_E4;
                }
            }

            return errorType;
        }
    }
}
