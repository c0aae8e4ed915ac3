/*
 * Exposes the parameter and control side of the acquisition controller. Most public methods
 * forward straight to one of three data receivers (dataReceiver for the 9063, data8960Receiver,
 * data8540Receiver) or to a per-function controller such as dfigController, chopperController or
 * _8960Controller. Connect picks module indices and starts the three receiver threads, InitModules
 * initializes the modules and derives the combined connectionMode, and Disconnect and Dispose stop
 * the threads again. Buffers, connection mode and stopping go to all three receivers, while input
 * ranges, clipping and serial-number queries go to the 9063 receiver. Private validators at the
 * end compare the metering controller's enabled-input flags with the configured chopper, PMSM,
 * thyristor, SVC or generator function and return a single ErrorType.
 */
using System;

namespace RaltaLia.GarmeTec.Acq
{
    internal partial class LVEmsDaiController : MarshalByRefObject, LVEmsCommon.IEmsDaiController, RaltaLia.Acq.IController, RaltaLia.Acq.IBufferController
    {
        #region Parameter methods
        //
        // Dfig 8960 controls
        //
        public void SetDfigOutput1N(LVEmsCommon.LVEmsDfig.QState ch1N)
        {
            // Each Dfig setter below passes its value straight to dfigController; this class adds
            // no range checks or state of its own, so limits on values live in dfigController.
            dfigController.SetDfigOutput1N(ch1N);
        }
        // 2
        public void SetDfigOutput2P(LVEmsCommon.LVEmsDfig.QState ch2P)
        {
            dfigController.SetDfigOutput2P(ch2P);
        }
        public void SetDfigOutput2N(LVEmsCommon.LVEmsDfig.QState ch2N)
        {
            dfigController.SetDfigOutput2N(ch2N);
        }
        // 3
        public void SetDfigOutput3P(LVEmsCommon.LVEmsDfig.QState ch3P)
        {
            dfigController.SetDfigOutput3P(ch3P);
        }
        public void SetDfigOutput3N(LVEmsCommon.LVEmsDfig.QState ch3N)
        {
            dfigController.SetDfigOutput3N(ch3N);
        }

        /// <summary>
        /// Power on/off is handled like the output states: forwarded unchanged to dfigController.
        /// </summary>
        public void SetDfigPower(bool power)
        {
            dfigController.SetDfigPower(power);
        }

        /// <summary>
        /// The speed command is an int while the gains and current setpoints below are floats; each
        /// is forwarded as given.
        /// </summary>
        public void SetDfigSpeedCommand(int value)
        {
            dfigController.SetDfigSpeedCommand(value);
        }

        public void SetDfigSpeedKp(float value)
        {
            dfigController.SetDfigSpeedKp(value);
        }

        public void SetDfigSpeedKi(float value)
        {
            dfigController.SetDfigSpeedKi(value);
        }

        public void SetDfigIq(float value)
        {
            dfigController.SetDfigIq(value);
        }

        public void SetDfigId(float value)
        {
            dfigController.SetDfigId(value);
        }

        public void SetDfigFluxKp(float value)
        {
            dfigController.SetDfigFluxKp(value);
        }

        public void SetDfigFluxKi(float value)
        {
            dfigController.SetDfigFluxKi(value);
        }

        public void SetDfigTorqueKp(float value)
        {
            dfigController.SetDfigTorqueKp(value);
        }

        public void SetDfigTorqueKi(float value)
        {
            dfigController.SetDfigTorqueKi(value);
        }

        public void SetDfigReactiveKp(float value)
        {
            dfigController.SetDfigReactiveKp(value);
        }

        public void SetDfigReactiveKi(float value)
        {
            dfigController.SetDfigReactiveKi(value);
        }

        /// <summary>
        /// Lets dfigController refresh its state on demand; nothing here tracks when that is
        /// needed.
        /// </summary>
        public void RefreshDfig()
        {
            dfigController.RefreshDfig();
        }

        //
        // End Dfig 8960 controls
        //

        /// <summary>
        /// Set by Connect, cleared by Disconnect.
        /// </summary>
        private bool connected;

