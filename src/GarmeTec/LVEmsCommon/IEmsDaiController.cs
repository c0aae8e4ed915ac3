using System;
using RaltaLia.Instruments;
using System.Collections;
using RaltaLia.Acq;
using RaltaLia.Settings;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Contract for the controller that drives the data acquisition and control interface:
    /// metering, scope, phasors, harmonics, analog I/O, the power-electronics functions and the
    /// 8960 and 8540 modules. It extends IController.
    /// </summary>
    interface IEmsDaiController : IController
    {
        /// <summary>
        /// Opens the link to the interface; the acquisition and module calls below assume this has
        /// been done.
        /// </summary>
        void Connect();

        /// <summary>
        /// Closes the link opened by Connect.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Reports whether the link is currently open, so callers can check before sending
        /// settings.
        /// </summary>
        bool IsConnected();

        /// <summary>
        /// return the ADC sample frequency in Hertz (Hz)
        /// </summary>
        /// <returns></returns>
        float GetSampleFrequency(int instrumentID);

        /// <summary>
        /// Set the sample base frequency in hertz (Hz)
        /// </summary>
        /// <param name="sampleFrequency"></param>
        void SetBaseFrequency(int instrumentID, float sampleFrequency);

        /// <summary>
        /// Set the AC Network connected.
        /// </summary>
        /// <param name="network"></param>
        void SetACNetwork(LVEmsGlobal.ACNetwork network);

        /// <summary>
        /// The architecture does not handle the AC source network. 
        /// </summary>
        LVEmsGlobal.ACNetwork GetACNetwork();

        /// <summary>
        /// Return the Clipping bit
        /// </summary>
        /// <returns></returns>
        bool Clipping(int input);

        /// <summary>
        /// 0 = single Phase
        /// 1 = three phase
        /// </summary>
        /// <param name="units"></param>
        void SetUnits(int units);

        /// <summary>
        /// 0 = single phase
        /// 1 = three phase
        /// </summary>
        /// <returns></returns>
        int GetUnits();

        /// <summary>
        /// Returns true when the LVDAM was closed, false when closing failed.
        /// </summary>
        bool CloseLVDAM();

        /// <summary>
        /// The version is returned through the ref parameter, so the caller must pass an
        /// initialised int.
        /// </summary>
        void GetFirmwareVersion(int model, ref int version);

        /// <summary>
        /// Not implemented. Call module serial number.
        /// </summary>
        /// <returns></returns>
        string GetModuleSerialNumber();

        /// <summary>
        /// Serial number of the 8960 module, kept apart from the main module serial number.
        /// </summary>
        string GetModule8960SerialNumber();

        /// <summary>
        /// Not used by EFT
        /// </summary>
        /// <param name="iDataTableProxy"></param>
        void SetIDataTableProxy(IDataTableProxy iDataTableProxy);

        /// <summary>
        /// Forward Error type to the module
        /// </summary>
        /// <param name="errorType"></param>
        void SetErrorType9063(LVEmsGlobal.ErrorType errorType);

        /// <summary>
        /// Forward Error type to the module 8960
        /// </summary>
        /// <param name="errorType"></param>
        void SetErrorType8960(LVEmsGlobal.ErrorType errorType);
        /// <summary>
        /// Set state of the scope
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        LVEmsGlobal.ErrorType SetStartScopeAcq(bool value, int units);
        /// <summary>
        /// Stop the scope
        /// </summary>
        void InterruptScopeAcq();

        /// <summary>
        /// Choose scope channel input
        /// </summary>
        /// <param name="channelNo">channel number</param>
        /// <param name="input">input index</param>
        void SetScopeChInput(int channelNo, int input);
        /// <summary>
        /// Define the scope clock time in seconds
        /// </summary>
        void SetTimeBase(float timeBase);

        /// <summary>
        /// Set the state of the peak detection
        /// </summary>
        /// <param name="peakDetect"></param>
        void SetScopePeakDetect(bool peakDetect);

        /// <summary>
        /// Set the trigger type
        /// </summary>
        /// <param name="type"></param>
        void SetScopeTrigType(int type);

        /// <summary>
        /// Select input source for triggering pick-up
        /// </summary>
        /// <param name="source"></param>
        void SetScopeTrigSource(int source);

        /// <summary>
        /// Select input source external for triggering pick-up
        /// </summary>
        /// <param name="sourceExt"></param>
        void SetScopeTrigSourceExt(int sourceExt);

        /// <summary>
        /// Select trigging level
        /// </summary>
        /// <param name="level"></param>
        void SetScopeTrigLevel(float level);

        /// <summary>
        /// Select trigging slope
        /// </summary>
        /// <param name="slope"></param>
        void SetScopeTrigSlope(int slope);

        /// <summary>
        /// Set trigging delay
        /// </summary>
        /// <param name="delay"></param>
        void SetScopeTrigDelay(int delay);

        /// <summary>
        /// Activate or desactivate the signal filtering
        /// </summary>
        /// <param name="filtration"></param>
        void SetScopeFiltration(bool filtration);

        /// <summary>
        /// Start/Stop of Phasor sampling
        /// </summary>
        /// <param name="value"></param>
        LVEmsGlobal.ErrorType SetStartPhasorAcq(bool value);
        
        /// <summary>
        /// Define Phasor's measurement reference
        /// </summary>
        /// <param name="input"></param>
        void SetPhasorRef(int input);
        /// <summary>
        /// Define Phasor's measurement input state
        /// </summary>
        /// <param name="input">input index</param>
        /// <param name="state">input state</param>
        void SetPhasorInput(int input, OnOffEnumFullText state);
        

        /// <summary>
        /// Start/Stop of sampling
        /// </summary>
        /// <param name="value"></param>
        LVEmsGlobal.ErrorType SetStartMeteringAcq(bool value);

        /// <summary>
        /// Select the metering input
        /// </summary>
        /// <param name="meter">input index</param>
        /// <param name="input">ArrayList</param>
        void SetMeteringInputs(int meter, ArrayList input);

        /// <summary>
        /// Set the number of samples per poll
        /// </summary>
        void SetNbSamplePerInput(int nb);

        /// <summary>
        /// Returns the value last given to SetNbSamplePerInput.
        /// </summary>
        int GetNbSamplePerInput();

        /// <summary>
        /// Set the sample frequency
        /// </summary>
        void SetSampleFrequency(float freq);

        /// <summary>
        /// Overload without an instrument ID, for the metering sample frequency set by
        /// SetSampleFrequency.
        /// </summary>
        float GetSampleFrequency();

        /// <summary>
        /// Set number of cycle pooled
        /// </summary>
        void SetNbCycles(int cycles);

        /// <summary>
        /// Start/Stop of sampling
        /// </summary>
        /// <param name="value"></param>
        LVEmsGlobal.ErrorType SetStartSCAcq(bool value);

        /// <summary>
        /// Select the SCA input
        /// </summary>
        /// <param name="meter">input index</param>
        /// <param name="input">ArrayList</param>
        void SetSCInputs(int meter, ArrayList input);

        /// <summary>
        /// Set the number of samples per poll
        /// </summary>
        void SetSCNbSamplePerInput(int nb);

        /// <summary>
        /// Returns the value last given to SetSCNbSamplePerInput.
        /// </summary>
        int GetSCNbSamplePerInput();

        /// <summary>
        /// Set the sample frequency
        /// </summary>
        void SetSCSampleFrequency(float freq);

        /// <summary>
        /// Returns the value last given to SetSCSampleFrequency.
        /// </summary>
        float GetSCSampleFrequency();

        /// <summary>
        /// Set number of cycle pooled
        /// </summary>
        void SetSCNbCycles(int cycles);

        /// <summary>
        /// Set the input voltage range
        /// </summary>
        /// <param name="index">input index</param>
        /// <param name="range">voltage range</param>
        void SetInputRangeE(int index, LVEmsGlobal.InputRangeE range);

        /// <summary>
        /// Get the input range
        /// </summary>
        LVEmsGlobal.InputRangeE GetInputRangeE(int index);

        /// <summary>
        /// Get the input range SettingValue
        /// </summary>
        LVEmsGlobal.InputRangeE GetInputRangeSettingE(int index);

        /// <summary>
        /// Set the input current range
        /// </summary>
        /// <param name="index">input index</param>
        /// <param name="range">voltage range</param>
        void SetInputRangeI(int index, LVEmsGlobal.InputRangeI range);

        /// <summary>
        /// Get the input range
        /// </summary>
        LVEmsGlobal.InputRangeI GetInputRangeI(int index);

        /// <summary>
        /// Get the input range SettingValue
        /// </summary>
        LVEmsGlobal.InputRangeI GetInputRangeSettingI(int index);

        /// <summary>
        /// Sets one simulation parameter, chosen by its index, to the given signal.
        /// </summary>
        void SetSimulationParameter(int parameter, LVEmsSignal signal);

        /// <summary>
        /// Sets the source/load switch; the state is passed as a plain integer.
        /// </summary>
        void SetSourceLoadSwitch(int state);
        
        /// <summary>
        /// Sets the encoder value, a float; the PPR setting is handled separately below.
        /// </summary>
        void SetEncoderValue(float value);

        /// <summary>
        /// Selects the encoder pulses-per-revolution from the EncoderEnum choices.
        /// </summary>
        void SetEncoderPPR(LVEmsGlobal.EncoderEnum value);

        /// <summary>
        /// Returns the PPR last set with SetEncoderPPR.
        /// </summary>
        LVEmsGlobal.EncoderEnum GetEncoderPPR();

        /// <summary>
        /// Sets the min and max of the analog input with this index.
        /// </summary>
        void SetAIInputRange(int index, float min, float max);

        /// <summary>
        /// Sets the raw integer value of the analog output with this index.
        /// </summary>
        void SetAnalogOutputValue(int index, int value);

        /// <summary>
        /// Chooses what the analog output with this index produces.
        /// </summary>
        void SetAnalogOutputFunction(int index, LVEmsAnalogOutput.FunctionType value);

        /// <summary>
        /// Chooses the waveform of the analog output with this index.
        /// </summary>
        void SetAnalogOutputWaveform(int index, LVEmsAnalogOutput.Waveform value);

        /// <summary>
        /// Set Analog Output Frequency
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetAnalogOuputFrequency(int index, float value);

        /// <summary>
        /// Set Analog Output Amplitude
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetAnalogOuputAmplitude(int index, float value);

        /// <summary>
        /// Set Analog Output Start/Stop
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetAnalogOutputStartStop(int index, StartStopStatus value);

        /// <summary>
        /// Lower limit of the analog output with this index, as an int.
        /// </summary>
        int GetOutputAOMin(int index);

        /// <summary>
        /// Upper limit of the analog output with this index, as an int.
        /// </summary>
        int GetOutputAOMax(int index);

        /// <summary>
        /// Attempts to open the Chopper(s).
        /// </summary>
        /// <returns></returns>
        bool OpenChoppers();

        /// <summary>
        /// Attempts to close the Chopper(s).
        /// </summary>
        /// <returns></returns>
        bool CloseChoppers();

        /// <summary>
        /// Set Chopper Type.
        /// </summary>
        /// <param name="chopperType"></param>
        void SetChopperType(LVEmsChopper.FunctionType chopperType);

        /// <summary>
        /// Set Chopper SwitchingFrequency.
        /// </summary>
        /// <param name="chopperType"></param>
        void SetChopperSwitchingFrequency(float frequency);

        /// <summary>
        /// Set duty cycle for the chopper.
        /// </summary>
        /// <param name="chopperType"></param>
        void SetChopperDutyCycle(float dutyCycle);

        /// <summary>
        /// Set frequency for the chopper.
        /// </summary>
        /// <param name="frequency"></param>
        void SetChopperFrequency(float frequency);

        /// <summary>
        /// Set voltage for the chopper.
        /// </summary>
        /// <param name="chopperType"></param>
        void SetChopperVoltage(float voltage);

        /// <summary>
        /// Set kneeVoltage for the chopper.
        /// </summary>
        /// <param name="chopperType"></param>
        void SetChopperKneeVoltage(float voltage);

        /// <summary>
        /// Set kneeFrequency for the chopper.
        /// </summary>
        /// <param name="chopperType"></param>
        void SetChopperKneeFrequency(float frequency);

        /// <summary>
        /// Set modulation type for the chopper.
        /// </summary>
        void SetChopperModulationType(LVEmsChopper.ModulationTypeEnum modulationType);

        /// <summary>
        /// Set the State of the Ch1P output for the chopper.
        /// </summary>
        void SetChopperOutput1P(LVEmsChopper.QState ch1P);

        /// <summary>
        /// Set the State of the Ch1n output for the chopper.
        /// </summary>
        void SetChopperOutput1N(LVEmsChopper.QState ch1N);

        /// <summary>
        /// Set the State of the Ch2P output for the chopper.
        /// </summary>
        void SetChopperOutput2P(LVEmsChopper.QState ch2P);

        /// <summary>
        /// Set the State of the Ch2n output for the chopper.
        /// </summary>
        void SetChopperOutput2N(LVEmsChopper.QState ch2N);

        /// <summary>
        /// Set the State of the Ch3P output for the drive.
        /// </summary>
        void SetChopperOutput3P(LVEmsChopper.QState ch3P);

        /// <summary>
        /// Set the State of the Ch3n output for the drive.
        /// </summary>
        void SetChopperOutput3N(LVEmsChopper.QState ch3N);

        /// <summary>
        /// Set the State of the chopper power.
        /// </summary>
        void SetChopperPower(bool power);

        /// <summary>
        /// Set reference Input for the chopper.
        /// </summary>
        /// <param name="refInput"></param>
        void SetChopperRefInput(LVEmsChopper.ReferenceInputEnum refInput);

        /// <summary>
        /// Set reference for the chopper.
        /// </summary>
        /// <param name="reference"></param>
        void SetChopperReference(float reference);

        /// <summary>
        /// Set speed Command for the chopper.
        /// </summary>
        /// <param name="speedCommand"></param>
        void SetChopperSpeedCommand(float speedCommand);
        
        /// <summary>
        /// Set pulleyRatio for the chopper.
        /// </summary>
        /// <param name="speedCommand"></param>
        void SetChopperPulleyRatio(LVEmsChopper.PulleyRatio value);

        /// <summary>
        /// Set FC for the chopper.
        /// </summary>
        /// <param name="fc"></param>
        void SetChopperFC(int fc);
        
        /// <summary>
        /// Set current limit for the chopper.
        /// </summary>
        /// <param name="speedCommand"></param>
        void SetChopperCurrentLimit(float value);

        /// <summary>
        /// Set KP for the chopper.
        /// </summary>
        /// <param name="kp"></param>
        void SetChopperKp(float kp);

        /// <summary>
        /// Set KI for the chopper.
        /// </summary>
        /// <param name="ki"></param>
        void SetChopperKi(float ki);

        /// <summary>
        /// Set current controller KP for the chopper.
        /// </summary>
        void SetChopperCurrentControlKp(float value);
        /// <summary>
        /// Set current controller KI for the chopper.
        /// </summary>
        void SetChopperCurrentControlKi(float value);

        /// <summary>
        /// Set feedback range for the chopper.
        /// </summary>
        /// <param name="value"></param>
        void SetChopperFeedbackRange(LVEmsChopper.FeedbackRange value);

        /// <summary>
        /// Set feedback for the chopper.
        /// </summary>
        /// <param name="feedback"></param>
        void SetChopperFeedback(LVEmsChopper.FeedbackEnum feedback);
        

        /// <summary>
        /// Set feedback max for the chopper.
        /// </summary>
        /// <param name="fbMax"></param>
        void SetChopperFeedbackMax(float fbMax);

        /// <summary>
        /// Set acceleration ramp for the chopper
        /// </summary>
        /// <param name="ramp"></param>
        void SetChopperAccelerationRamp(float ramp);

        /// <summary>
        /// Set deceleration ramp for the chopper
        /// </summary>
        /// <param name="ramp"></param>
        void SetChopperDecelerationRamp(float ramp);

        /// <summary>
        /// Set rotation for the chopper.
        /// </summary>
        void SetChopperRotation(LVEmsChopper.RotationEnum rotation);

        /// <summary>
        /// Sets the current command for the chopper.
        /// </summary>
        void SetChopperCurrentCmd(float value);

        /// <summary>
        /// Sets the DC bus cut-off frequency for the chopper, as an integer.
        /// </summary>
        void SetChopperDCBusCutOffFreq(int value);

        /// <summary>
        /// Refresh all parameters for the chopper.
        /// </summary>
        void RefreshChopper();

        /// <summary>
        /// Attempts to open the Thyristor(s).
        /// </summary>
        /// <returns></returns>
        bool OpenThyristors();

        /// <summary>
        /// Attempts to close the Thyristor(s).
        /// </summary>
        /// <returns></returns>
        bool CloseThyristors();

        /// <summary>
        /// Set thyristor type.
        /// </summary>
        /// <param name="thyristorType"></param>
        void SetThyristorType(LVEmsThyristor.FunctionType thyristorType);
        
        /// <summary>
        /// Set loadConfig for the thyristor.
        /// </summary>
        /// <param name="loadConfig"></param>
        void SetThyristorLoadConfig(LVEmsThyristor.LoadConfiguration loadConfig);

        /// <summary>
        /// Set control mode for single phase function.
        /// </summary>
        /// <param name="firingAngle"></param>
        void SetCtrlModeSinglePhase(LVEmsThyristor.CtrlModeSinglePhase ctrlModeSinglePhase);

        /// <summary>
        /// Set control mode for three phases function.
        /// </summary>
        /// <param name="firingAngle"></param>
        void SetCtrlModeThreePhase(LVEmsThyristor.CtrlModeThreePhase ctrlModeThreePhase);

        /// <summary>
        /// Set the firing angle for the thyristor.
        /// </summary>
        /// <param name="firingAngle"></param>
        void SetThyristorFiringAngle(float firingAngle);

        /// <summary>
        /// Set the period for the thyristor.
        /// </summary>
        /// <param name="period"></param>
        void SetThyristorPeriodInCycles(int period);

        /// <summary>
        /// Set the period for the thyristor.
        /// </summary>
        /// <param name="period"></param>
        void SetThyristorPeriodInS(float period);

        /// <summary>
        /// Set on time for the thyristor.
        /// on time equals on time for the studied function.
        /// </summary>
        /// <param name="onTime"></param>
        void SetThyristorOnTimeInCycles(int onTime);
        
        /// <summary>
        /// Set on time for the thyristor.
        /// on time equals on time for the studied function.
        /// </summary>
        /// <param name="onTime"></param>
        void SetThyristorOnTimeInS(float onTime);

        /// <summary>
        /// Set the start time for the thyristor.
        /// </summary>
        /// <param name="startTime"></param>
        void SetThyristorStartTime(float startTime);

        /// <summary>
        /// Set the stop time for the thyristor.
        /// </summary>
        /// <param name="stopTime"></param>
        void SetThyristorStopTime(float stopTime);

        /// <summary>
        /// Set the State of the Ch1P output for the thyristor.
        /// </summary>
        void SetThyristorOutput1P(LVEmsThyristor.QState ch1P);

        /// <summary>
        /// Set the State of the Ch1n output for the thyristor.
        /// </summary>
        void SetThyristorOutput1N(LVEmsThyristor.QState ch1N);

        /// <summary>
        /// Set the State of the Ch2P output for the thyristor.
        /// </summary>
        void SetThyristorOutput2P(LVEmsThyristor.QState ch2P);

        /// <summary>
        /// Set the State of the Ch2n output for the thyristor.
        /// </summary>
        void SetThyristorOutput2N(LVEmsThyristor.QState ch2N);

        /// <summary>
        /// Set the State of the Ch3P output for the drive.
        /// </summary>
        void SetThyristorOutput3P(LVEmsThyristor.QState ch3P);

        /// <summary>
        /// Set the State of the Ch3n output for the drive.
        /// </summary>
        void SetThyristorOutput3N(LVEmsThyristor.QState ch3N);

        /// <summary>
        /// Set the State of the thyristor power.
        /// </summary>
        void SetThyristorPower(bool power);

        /// <summary>
        /// Set the state of the thyristor relay control.
        /// </summary>
        /// <param name="state"></param>
        void SetThyristorRelayControl(LVEmsThyristor.RelayControlState state);

        /// <summary>
        /// Set the control input for the thyristor.
        /// </summary>
        /// <param name="controlInput"></param>
        void SetThyristorControlInput(LVEmsThyristor.ControlInputEnum controlInput);

        /// <summary>
        /// Set the on time control for the thyristor.
        /// </summary>
        /// <param name="onTimeCtrl"></param>
        void SetThyristorOnTimeControl(LVEmsThyristor.OnTimeControlEnum onTimeCtrl);

        /// <summary>
        /// Set the arc cosine function for the thyristor.
        /// </summary>
        /// <param name="arcCosine"></param>
        void SetThyristorArcCosine(LVEmsThyristor.ArcCosineState arcCosine);

        /// <summary>
        /// Set the zero crossing function for the thyristor.
        /// </summary>
        /// <param name="zeroCrossing"></param>
        void SetThyristorZeroCrossing(LVEmsThyristor.ZeroCrossingState zeroCrossing);

        /// <summary>
        /// Set the Command Input for the thyristor.
        /// </summary>
        /// <param name="zeroCrossing"></param>
        void SetThyristorCommandInput(LVEmsThyristor.CommandInputEnum commandInput);

        /// <summary>
        /// Set the inverter limit for the thyristor.
        /// </summary>
        /// <param name="inverterLimit"></param>
        void SetThyristorInverterLimit(int inverterLimit);

        /// <summary>
        /// The thyristor starter settings from here to the overload class are given as enums, so
        /// only the listed steps can be chosen.
        /// </summary>
        void SetThyristorStarterMode(LVEmsThyristor.StarterModeEnum value);

        /// <summary>
        /// Motor full-load current, as a float, for the starter function.
        /// </summary>
        void SetThyristorMotorFullLoadAmps(float value);

        void SetThyristorInitialTorque(LVEmsThyristor.InitialTorqueEnum value);

        void SetThyristorCurrentLimit(LVEmsThyristor.CurrentLimitEnum value);

        /// <summary>
        /// Start time for the starter, given as an integer.
        /// </summary>
        void SetThyristorTStart(int value);

        void SetThyristorKickStartTime(LVEmsThyristor.KickStartTimeEnum value);

        void SetThyristorSoftStop(LVEmsThyristor.SoftStopEnum value);

        void SetThyristorOverload(LVEmsThyristor.OverloadState value);

        /// <summary>
        /// The overload class only applies together with the overload state set just above.
        /// </summary>
        void SetThyristorOverloadClass(LVEmsThyristor.ClassEnum value);

        /// <summary>
        /// Reset Thyristor
        /// </summary>
        void SetThyristorReset();

        /// <summary>
        /// Start Thyristor
        /// </summary>
        void SetThyristorStart();

        /// <summary>
        /// Stop Thyristor
        /// </summary>
        void SetThyristorStop();

        /// <summary>
        /// Set command for the thyristor.
        /// </summary>
        /// <param name="command"></param>
        void SetThyristorCommand(float command);

        /// <summary>
        /// Set FC.
        /// </summary>
        void SetThyristorFC(int cutOffFreq);

        /// <summary>
        /// Set KP.
        /// </summary>
        void SetThyristorKp(float kp);

        /// <summary>
        /// Set Ki.
        /// </summary>
        void SetThyristorKi(float ki);

        /// <summary>
        /// Set Feedback.
        /// </summary>
        void SetThyristorFeedback(LVEmsThyristor.FeedbackEnum feedback);

        /// <summary>
        /// Set max feedback.
        /// </summary>
        void SetThyristorFeedbackMax(float feedbackMax);

        /// <summary>
        /// Refresh all parameters for the thyristor.
        /// </summary>
        void RefreshThyristor();

        /// <summary>
        /// Attempts to open the Svc(s).
        /// </summary>
        /// <returns></returns>
        bool OpenSvc();

        /// <summary>
        /// Attempts to close the Svc(s).
        /// </summary>
        /// <returns></returns>
        bool CloseSvc();

        /// <summary>
        /// Set Svc type.
        /// </summary>
        /// <param name="svcType"></param>
        void SetSvcType(LVEmsSvc.FunctionType svcType);

        /// <summary>
        /// Set the firing angle for the Svc.
        /// </summary>
        /// <param name="firingAngle"></param>
        void SetSvcFiringAngle(float firingAngle);

        /// <summary>
        /// Set the State of the Svc power.
        /// </summary>
        void SetSvcPower(bool power);

        /// <summary>
        /// Set the mode State of the Svc.
        /// </summary>
        void SetSvcModeSVC(LVEmsSvc.CtrlModeSVC ctrlModeSVC);

        /// <summary>
        /// Set the state of the Svc TSC1.
        /// </summary>
        void SetSvcTsc1(LVEmsSvc.TscState tsc1);

        /// <summary>
        /// Set the state of the Svc TSC2.
        /// </summary>
        void SetSvcTsc2(LVEmsSvc.TscState tsc2);

        /// <summary>
        /// Set the reference of the Svc.
        /// </summary>
        void SetSvcReference(float svcReference);

        /// <summary>
        /// Set the Kp of the Svc.
        /// </summary>
        void SetSvcKp(float svcKp);

        /// <summary>
        /// Set the Ki of the Svc.
        /// </summary>
        void SetSvcKi(float svcKi);

        /// <summary>
        /// Set the phase adjuster of the Svc.
        /// </summary>
        void SetSvcPhaseAdjuster(float svcPhaseAdjuster);

        /// <summary>
        /// Refresh all parameters for the Svc.
        /// </summary>
        void RefreshSvc(LVEmsGlobal.PoolAdding poolAdding);

        /// <summary>
        /// Attempts to open the HomeEnergy.
        /// </summary>
        /// <returns></returns>
        bool OpenHomeEnergy();

        /// <summary>
        /// Attempts to close the HomeEnergy.
        /// </summary>
        /// <returns></returns>
        bool CloseHomeEnergy();

        /// <summary>
        /// Set HomeEnergy type.
        /// </summary>
        /// <param name="homeEnergyType"></param>
        void SetHomeEnergyType(LVEmsHomeEnergy.FunctionType homeEnergyType);

        /// <summary>
        /// Set the State of the Ch1P output for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyOutput1P(LVEmsHomeEnergy.QState ch1P);

        /// <summary>
        /// Set the State of the Ch1n output for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyOutput1N(LVEmsHomeEnergy.QState ch1N);

        /// <summary>
        /// Set the State of the Ch2P output for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyOutput2P(LVEmsHomeEnergy.QState ch2P);

        /// <summary>
        /// Set the State of the Ch2n output for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyOutput2N(LVEmsHomeEnergy.QState ch2N);

        /// <summary>
        /// Set the State of the Ch3P output for the drive.
        /// </summary>
        void SetHomeEnergyOutput3P(LVEmsHomeEnergy.QState ch3P);

        /// <summary>
        /// Set the State of the Ch3n output for the drive.
        /// </summary>
        void SetHomeEnergyOutput3N(LVEmsHomeEnergy.QState ch3N);

        /// <summary>
        /// Set the State of the HomeEnergy power.
        /// </summary>
        void SetHomeEnergyPower(bool power);

        /// <summary>
        /// Set active current command for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyActiveCurrentCommand(float activeCurrentCommand);

        /// <summary>
        /// Set reactive current command for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyReactiveCurrentCommand(float reactiveCurrentCommand);

        /// <summary>
        /// Set Kp for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyKp(float kp);

        /// <summary>
        /// Set Ki for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyKi(float ki);

        /// <summary>
        /// Set feedforward coefficients cosine for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyFFCoeffCosCommand(float ffCoeffCosCommand);

        /// <summary>
        /// Set feedforward coefficients sine for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyFFCoeffSinCommand(float ffCoeffSinCommand);

        /// <summary>
        /// Set DCBus voltage command.
        /// </summary>
        void SetHomeEnergyDCBusVoltageCmd(float voltage);

        /// <summary>
        /// Set DCBus voltage controller Kp for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyDCVoltageKp(float value);

        /// <summary>
        /// Set DCBus voltage controller Ki for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyDCVoltageKi(float value);

        /// <summary>
        /// Set peak output voltage for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyPeakOutputVoltage(int voltage);

        /// <summary>
        /// Set output power limit for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyOutputPowerLimit(float power);

        /// <summary>
        /// Set MPP tracker for the HomeEnergy.
        /// </summary>
        /// <param name="source"></param>
        void SetHomeEnergyMPPTracker(LVEmsHomeEnergy.MPPTrackerEnum source);

        /// <summary>
        /// Set output frequency for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyOutputFrequency(float frequency);

        /// <summary>
        /// Set battery minimum voltage for the HomeEnergy.
        /// </summary>
        void SetHomeEnergyBatteryMinimumVoltage(float voltage);

        /// <summary>
        /// Sets the DC bus cut-off frequency for the HomeEnergy function, as an integer.
        /// </summary>
        void SetHomeEnergyDCBusCutOffFreq(int value);

        /// <summary>
        /// Refresh all parameters for the HomeEnergy.
        /// </summary>
        void RefreshHomeEnergy();

        /// <summary>
        /// Attempts to open the StatCom.
        /// </summary>
        /// <returns></returns>
        bool OpenStatCom();

        /// <summary>
        /// Attempts to close the StatCom.
        /// </summary>
        /// <returns></returns>
        bool CloseStatCom();

        /// <summary>
        /// Set StatCom type.
        /// </summary>
        /// <param name="statComType"></param>
        void SetStatComType(LVEmsStatCom.FunctionType statComType);

        /// <summary>
        /// Set the State of the StatCom power.
        /// </summary>
        void SetStatComPower(bool power);

        /// <summary>
        /// Set the control mode for the StatCom.
        /// </summary>
        /// <param name="ctrlMode"></param>
        void SetStatComControlMode(LVEmsStatCom.CtrlMode ctrlMode);

        /// <summary>
        /// Set DCBus voltage command for the StatCom.
        /// </summary>
        void SetStatComVdcRefCommand(float vdcRefCommand);

        /// <summary>
        /// Set AC bus voltage command for the StatCom.
        /// </summary>
        void SetStatComVacRefCommand(float vacRefCommand);

        /// <summary>
        /// Set phase ajuster for the StatCom.
        /// </summary>
        void SetStatComPhaseAjuster(int phaseAjuster);

        /// <summary>
        /// Set active current KP for the StatCom.
        /// </summary>
        void SetStatComActiveCurrentKp(float activeCurrentKp);

        /// <summary>
        /// Set active current KI for the StatCom.
        /// </summary>
        void SetStatComActiveCurrentKi(float activeCurrentKi);

        /// <summary>
        /// Set reactive current KP for the StatCom.
        /// </summary>
        void SetStatComReactiveCurrentKp(float reactiveCurrentKp);

        /// <summary>
        /// Set reactive current KI for the StatCom.
        /// </summary>
        void SetStatComReactiveCurrentKi(float reactiveCurrentKi);

        /// <summary>
        /// Set DC bus voltage KP for the StatCom.
        /// </summary>
        void SetStatComDCBusVoltageKp(float value);

        /// <summary>
        /// Set DC bus voltage KI for the StatCom.
        /// </summary>
        void SetStatComDCBusVoltageKi(float value);

        /// <summary>
        /// Set AC bus voltage KP for the StatCom.
        /// </summary>
        void SetStatComACBusVoltageKp(float value);

        /// <summary>
        /// Set AC bus voltage KI for the StatCom.
        /// </summary>
        void SetStatComACBusVoltageKi(float value);

        /// <summary>
        /// Refresh all parameters for the StatCom.
        /// </summary>
        void RefreshStatCom();

        /// <summary>
        /// Attempts to open the Pmsm.
        /// </summary>
        /// <returns></returns>
        bool OpenPmsm();

        /// <summary>
        /// Attempts to close the Pmsm.
        /// </summary>
        /// <returns></returns>
        bool ClosePmsm();

        /// <summary>
        /// Set Pmsm type.
        /// </summary>
        /// <param name="pwmRectifierType"></param>
        void SetPmsmType(LVEmsPmsm.FunctionType pmsmType);

        /// <summary>
        /// Set Pmsm SwitchingFrequency.
        /// </summary>
        /// <param name="pmsmType"></param>
        void SetPmsmSwitchingFrequency(float frequency);

        /// <summary>
        /// Set duty cycle for the Pmsm.
        /// </summary>
        /// <param name="pmsmType"></param>
        void SetPmsmDutyCycle(float dutyCycle);

        /// <summary>
        /// Set frequency for the Pmsm.
        /// </summary>
        /// <param name="frequency"></param>
        void SetPmsmFrequency(float frequency);

        /// <summary>
        /// Set kneeVoltage for the Pmsm.
        /// </summary>
        /// <param name="pmsmType"></param>
        void SetPmsmKneeVoltage(float voltage);

        /// <summary>
        /// Set kneeFrequency for the Pmsm.
        /// </summary>
        /// <param name="pmsmType"></param>
        void SetPmsmKneeFrequency(float frequency);

        /// <summary>
        /// Set boostVoltage for the Pmsm.
        /// </summary>
        /// <param name="pmsmType"></param>
        void SetPmsmBoostVoltage(float voltage);

        /// <summary>
        /// Set modulation type for the Pmsm.
        /// </summary>
        void SetPmsmModulationType(LVEmsPmsm.ModulationTypeEnum modulationType);

        /// <summary>
        /// Set the State of the Ch1P output for the Pmsm.
        /// </summary>
        void SetPmsmOutput1P(LVEmsPmsm.QState ch1P);

        /// <summary>
        /// Set the State of the Ch1n output for the Pmsm.
        /// </summary>
        void SetPmsmOutput1N(LVEmsPmsm.QState ch1N);

        /// <summary>
        /// Set the State of the Ch2P output for the Pmsm.
        /// </summary>
        void SetPmsmOutput2P(LVEmsPmsm.QState ch2P);

        /// <summary>
        /// Set the State of the Ch2n output for the Pmsm.
        /// </summary>
        void SetPmsmOutput2N(LVEmsPmsm.QState ch2N);

        /// <summary>
        /// Set the State of the Ch3P output for the drive.
        /// </summary>
        void SetPmsmOutput3P(LVEmsPmsm.QState ch3P);

        /// <summary>
        /// Set the State of the Ch3n output for the drive.
        /// </summary>
        void SetPmsmOutput3N(LVEmsPmsm.QState ch3N);

        /// <summary>
        /// Set the State of the Pmsm power.
        /// </summary>
        void SetPmsmPower(bool power);

        /// <summary>
        /// Set the acceleration ramp.
        /// </summary>
        void SetPmsmAccelerationRamp(float ramp);

        /// <summary>
        /// Set the deceleration ramp.
        /// </summary>
        void SetPmsmDecelerationRamp(float ramp);

        /// <summary>
        /// Set the control mode for the Pmsm.
        /// </summary>
        /// <param name="controlMode"></param>
        void SetPmsmControlMode(LVEmsPmsm.ControlModeEnum value);

        /// <summary>
        /// Set the phase sequence for the Pmsm.
        /// </summary>
        /// <param name="phaseMode"></param>
        void SetPmsmPhaseSequence(LVEmsPmsm.PhaseSequenceEnum value);

        /// <summary>
        /// Set the MPP tracker for the Pmsm.
        /// </summary>
        /// <param name="mppTracker"></param>
        void SetPmsmMPPTracker(LVEmsPmsm.MPPTrackerEnum value);

        /// <summary>
        /// Set the command input for the Pmsm.
        /// </summary>
        /// <param name="commandInput"></param>
        void SetPmsmCommandInput(LVEmsPmsm.CommandInputEnum value);

        /// <summary>
        /// Set the speed command for the Pmsm.
        /// </summary>
        /// <param name="speedCommand"></param>
        void SetPmsmSpeedCommand(int value);

        /// <summary>
        /// Set the speed Kp for the Pmsm.
        /// </summary>
        /// <param name="speedKp"></param>
        void SetPmsmSpeedKp(float value);

        /// <summary>
        /// Set the speed Ki for the Pmsm.
        /// </summary>
        /// <param name="speedKp"></param>
        void SetPmsmSpeedKi(float value);

        /// <summary>
        /// Set the Iq for the Pmsm.
        /// </summary>
        /// <param name="iqRef"></param>
        void SetPmsmIq(float value);

        /// <summary>
        /// Set the Id for the Pmsm.
        /// </summary>
        /// <param name="idRef"></param>
        void SetPmsmId(float value);

        /// <summary>
        /// Set the Kp for the flux controller.
        /// </summary>
        /// <param name="fluxKp"></param>
        void SetPmsmFluxKp(float value);

        /// <summary>
        /// Set the Ki for the flux controller.
        /// </summary>
        /// <param name="fluxKi"></param>
        void SetPmsmFluxKi(float value);

        /// <summary>
        /// Set the Kp for the torque controller.
        /// </summary>
        /// <param name="torqueKp"></param>
        void SetPmsmTorqueKp(float value);

        /// <summary>
        /// Set the Ki for the torque controller.
        /// </summary>
        /// <param name="torqueKi"></param>
        void SetPmsmTorqueKi(float value);

        /// <summary>
        /// Refresh all parameters for the Pmsm.
        /// </summary>
        void RefreshPmsm();

        #region ____8960____

        #region =================================== Initialization

        /// <summary>
        /// Attempts to start the 8960
        /// </summary>
        /// <returns></returns>
        bool Start8960();

        /// <summary>
        /// Attempts to close the 8960
        /// </summary>
        /// <returns></returns>
        bool Close8960();

        /// <summary>
        /// Set the control mode: 0: manual or 1: Auto
        /// </summary>
        /// <param name="controlMode"></param>
        void Set8960ControlMode(int controlMode);

        /// <summary>
        /// Set the pulley ratio mode: 0 (1:2) or 1 (1:5)
        /// </summary>
        /// <param name="pRatioMode"></param>
        void Set8960PulleyRatio(int pRatioMode);

        /// <summary>
        /// Set the power supply mode: 0, constant or 1, variable
        /// </summary>
        /// <param name="powerSupplyType"></param>
        void Set8960PowerSupplyType(int powerSupplyType);

        /// <summary>
        /// Set the battery model: 0 capacity is dependent on discharge rate, 1 capacity is internally calculated
        /// </summary>
        /// <param name="loadType"></param>
        void Set8960LoadType(int loadType);

        /// <summary>
        /// Sets whether the 8960 records data.
        /// </summary>
        void Set8960RecordData(YesNo recordData);

        /// <summary>
        /// Sets the thermistor type used by the 8960.
        /// </summary>
        void SetThermistorType(LVEms8960.ThermistorType thermistorType);

        #endregion

        #region =================================== MasterControlUnit commands

        /// <summary>
        /// The operation status is sent as an int but read back as an LVEms8960.Power value.
        /// </summary>
        void Set8960OpStatus(int operationStatus);

        /// <summary>
        /// Returns the operation status as an LVEms8960.Power value.
        /// </summary>
        LVEms8960.Power Get8960OpStatus();

        #endregion

        #region =================================== Constant setting commands

        /// <summary>
        /// Constant-mode setpoints. Each quantity has a plain value and separate positive and
        /// negative limits.
        /// </summary>
        void Set8960Voltage(float value);

        void Set8960VoltagePlus(float value);

        void Set8960VoltageNeg(float value);

        void Set8960Current(float value);

        void Set8960CurrentPlus(float value);

        void Set8960CurrentNeg(float value);

        #endregion

        #region =================================== AC Source settings

        /// <summary>
        /// AC source settings. Offset and frequency are integers; voltages are floats.
        /// </summary>
        void Set8960ACSourceVoltage(float value);

        void Set8960ACSourceOffset(int value);

        void Set8960ACSourceFrequency(int value);

        /// <summary>
        /// Separate voltages are kept for 50 Hz and 60 Hz networks.
        /// </summary>
        void Set8960AC50Voltage(float value);

        void Set8960AC60Voltage(float value);

        #endregion

        #region =================================== FloatingCharge

        /// <summary>
        /// Float voltage for floating charge.
        /// </summary>
        void Set8960FloFloatVoltage(float value);

        #endregion

        #region =================================== FloodedLeadAcid

        /// <summary>
        /// Settings for the flooded lead-acid charge profile.
        /// </summary>
        void Set8960FlaMaxCurrent(float value);

        void Set8960FlaGassingVoltage(float value);

        void Set8960FlaCCurrent(float value);

        void Set8960FlaFloatVoltage(float value);

        #endregion

        #region =================================== ConstantVoltage

        /// <summary>
        /// Settings for the constant-voltage charge; TCO is set with the other values.
        /// </summary>
        void Set8960CvCurrent(float value);

        void Set8960CvCutoffVoltage(float value);

        void Set8960CvTCO(float value);

        #endregion

        #region =================================== Taper current charge

        /// <summary>
        /// Settings for the taper-current charge, including a time limit.
        /// </summary>
        void Set8960TcCurrent(float value);

        void Set8960TcTimeLimit(float value);

        void Set8960TcTCO(float value);

        #endregion

        #region =================================== dV/dt or △V charge

        /// <summary>
        /// Settings for the dV/dt charge.
        /// </summary>
        void Set8960DVCurrent(float value);

        void Set8960DVdV(float value);

        void Set8960DVTCO(float value);

        #endregion

        #region =================================== dT/dt or △T charge

        /// <summary>
        /// Settings for the dT/dt charge.
        /// </summary>
        void Set8960DTCurrent(float value);

        void Set8960DTdT(float value);

        void Set8960DTTCO(float value);

        #endregion

        #region =================================== ThreeStageCharge

        /// <summary>
        /// Three-stage charge: a current for each stage, plus dT1 and a duration for stage 2.
        /// </summary>
        void Set8960TscTCO(float value);

        void Set8960TscCurrent1(float value);

        void Set8960TscdT1(float value);

        void Set8960TscCurrent2(float value);

        void Set8960TscDuration2(float value);

        void Set8960TscCurrent3(float value);

        #endregion

        #region =================================== ConstantCurrent

        /// <summary>
        /// Constant-current discharge: current, duration and cut-off voltage.
        /// </summary>
        void Set8960DisCurrent(float value);

        void Set8960DisDuration(float value);

        void Set8960DisCutoffVoltage(float value);

        #endregion

        #region =================================== TorqueCurveMode

        /// <summary>
        /// Torque and speed setpoints for the torque-curve and prime-mover modes.
        /// </summary>
        void Set8960TqTorque2Quad(float value);

        void Set8960SpPrimeMoverCW(float value);

        void Set8960SpPrimeMoverCCW(float value);

        void Set8960SpCSPrimeMoverCW(float value);

        void Set8960SpCSPrimeMoverCCW(float value);

        void Set8960SpSpeed4Quad(float value);

        void Set8960TqCTPrimeMoverCW(float value);

        void Set8960TqCTPrimeMoverCCW(float value);


        #endregion

        #region =================================== MotorLoad commands

        /// <summary>
        /// Sets the inertia of the simulated motor load.
        /// </summary>
        void Set8960MlInertia(float value);


        /// <summary>
        /// Sends the torque-speed curve as a 2-D array; the layout of the array is set by the
        /// implementation.
        /// </summary>
        void Set8960MlTNCurve(float[,] value);

        #endregion

        #region =================================== SpeedSweep commands

        /// <summary>
        /// Speed sweep settings. The step number is passed as a float.
        /// </summary>
        void Set8960SsStartSpeed(float value);


        /// <summary>
        /// Speed at which the sweep ends.
        /// </summary>
        void Set8960SsFinishSpeed(float value);


        /// <summary>
        /// Number of steps in the sweep, given as a float.
        /// </summary>
        void Set8960SsStepNumber(float value);


        /// <summary>
        /// Time spent on each sweep step.
        /// </summary>
        void Set8960SsStepTime(float value);

        #endregion

        #region =================================== TorqueSweep commands

        /// <summary>
        /// Torque sweep settings. The step number is passed as a float.
        /// </summary>
        void Set8960TsStartTorque(float value);


        /// <summary>
        /// Torque at which the sweep ends.
        /// </summary>
        void Set8960TsFinishTorque(float value);


        /// <summary>
        /// Number of steps in the torque sweep, given as a float.
        /// </summary>
        void Set8960TsStepNumber(float value);


        /// <summary>
        /// Time spent on each torque sweep step.
        /// </summary>
        void Set8960TsStepTime(float value);

        #endregion

        #region =================================== WindTurbine commands

        /// <summary>
        /// Selects the wind turbine type to simulate.
        /// </summary>
        void Set8960WtType(LVEms8960.WindTurbineType value);


        /// <summary>
        /// Wind speed for the turbine model.
        /// </summary>
        void Set8960WtWindSpeed(float value);


        /// <summary>
        /// Air density for the turbine model.
        /// </summary>
        void Set8960WtAirDensity(float value);


        /// <summary>
        /// Inertia of the wind turbine.
        /// </summary>
        void Set8960WtInertia(float value);

        /// <summary>
        /// Gear ratio of the wind turbine.
        /// </summary>
        void Set8960WtGearRatio(float value);

        #endregion

        #region =================================== SolarPowerElectric commands

        /// <summary>
        /// Number of solar panels in series, as an integer.
        /// </summary>
        void Set8960SpeNbrInSeries(int value);


        /// <summary>
        /// Number of solar panels in parallel, as an integer.
        /// </summary>
        void Set8960SpeNbrInParallel(int value);


        /// <summary>
        /// Irradiance, given as an integer.
        /// </summary>
        void Set8960SpeIrradiance(int value);

        #endregion

        #region =================================== HydraulicTurbine commands

        /// <summary>
        /// Selects the hydraulic turbine type.
        /// </summary>
        void Set8960HtType(LVEms8960.HydraulicTurbineType value);


        /// <summary>
        /// Maximum vane speed of the turbine.
        /// </summary>
        void Set8960HtVaneSpeedMax(float value);


        /// <summary>
        /// Vane speed of the turbine.
        /// </summary>
        void Set8960HtVaneSpeed(float value);


        /// <summary>
        /// Inertia of the hydraulic turbine.
        /// </summary>
        void Set8960HtInertia(float value);

        #endregion

        #region =================================== BikeMode commands

        /// <summary>
        /// Bike model parameters, all floats.
        /// </summary>
        void Set8960BiMass(float value);


        /// <summary>
        /// Wheel diameter.
        /// </summary>
        void Set8960BiWheelDiam(float value);


        /// <summary>
        /// Rolling coefficient.
        /// </summary>
        void Set8960BiCoeffRoll(float value);


        /// <summary>
        /// Gear ratio.
        /// </summary>
        void Set8960BiGearRatio(float value);


        /// <summary>
        /// Frontal area.
        /// </summary>
        void Set8960BiArea(float value);


        /// <summary>
        /// Drag coefficient.
        /// </summary>
        void Set8960BiDrag(float value);


        /// <summary>
        /// Air density.
        /// </summary>
        void Set8960BiAirDensity(float value);


        /// <summary>
        /// Wind speed.
        /// </summary>
        void Set8960BiWindSpeed(float value);


        /// <summary>
        /// Road grade.
        /// </summary>
        void Set8960BiRoadGrade(float value);


        /// <summary>
        /// Rider power.
        /// </summary>
        void Set8960BiPowerRider(float value);


        #endregion

        /// <summary>
        /// Sets the started state in the 8960 firmware.
        /// </summary>
        void StartInFirmware(LVEms8960.Power started);

        /// <summary>
        /// Refresh all parameters for the 8960 module.
        /// </summary>
        void Refresh8960();

        /// <summary>
        /// Initialises the 8960 module.
        /// </summary>
        void Init8960();

        /// <summary>
        /// Polls the 8960 module once; callers repeat the call to keep the status current.
        /// </summary>
        void Poll8960();

        /// <summary>
        /// Sets the 8960 load switch on or off.
        /// </summary>
        void Set8960LoadSwitch(bool value);

        #region =================================== DataAcquisition

        /// <summary>
        /// Returns the discharger step the 8960 currently reports.
        /// </summary>
        LVEms8960.DischargeStep Get8960DischargerStep();

        /// <summary>
        /// Returns the charger step the 8960 currently reports.
        /// </summary>
        LVEms8960.ChargeStep Get8960ChargerStep();

        /// <summary>
        /// Discharge duration, as a double.
        /// </summary>
        double Get8960DischargerDuration();

        /// <summary>
        /// Returns the stop parameter the 8960 reports.
        /// </summary>
        LVEms8960.StopParameter Get8960StopParameter();

        #endregion

        #region =================================== Friction Compensation


        /// <summary>
        /// Sends a friction lookup table as an int array.
        /// </summary>
        void Set8960FrictionLookup(int[] table);


        /// <summary>
        /// Puts the 8960 in friction calibration mode.
        /// </summary>
        void Set8960FrictionCalibrationMode();


        /// <summary>
        /// Copies the default friction table.
        /// </summary>
        void Set8960CopyDefaultFriction();


        /// <summary>
        /// Overwrites the friction lookup table.
        /// </summary>
        void Set8960OverwriteFrictionLUT();

        #endregion

        /// <summary>
        /// Sends language, units and the analog output scale, each as a single byte.
        /// </summary>
        void Set8960LanguageAndUnits(byte language, byte units, byte analogOutputN);

        /// <summary>
        /// Reads back the same three bytes through ref parameters.
        /// </summary>
        void Get8960LangAndUnits(ref byte language, ref byte units, ref byte nScale);

        #endregion

        #region ____8540____

        /// <summary>
        /// Vane position read from the 8960, placed in the 8540 region.
        /// </summary>
        float Get8960VanePosition();

        /// <summary>
        /// Tries to start the 8540; returns false if it fails.
        /// </summary>
        bool Start8540();

        /// <summary>
        /// Tries to close the 8540; returns false if it fails.
        /// </summary>
        bool Close8540();

        /// <summary>
        /// Selects the 8540 function.
        /// </summary>
        void Set8540Function(LVEms8540.Function value);

        /// <summary>
        /// Starts or stops the 8540.
        /// </summary>
        void Set8540StartStop(LVEms8540.Power value);

        /// <summary>
        /// Speed setpoint for the 8540.
        /// </summary>
        void Set8540Speed(float value);

        /// <summary>
        /// Torque setpoint for the 8540.
        /// </summary>
        void Set8540Torque(float value);

        /// <summary>
        /// Refresh all parameters for the 8540 module.
        /// </summary>
        void Refresh8540();

        #endregion

        #region ____Harmonic____

        /// <summary>
        /// get Fundafamental Freq from the Harmonic Module
        /// </summary>
        /// <returns></returns>
        float GetFundamentalFreq();

        /// <summary>
        /// Select harmonic module input
        /// </summary>
        void SetHarmonicInput(int input);

        /// <summary>
        /// Set Fundamental frequency use to compute harmonics
        /// </summary>
        /// <param name="freq"></param>
        void SetFundamentalFreq(float freq);

        /// <summary>
        /// Start/Stop Harmonic sampling
        /// </summary>
        /// <param name="value"></param>
        LVEmsGlobal.ErrorType SetStartHarmonicAcq(bool value);

        /// <summary>
        /// 0: Auto (harmonic module computes the fundamental freq)
        /// 1: Maual (LV32 sends the fundamental freq)
        /// </summary>
        /// <param name="type"></param>
        void SetFundamentalFreqType(int type);

        #endregion

        #region ____PwmRectifier____

        /// <summary>
        /// Attempts to open the PwmRectifier.
        /// </summary>
        /// <returns></returns>
        bool OpenPwmRectifier();

        /// <summary>
        /// Attempts to close the PwmRectifier.
        /// </summary>
        /// <returns></returns>
        bool ClosePwmRectifier();

        /// <summary>
        /// Set Pwm Rectifier type.
        /// </summary>
        /// <param name="pwmRectifierType"></param>
        void SetPwmRectifierType(LVEmsPwmRectifier.FunctionType pwmRectifierType);

        /// <summary>
        /// Set the State of the PwmRectifier power.
        /// </summary>
        LVEmsGlobal.ErrorType SetPwmRectifierPower(bool power);

        /// <summary>
        /// Set active current command for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierActiveCurrentCommand(float activeCurrentCommand);

        /// <summary>
        /// Set Reactive current command for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierReactiveCurrentCommand(float reactiveCurrentCommand);
        
        /// <summary>
        /// Set phase ajuster for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierPhaseAjuster(int phaseAjuster);

        /// <summary>
        /// Set active current KP for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierActiveCurrentKp(float activeCurrentKp);

        /// <summary>
        /// Set active current KI for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierActiveCurrentKi(float activeCurrentKi);

        /// <summary>
        /// Set Reactive current KP for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierReactiveCurrentKp(float reactiveCurrentKp);

        /// <summary>
        /// Set Reactive current KI for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierReactiveCurrentKi(float reactiveCurrentKi);

        /// <summary>
        /// Set DC bus voltage for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierDCBusVoltage(float value);

        /// <summary>
        /// Set controller KP for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierControllerKp(float value);

        /// <summary>
        /// Set controller KI for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierControllerKi(float value);

        /// <summary>
        /// Set Duty Cycle for the Pwm rectifier.
        /// </summary>
        void SetPwmRectifierDutyCycle(float value);

        /// <summary>
        /// Refresh all parameters for the PwmRectifier.
        /// </summary>
        void RefreshPwmRectifier();

        #endregion

        #region ____GeneratorCtrl____

        /// <summary>
        /// Attempts to open the GeneratorCtrl.
        /// </summary>
        /// <returns></returns>
        bool OpenGeneratorCtrl();

        /// <summary>
        /// Attempts to close the GeneratorCtrl.
        /// </summary>
        /// <returns></returns>
        bool CloseGeneratorCtrl();

        /// <summary>
        /// Set GeneratorCtrl type.
        /// </summary>
        /// <param name="generatorCtrlType"></param>
        void SetGeneratorCtrlType(LVEmsGeneratorCtrl.FunctionType generatorCtrlType);

        /// <summary>
        /// Set the State of the GeneratorCtrl power.
        /// </summary>
        void SetGeneratorCtrlPower(bool power);

        /// <summary>
        /// Set the nominal voltage for the generator.
        /// </summary>
        void SetGeneratorCtrlNominalVoltage(float nominalVoltage);

        /// <summary>
        /// Set the live bus voltage threshold for the generator
        /// </summary>
        void SetGeneratorCtrlLiveBusVoltageThreshold(float liveBusVoltageThreshold);

        /// <summary>
        /// Set the voltage difference for the generator
        /// </summary>
        void SetGeneratorCtrlVoltageDifference(float voltageDifference);

        /// <summary>
        /// Set the frequency difference for the generator
        /// </summary>
        void SetGeneratorCtrlFrequencyDifference(float frequencyDifference);

        /// <summary>
        /// Set the phase difference for the generator
        /// </summary>
        void SetGeneratorCtrlPhaseDifference(float phaseDifference);

        /// <summary>
        /// Set the CB operate time for the generator
        /// </summary>
        void SetGeneratorCtrlCBOperateTime(float cbOperateTime);

        /// <summary>
        /// Set the Relay output for the generator
        /// </summary>
        void SetGeneratorCtrlRelayOutput(LVEmsGeneratorCtrl.RelayOutputEnum relayOutput);

        /// <summary>
        /// Set the dead bus voltage threshold for the generator
        /// </summary>
        void SetGeneratorCtrlDeadBusVoltageThreshold(float deadBusVoltageThreshold);

        /// <summary>
        /// Set the dead time for the generator
        /// </summary>
        void SetGeneratorCtrlDeadTime(float deadTime);

        /// <summary>
        /// Set the voltage command for the generator
        /// </summary>
        void SetGeneratorCtrlGeneratorVoltageCommand(float generatorVoltageCommand);

        /// <summary>
        /// Set the voltage droop for the generator
        /// </summary>
        void SetGeneratorCtrlVoltageDroop(float voltageDroop);

        /// <summary>
        /// Set the control mode for the generator
        /// </summary>
        void SetGeneratorCtrlControlMode(LVEmsGeneratorCtrl.ControlModeEnum controlMode);

        /// <summary>
        /// Set the firing angle for the generator
        /// </summary>
        void SetGeneratorCtrlFiringAngle(float firingAngle);

        /// <summary>
        /// Set the min firing angle limit for the generator
        /// </summary>
        void SetGeneratorCtrlMinFiringAngleLimit(float minFiringAngleLimit);

        /// <summary>
        /// Set the max firing angle limit for the generator
        /// </summary>
        void SetGeneratorCtrlMaxFiringAngleLimit(float maxFiringAngleLimit);

        /// <summary>
        /// Set the Voltage Kp for the generator
        /// </summary>
        void SetGeneratorCtrlVoltageKp(float voltageKp);

        /// <summary>
        /// Set the Voltage Ki for the generator
        /// </summary>
        void SetGeneratorCtrlVoltageKi(float voltageKi);

        /// <summary>
        /// Set the speed command for the generator
        /// </summary>
        void SetGeneratorCtrlSpeedCommand(float speedCommand);

        /// <summary>
        /// Set the speed droop for the generator
        /// </summary>
        void SetGeneratorCtrlSpeedDroop(float speedDroop);

        /// <summary>
        /// Set the acceleration for the generator
        /// </summary>
        void SetGeneratorCtrlAcceleration(float acceleration);

        /// <summary>
        /// Set the Kp for the generator
        /// </summary>
        void SetGeneratorCtrlKp(float kp);

        /// <summary>
        /// Set the Kd for the generator
        /// </summary>
        void SetGeneratorCtrlKd(float kd);

        /// <summary>
        /// Refresh all parameters for the GeneratorCtrl.
        /// </summary>
        void RefreshGeneratorCtrl(LVEmsGlobal.PoolAdding poolAdding);

        #endregion

        #region ____Synchroscope____

        /// <summary>
        /// Attempts to open the Synchroscope.
        /// </summary>
        /// <returns></returns>
        bool OpenSynchroscope();

        /// <summary>
        /// Attempts to close the Synchroscope.
        /// </summary>
        /// <returns></returns>
        bool CloseSynchroscope();

        /// <summary>
        /// Set Synchroscope type.
        /// </summary>
        /// <param name="synchroscopeType"></param>
        void SetSynchroscopeType(LVEmsSynchroscope.FunctionType synchroscopeType);

        /// <summary>
        /// Set the State of the Synchroscope power.
        /// </summary>
        LVEmsGlobal.ErrorType SetSynchroscopePower(bool power);

        /// <summary>
        /// Refresh all parameters for the Synchroscope.
        /// </summary>
        void RefreshSynchroscope();

        #endregion

        #region ____Dfig____

        /// <summary>
        /// Attempts to open the Dfig.
        /// </summary>
        /// <returns></returns>
        bool OpenDfig();

        /// <summary>
        /// Attempts to close the Dfig.
        /// </summary>
        /// <returns></returns>
        bool CloseDfig();

        /// <summary>
        /// Set Dfig type.
        /// </summary>
        /// <param name="dfig"></param>
        void SetDfigType(LVEmsDfig.FunctionType dfig);

        /// <summary>
        /// Set the State of the Ch1P output for the Dfig.
        /// </summary>
        void SetDfigOutput1P(LVEmsDfig.QState ch1P);

        /// <summary>
        /// Set the State of the Ch1n output for the Dfig.
        /// </summary>
        void SetDfigOutput1N(LVEmsDfig.QState ch1N);

        /// <summary>
        /// Set the State of the Ch2P output for the Dfig.
        /// </summary>
        void SetDfigOutput2P(LVEmsDfig.QState ch2P);

        /// <summary>
        /// Set the State of the Ch2n output for the Dfig.
        /// </summary>
        void SetDfigOutput2N(LVEmsDfig.QState ch2N);

        /// <summary>
        /// Set the State of the Ch3P output for the drive.
        /// </summary>
        void SetDfigOutput3P(LVEmsDfig.QState ch3P);

        /// <summary>
        /// Set the State of the Ch3n output for the drive.
        /// </summary>
        void SetDfigOutput3N(LVEmsDfig.QState ch3N);

        /// <summary>
        /// Set the State of the Dfig power.
        /// </summary>
        void SetDfigPower(bool power);

        /// <summary>
        /// Set the speed command for the Dfig.
        /// </summary>
        /// <param name="speedCommand"></param>
        void SetDfigSpeedCommand(int value);

        /// <summary>
        /// Set the speed Kp for the Dfig.
        /// </summary>
        /// <param name="speedKp"></param>
        void SetDfigSpeedKp(float value);

        /// <summary>
        /// Set the speed Ki for the Dfig.
        /// </summary>
        /// <param name="speedKp"></param>
        void SetDfigSpeedKi(float value);

        /// <summary>
        /// Set the Iq for the Dfig.
        /// </summary>
        /// <param name="iqRef"></param>
        void SetDfigIq(float value);

        /// <summary>
        /// Set the Id for the Dfig.
        /// </summary>
        /// <param name="idRef"></param>
        void SetDfigId(float value);

        /// <summary>
        /// Set the Kp for the flux controller.
        /// </summary>
        /// <param name="fluxKp"></param>
        void SetDfigFluxKp(float value);

        /// <summary>
        /// Set the Ki for the flux controller.
        /// </summary>
        /// <param name="fluxKi"></param>
        void SetDfigFluxKi(float value);

        /// <summary>
        /// Set the Kp for the torque controller.
        /// </summary>
        /// <param name="torqueKp"></param>
        void SetDfigTorqueKp(float value);

        /// <summary>
        /// Set the Ki for the torque controller.
        /// </summary>
        /// <param name="torqueKi"></param>
        void SetDfigTorqueKi(float value);

        /// <summary>
        /// Set the Kp for the reactive controller.
        /// </summary>
        /// <param name="reactiveKp"></param>
        void SetDfigReactiveKp(float value);

        /// <summary>
        /// Set the Ki for the reactive controller.
        /// </summary>
        /// <param name="reactiveKi"></param>
        void SetDfigReactiveKi(float value);

        /// <summary>
        /// Refresh all parameters for the Dfig.
        /// </summary>
        void RefreshDfig();

        #endregion

    }

}
