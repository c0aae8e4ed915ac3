/*
 * Holds private checks that compare the phasor and harmonic input selections against the inputs
 * the active function of another sub-controller (generator, PWM rectifier, STATCOM, synchroscope,
 * home energy, DFIG, chopper, PMSM) also uses. Each method reads that controller's function type
 * and picks a branch. The branch then tests a fixed set of channels on phasorController or
 * harmonicController and returns NO_ERROR or an ErrorType naming the clashing channel. Within a
 * method every match overwrites the previous one, so the result names the last conflict in check
 * order. The methods change no state and depend on no call order among themselves.
 */
using System;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;
 
namespace RaltaLia.GarmeTec.Acq
{
    internal partial class LVEmsDaiController : MarshalByRefObject, IEmsDaiController, IController, IBufferController
    {
        #region validation methods
        /// <summary>
        /// A channel conflicts if it is switched on as a phasor input or chosen as the phasor
        /// reference. For example, reference 4 alone yields GENERATOR_E3 even when input 2 is off.
        /// Open-loop and paralleling test I3, I4, E2, E3 and E4. The two infinite-bus types test
        /// the same set without E2. Any other generator type returns NO_ERROR without reading
        /// phasorController.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForGenerator() 
        {
            // Each later match replaces this value rather than stopping. With input 6 on and
            // reference 6 selected, I3 is set first and then E4, so GENERATOR_E4 is returned.
            LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;
            // GetGeneratorCtrlType is called again for each else-if test, so up to four reads
            // happen before a branch is chosen or none matches.
            if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.SynchGenCtrlOpenLoop)
            {
                // The pairing used throughout this file maps input index 6 to reference 5 for I3.
                // Indices 0 to 3 pair with references 0, 2, 4 and 6 for E1 to E4. Indices 4 to 7
                // pair with references 1, 3, 5 and 7 for I1 to I4. GetPhasorRef yields one number,
                // so at most one reference comparison per branch can be true, but several input
                // flags can.
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
                // E2 is reserved only in the open-loop and paralleling branches; the infinite-bus
                // branches leave input 1 and reference 2 free.
                if (phasorController.GetPhasorInput(1) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 2)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E2;
                }
                if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBusBal)
            {
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
                if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBus)
            {
                // Same four checks as the balanced infinite-bus branch; a change to one set needs
                // the matching change in the other to keep the two types consistent.
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
                if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsGeneratorCtrl.FunctionType.HydropowerGenParalleling)
            {
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
                if (phasorController.GetPhasorInput(1) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 2)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E2;
                }
                if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E3;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
            }
            // NO_ERROR here means either no clash or a generator type outside the four handled
            // ones.
            return errorCode;
        }

        private LVEmsGlobal.ErrorType ValidatePhasorInputForPwmRectifier() 
        {
            LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;
            if (pwmRectifierController.GetPwmRectifierType() == LVEmsPwmRectifier.FunctionType.ThreePhasePWMRectifier)
            {
                if (phasorController.GetPhasorInput(4) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 1)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_I1;
                }
                if (phasorController.GetPhasorInput(5) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 3)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_I2;
                }
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_I4;
                }
                // E1 is checked only in the PWM rectifier and STATCOM methods. Input 0 and
                // reference 0 are not tested by the generator, synchroscope, home energy or DFIG
                // checks.
                if (phasorController.GetPhasorInput(0) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 0)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_E1;
                }
                if (phasorController.GetPhasorInput(1) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 2)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_E2;
                }
                if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_E3;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_E4;
                }
            }
            else if (pwmRectifierController.GetPwmRectifierType() == LVEmsPwmRectifier.FunctionType.PWMWithBuckBoost)
            {
                if (phasorController.GetPhasorInput(4) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 1)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_I1;
                }
                if (phasorController.GetPhasorInput(5) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 3)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_I2;
                }
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_I4;
                }
                if (phasorController.GetPhasorInput(0) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 0)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_E1;
                }
                if (phasorController.GetPhasorInput(1) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 2)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_E2;
                }
                if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_E3;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.PWMRECT_E4;
                }
            }
            // When several channels clash, only the last one in the I1 to E4 order is reported;
            // earlier conflicts are not visible to the caller.
            return errorCode;
        }

        /// <summary>
        /// Only the StatCom function type is checked; it reserves all eight phasor channels in the
        /// same order as the PWM rectifier. Every other type returns NO_ERROR.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForStatCom() 
        {
            LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;
            if (statComController.GetStatComType() == LVEmsStatCom.FunctionType.StatCom)
            {
                if (phasorController.GetPhasorInput(4) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 1)
                {
                    errorCode = LVEmsGlobal.ErrorType.STATCOM_I1;
                }
                if (phasorController.GetPhasorInput(5) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 3)
                {
                    errorCode = LVEmsGlobal.ErrorType.STATCOM_I2;
                }
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.STATCOM_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.STATCOM_I4;
                }
                if (phasorController.GetPhasorInput(0) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 0)
                {
                    errorCode = LVEmsGlobal.ErrorType.STATCOM_E1;
                }
                if (phasorController.GetPhasorInput(1) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 2)
                {
                    errorCode = LVEmsGlobal.ErrorType.STATCOM_E2;
                }
                if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
                {
                    errorCode = LVEmsGlobal.ErrorType.STATCOM_E3;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.STATCOM_E4;
                }
            }
            // A return of STATCOM_E4 can hide clashes on any of the seven earlier channels,
            // because each match overwrites the one before.
            return errorCode;
        }

        /// <summary>
        /// The synchroscope reserves only E3 and E4. If input 2 is on and reference 6 is selected,
        /// SYNC_E4 wins because it is tested second.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForSynchroscope() 
        {
            LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;
            if (synchroscopeController.GetSynchroscopeType() == LVEmsSynchroscope.FunctionType.Synchroscope)
            {
                if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
                {
                    errorCode = LVEmsGlobal.ErrorType.SYNC_E3;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.SYNC_E4;
                }
            }
            return errorCode;
        }

        /// <summary>
        /// Unlike the other checks, the I4, E3 and E4 tests at the end sit outside any type branch.
        /// They run for every home energy type, including types not named here, so this method can
        /// return HOME_I4, HOME_E3 or HOME_E4 whatever the type.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForHomeEnergy() 
        {
            LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;

            // The HF inverter reserves E2 in addition to I2 and I3. The LF inverter below reserves
            // only I2 and I3.
            if (homeEnergyController.GetHomeEnergyType() == LVEmsHomeEnergy.FunctionType.SolarWindPowerInverterHF)
            {
                if (phasorController.GetPhasorInput(1) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 2)
                {
                    errorCode = LVEmsGlobal.ErrorType.HOME_E2;
                }
                if (phasorController.GetPhasorInput(5) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 3)
                {
                    errorCode = LVEmsGlobal.ErrorType.HOME_I2;
                }
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.HOME_I3;
                }
            }
            // This is a separate if rather than an else-if, but it compares against a different
            // type, so at most one of the two type blocks runs.
            if (homeEnergyController.GetHomeEnergyType() == LVEmsHomeEnergy.FunctionType.SolarPowerInverterLF)
            {
                if (phasorController.GetPhasorInput(5) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 3)
                {
                    errorCode = LVEmsGlobal.ErrorType.HOME_I2;
                }
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.HOME_I3;
                }
            }
            // Runs unconditionally and overwrites any code from the type blocks. With the HF type,
            // input 1 on and reference 7, the result is HOME_I4 rather than HOME_E2.
            if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
            {
                errorCode = LVEmsGlobal.ErrorType.HOME_I4;
            }
            if (phasorController.GetPhasorInput(2) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 4)
            {
                errorCode = LVEmsGlobal.ErrorType.HOME_E3;
            }
            if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
            {
                errorCode = LVEmsGlobal.ErrorType.HOME_E4;
            }
            // The E4 test runs last, so HOME_E4 takes precedence over every other home energy code
            // when its channel clashes.
            return errorCode;
        }

        /// <summary>
        /// Both DFIG converter types reserve the same three channels: I3, I4 and E4. E4 is tested
        /// last and wins when several clash. Other DFIG types return NO_ERROR.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidatePhasorInputForDfig() 
        {
            LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;
            if (dfigController.GetDfigType() == LVEmsDfig.FunctionType.DfigSingleConverter)
            {
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.DFIG_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.DFIG_I4;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.DFIG_E4;
                }
            }
            else if (dfigController.GetDfigType() == LVEmsDfig.FunctionType.DfigDualConverter)
            {
                if (phasorController.GetPhasorInput(6) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 5)
                {
                    errorCode = LVEmsGlobal.ErrorType.DFIG_I3;
                }
                if (phasorController.GetPhasorInput(7) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 7)
                {
                    errorCode = LVEmsGlobal.ErrorType.DFIG_I4;
                }
                if (phasorController.GetPhasorInput(3) == OnOffEnumFullText.On || phasorController.GetPhasorRef() == 6)
                {
                    errorCode = LVEmsGlobal.ErrorType.DFIG_E4;
                }
            }
            return errorCode;
        }

        /// <summary>
        /// Unlike the phasor checks, this method compares the single harmonic input number against
        /// the chopper's reference and feedback selections. Only the feedback buck and feedback
        /// boost types are checked; any other chopper type returns NO_ERROR.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForChopper()
        {
            LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;
            if (chopperController.GetChopperType() == LVEmsChopper.FunctionType.FeedbackBuckChopper ||
                chopperController.GetChopperType() == LVEmsChopper.FunctionType.FeedbackBoostChopper)
            {
                // Both AI1 and AI1Full reserve harmonic input 9. Other reference inputs never
                // produce CHOPPER_REFINPUT_AI1.
                if (chopperController.GetChopperRefInput() == LVEmsChopper.ReferenceInputEnum.AI1 ||
                    chopperController.GetChopperRefInput() == LVEmsChopper.ReferenceInputEnum.AI1Full)
                {
                    if (harmonicController.GetHarmonicInput() == 9)//AI1
                    {
                        errorCode = LVEmsGlobal.ErrorType.CHOPPER_REFINPUT_AI1;
                    }
                }
                // The harmonic input is one number, and the reference test uses 9 while the
                // feedback cases use 4, 8 and 10. So the reference check and the feedback check
                // cannot both match for the same harmonic input value.
                switch (chopperController.GetChopperFeedback())
                {
                    case LVEmsChopper.FeedbackEnum.E4:
                        if (harmonicController.GetHarmonicInput() == 4) //E4
                        {
                            errorCode = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_E4;
                        }
                        break;
                    case LVEmsChopper.FeedbackEnum.I4:
                        if (harmonicController.GetHarmonicInput() == 8) //I4
                        {
                            errorCode = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_I4;
                        }
                        break;
                    case LVEmsChopper.FeedbackEnum.AI2:
                        if (harmonicController.GetHarmonicInput() == 10) //AI2
                        {
                            errorCode = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_AI2;
                        }
                        break;
                    // Combined feedback reserves both harmonic inputs 4 and 8. For example,
                    // selecting 8 returns CHOPPER_FEEDBACK_E4I4, not CHOPPER_FEEDBACK_I4.
                    case LVEmsChopper.FeedbackEnum.E4I4:
                        if (harmonicController.GetHarmonicInput() == 4 ||
                            harmonicController.GetHarmonicInput() == 8) //E4 or I4
                        {
                            errorCode = LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_E4I4;
                        }
                        // Feedback values without a case here leave errorCode unchanged, so only
                        // the reference-input check can report a conflict for them.
                        break;
                }
            }
            return errorCode;
        }

        /// <summary>
        /// Assuming GetHarmonicInput returns the same number on each call, at most one test matches
        /// per branch, because each compares against a distinct value. The brushless DC motor
        /// reserves AI1 to AI3. The PMSM and PMSG controllers also reserve I3, I4 and E4, plus AI4
        /// under a further condition.
        /// </summary>
        private LVEmsGlobal.ErrorType ValidateHarmonicInputForPmsm() 
        {
            LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;
            if (pmsmController.GetPmsmType() == LVEmsPmsm.FunctionType.BrushlessDCMotor)
            {
                if (harmonicController.GetHarmonicInput() == 9)//AI1
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_AI1;
                }
                if (harmonicController.GetHarmonicInput() == 10)//AI2
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_AI2;
                }
                if (harmonicController.GetHarmonicInput() == 11)//AI3
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_AI3;
                }
            }
            else if (pmsmController.GetPmsmType() == LVEmsPmsm.FunctionType.PmsmController)
            {
                // For the PMSM controller, conflicts are checked only in vector control mode; any
                // other control mode returns NO_ERROR.
                if (pmsmController.GetPmsmControlMode() == LVEmsPmsm.ControlModeEnum.VectorControl)
                {
                    if (harmonicController.GetHarmonicInput() == 9)//AI1
                    {
                        errorCode = LVEmsGlobal.ErrorType.PMSM_AI1;
                    }
                    if (harmonicController.GetHarmonicInput() == 10)//AI2
                    {
                        errorCode = LVEmsGlobal.ErrorType.PMSM_AI2;
                    }
                    if (harmonicController.GetHarmonicInput() == 11)//AI3
                    {
                        errorCode = LVEmsGlobal.ErrorType.PMSM_AI3;
                    }
                    if (harmonicController.GetHarmonicInput() == 7)//I3
                    {
                        errorCode = LVEmsGlobal.ErrorType.PMSM_I3;
                    }
                    if (harmonicController.GetHarmonicInput() == 8)//I4
                    {
                        errorCode = LVEmsGlobal.ErrorType.PMSM_I4;
                    }
                    if (harmonicController.GetHarmonicInput() == 4)//E4
                    {
                        errorCode = LVEmsGlobal.ErrorType.PMSM_E4;
                    }
                    // Harmonic input 12 counts as a clash only while the command input is not Off.
                    // With the command input Off, selecting 12 passes.
                    if (pmsmController.GetPmsmCommandInput() != LVEmsPmsm.CommandInputEnum.Off && harmonicController.GetHarmonicInput() == 12)//AI4
                    {
                        errorCode = LVEmsGlobal.ErrorType.PMSM_AI4;
                    }
                }
            }
            else if (pmsmController.GetPmsmType() == LVEmsPmsm.FunctionType.PmsgController)
            {
                if (harmonicController.GetHarmonicInput() == 9)//AI1
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_AI1;
                }
                if (harmonicController.GetHarmonicInput() == 10)//AI2
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_AI2;
                }
                if (harmonicController.GetHarmonicInput() == 11)//AI3
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_AI3;
                }
                if (harmonicController.GetHarmonicInput() == 7)//I3
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_I3;
                }
                if (harmonicController.GetHarmonicInput() == 8)//I4
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_I4;
                }
                if (harmonicController.GetHarmonicInput() == 4)//E4
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_E4;
                }
                // For the PMSG, AI4 is reserved only while the MPP tracker is On. With the tracker
                // in any other state, harmonic input 12 is allowed.
                if (pmsmController.GetPmsmMPPTracker() == LVEmsPmsm.MPPTrackerEnum.On && harmonicController.GetHarmonicInput() == 12)//AI4
                {
                    errorCode = LVEmsGlobal.ErrorType.PMSM_AI4;
                }
            }
            // NO_ERROR here covers unhandled PMSM types, non-vector control modes and harmonic
            // inputs outside the reserved set.
            return errorCode;
        }
        #endregion
    }
}