        /// <summary>
        /// Takes the first module of each kind, -1 when it is absent (its receiver then runs
        /// stand-alone at InitModules), and starts the three acquisition threads.
        /// </summary>
        public void Connect()
        {
            SetModule9063Index(IsModuleValid((int)LVEmsCommon.LVEmsGlobal.Module.Module9063, 0) ? 0 : -1);
            SetModule8960Index(IsModuleValid((int)LVEmsCommon.LVEmsGlobal.Module.Module8960, 0) ? 0 : -1);
            SetModule8540Index(IsModuleValid((int)LVEmsCommon.LVEmsGlobal.Module.Module8540, 0) ? 0 : -1);
            StartThread9063();
            StartThread8960();
            StartThread8540();
            // The flag is set once the three threads have been started, even when every module
            // index was set to -1, so IsConnected reports that Connect ran, not that any hardware
            // answered.
            connected = true;
        }

        /// <summary>
        /// Stops all three receiver threads but does not dispose them; Dispose is the method that
        /// also releases the receivers.
        /// </summary>
        public void Disconnect()
        {
            dataReceiver.Stop();
            data8960Receiver.Stop();
            data8540Receiver.Stop();
            connected = false;
        }

        public bool IsConnected()
        {
            return connected;
        }

        /// <summary>
        /// Queues a CloseLVDAM command to the 9063 and then to the 8960 receiver, marking each
        /// receiver Ended right after its command is queued. The 8540 receiver gets no command
        /// here.
        /// </summary>
        public bool CloseLVDAM()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsCommon.LVEmsGlobal.Commands.CloseLVDAM;
            cmd.command = new byte[1];
            cmd.command[0] = 0;
            cmd.length = 0;
            cmd.module = LVEmsCommon.LVEmsGlobal.Module.Module9063;
            // PoolAdding.Always is passed so the command is queued by that receiver's own rule for
            // this mode; the bool it returns becomes the first part of the result.
            bool returnValue = dataReceiver.AddCommand9063(cmd, LVEmsCommon.LVEmsGlobal.PoolAdding.Always);
            // Ended is set straight after queuing, without waiting for the command to be sent.
            dataReceiver.Ended = true;
            // stop the 8960
            cmd = new LVEmsCommand();
            cmd.name = LVEmsCommon.LVEmsGlobal.Commands.CloseLVDAM;
            cmd.command = new byte[1];
            cmd.command[0] = 0;
            cmd.length = 0;
            cmd.module = LVEmsCommon.LVEmsGlobal.Module.Module8960;
            // Because of the short-circuit &&, the 8960 command is queued only if the 9063 command
            // was accepted; if the first call returned false, AddCommand8960 is never called,
            // although Ended is still set on the next line.
            returnValue = returnValue && data8960Receiver.AddCommand8960(cmd, LVEmsCommon.LVEmsGlobal.PoolAdding.Always);
            data8960Receiver.Ended = true;
            return returnValue;

        }

        /// <summary>
        /// The deconnection timer is reset before the start request, so the timer counts from this
        /// start attempt.
        /// </summary>
        public bool Start8960()
        {
            // reset the Deconnection Timer
            _8960Controller.Reset8960DeconnectionTimer();
            return _8960Controller.Start8960();
        }

        public bool Close8960()
        {
            return _8960Controller.Close8960();
        }

        public bool Start8540()
        {
            return _8540Controller.Start8540();
        }

        public bool Close8540()
        {
            return _8540Controller.Close8540();
        }

        public bool OpenChoppers()
        {
            return chopperController.OpenChoppers();
        }

        public bool CloseChoppers()
        {
            return chopperController.CloseChoppers();
        }

        public bool OpenPmsm()
        {
            return pmsmController.OpenPmsm();
        }

        public bool ClosePmsm()
        {
            return pmsmController.ClosePmsm();
        }

        public bool OpenHomeEnergy()
        {
            return homeEnergyController.OpenHomeEnergy();
        }

        public bool CloseHomeEnergy()
        {
            return homeEnergyController.CloseHomeEnergy();
        }

        public bool OpenThyristors()
        {
            return thyristorController.OpenThyristors();
        }

        public bool CloseThyristors()
        {
            return thyristorController.CloseThyristors();
        }

        public bool OpenSvc()
        {
            return svcController.OpenSvc();
        }

        public bool CloseSvc()
        {
            return svcController.CloseSvc();
        }

        public bool OpenPwmRectifier()
        {
            return pwmRectifierController.OpenPwmRectifier();
        }

        public bool ClosePwmRectifier()
        {
            return pwmRectifierController.ClosePwmRectifier();
        }

        public bool OpenStatCom()
        {
            return statComController.OpenStatCom();
        }

        public bool CloseStatCom()
        {
            return statComController.CloseStatCom();
        }

        public bool OpenGeneratorCtrl()
        {
            return generatorController.OpenGeneratorCtrl();
        }

        public bool CloseGeneratorCtrl()
        {
            return generatorController.CloseGeneratorCtrl();
        }

        public bool OpenSynchroscope()
        {
            return synchroscopeController.OpenSynchroscope();
        }

        public bool CloseSynchroscope()
        {
            return synchroscopeController.CloseSynchroscope();
        }

        public bool OpenDfig()
        {
            return dfigController.OpenDfig();
        }

        public bool CloseDfig()
        {
            return dfigController.CloseDfig();
        }

        /// <summary>
        /// Only the models 9063 and 8960 are routed to a receiver; for any other model number
        /// neither branch runs and version keeps whatever value the caller passed in.
        /// </summary>
        public void GetFirmwareVersion(int model, ref int version)
        {
            if (model == 9063)
            {
                dataReceiver.GetFirmwareVersion(model, ref version);
            }
            if (model == 8960)
            {
                data8960Receiver.GetFirmwareVersion(model, ref version);
            }
        }

        public string GetModuleSerialNumber()
        {
            return dataReceiver.GetModuleSerialNumber();
        }

        public string GetModule8960SerialNumber()
        {
            return data8960Receiver.GetModuleSerialNumber();
        }

        /// <summary>
        /// The same buffer object is registered with all three receivers, so it can receive data
        /// from every module; RemoveBuffer undoes this on all three.
        /// </summary>
        public void AddBuffer(RaltaLia.Acq.LVAcqDataBuffer acqBuffer)
        {
            dataReceiver.AddBuffer(acqBuffer);
            data8960Receiver.AddBuffer(acqBuffer);
            data8540Receiver.AddBuffer(acqBuffer);
        }

        /// <summary>
        /// The mode is pushed to every receiver and remembered in connectionMode, but a later
        /// InitModules recomputes connectionMode from what the receivers report.
        /// </summary>
        public void SetConnectionMode(ModuleConnectionMode mode)
        {
            dataReceiver.SetConnectionMode(mode);
            data8960Receiver.SetConnectionMode(mode);
            data8540Receiver.SetConnectionMode(mode);
            connectionMode = mode;
        }

        public void DeleteModule9063()
        {
            dataReceiver.DeleteModule9063();
        }

        /// <summary>
        /// Initializes the 9063 and then the 8960 receiver, stopping with false at the first
        /// failure and leaving connectionMode unchanged in that case. The 8540 init cannot make
        /// this method return false. The combined mode is chosen by priority: StandAlone if any of
        /// the three receivers reports it, else Virtual if the 9063 or the 8960 reports it, else
        /// Connect.
        /// </summary>
        public bool InitModules()
        {
            // init 9063
            if (dataReceiver.InitModule9063() == false)
            {
                return false;
            }
            // Each mode is read right after its own init, so it reflects what that init decided.
            ModuleConnectionMode mode_9063 = dataReceiver.GetConnectionMode();
            // init 8960
            if (data8960Receiver.InitModule8960() == false)
            {
                return false;
            }
            ModuleConnectionMode mode_8960 = data8960Receiver.GetConnectionMode();
            // Only the 8540's mode, not its init result, is used below.
            data8540Receiver.InitModule8540();
            ModuleConnectionMode mode_8540 = data8540Receiver.GetConnectionMode();
            // Example: 9063 Connect, 8960 Virtual, 8540 Connect gives Virtual; 9063 Virtual, 8960
            // Connect, 8540 StandAlone gives StandAlone. A Virtual 8540 alone does not make the
            // combined mode Virtual.
            if ((mode_9063 == ModuleConnectionMode.StandAlone) || (mode_8960 == ModuleConnectionMode.StandAlone) || (mode_8540 == ModuleConnectionMode.StandAlone))
            {
                connectionMode = ModuleConnectionMode.StandAlone;
            }
            else if ((mode_9063 == ModuleConnectionMode.Virtual) || (mode_8960 == ModuleConnectionMode.Virtual))
            {
                connectionMode = ModuleConnectionMode.Virtual;
            }
            else
            {
                connectionMode = ModuleConnectionMode.Connect;
            }

            // When Connect found no module of any kind (all three indices -1), the combined mode
            // is forced to StandAlone whatever the receivers reported.
            if ((dataReceiver.Module9063Index == -1) &&
                (data8960Receiver.Module8960Index == -1) &&
                (data8540Receiver.Module8540Index == -1))
            {
                connectionMode = ModuleConnectionMode.StandAlone;
            }
            return true;
        }

        public void SetModule9063Index(int index)
        {
            dataReceiver.Module9063Index = index;
        }

        public void SetModule8960Index(int index)
        {
            data8960Receiver.Module8960Index = index;
        }

        public void SetModule8540Index(int index)
        {
            data8540Receiver.Module8540Index = index;
        }

        public ModuleConnectionMode GetConnectionMode()
        {
            return connectionMode;
        }

        /// <summary>
        /// Probes a module by building a temporary AcqWrapped for the given module kind and index,
        /// reading its validity and disposing it; Connect calls this with index 0 for each of the
        /// three module kinds.
        /// </summary>
        public bool IsModuleValid(int module, int index)
        {
            RaltaLia.LorvaNo.AcqWrapped acqWrapped = new RaltaLia.LorvaNo.AcqWrapped(module, index, 1000);
            bool ret = acqWrapped.GetModuleValid();
            acqWrapped.Dispose();
            return ret;
        }

        /// <summary>
        /// After the 9063 receiver takes the new voltage range, outputController.UpdateRange is
        /// called so it works with the new range; skipping it would leave outputController on the
        /// old setting.
        /// </summary>
        public void SetInputRangeE(int index, RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.InputRangeE range)
        {
            dataReceiver.SetInputRangeE(index, range);
            outputController.UpdateRange();

        }

        /// <summary>
        /// Both range getters below read from the 9063 receiver: GetInputRangeE and
        /// GetInputRangeSettingE are separate receiver calls and may return different values.
        /// </summary>
        public RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.InputRangeE GetInputRangeE(int index)
        {
            return dataReceiver.GetInputRangeE(index);
        }

        public RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.InputRangeE GetInputRangeSettingE(int index)
        {
            return dataReceiver.GetInputRangeSettingE(index);
        }

        /// <summary>
        /// Current ranges follow the same pattern as voltage ranges: set on the 9063 receiver, then
        /// outputController.UpdateRange.
        /// </summary>
        public void SetInputRangeI(int index, RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.InputRangeI range)
        {
            dataReceiver.SetInputRangeI(index, range);
            outputController.UpdateRange();
        }

        public RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.InputRangeI GetInputRangeI(int index)
        {
            return dataReceiver.GetInputRangeI(index);
        }

        public RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.InputRangeI GetInputRangeSettingI(int index)
        {
            return dataReceiver.GetInputRangeSettingI(index);
        }

        /// <summary>
        /// Only instrument 0 (the metering controller) reports a sample frequency; every other ID
        /// returns 0.0f.
        /// </summary>
        public float GetSampleFrequency(int instrumentID)
        {
            switch (instrumentID)
            {
                case 0:
                    return meteringController.SampleFreq;
            }

            return 0.0f;
        }

        /// <summary>
        /// The value is stored as BaseFreq on the metering controller for ID 0 or on the series
        /// compensation controller for ID 8; other IDs are ignored.
        /// </summary>
        public void SetBaseFrequency(int instrumentID, float samplingFrequency)
        {
            switch (instrumentID)
            {
                case 0:
                    meteringController.BaseFreq = samplingFrequency;
                    break;
                case 8:
                    seriesCompensationController.BaseFreq = samplingFrequency;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clipping is answered by the 9063 receiver alone, for the given input number.
        /// </summary>
        public bool Clipping(int input)
        {
            return dataReceiver.Clipping(input);
        }

        /// <summary>
        /// These thread start and stop methods each act on a single receiver; Connect and
        /// Disconnect call them for all three.
        /// </summary>
        public void StartThread9063()
        {
            dataReceiver.Start();
        }

        public void StartThread8960()
        {
            data8960Receiver.Start();
        }

        public void StartThread8540()
        {
            data8540Receiver.Start();
        }

        public void StopThread9063()
        {
            dataReceiver.Stop();
        }

        public void StopThread8960()
        {
            data8960Receiver.Stop();
        }

        public void StopThread8540()
        {
            data8540Receiver.Stop();
        }

        /// <summary>
        /// All three receivers are stopped before any of them is disposed, and connected is cleared
        /// as in Disconnect.
        /// </summary>
        public void Dispose()
        {
            dataReceiver.Stop();
            data8960Receiver.Stop();
            data8540Receiver.Stop();
            connected = false;
            dataReceiver.Dispose();
            data8960Receiver.Dispose();
            data8540Receiver.Dispose();
        }

        /// <summary>
        /// Mirrors AddBuffer: the buffer is removed from each of the three receivers.
        /// </summary>
        public void RemoveBuffer(RaltaLia.Acq.LVAcqDataBuffer buffer)
        {
            dataReceiver.RemoveBuffer(buffer);
            data8960Receiver.RemoveBuffer(buffer);
            data8540Receiver.RemoveBuffer(buffer);
        }


        /// <summary>
        /// The 8960 charger and discharger queries are answered by _8960Controller, not by the 8960
        /// data receiver.
        /// </summary>
        public LVEmsCommon.LVEms8960.DischargeStep Get8960DischargerStep()
        {
            return _8960Controller.Get8960DischargerStep();
        }
        
        public LVEmsCommon.LVEms8960.ChargeStep Get8960ChargerStep()
        {
            return _8960Controller.Get8960ChargerStep();
        }

        public double Get8960DischargerDuration()
        {
            return _8960Controller.Get8960DischargerDuration();
        }

        public LVEmsCommon.LVEms8960.StopParameter Get8960StopParameter()
        {
            return _8960Controller.Get8960StopParameter();
        }

        /// <summary>
        /// Error types are kept per module in the 9063 and 8960 receivers; the 8540 receiver has no
        /// error accessors in this class.
        /// </summary>
        public LVEmsCommon.LVEmsGlobal.ErrorType GetErrorType9063()
        {
            return dataReceiver.GetErrorType9063();
        }

        public LVEmsCommon.LVEmsGlobal.ErrorType GetErrorType8960()
        {
            return data8960Receiver.GetErrorType8960();
        }

        public void SetErrorType9063(LVEmsCommon.LVEmsGlobal.ErrorType errorType)
        {
            dataReceiver.SetErrorType9063(errorType);
        }

        public void SetErrorType8960(LVEmsCommon.LVEmsGlobal.ErrorType errorType)
        {
            data8960Receiver.SetErrorType8960(errorType);
        }

        /// <summary>
        /// The deconnection counts come from the receivers of each module.
        /// </summary>
        public int Get8960NbDeconnection()
        {
            return data8960Receiver.Get8960NbDeconnection();
        }

        public int Get9063NbDeconnection()
        {
            return dataReceiver.Get9063NbDeconnection();
        }
        #endregion

        #region Control methods
        /// <summary>
        /// Returns an error when metering has enabled an input that the configured chopper function
        /// also checks. Index use: 6 for E4, 7 for I4, 8 for AI1, 9 for AI2. When several checks
        /// match, the later assignment wins.
        /// </summary>
        private LVEmsCommon.LVEmsGlobal.ErrorType ValidateMeteringInputForChopper()
        {
            LVEmsCommon.LVEmsGlobal.ErrorType ret = LVEmsCommon.LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] enableFlags = new bool[16];
            // The freshly allocated array is replaced by the one returned from the metering
            // controller, so its length is whatever GetInputEnabled returns.
            enableFlags = meteringController.GetInputEnabled();
            if ((chopperController.GetChopperType() == LVEmsCommon.LVEmsChopper.FunctionType.FeedbackBuckChopper) || (chopperController.GetChopperType() == LVEmsCommon.LVEmsChopper.FunctionType.FeedbackBoostChopper))
            {
                // For the feedback chopper types, the reference-input check comes first and the
                // feedback check may then overwrite it: reference AI1 with flag 8 set plus
                // feedback E4 with flag 6 set returns CHOPPER_FEEDBACK_E4.
                if ((chopperController.GetChopperRefInput() == LVEmsCommon.LVEmsChopper.ReferenceInputEnum.AI1) || (chopperController.GetChopperRefInput() == LVEmsCommon.LVEmsChopper.ReferenceInputEnum.AI1Full))
                {
                    if (enableFlags[8] == true)
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.CHOPPER_REFINPUT_AI1;
                    }
                }
                // The E4I4 feedback is flagged if either flag 6 or flag 7 is set; feedback values
                // without a case leave the result unchanged.
                switch (chopperController.GetChopperFeedback())
                {
                    case LVEmsCommon.LVEmsChopper.FeedbackEnum.E4:
                        if (enableFlags[6] == true)
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_E4;
                        }
                        break;
                    case LVEmsCommon.LVEmsChopper.FeedbackEnum.I4:
                        if (enableFlags[7] == true)
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_I4;
                        }
                        break;
                    case LVEmsCommon.LVEmsChopper.FeedbackEnum.AI2:
                        if (enableFlags[9] == true)
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_AI2;
                        }
                        break;
                    case LVEmsCommon.LVEmsChopper.FeedbackEnum.E4I4:
                        if ((enableFlags[6] == true) || (enableFlags[7] == true))
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_E4I4;
                        }
                        break;
                    default:
                        break;
                }
            }
            // The insulated DC-to-DC converter only checks flag 6 (E4).
            if (chopperController.GetChopperType() == LVEmsCommon.LVEmsChopper.FunctionType.InsulatedDCToDCConverter)
            {
                if (enableFlags[6] == true)
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.CHOPPER_E4;
                }
            }
            // NO_ERROR is returned when the chopper type matches none of the checked types or no
            // checked flag is set.
            return ret;
        }


        /// <summary>
        /// Checks the PMSM configuration against the metering flags: 8, 9, 10 for AI1 to AI3, 5 for
        /// I3, 6 for E4, 7 for I4, 11 for AI4. Checks run in that order and each match overwrites
        /// the previous one, so with flags 8 and 7 both set the result is PMSM_I4.
        /// </summary>
        private LVEmsCommon.LVEmsGlobal.ErrorType ValidateMeteringInputForPmsm()
        {
            LVEmsCommon.LVEmsGlobal.ErrorType ret = LVEmsCommon.LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] enableFlags = new bool[16];
            enableFlags = meteringController.GetInputEnabled();
            // The brushless DC motor checks only the three inputs AI1 to AI3.
            if (pmsmController.GetPmsmType() == LVEmsCommon.LVEmsPmsm.FunctionType.BrushlessDCMotor)
            {
                if (enableFlags[8])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI1;
                }
                if (enableFlags[9])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI2;
                }
                if (enableFlags[10])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI3;
                }
            }
            else if (pmsmController.GetPmsmType() == LVEmsCommon.LVEmsPmsm.FunctionType.PmsmController)
            {
                // For the PMSM controller, inputs are checked only in VectorControl mode; any
                // other control mode returns NO_ERROR.
                if (pmsmController.GetPmsmControlMode() == LVEmsCommon.LVEmsPmsm.ControlModeEnum.VectorControl)
                {
                    if (enableFlags[8])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI1;
                    }
                    if (enableFlags[9])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI2;
                    }
                    if (enableFlags[10])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI3;
                    }
                    if (enableFlags[5])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_I3;
                    }
                    if (enableFlags[6])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_E4;
                    }
                    if (enableFlags[7])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_I4;
                    }
                    // AI4 (flag 11) is checked only when the command input is not Internal.
                    if (pmsmController.GetPmsmCommandInput() != LVEmsCommon.LVEmsPmsm.CommandInputEnum.Internal)
                    {
                        if (enableFlags[11])
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI4;
                        }
                    }
                }
            }
            else if (pmsmController.GetPmsmType() == LVEmsCommon.LVEmsPmsm.FunctionType.PmsgController)
            {
                if (enableFlags[8])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI1;
                }
                if (enableFlags[9])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI2;
                }
                if (enableFlags[10])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI3;
                }
                if (enableFlags[5])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_I3;
                }
                if (enableFlags[6])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_E4;
                }
                if (enableFlags[7])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_I4;
                }
                // The PMSG controller checks the same inputs as vector control, with AI4 checked
                // only when the MPP tracker is On instead of depending on the command input.
                if (pmsmController.GetPmsmMPPTracker() == LVEmsCommon.LVEmsPmsm.MPPTrackerEnum.On)
                {
                    if (enableFlags[11])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.PMSM_AI4;
                    }
                }
            }
            // Any PMSM type other than the three above returns NO_ERROR.
            return ret;
        }


        /// <summary>
        /// Checks the thyristor configuration in three stages that can each overwrite the result:
        /// first by function type, then the reference input for six bridge or AC-power types, then
        /// the feedback for ThreePhaseBridgeFeedback. Flags used: 4 for E3, 6 for E4, 7 for I4, 8
        /// for AI1, 9 for AI2.
        /// </summary>
        private LVEmsCommon.LVEmsGlobal.ErrorType ValidateMeteringInputForThyristor()
        {
            LVEmsCommon.LVEmsGlobal.ErrorType ret = LVEmsCommon.LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] enableFlags = new bool[16];
            enableFlags = meteringController.GetInputEnabled();
            // Direct-on-line starter checks I4 only, soft starter checks I4 then E4, and every
            // other type falls to the else branch that checks E4.
            if (thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.DirectOnLineStarter)
            {
                if (enableFlags[7])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_I4;
                }
            }
            else if (thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.SoftStarter)
            {
                if (enableFlags[7])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_I4;
                }
                if (enableFlags[6])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_E4;
                }
            }
            else
            {
                if (enableFlags[6])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_E4;
                }
            }

            // Example: ThreePhaseBridge with reference AI1, flags 6 and 8 set: the else branch
            // above sets THYRISTOR_E4, then this stage replaces it with THYRISTOR_AI1.
            if ((thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.FiringControl) ||
                (thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.SinglePhaseBridge) ||
                (thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.ThreePhaseBridge) ||
                (thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback) ||
                (thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.SinglePhaseACPower) ||
                (thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.ThreePhaseACPower))
            {
                if ((thyristorController.GetThyristorRefInput() == LVEmsCommon.LVEmsThyristor.ControlInputEnum.AI1) ||
                    (thyristorController.GetThyristorRefInput() == LVEmsCommon.LVEmsThyristor.ControlInputEnum.CompAI1))
                {
                    if (enableFlags[8])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_AI1;
                    }
                }
            }


            // Only the bridge with feedback has a feedback stage; for instance flags 6 and 4 with
            // feedback E3 end as THYRISTOR_E3, replacing the earlier E4 result.
            if (thyristorController.GetThyristorType() == LVEmsCommon.LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback)
            {
                switch (thyristorController.GetThyristorFeedback())
                {
                    case LVEmsCommon.LVEmsThyristor.FeedbackEnum.E3:
                        if (enableFlags[4])
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_E3;
                        }
                        break;
                    case LVEmsCommon.LVEmsThyristor.FeedbackEnum.I4:
                        if (enableFlags[7])
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_I4;
                        }
                        break;
                    case LVEmsCommon.LVEmsThyristor.FeedbackEnum.AI2:
                        if (enableFlags[9])
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_AI2;
                        }
                        break;
                    case LVEmsCommon.LVEmsThyristor.FeedbackEnum.E3I4:
                        if ((enableFlags[4]) || (enableFlags[7]))
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_E3I4;
                        }
                        break;
                    // E3RMS feedback checks the same flag 4 and reports the same THYRISTOR_E3
                    // error as E3.
                    case LVEmsCommon.LVEmsThyristor.FeedbackEnum.E3RMS:
                        if (enableFlags[4])
                        {
                            ret = LVEmsCommon.LVEmsGlobal.ErrorType.THYRISTOR_E3;
                        }
                        break;
                    default:
                        break;
                }
            }
            // A type with no matching checks, or no flags set, returns NO_ERROR.
            return ret;
        }

        /// <summary>
        /// Only the automatic static VAR compensator is checked; any other SVC type returns
        /// NO_ERROR.
        /// </summary>
        private LVEmsCommon.LVEmsGlobal.ErrorType ValidateMeteringInputForSvc()
        {
            LVEmsCommon.LVEmsGlobal.ErrorType ret = LVEmsCommon.LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] enableFlags = new bool[16];
            enableFlags = meteringController.GetInputEnabled();
            if (svcController.GetSvcType() == LVEmsCommon.LVEmsSvc.FunctionType.AutomaticStaticVarCompensator)
            {
                if (enableFlags[6])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.SVC_E4;
                }
                // Flag 6 (E4) is checked in every mode; voltage mode then checks flag 4 (E3) and
                // reactive-power mode checks flag 5 (I3) then flag 7 (I4), each able to overwrite
                // the E4 result.
                if (svcController.GetSvcModeSVC() == LVEmsCommon.LVEmsSvc.CtrlModeSVC.AutomaticVoltage)
                {
                    if (enableFlags[4])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.SVC_E3;
                    }
                }
                if (svcController.GetSvcModeSVC() == LVEmsCommon.LVEmsSvc.CtrlModeSVC.AutomaticReactivePower)
                {
                    if (enableFlags[5])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.SVC_I3;
                    }
                    if (enableFlags[7])
                    {
                        ret = LVEmsCommon.LVEmsGlobal.ErrorType.SVC_I4;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Checks the generator function against the metering flags in the order 2 (E2), 4 (E3), 6
        /// (E4), 5 (I3), 7 (I4). Each match overwrites the last, so with flags 2 and 7 set the
        /// result is GENERATOR_I4.
        /// </summary>
        private LVEmsCommon.LVEmsGlobal.ErrorType ValidateMeteringInputForGenerator()
        {
            LVEmsCommon.LVEmsGlobal.ErrorType ret = LVEmsCommon.LVEmsGlobal.ErrorType.NO_ERROR;
            bool[] enableFlags = new bool[16];
            enableFlags = meteringController.GetInputEnabled();
            // GeneratorCtrl and HydropowerGenParalleling check E2 as well; the two infinite-bus
            // types skip flag 2 and check the other four.
            if (generatorController.GetGeneratorCtrlType() == LVEmsCommon.LVEmsGeneratorCtrl.FunctionType.GeneratorCtrl)
            {
                if (enableFlags[2])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E2;
                }
                if (enableFlags[4])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E3;
                }
                if (enableFlags[6])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
                if (enableFlags[5])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_I3;
                }
                if (enableFlags[7])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsCommon.LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBusBal)
            {
                if (enableFlags[4])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E3;
                }
                if (enableFlags[6])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
                if (enableFlags[5])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_I3;
                }
                if (enableFlags[7])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsCommon.LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBus)
            {
                if (enableFlags[4])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E3;
                }
                if (enableFlags[6])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
                if (enableFlags[5])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_I3;
                }
                if (enableFlags[7])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
            }
            else if (generatorController.GetGeneratorCtrlType() == LVEmsCommon.LVEmsGeneratorCtrl.FunctionType.HydropowerGenParalleling)
            {
                if (enableFlags[2])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E2;
                }
                if (enableFlags[4])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E3;
                }
                if (enableFlags[6])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_E4;
                }
                if (enableFlags[5])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_I3;
                }
                if (enableFlags[7])
                {
                    ret = LVEmsCommon.LVEmsGlobal.ErrorType.GENERATOR_I4;
                }
            }
            // Generator types outside the four handled here return NO_ERROR.
            return ret;
        }


        #endregion
    }
}
