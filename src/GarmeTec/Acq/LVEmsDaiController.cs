using System;

using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Instruments;
using RaltaLia.Acq;
using RaltaLia.Settings;

namespace RaltaLia.GarmeTec.Acq
{
	/// <summary>
	/// LVEmsDaiController Class.
	/// </summary>
	internal partial class LVEmsDaiController : MarshalByRefObject, IEmsDaiController, IController, IBufferController
	{
		#region Member Data

		/// <summary>
		/// Get the object reference of the LVEmsDaiAcqFactory.
		/// </summary>
		public LVEmsDaiAcqFactory emsDaiAcqFactory;

		#region Private Data

		/// <summary>
		/// Object reference to the Data 0-5A receiver.
		/// </summary>
		private LVAcqEmsDaiDataReceiver dataReceiver;

		/// <summary>
		/// Object reference to the Data 8960 receiver.
		/// </summary>
		private LV8960Receiver data8960Receiver;

		/// <summary>
		/// Object reference to the Data 8540 receiver.
		/// </summary>
		private LV8540Receiver data8540Receiver;

		/// <summary>
		/// Object reference to the scope controller.
		/// </summary>
		private LVScopeController scopeController;

		/// <summary>
		/// Object reference to the phasor controller.
		/// </summary>
		private LVPhasorController phasorController;

		/// <summary>
		/// Object reference to the output controller.
		/// </summary>
		private LVOutputController outputController;

		/// <summary>
		/// Object reference to the chopper controller.
		/// </summary>
		private LVChopperController chopperController;

		/// <summary>
		/// Object reference to the Home Energy controller.
		/// </summary>
		private LVHomeEnergyController homeEnergyController;

		/// <summary>
		/// Object reference to the thyristor controller.
		/// </summary>
		private LVThyristorController thyristorController;

		/// <summary>
		/// Object reference to the SVC controller.
		/// </summary>
		private LVSvcController svcController;

		/// <summary>
		/// Object reference to the 8960 controller.
		/// </summary>
		private LV8960Controller _8960Controller;

		/// <summary>
		/// Object reference to the 8540 controller.
		/// </summary>
		private LV8540Controller _8540Controller;

		/// <summary>
		/// Object reference to the metering controller.
		/// </summary>
		private LVMeteringController meteringController;

		/// <summary>
		/// Object reference to the SeriesCompensation controller.
		/// </summary>
		private LVSeriesCompensationController seriesCompensationController; 

		/// <summary>
		/// Object reference to the Harmonic controller.
		/// </summary>
		private LVHarmonicController harmonicController; 

		/// <summary>
		/// Object reference to the PWM Rectifier controller.
		/// </summary>
		private LVPwmRectifierController pwmRectifierController;

		/// <summary>
		/// Object reference to the StatCom controller.
		/// </summary>
		private LVStatComController statComController;

		/// <summary>
		/// Object reference to the Pmsm controller.
		/// </summary>
		private LVPmsmController pmsmController;

		/// <summary>
		/// Object reference to the Generator controller.
		/// </summary>
		private LVGeneratorController generatorController;

		/// <summary>
		/// Object reference to the Synchroscope controller.
		/// </summary>
		private LVSynchroscopeController synchroscopeController;

		/// <summary>
		/// Object reference to the Dfig controller.
		/// </summary>
		private LVDfigController dfigController;
		
		/// <summary>
		/// The module connection mode.
		/// </summary>
		private ModuleConnectionMode connectionMode;

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Creates the receivers and the controllers.
		/// </summary>
		public LVEmsDaiController()
		{
			// The receivers are created before any controller because the controllers take them in
			// their constructors. The 8960 and 8540 receivers are separate from the shared data
			// receiver and are only handed to their own controllers.
			this.data8960Receiver = new LV8960Receiver();
			this.data8540Receiver = new LV8540Receiver();
			// This single receiver is shared by every controller built below. Values stored on it,
			// such as units, AC network and encoder PPR, are therefore seen through the same
			// object by all of them.
			this.dataReceiver = new LVAcqEmsDaiDataReceiver();
			this.scopeController = new LVScopeController(this.dataReceiver);
			this.phasorController = new LVPhasorController(this.dataReceiver);
			this.outputController = new LVOutputController(this.dataReceiver);
			this.chopperController = new LVChopperController(this.dataReceiver);
			this.homeEnergyController = new LVHomeEnergyController(this.dataReceiver);
			this.thyristorController = new LVThyristorController(this.dataReceiver);
			this.svcController = new LVSvcController(this.dataReceiver);
			// The 8960 and 8540 controllers take both the shared receiver and their own dedicated
			// receiver, so all three receivers must exist before these lines.
			this._8960Controller = new LV8960Controller(this.dataReceiver, this.data8960Receiver);
			this._8540Controller = new LV8540Controller(this.dataReceiver, this.data8540Receiver);
			this.meteringController = new LVMeteringController(this.dataReceiver);
			this.harmonicController = new LVHarmonicController(this.dataReceiver);
			this.pwmRectifierController = new LVPwmRectifierController(this.dataReceiver);
			this.seriesCompensationController = new LVSeriesCompensationController(this.dataReceiver);
			this.statComController = new LVStatComController(this.dataReceiver);
			this.pmsmController = new LVPmsmController(this.dataReceiver);
			this.generatorController = new LVGeneratorController(this.dataReceiver);
			this.synchroscopeController = new LVSynchroscopeController(this.dataReceiver);
			this.dfigController = new LVDfigController(this.dataReceiver);
			// The receiver and the output controller refer to each other. The back link is set
			// last because the output controller can only be built once the receiver exists.
			this.dataReceiver.SetOutputController(this.outputController);
		}

		/// <summary>
		/// Keeps the remoted controller alive as long as its driver runs, as the factory does.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		#endregion


		#region Methods

		#region IAcquisitionController Methods

		#region Simulation parameters

		public void SetSimulationParameter(int parameter, LVEmsSignal signal)
		{
			// Simulation parameters go to the shared receiver, which every controller was built
			// with.
			this.dataReceiver.SetSimulationParameter(parameter, signal);
		}

		#endregion

		/// <summary>
		/// Set the Source Load 8960 event BUTTON_SOURCE to LOAD1 or BYPASS
		/// </summary>
		/// <param name="state">The button state led STATE.</param>
		public void SetSourceLoadSwitch(int state)
		{
			// The source/load switch goes straight to the 8960 receiver, not through the 8960
			// controller.
			this.data8960Receiver.SetSourceLoadSwitch(state);
		}

		/// <summary>
		/// Set the encoder value.
		/// </summary>
		public void SetEncoderValue(float value)
		{
			// The encoder value is stored on the shared receiver. It is separate from the PPR,
			// which SetEncoderPPR also pushes to the output controller.
			this.dataReceiver.SetEncoderValue(value);
		}

		/// <summary>
		/// Set the power network to use.
		/// </summary>
		/// <remarks>
		/// Set the power network to use:
		///		LVEmsGlobal.ACNetwork.FIRST
		///		LVEmsGlobal.ACNetwork.CHANGE_FREQUENCY_50HZ 
		///		LVEmsGlobal.ACNetwork.CHANGE_FREQUENCY_400HZ
		///     LVEmsGlobal.ACNetwork.CHANGE_EXT_VOLTAGE_48V_OR_120V
		///
		/// </remarks>
		public void SetACNetwork(LVEmsGlobal.ACNetwork network)
		{
			// Each receiver keeps its own copy of the network, so both are written together to
			// keep them in step.
			this.dataReceiver.ACNetwork = network;
			this.data8960Receiver.ACNetwork = network;
		}

		public LVEmsGlobal.ACNetwork GetACNetwork()
		{
			// Only the shared receiver's copy is reported. It matches the 8960 receiver's copy
			// only because SetACNetwork writes both.
			return this.dataReceiver.ACNetwork;
		}

		/// <summary>
		/// Set the port where the 8540 is connected.
		/// </summary>
		public void SetPortCom8540(int value)
		{
			// The port number is stored only on the 8540 receiver. The 8540 controller was given
			// that same receiver in the constructor.
			this.data8540Receiver.PortCom8540 = value;
		}

		/// <summary>
		/// Set the voltage unit.
		/// </summary>
		public void SetUnits(int units)
		{
			// Units are stored on the shared receiver. The units argument of SetStartScopeAcq is
			// passed to the scope controller separately and does not change this value.
			this.dataReceiver.Units = units;
		}

		/// <summary>
		/// Get the voltage unit.
		/// </summary>
		public int GetUnits()
		{
			// The units are read back from the shared receiver, so they reflect the last SetUnits
			// call rather than the units given to SetStartScopeAcq.
			return this.dataReceiver.Units;
		}

		/// <summary>
		/// Set the encoder ppr.
		/// </summary>
		public void SetEncoderPPR(LVEmsGlobal.EncoderEnum value)
		{
			// The receiver and the output controller each take the PPR. Writing only one of them
			// would leave the two disagreeing.
			this.dataReceiver.SetEncoderPPR(value);
			this.outputController.UpdateEncoderPPR(value);
		}

		/// <summary>
		/// Returns the encoder ppr.
		/// </summary>
		public LVEmsGlobal.EncoderEnum GetEncoderPPR()
		{
			// The PPR is read back from the receiver, not from the output controller.
			return this.dataReceiver.GetEncoderPPR();
		}
		
		/// <summary>
		/// Start/Stop the scope acquisition
		/// </summary>
		/// <returns>Returns an error code.</returns>
		public LVEmsGlobal.ErrorType SetStartScopeAcq(bool value, int units)
		{
			// The module checks below run before value is looked at. A stop request is therefore
			// refused in the same way as a start whenever a powered module's inputs fail
			// validation.
			LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;

			// Every powered module has its inputs checked in this fixed order. The first check
			// that fails returns its code at once, so later modules are not checked and the scope
			// controller is not called. When several modules are on, only the first failing one is
			// reported.
			if (this.chopperController.GetChopperPower())
			{
				errorCode = this.ValidateScopeInputForChopper();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.pmsmController.GetPmsmPower())
			{
				errorCode = this.ValidateScopeInputForPmsm();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.thyristorController.GetThyristorPower())
			{
				errorCode = this.ValidateScopeInputForThyristor();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.pwmRectifierController.GetPwmRectifierPower())
			{
				errorCode = this.ValidateScopeInputForPwmRectifier();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.synchroscopeController.GetSynchroscopePower())
			{
				errorCode = this.ValidateScopeInputForSynchroscope();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.homeEnergyController.GetHomeEnergyPower())
			{
				errorCode = this.ValidateScopeInputForHomeEnergy();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.statComController.GetStatComPower())
			{
				errorCode = this.ValidateScopeInputForStatCom();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.svcController.GetSvcPower())
			{
				errorCode = this.ValidateScopeInputForSvc();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			// The generator is gated on its control being opened, not on a power flag like the
			// modules above. Its checks apply whenever GeneratorCtrlOpened is true.
			if (this.generatorController.GeneratorCtrlOpened)
			{
				errorCode = this.ValidateScopeInputForGenerator();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.dfigController.GetDfigPower())
			{
				errorCode = this.ValidateScopeInputForDfig();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}

			// This is reached only when every active check returned NO_ERROR. The caller then sees
			// the scope controller's own code in place of errorCode.
			errorCode = this.scopeController.SetStartScopeAcq(value, units);
			return errorCode;
		}

		/// <summary>
		/// Stop the scope acquisition.
		/// </summary>
		public void InterruptScopeAcq()
		{
			// Stopping through this method skips the module input checks that SetStartScopeAcq
			// runs.
			this.scopeController.InterruptScopeAcq();
		}

		/// <summary>
		/// Set the scope input of the specified channel.
		/// </summary>
		/// <param name="channelNo">The channel number.</param>
		/// <param name="input">The input value.</param>
		public void SetScopeChInput (int channelNo, int input)
		{
			// The channel input is forwarded as is. No module input check runs here; those checks
			// run only when an acquisition is started or stopped.
			this.scopeController.SetScopeChInput(channelNo, input);
		}
	
		/// <summary>
		/// Set the scope time base.
		/// </summary>
		public void SetTimeBase (float timeBase)
		{
			this.scopeController.SetTimeBase(timeBase);
		}
	
		/// <summary>
		/// Set the scope peak detect.
		/// </summary>
		/// <param name="peakDetect">Peak detect state.</param>
		public void SetScopePeakDetect (bool peakDetect)
		{
			this.scopeController.SetScopePeakDetect(peakDetect);
		}
	
		/// <summary>
		/// Set the scope trigger type.
		/// </summary>
		/// <param name="type">Trigger type.</param>
		public void SetScopeTrigType (int type)
		{
			this.scopeController.SetScopeTrigType(type);
		}
	
		/// <summary>
		/// Set the scope trigger source.
		/// </summary>
		/// <param name="source">Trigger source.</param>
		public void SetScopeTrigSource (int source)
		{
			this.scopeController.SetScopeTrigSource(source);
		}
	
		/// <summary>
		/// Set the scope trigger ext source.
		/// </summary>
		/// <param name="sourceExt">Trigger ext source.</param>
		public void SetScopeTrigSourceExt (int sourceExt)
		{
			this.scopeController.SetScopeTrigSourceExt(sourceExt);
		}

		/// <summary>
		/// Set the scope trigger source level.
		/// </summary>
		/// <param name="level">Trigger level.</param>
		public void SetScopeTrigLevel(float level)
		{
			// The level is converted using the trigger source the scope controller holds at the
			// time of this call, so the source should be set before the level. Both the raw level
			// and the converted value are passed on.
			float convertedValue = this.dataReceiver.GetConvertedValue(level, this.scopeController.GetTrigSource());
			scopeController.SetScopeTrigLevel(level, convertedValue);
		}
	
		/// <summary>
		/// Set the scope trigger slope.
		/// </summary>
		/// <param name="slope">Trigger slope.</param>
		public void SetScopeTrigSlope (int slope)
		{
			this.scopeController.SetScopeTrigSlope(slope);
		}

		/// <summary>
		/// Set the scope trigger delay.
		/// </summary>
		/// <param name="delay">Trigger delay.</param>
		public void SetScopeTrigDelay(int delay)
		{
			this.scopeController.SetScopeTrigDelay(delay);
		}

		/// <summary>
		/// Set the scope anti-aliasing filter.
		/// </summary>
		/// <param name="filtration">Anti-aliasing filter state.</param>
		public void SetScopeFiltration(bool filtration)
		{
			this.scopeController.SetScopeFiltration(filtration);
		}

		/// <summary>
		/// Start/Stop the phasor acquisition.
		/// </summary>
		/// <returns>Returns an error code.</returns>
		public LVEmsGlobal.ErrorType SetStartPhasorAcq(bool value)
		{
			// The checks run before value is looked at, so stopping the phasor acquisition is
			// refused in the same way as starting it when a powered module's inputs fail.
			LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;

			// The modules are checked in the same order as for the scope acquisition, and the
			// first failure is returned without calling the phasor controller.
			if (this.chopperController.GetChopperPower())
			{
				errorCode = this.ValidatePhasorInputForChopper();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.pmsmController.GetPmsmPower())
			{
				errorCode = this.ValidatePhasorInputForPmsm();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.thyristorController.GetThyristorPower())
			{
				errorCode = this.ValidatePhasorInputForThyristor();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.pwmRectifierController.GetPwmRectifierPower())
			{
				errorCode = this.ValidatePhasorInputForPwmRectifier();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.synchroscopeController.GetSynchroscopePower())
			{
				errorCode = this.ValidatePhasorInputForSynchroscope();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.homeEnergyController.GetHomeEnergyPower())
			{
				errorCode = this.ValidatePhasorInputForHomeEnergy();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.statComController.GetStatComPower())
			{
				errorCode = this.ValidatePhasorInputForStatCom();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.svcController.GetSvcPower())
			{
				errorCode = this.ValidatePhasorInputForSvc();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.generatorController.GeneratorCtrlOpened)
			{
				errorCode = this.ValidatePhasorInputForGenerator();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			if (this.dfigController.GetDfigPower())
			{
				errorCode = this.ValidatePhasorInputForDfig();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}

			// This is reached only when every check passed, so errorCode is still NO_ERROR.
			// Nothing from the phasor controller's call is folded into the returned value.
			this.phasorController.SetStartPhasorAcq(value);
			return errorCode;
		}
	
		/// <summary>
		/// Set the phasor of the specified input.
		/// </summary>
		/// <param name="input">Phasor input.</param>
		/// <param name="state">Phasor state.</param>
		public void SetPhasorInput (int input, OnOffEnumFullText state)
		{
			// The phasor input state is forwarded without the module input checks, which run only
			// in SetStartPhasorAcq.
			this.phasorController.SetPhasorInput(input, state);
		}
	
		/// <summary>
		/// Set the phasor ref.
		/// </summary>
		/// <param name="input">Phasor input.</param>
		public void SetPhasorRef (int input)
		{
			this.phasorController.SetPhasorRef(input);
		}

		#endregion

		#region IEmsDaiController Methods

		#region Analog Output Methods

		/// <summary>
		/// Set the analog output value of an analog output channel.
		/// </summary>
		///	<remarks>
		///	Analog output channels:
		///		LVEmsAnalogOutput.CH_AO1
		///		LVEmsAnalogOutput.CH_AO2
		///  </remarks>
		/// <param name="index">Analog output channel index.</param>
		/// <param name="value">Analog output value.</param>
		public void SetAnalogOutputValue(int index, int value)
		{
			this.outputController.SetAnalogOutputValue(index, value);
			// Storing the value does not change the outputs by itself. The UpdateAnalogOutputs
			// call that follows each setter here is what applies the new settings.
			this.outputController.UpdateAnalogOutputs();
		}

		/// <summary>
		/// Set the analog output function of an analog output channel.
		/// </summary>
		///	<remarks>
		///	Analog output channels:
		///		LVEmsAnalogOutput.CH_AO1
		///		LVEmsAnalogOutput.CH_AO2
		///  </remarks>
		/// <param name="index">Analog output channel index.</param>
		/// <param name="value">Analog output function.</param>
		public void SetAnalogOutputFunction(int index, LVEmsAnalogOutput.FunctionType value)
		{
			// Like the other analog output setters, this method calls UpdateAnalogOutputs
			// afterwards.
			this.outputController.SetAnalogOutputFunction(index, value);
			this.outputController.UpdateAnalogOutputs();
		}

		/// <summary>
		/// Set the analog output waveform of an analog output channel.
		/// </summary>
		///	<remarks>
		///	Analog output channels:
		///		LVEmsAnalogOutput.CH_AO1
		///		LVEmsAnalogOutput.CH_AO2
		///  </remarks>
		/// <param name="index">Analog output channel index.</param>
		/// <param name="value">Analog output waveform.</param>
		public void SetAnalogOutputWaveform(int index, LVEmsAnalogOutput.Waveform value)
		{
			// The waveform is stored first and then applied with UpdateAnalogOutputs, in that
			// order.
			this.outputController.SetAnalogOutputWaveform(index, value);
			this.outputController.UpdateAnalogOutputs();
		}

		/// <summary>
		/// Set the analog output frequency of an analog output channel.
		/// </summary>
		///	<remarks>
		///	Analog output channels:
		///		LVEmsAnalogOutput.CH_AO1
		///		LVEmsAnalogOutput.CH_AO2
		///  </remarks>
		/// <param name="index">Analog output channel index.</param>
		/// <param name="value">Analog output pulse frequency.</param>
		public void SetAnalogOuputFrequency(int index, float value)
		{
			// The frequency is stored and then applied with UpdateAnalogOutputs.
			this.outputController.SetAnalogOuputFrequency(index, value);
			this.outputController.UpdateAnalogOutputs();
		}

		/// <summary>
		/// Set the analog output amplitude of an analog output channel.
		/// </summary>
		///	<remarks>
		///	Analog output channels:
		///		LVEmsAnalogOutput.CH_AO1
		///		LVEmsAnalogOutput.CH_AO2
		///  </remarks>
		/// <param name="index">Analog output channel index.</param>
		/// <param name="value">Analog output pulse Amplitude.</param>
		public void SetAnalogOuputAmplitude(int index, float value)
		{
			// The amplitude is stored and then applied with UpdateAnalogOutputs.
			this.outputController.SetAnalogOuputAmplitude(index, value);
			this.outputController.UpdateAnalogOutputs();
		}

		/// <summary>
		/// Start/Stop the analog output of an analog output channel.
		/// </summary>
		///	<remarks>
		///	Analog output channels:
		///		LVEmsAnalogOutput.CH_AO1
		///		LVEmsAnalogOutput.CH_AO2
		///  </remarks>
		/// <param name="index">Analog output channel index.</param>
		/// <param name="value">Analog output start state.</param>
		public void SetAnalogOutputStartStop(int index, StartStopStatus value)
		{
			// The start/stop state is stored and then applied with UpdateAnalogOutputs. This is
			// the same order the other setters use.
			this.outputController.SetAnalogOutputStartStop(index, value);
			this.outputController.UpdateAnalogOutputs();
		}

		/// <summary>
		/// Get the analog output minimum of an analog output channel.
		/// </summary>
		///	<remarks>
		///	Analog output channels:
		///		LVEmsAnalogOutput.CH_AO1
		///		LVEmsAnalogOutput.CH_AO2
		///  </remarks>
		/// <param name="index">Analog output channel index.</param>
		public int GetOutputAOMin(int index)
		{
			// The limits come from the shared receiver, not from the output controller that holds
			// the analog output settings.
			return this.dataReceiver.GetOutputAOMin(index);
		}

		/// <summary>
		/// Get the analog output maximum of an analog output channel.
		/// </summary>
		///<remarks>
		///	Analog output channels:
		///		LVEmsAnalogOutput.CH_AO1
		///		LVEmsAnalogOutput.CH_AO2
		///  </remarks>
		/// <param name="index">Analog output channel index.</param>
		public int GetOutputAOMax(int index)
		{
			// Like the minimum, the maximum is read from the shared receiver.
			return this.dataReceiver.GetOutputAOMax(index);
		}

		#endregion

		#region Chopper Methods

		/// <summary>
		/// Set chopper type.
		/// </summary>
		///	<remarks>
		///	Chopper type:
		///		8812 (0-460/0-270)V DC (Minimum PWM DC)
		///		8810 (0-460/0-270)V DC (Resonant a L-C) 
		///		8811 (0-460/0-270)V DC (Resonant Zero) 
		///		8813 (0-460/0-270)V DC (Unipolar) 
		///		8814 (0-460/0-270)V DC (Bipolar) 
		///		M432 (0-120/0-70)V DC (Resonant a L-C) 
		///		M433 (0-120/0-70)V DC (Resonant Zero) 
		///		8821 (0-460/0-270)V DC (Buck-Boost) 
		///		8820 (0-460/0-270)V DC (Single Phase) 
		///		Soft Starter (NCN-Sin-D3) 
		///		Soft Starter (NCN-Sin-D5) 
		///		Soft Starter (NCN-Sin-D10) 
		///		Soft Starter (NCN-Sin-D30) 
		///		Soft Starter (NCN-Sin-D60) 
		///		Soft Starter (NCN-Sin-D100) 
		///		Soft Starter (CY-Sing-D5a) 
		///		Soft Starter (CY-Sing-D20a) 
		///		Soft Starter (CY-Sin-D5) 
		///		Soft Starter  (CY-Sin-D20) 
		///		Soft Starter  (CY-Sin-D50) 
		///		Soft Starter  (CY-Sin-D100) 
		///		Soft Starter  (CY-Sin-D250) 
		///		Soft Starter  (PC100-F3) 
		///		Soft Starter  (PC100-F6) 
		///		Soft Starter  (PC100-F12) 
		///		Soft Starter  (PC100-F32) 
		///		Soft Starter  (PC100-F75)  
		///		Soft Starter  (ATS48-C21) 
		///		Soft Starter  (ATS48-C27) 
		///		Soft Starter  (ATS48-C33) 
		///		Soft Starter  (ATS48-C44) 
		///		Soft Starter  (ATS48-C53) 
		///		Soft Starter  (ATS48-C65) 
		///		Soft Starter  (ATS48-C79) 
		/// 
		/// </remarks>
		/// <param name="chopperType">Chopper type.</param>
		public void SetChopperType(LVEmsChopper.FunctionType chopperType)
		{
			this.chopperController.SetChopperType(chopperType);			
		}

		/// <summary>
		/// Set the chopper switching frequency.
		/// </summary>
		/// <param name="frequency">Frequency in Hz. Minimum=2000Hz Maximum=2500Hz.</param>
		public void SetChopperSwitchingFrequency(float frequency)
		{
			// The frequency is documented in Hz, from 2000 to 2500.
			this.chopperController.SetChopperSwitchingFrequency(frequency);
		}

		/// <summary>
		/// Set the chopper duty cycle.
		/// </summary>
		/// <param name="dutyCycle">Duty cycle in percentage. Minimum cycle=0% Maximum cycle=100%.</param>
		public void SetChopperDutyCycle(float dutyCycle)
		{
			// The duty cycle is in percent, from 0 to 100, unlike the fractional chopper
			// reference.
			this.chopperController.SetChopperDutyCycle(dutyCycle);
		}

		/// <summary>
		/// Set the chopper frequency.
		/// </summary>
		/// <param name="frequency">Frequency in Hz. Minimum=18.4Hz Maximum=144Hz.</param>
		public void SetChopperFrequency(float frequency)
		{
			this.chopperController.SetChopperFrequency(frequency);
		}

		/// <summary>
		/// Set the chopper voltage.
		/// </summary>
		/// <param name="voltage">Voltage in V. Minimum=87V Maximum=376V.</param>
		public void SetChopperVoltage(float voltage)
		{
			this.chopperController.SetChopperVoltage(voltage);
		}

		/// <summary>
		/// Set the chopper knee voltage.
		/// </summary>
		/// <param name="voltage">Voltage in V. Minimum=38.8V Maximum=168V.</param>
		public void SetChopperKneeVoltage(float voltage)
		{
			this.chopperController.SetChopperKneeVoltage(voltage);
		}

		/// <summary>
		/// Set the chopper knee frequency.
		/// </summary>
		/// <param name="frequency">Frequency in Hz. Minimum=0Hz Maximum=25Hz.</param>
		public void SetChopperKneeFrequency(float frequency)
		{
			this.chopperController.SetChopperKneeFrequency(frequency);
		}

		/// <summary>
		/// Set the chopper modulation type.
		/// </summary>
		/// <param name="modulationType">Modulation Type</param>
		///	<remarks>
		///	Modulation Type 
		///		LVEmsChopper.UNIPOLAR
		///		LVEmsChopper.BIPOLAR
		///  </remarks>
		public void SetChopperModulationType(LVEmsChopper.ModulationTypeEnum modulationType)
		{
			this.chopperController.SetChopperModulationType(modulationType);
		}

		/// <summary>
		/// Set the chopper output channel 1P state.
		/// </summary>
		///	<remarks>
		///	Output channels:
		///		LVEmsChopper.CH_DO_1P
		///	States:
		///		LVEmsChopper.QST_CLOSED
		///		LVEmsChopper.QST_OPENED
		///  </remarks>
		/// <param name="ch1P">Output channel 1P.</param>
		public void SetChopperOutput1P(LVEmsChopper.QState ch1P)
		{
			this.chopperController.SetChopperOutput1P(ch1P);
		}

		/// <summary>
		/// Set the chopper output channel 1N state.
		/// </summary>
		///	<remarks>
		///	Output channels:
		///		LVEmsChopper.CH_DO_1N
		///	States:
		///		LVEmsChopper.QST_CLOSED
		///		LVEmsChopper.QST_OPENED
		///  </remarks>
		/// <param name="ch1N">Output channel 1N.</param>
		public void SetChopperOutput1N(LVEmsChopper.QState ch1N)
		{
			this.chopperController.SetChopperOutput1N(ch1N);
		}

		/// <summary>
		/// Set the chopper output channel 2P state.
		/// </summary>
		///	<remarks>
		///	Output channels:
		///		LVEmsChopper.CH_DO_2P
		///	States:
		///		LVEmsChopper.QST_CLOSED
		///		LVEmsChopper.QST_OPENED
		///  </remarks>
		/// <param name="ch2P">Output channel 2P.</param>
		public void SetChopperOutput2P(LVEmsChopper.QState ch2P)
		{
			this.chopperController.SetChopperOutput2P(ch2P);
		}

		/// <summary>
		/// Set the chopper output channel 2N state.
		/// </summary>
		///	<remarks>
		///	Output channels:
		///		LVEmsChopper.CH_DO_2N
		///	States:
		///		LVEmsChopper.QST_CLOSED
		///		LVEmsChopper.QST_OPENED
		///  </remarks>
		/// <param name="ch2N">Output channel 2N.</param>
		public void SetChopperOutput2N(LVEmsChopper.QState ch2N)
		{
			this.chopperController.SetChopperOutput2N(ch2N);
		}

		/// <summary>
		/// Set the chopper output channel 3P state.
		/// </summary>
		///	<remarks>
		///	Output channels:
		///		LVEmsChopper.CH_DO_3P
		///	States:
		///		LVEmsChopper.QST_CLOSED
		///		LVEmsChopper.QST_OPENED
		///  </remarks>
		/// <param name="ch3P">Output channel 3P.</param>
		public void SetChopperOutput3P(LVEmsChopper.QState ch3P)
		{
			this.chopperController.SetChopperOutput3P(ch3P);
		}

		/// <summary>
		/// Set the chopper output channel 3N state.
		/// </summary>
		///	<remarks>
		///	Output channels:
		///		LVEmsChopper.CH_DO_3N
		///	States:
		///		LVEmsChopper.QST_CLOSED
		///		LVEmsChopper.QST_OPENED
		///  </remarks>
		/// <param name="ch3N">Output channel 3N.</param>
		public void SetChopperOutput3N(LVEmsChopper.QState ch3N)
		{
			this.chopperController.SetChopperOutput3N(ch3N);
		}

		/// <summary>
		/// Set the chopper power.
		/// </summary>
		/// <param name="power">True (on) or False (off).</param>
		public void SetChopperPower(bool power)
		{
			this.chopperController.SetChopperPower(power);
		}

		/// <summary>
		/// Set the chopper reference input.
		/// </summary>
		///	<remarks>
		///	States:
		///		LVEmsChopper.INT
		///		LVEmsChopper.EXT
		///  </remarks>
		/// <param name="refInput">Reference input.</param>
		public void SetChopperRefInput(LVEmsChopper.ReferenceInputEnum refInput)
		{
			this.chopperController.SetChopperRefInput(refInput);
		}

		/// <summary>
		/// Set the chopper reference command value to be applied.
		/// </summary>
		/// <param name="reference">Value from -1 to 1 (-100% to 100%).</param>
		public void SetChopperReference(float reference)
		{
			// The reference is a fraction of full scale: 0.25 means 25 % and -1 means -100 %.
			this.chopperController.SetChopperReference(reference);
		}

		/// <summary>
		/// Set the chopper speed command.
		/// </summary>
		/// <param name="speedCommand">Speed in RPM. Minimum=0RPM Maximum=20000RPM.</param>
		public void SetChopperSpeedCommand(float speedCommand)
		{
			this.chopperController.SetChopperSpeedCommand(speedCommand);
		}

		/// <summary>
		/// Set the chopper pulleys ratio.
		/// </summary>
		/// <param name="value">The pulleys ratio.</param>
		///	<remarks>
		///	Pulleys Ratio:
		///		LVEmsChopper.PRATIO_1_TO_1_1
		///		LVEmsChopper.PRATIO_1_TO_2_1
		///		LVEmsChopper.PRATIO_1_TO_3_1
		///		LVEmsChopper.PRATIO_1_TO_4_1
		///		LVEmsChopper.PRATIO_1_TO_5_1
		///  </remarks>
		public void SetChopperPulleyRatio(LVEmsChopper.PulleyRatio value)
		{
			this.chopperController.SetChopperPulleyRatio(value);
		}

		/// <summary>
		/// Set the chopper cut-off frequency.
		/// </summary>
		/// <param name="fc">Frequency in Hz. Minimum=2Hz Maximum=20Hz.</param>
		public void SetChopperFC(int fc)
		{
			// The cut-off frequency is an integer in Hz, documented from 2 to 20.
			this.chopperController.SetChopperFC(fc);
		}

		/// <summary>
		/// Set the chopper current limit.
		/// </summary>
		/// <param name="value">Current in A.</param>
		public void SetChopperCurrentLimit(float value)
		{
			this.chopperController.SetChopperCurrentLimit(value);
		}

		/// <summary>
		/// Set the chopper Kp feedback coefficient.
		/// </summary>
		/// <param name="kp">Kp coefficient.</param>
		public void SetChopperKp(float kp)
		{
			this.chopperController.SetChopperKp(kp);
		}

		/// <summary>
		/// Set the chopper Ki feedback coefficient.
		/// </summary>
		/// <param name="ki">Ki coefficient.</param>
		public void SetChopperKi(float ki)
		{
			this.chopperController.SetChopperKi(ki);
		}

		/// <summary>
		/// Set the chopper current control Kp feedback coefficient.
		/// </summary>
		/// <param name="value">Kp coefficient.</param>
		public void SetChopperCurrentControlKp(float value)
		{
			this.chopperController.SetChopperCurrentControlKp(value);
		}

		/// <summary>
		/// Set the chopper current control Ki feedback coefficient.
		/// </summary>
		/// <param name="value">Ki coefficient.</param>
		public void SetChopperCurrentControlKi(float value)
		{
			this.chopperController.SetChopperCurrentControlKi(value);
		}

		/// <summary>
		/// Set the chopper feedback range.
		/// </summary>
		/// <param name="value">Feedback range.</param>
		///	<remarks>
		///	Feedback Range:
		///		LVEmsChopper.FB_1
		///		LVEmsChopper.FB_2
		///		LVEmsChopper.FB_3
		///		LVEmsChopper.FB_4
		///		LVEmsChopper.FB_5
		///		LVEmsChopper.FB_6
		///  </remarks>
		public void SetChopperFeedbackRange(LVEmsChopper.FeedbackRange value)
		{
			this.chopperController.SetChopperFeedbackRange(value);
		}

		/// <summary>
		/// Set the chopper feedback type.
		/// </summary>
		///	<remarks>
		///	Feedback type:
		///		LVEmsChopper.FI_FEEDBACK
		///		LVEmsChopper.FV_FEEDBACK
		///		LVEmsChopper.WI_FEEDBACK
		///		LVEmsChopper.WV_FEEDBACK
		///  </remarks>
		/// <param name="feedback">Chopper feedback.</param>
		public void SetChopperFeedback(LVEmsChopper.FeedbackEnum feedback)
		{
			this.chopperController.SetChopperFeedback(feedback);
		}

		/// <summary>
		/// Set the chopper feedback max.
		/// </summary>
		/// <param name="fbMax">Chopper feedback max value.</param>
		public void SetChopperFeedbackMax(float fbMax)
		{
			this.chopperController.SetChopperFeedbackMax(fbMax);
		}

		/// <summary>
		/// Set the chopper acceleration ramp.
		/// </summary>
		/// <param name="ramp">acceleration time in seconds. Minimum=0s Maximum=65s.</param>
		public void SetChopperAccelerationRamp(float ramp)
		{
			// The ramp is documented in seconds, from 0 to 65. The deceleration ramp below uses
			// the same range.
			this.chopperController.SetChopperAccelerationRamp(ramp);
		}

		/// <summary>
		/// Set the chopper deceleration ramp.
		/// </summary>
		/// <param name="ramp">deceleration time in seconds. Minimum=0s Maximum=65s.</param>
		public void SetChopperDecelerationRamp(float ramp)
		{
			this.chopperController.SetChopperDecelerationRamp(ramp);
		}

		/// <summary>
		/// Set the chopper rotation.
		/// </summary>
		///	<remarks>
		///	Rotation:
		///		LVEmsChopper.ROTATE_FWD
		///		LVEmsChopper.ROTATE_REV
		///  </remarks>
		/// <param name="rotation">Forward (FWD) or Reverse (REV). 0 = Forward 1 = Reverse. </param>
		public void SetChopperRotation(LVEmsChopper.RotationEnum rotation)
		{
			this.chopperController.SetChopperRotation(rotation);
		}
		
		/// <summary>
		/// Set chopper current command.
		/// </summary>
		/// <param name="value">Value in Amps. Minimum=1.0A Maximum=258A.</param>
		public void SetChopperCurrentCmd(float value)
		{
			// The current is in amps, documented from 1.0 to 258.
			this.chopperController.SetChopperCurrentCmd(value);
		}

		/// <summary>
		/// Set DC bus filter cut off frequency.
		/// </summary>
		/// <param name="value">Value in Hz.</param>
		public void SetChopperDCBusCutOffFreq(int value)
		{
			this.chopperController.SetChopperDCBusCutOffFreq(value);
		}

		/// <summary>
		/// Refresh the command sent to the module.
		/// </summary>
		public void RefreshChopper()
		{
			// The refresh only forwards to the chopper controller. The setters above pass their
			// values on without calling it.
			this.chopperController.RefreshChopper();
		}

		#endregion

		#region Home Energy Methods

		/// <summary>
		/// Set Home Energy type.
		/// </summary>
		///	<remarks>
		///	Home Energy type:
		///		8962 (Single-Phase)
		///		8963 (Split-Phase)
		///		8964 (Three-Phase)
		///		9069 (Single-Phase) 
		///		9069 (Three-Phase) 
		///  </remarks>
		/// <param name="homeEnergyType">Home Energy type.</param>
		public void SetHomeEnergyType(LVEmsHomeEnergy.FunctionType homeEnergyType)
		{
			this.homeEnergyController.SetHomeEnergyType(homeEnergyType);
		}

		/// <summary>
		/// Set Home Energy output channel 1P state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsHomeEnergy.CH_DO_1P
		///	States:
		///		LVEmsHomeEnergy.QST_CLOSED
		///		LVEmsHomeEnergy.QST_OPENED
		///  </remarks>
		/// <param name="ch1P">Output channel 1P.</param>
		public void SetHomeEnergyOutput1P(LVEmsHomeEnergy.QState ch1P)
		{
			this.homeEnergyController.SetHomeEnergyOutput1P(ch1P);
		}

		/// <summary>
		/// Set Home Energy output channel 1N state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsHomeEnergy.CH_DO_1N
		///	States:
		///		LVEmsHomeEnergy.QST_CLOSED
		///		LVEmsHomeEnergy.QST_OPENED
		///  </remarks>
		/// <param name="ch1N">Output channel 1N.</param>
		public void SetHomeEnergyOutput1N(LVEmsHomeEnergy.QState ch1N)
		{
			this.homeEnergyController.SetHomeEnergyOutput1N(ch1N);
		}

		/// <summary>
		/// Set Home Energy output channel 2P state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsHomeEnergy.CH_DO_2P
		///	States:
		///		LVEmsHomeEnergy.QST_CLOSED
		///		LVEmsHomeEnergy.QST_OPENED
		///  </remarks>
		/// <param name="ch2P">Output channel 2P.</param>
		public void SetHomeEnergyOutput2P(LVEmsHomeEnergy.QState ch2P)
		{
			this.homeEnergyController.SetHomeEnergyOutput2P(ch2P);
		}

		/// <summary>
		/// Set Home Energy output channel 2N state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsHomeEnergy.CH_DO_2N
		///	States:
		///		LVEmsHomeEnergy.QST_CLOSED
		///		LVEmsHomeEnergy.QST_OPENED
		///  </remarks>
		/// <param name="ch2N">Output channel 2N.</param>
		public void SetHomeEnergyOutput2N(LVEmsHomeEnergy.QState ch2N)
		{
			this.homeEnergyController.SetHomeEnergyOutput2N(ch2N);
		}

		/// <summary>
		/// Set Home Energy output channel 3P state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsHomeEnergy.CH_DO_3P
		///	States:
		///		LVEmsHomeEnergy.QST_CLOSED
		///		LVEmsHomeEnergy.QST_OPENED
		///  </remarks>
		/// <param name="ch3P">Output channel 3P.</param>
		public void SetHomeEnergyOutput3P(LVEmsHomeEnergy.QState ch3P)
		{
			this.homeEnergyController.SetHomeEnergyOutput3P(ch3P);
		}

		/// <summary>
		/// Set Home Energy output channel 3N state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsHomeEnergy.CH_DO_3N
		///	States:
		///		LVEmsHomeEnergy.QST_CLOSED
		///		LVEmsHomeEnergy.QST_OPENED
		///  </remarks>
		/// <param name="ch3N">Output channel 3N.</param>
		public void SetHomeEnergyOutput3N(LVEmsHomeEnergy.QState ch3N)
		{
			this.homeEnergyController.SetHomeEnergyOutput3N(ch3N);
		}

		/// <summary>
		/// Set Home Energy power.
		/// </summary>
		/// <param name="power">True (on) or False (off).</param>
		public void SetHomeEnergyPower(bool power)
		{
			this.homeEnergyController.SetHomeEnergyPower(power);
		}

		/// <summary>
		/// Set the Home Energy active current command.
		/// </summary>
		/// <param name="activeCurrentCommand">Active current command.</param>
		public void SetHomeEnergyActiveCurrentCommand(float activeCurrentCommand)
		{
			this.homeEnergyController.SetHomeEnergyActiveCurrentCommand(activeCurrentCommand);
		}

		/// <summary>
		/// Set the Home Energy reactive current command.
		/// </summary>
		/// <param name="reactiveCurrentCommand">Reactive current command.</param>
		public void SetHomeEnergyReactiveCurrentCommand(float reactiveCurrentCommand)
		{
			this.homeEnergyController.SetHomeEnergyReactiveCurrentCommand(reactiveCurrentCommand);
		}

		/// <summary>
		/// Set the Home Energy Kp coefficient.
		/// </summary>
		/// <param name="kp">Kp coefficient.</param>
		public void SetHomeEnergyKp(float kp)
		{
			this.homeEnergyController.SetHomeEnergyKp(kp);
		}

		/// <summary>
		/// Set the Home Energy Ki coefficient.
		/// </summary>
		/// <param name="ki">Ki coefficient.</param>
		public void SetHomeEnergyKi(float ki)
		{
			this.homeEnergyController.SetHomeEnergyKi(ki);
		}

		/// <summary>
		/// Set the Home Energy feed forward cos coefficient.
		/// </summary>
		/// <param name="ffCoeffCosCommand">Feed forward cos coefficient.</param>
		public void SetHomeEnergyFFCoeffCosCommand(float ffCoeffCosCommand)
		{
			this.homeEnergyController.SetHomeEnergyFFCoeffCosCommand(ffCoeffCosCommand);
		}

		/// <summary>
		/// Set the Home Energy feed forward sin coefficient.
		/// </summary>
		/// <param name="ffCoeffSinCommand">Feed forward sin coefficient.</param>
		public void SetHomeEnergyFFCoeffSinCommand(float ffCoeffSinCommand)
		{
			this.homeEnergyController.SetHomeEnergyFFCoeffSinCommand(ffCoeffSinCommand);
		}

		/// <summary>
		/// Set the Home Energy DC Bus voltage command.
		/// </summary>
		/// <param name="voltage">DC Bus voltage command.</param>
		public void SetHomeEnergyDCBusVoltageCmd(float voltage)
		{
			this.homeEnergyController.SetHomeEnergyDCBusVoltageCmd(voltage);
		}

		/// <summary>
		/// Set the Home Energy DC Bus voltage Kp coefficient.
		/// </summary>
		/// <param name="value">Kp coefficient.</param>
		public void SetHomeEnergyDCVoltageKp(float value)
		{
			this.homeEnergyController.SetHomeEnergyDCVoltageKp(value);
		}

		/// <summary>
		/// Set the Home Energy DC Bus voltage Ki coefficient.
		/// </summary>
		/// <param name="value">Ki coefficient.</param>
		public void SetHomeEnergyDCVoltageKi(float value)
		{
			this.homeEnergyController.SetHomeEnergyDCVoltageKi(value);
		}

		/// <summary>
		/// Set the Home Energy peak output voltage.
		/// </summary>
		/// <param name="voltage">Peak output voltage in V. Minimum=65V Maximum=455V.</param>
		public void SetHomeEnergyPeakOutputVoltage(int voltage)
		{
			// The peak voltage is an integer in volts, documented from 65 to 455.
			this.homeEnergyController.SetHomeEnergyPeakOutputVoltage(voltage);
		}

		/// <summary>
		/// Set the Home Energy output power limit.
		/// </summary>
		/// <param name="power">Power limit in watts. Minimum=5.856W Maximum=65W.</param>
		public void SetHomeEnergyOutputPowerLimit(float power)
		{
			this.homeEnergyController.SetHomeEnergyOutputPowerLimit(power);
		}

		/// <summary>
		/// Set the Home Energy MPP tracker.
		/// </summary>
		public void SetHomeEnergyMPPTracker(LVEmsHomeEnergy.MPPTrackerEnum source)
		{
			this.homeEnergyController.SetHomeEnergyMPPTracker(source);
		}

		/// <summary>
		/// Set the Home Energy output frequency.
		/// </summary>
		/// <param name="frequency">Frequency in Hz. Minimum=55Hz Maximum=88Hz.</param>
		public void SetHomeEnergyOutputFrequency(float frequency)
		{
			this.homeEnergyController.SetHomeEnergyOutputFrequency(frequency);
		}

		/// <summary>
		/// Set the Home Energy battery minimum voltage.
		/// </summary>
		/// <param name="voltage">Voltage in V. Minimum=55V Maximum=447V.</param>
		public void SetHomeEnergyBatteryMinimumVoltage(float voltage)
		{
			this.homeEnergyController.SetHomeEnergyBatteryMinimumVoltage(voltage);
		}

		/// <summary>
		/// Set Home Energy DC bus filter cut off frequency.
		/// </summary>
		/// <param name="value">Value in Hz.</param>
		public void SetHomeEnergyDCBusCutOffFreq(int value)
		{
			this.homeEnergyController.SetHomeEnergyDCBusCutOffFreq(value);
		}

		/// <summary>
		/// Refresh the command sent to the module.
		/// </summary>
		public void RefreshHomeEnergy()
		{
			// The refresh only forwards to the Home Energy controller. The setters above pass
			// their values on without calling it.
			this.homeEnergyController.RefreshHomeEnergy();
		}

		#endregion

		#region Thyristor Methods

		/// <summary>
		/// Set asynchronous motor starter/controller type.
		/// </summary>
		///	<remarks>
		///	Thyristor type:
		///		8960 (3-Phase Motor Soft Starter)
		///		8970 (Single-Phase Reduced Voltage Motor starter) 
		///		8990 (Three-Phase AC Power Controller)
		///  </remarks>
		/// <param name="thyristorType">Thyristor type.</param>
		public void SetThyristorType(LVEmsThyristor.FunctionType thyristorType)
		{
			this.thyristorController.SetThyristorType(thyristorType);
		}

		/// <summary>
		/// Set the thyristor load configuration.
		/// </summary>
		///	<remarks>
		///	Load Configuration:
		///		LVEmsThyristor.LCONF_SINGLE_PHASE (Single Phase)
		///		LVEmsThyristor.LCONF_DELTA (3-phase, Delta)
		///		LVEmsThyristor.LCONF_WYECL (3-phase, Wye Closed)
		///		LVEmsThyristor.LCONF_WYENCL (3-phase, Wye Non Closed)
		///  </remarks>
		/// <param name="thyristorLoadConfig">Load configuration.</param>
		public void SetThyristorLoadConfig(LVEmsThyristor.LoadConfiguration thyristorLoadConfig)
		{
			this.thyristorController.SetThyristorLoadConfig(thyristorLoadConfig);
		}

		/// <summary>
		/// Set thyristor control mode single phase.
		/// </summary>
		///	<remarks>
		///	Ctrl Mode Single Phase:
		///		LVEmsThyristor.CTRLSINGLE_FRONT_PANEL_CONTROL (Front Panel Control)
		///		LVEmsThyristor.CTRLSINGLE_SLAVING (Slaving)
		///		LVEmsThyristor.CTRLSINGLE_ANALOG (Analog)
		///  </remarks>
		/// <param name="ctrlModeSinglePhase">Control mode single phase.</param>
		public void SetCtrlModeSinglePhase(LVEmsThyristor.CtrlModeSinglePhase ctrlModeSinglePhase)
		{
			this.thyristorController.SetCtrlModeSinglePhase(ctrlModeSinglePhase);
		}

		/// <summary>
		/// Set thyristor control mode three phase.
		/// </summary>
		///	<remarks>
		///	Ctrl Mode Three Phase:
		///		LVEmsThyristor.CTRLTHREE_FRONT_PANEL_CONTROL (Front Slaving)
		///		LVEmsThyristor.CTRLTHREE_PEC_MODE (PEC Mode)
		///		LVEmsThyristor.CTRLTHREE_PRUDINCIAL_MODE (Prudincial Mode)
		///  </remarks>
		/// <param name="ctrlModeThreePhase">Control mode three phase.</param>
		public void SetCtrlModeThreePhase(LVEmsThyristor.CtrlModeThreePhase ctrlModeThreePhase)
		{
			this.thyristorController.SetCtrlModeThreePhase(ctrlModeThreePhase);
		}

		/// <summary>
		/// Set the thyristor firing angle.
		/// </summary>
		/// <param name="firingAngle">Firing angle, between 0 and 180 degrees.</param>
		public void SetThyristorFiringAngle(float firingAngle)
		{
			// The firing angle is documented in degrees, from 0 to 180.
			this.thyristorController.SetThyristorFiringAngle(firingAngle);
		}

		/// <summary>
		/// Set the thyristor period in cycles.
		/// </summary>
		/// <param name="period">Period of time in cycles. Minimum=10 Maximum=1201.</param>
		public void SetThyristorPeriodInCycles(int period)
		{
			// The documented ranges match 0.02 s per cycle: 10 cycles is 0.2 s and 1201 cycles is
			// 24.02 s, the limits of SetThyristorPeriodInS.
			this.thyristorController.SetThyristorPeriodInCycles(period);
		}

		/// <summary>
		/// Set the thyristor period in seconds.
		/// </summary>
		/// <param name="period">Period of time in seconds. Minimum=0.2s Maximum=24.02s.</param>
		public void SetThyristorPeriodInS(float period)
		{
			// This is the seconds form of the period. For example, 0.2 s corresponds to the
			// 10-cycle minimum at 0.02 s per cycle.
			this.thyristorController.SetThyristorPeriodInS(period);
		}

		/// <summary>
		/// Set the thyristor ON time in cycles.
		/// </summary>
		/// <param name="onTime">ON time in cycles.</param>
		public void SetThyristorOnTimeInCycles(int onTime)
		{
			// The ON time in cycles is given no range here. Its seconds form runs from 0.02 s to
			// 24.02 s, which is 1 to 1201 cycles.
			this.thyristorController.SetThyristorOnTimeInCycles(onTime);
		}

		/// <summary>
		/// Set the thyristor ON time in seconds.
		/// </summary>
		/// <param name="onTime">ON time in seconds. Minimum=0.02s Maximum=24.02s.</param>
		public void SetThyristorOnTimeInS(float onTime)
		{
			// The 0.02 s minimum is one cycle at the same 0.02 s per cycle used by the period
			// ranges.
			this.thyristorController.SetThyristorOnTimeInS(onTime);
		}

		/// <summary>
		/// Set the thyristor start time.
		/// </summary>
		/// <param name="startTime">Start time in seconds. Minimum=0sc Maximum=0.120sc.</param>
		public void SetThyristorStartTime(float startTime)
		{
			this.thyristorController.SetThyristorStartTime(startTime);
		}

		/// <summary>
		/// Set the thyristor stop time.
		/// </summary>
		/// <param name="stopTime">Stop time in seconds. Minimum=0sc Maximum=0.120sc.</param>
		public void SetThyristorStopTime(float stopTime)
		{
			this.thyristorController.SetThyristorStopTime(stopTime);
		}

		/// <summary>
		/// Set the thyristor output channel 1P state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsThyristor.CH_DO_1P
		///	States:
		///		LVEmsThyristor.QST_CLOSED
		///		LVEmsThyristor.QST_OPENED
		///  </remarks>
		/// <param name="ch1P">Output channel 1P.</param>
		public void SetThyristorOutput1P(LVEmsThyristor.QState ch1P)
		{
			this.thyristorController.SetThyristorOutput1P(ch1P);
		}

		/// <summary>
		/// Set the thyristor output channel 1N state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsThyristor.CH_DO_1N
		///	States:
		///		LVEmsThyristor.QST_CLOSED
		///		LVEmsThyristor.QST_OPENED
		///  </remarks>
		/// <param name="ch1N">Output channel 1N.</param>
		public void SetThyristorOutput1N(LVEmsThyristor.QState ch1N)
		{
			this.thyristorController.SetThyristorOutput1N(ch1N);
		}

		/// <summary>
		/// Set the thyristor output channel 2P state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsThyristor.CH_DO_2P
		///	States:
		///		LVEmsThyristor.QST_CLOSED
		///		LVEmsThyristor.QST_OPENED
		///  </remarks>
		/// <param name="ch2P">Output channel 2P.</param>
		public void SetThyristorOutput2P(LVEmsThyristor.QState ch2P)
		{
			this.thyristorController.SetThyristorOutput2P(ch2P);
		}

		/// <summary>
		/// Set the thyristor output channel 2N state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsThyristor.CH_DO_2N
		///	States:
		///		LVEmsThyristor.QST_CLOSED
		///		LVEmsThyristor.QST_OPENED
		///  </remarks>
		/// <param name="ch2N">Output channel 2N.</param>
		public void SetThyristorOutput2N(LVEmsThyristor.QState ch2N)
		{
			this.thyristorController.SetThyristorOutput2N(ch2N);
		}

		/// <summary>
		/// Set the thyristor output channel 3P state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsThyristor.CH_DO_3P
		///	States:
		///		LVEmsThyristor.QST_CLOSED
		///		LVEmsThyristor.QST_OPENED
		///  </remarks>
		/// <param name="ch3P">Output channel 3P.</param>
		public void SetThyristorOutput3P(LVEmsThyristor.QState ch3P)
		{
			this.thyristorController.SetThyristorOutput3P(ch3P);
		}

		/// <summary>
		/// Set the thyristor output channel 3N state.
		/// </summary>
		///	<remarks>
		///	Output channel:
		///		LVEmsThyristor.CH_DO_3N
		///	States:
		///		LVEmsThyristor.QST_CLOSED
		///		LVEmsThyristor.QST_OPENED
		///  </remarks>
		/// <param name="ch3N">Output channel 3N.</param>
		public void SetThyristorOutput3N(LVEmsThyristor.QState ch3N)
		{
			this.thyristorController.SetThyristorOutput3N(ch3N);
		}

		/// <summary>
		/// Set the thyristor power.
		/// </summary>
		/// <param name="power">True (on) or False (off).</param>
		public void SetThyristorPower(bool power)
		{
			this.thyristorController.SetThyristorPower(power);
		}

		/// <summary>
		/// Set the thyristor relay control.
		/// </summary>
		///	<remarks>
		///	Relay Control:
		///		LVEmsThyristor.RCTRL_1_CLOSED
		///		LVEmsThyristor.RCTRL_1_OPENED
		///		LVEmsThyristor.RCTRL_2_CLOSED
		///		LVEmsThyristor.RCTRL_2_OPENED
		///		LVEmsThyristor.RCTRL_3_CLOSED
		///		LVEmsThyristor.RCTRL_3_OPENED
		///  </remarks>
		/// <param name="state">Id of the relay control.</param>
		public void SetThyristorRelayControl (LVEmsThyristor.RelayControlState state)
		{
			this.thyristorController.SetThyristorRelayControl(state);
		}

		/// <summary>
		/// Set the thyristor control input.
		/// </summary>
		///	<remarks>
		///	Ctrl Input Enum:
		///		LVEmsThyristor.ICTRL_INT
		///		LVEmsThyristor.ICTRL_EXT
		///  </remarks>
		/// <param name="controlInput">Thyristor control input.</param>
		public void SetThyristorControlInput(LVEmsThyristor.ControlInputEnum controlInput)
		{
			this.thyristorController.SetThyristorControlInput(controlInput);
		}

		/// <summary>
		/// Set the thyristor on time control.
		/// </summary>
		///	<remarks>
		///	On Time Control Enum:
		///		LVEmsThyristor.ONTIMECTRL_OFF
		///		LVEmsThyristor.ONTIMECTRL_INT
		///		LVEmsThyristor.ONTIMECTRL_EXT
		///  </remarks>
		/// <param name="onTimeCtrl">Thyristor on time control.</param>
		public void SetThyristorOnTimeControl(LVEmsThyristor.OnTimeControlEnum onTimeCtrl)
		{
			this.thyristorController.SetThyristorOnTimeControl(onTimeCtrl);
		}

		/// <summary>
		/// Set the thyristor arc cosine.
		/// </summary>
		///	<remarks>
		///	Arc Cosine:
		///		LVEmsThyristor.ARCCOS_OFF
		///		LVEmsThyristor.ARCCOS_ON
		///  </remarks>
		/// <param name="arcCosine">Thyristor Arc cosine.</param>
		public void SetThyristorArcCosine(LVEmsThyristor.ArcCosineState arcCosine)
		{
			this.thyristorController.SetThyristorArcCosine(arcCosine);
		}

		/// <summary>
		/// Set the thyristor zero crossing.
		/// </summary>
		///	<remarks>
		///	Zero Crossing:
		///		LVEmsThyristor.ZEROCROSS_OFF
		///		LVEmsThyristor.ZEROCROSS_ON
		///  </remarks>
		/// <param name="zeroCrossing">Thyristor zero crossing.</param>
		public void SetThyristorZeroCrossing(LVEmsThyristor.ZeroCrossingState zeroCrossing)
		{
			this.thyristorController.SetThyristorZeroCrossing(zeroCrossing);
		}

		/// <summary>
		/// Set the thyristor command input.
		/// </summary>
		///	<remarks>
		///	Command Input Enum:
		///		LVEmsThyristor.CTRL_INT
		///		LVEmsThyristor.CTRL_EXT
		///		LVEmsThyristor.CTRL_AUTO
		///  </remarks>
		/// <param name="commandInput">Thyristor command input.</param>
		public void SetThyristorCommandInput(LVEmsThyristor.CommandInputEnum commandInput)
		{
			this.thyristorController.SetThyristorCommandInput(commandInput);
		}

		/// <summary>
		/// Set the thyristor inverter limit.
		/// </summary>
		/// <param name="inverterLimit">Inverter limit, between 50 and 180 degrees.</param>
		public void SetThyristorInverterLimit(int inverterLimit)
		{
			// The inverter limit is an integer number of degrees, documented from 50 to 180.
			this.thyristorController.SetThyristorInverterLimit(inverterLimit);
		}

		/// <summary>
		/// Set the starter mode.
		/// </summary>
		///	<remarks>
		///	Basic:
		///		LVEmsThyristor.BASIC
		///	Standard:
		///		LVEmsThyristor.STANDARD
		///  </remarks>
		/// <param name="value">The starter mode.</param>
		public void SetThyristorStarterMode(LVEmsThyristor.StarterModeEnum value)
		{
			this.thyristorController.SetThyristorStarterMode(value);
		}

		/// <summary>
		/// Set the motor full load amps.
		/// </summary>
		/// <param name="value">Current in A.</param>
		public void SetThyristorMotorFullLoadAmps(float value)
		{
			this.thyristorController.SetThyristorMotorFullLoadAmps(value);
		}

		/// <summary>
		/// Set the initial torque command.
		/// </summary>
		///	<remarks>
		///	Initial torque:
		///		LVEmsThyristor.INDEPENDENT
		///		LVEmsThyristor.TORQUE_CONTROL
		///		LVEmsThyristor.CONSTANT
		///		LVEmsThyristor.VARIABLE
		///  </remarks>
		/// <param name="value">The initial torque.</param>
		public void SetThyristorInitialTorque(LVEmsThyristor.InitialTorqueEnum value)
		{
			this.thyristorController.SetThyristorInitialTorque(value);
		}

		/// <summary>
		/// Set current limit of the thyristor.
		/// </summary>
		///	<remarks>
		///	Current Limit:
		///		LVEmsThyristor.CURRENT_LIMIT1
		///		LVEmsThyristor.CURRENT_LIMIT2
		///  </remarks>
		/// <param name="value">Current.</param>
		public void SetThyristorCurrentLimit(LVEmsThyristor.CurrentLimitEnum value)
		{
			this.thyristorController.SetThyristorCurrentLimit(value);
		}

		/// <summary>
		/// Set thyristor tStart.
		/// </summary>
		/// <param name="value">Time in milliseconds. Minimum=0ms Maximum=12100ms.</param>
		public void SetThyristorTStart(int value)
		{
			// The value is in milliseconds, documented from 0 to 12100, and is forwarded to
			// SetThyristorTSTart unchanged.
			this.thyristorController.SetThyristorTSTart(value);
		}

		/// <summary>
		/// Set thyristor kick start time.
		/// </summary>
		///	<remarks>
		///	Kick start time:
		///		LVEmsThyristor.KICK_TIME_1
		///		LVEmsThyristor.KICK_TIME_2
		///		LVEmsThyristor.KICK_TIME_3
		///  </remarks>
		/// <param name="value">The thyristor kick start time.</param>
		public void SetThyristorKickStartTime(LVEmsThyristor.KickStartTimeEnum value)
		{
			this.thyristorController.SetThyristorKickStartTime(value);
		}

		/// <summary>
		/// Set the soft stop.
		/// </summary>
		///	<remarks>
		///	Soft stop:
		///		LVEmsThyristor.SOFT_STOP_OFF
		///		LVEmsThyristor.SOFT_STOP_ON1
		///		LVEmsThyristor.SOFT_STOP_ON2
		///  </remarks>
		/// <param name="value">The thyristor soft stop.</param>
		public void SetThyristorSoftStop(LVEmsThyristor.SoftStopEnum value)
		{
			this.thyristorController.SetThyristorSoftStop(value);
		}

		/// <summary>
		/// Set the thyristor overload.
		/// </summary>
		///	<remarks>
		///	Overload:
		///		LVEmsThyristor.OVERLOAD_INT
		///		LVEmsThyristor.OVERLOAD_EXT
		///  </remarks>
		/// <param name="value">The thyristor overload.</param>
		public void SetThyristorOverload(LVEmsThyristor.OverloadState value)
		{
			this.thyristorController.SetThyristorOverload(value);
		}

		/// <summary>
		/// Set the overload class.
		/// </summary>
		///	<remarks>
		///	Overload class:
		///		LVEmsThyristor.CLASS5
		///		LVEmsThyristor.CLASS10
		///		LVEmsThyristor.CLASS15
		///		LVEmsThyristor.CLASS20
		///  </remarks>
		/// <param name="value">The thyristor overload class.</param>
		public void SetThyristorOverloadClass(LVEmsThyristor.ClassEnum value)
		{
			this.thyristorController.SetThyristorOverloadClass(value);
		}

		/// <summary>
		/// Set thyristor reset.
		/// </summary>
		public void SetThyristorReset()
		{
			this.thyristorController.SetThyristorReset();
		}

		/// <summary>
		/// Set thyristor start.
		/// </summary>
		public void SetThyristorStart()
		{
			this.thyristorController.SetThyristorStart();
		}

		/// <summary>
		/// Set thyristor stop.
		/// </summary>
		public void SetThyristorStop()
		{
			this.thyristorController.SetThyristorStop();
		}

		/// <summary>
		/// Set the thyristor command to be applied.
		/// </summary>
		/// <param name="command">Value from -1 to 1 (-100% to 100%).</param>
		public void SetThyristorCommand(float command)
		{
			// The command uses the same fractional scale as the chopper reference, so 0.5 means 50
			// %.
			this.thyristorController.SetThyristorCommand(command);
		}

		/// <summary>
		/// Set the thyristor cut-off frequency.
		/// </summary>
		/// <param name="cutOffFreq">Frequency in Hz. Minimum=2Hz Maximum=20Hz.</param>
		public void SetThyristorFC(int cutOffFreq)
		{
			// The thyristor cut-off frequency uses the same integer 2 to 20 Hz range as the
			// chopper's.
			this.thyristorController.SetThyristorFC(cutOffFreq);
		}

		/// <summary>
		/// Set the thyristor Kp feedback coefficient.
		/// </summary>
		/// <param name="kp">Kp coefficient.</param>
		public void SetThyristorKp(float kp)
		{
			this.thyristorController.SetThyristorKp(kp);
		}

		/// <summary>
		/// Set the thyristor Ki feedback coefficient.
		/// </summary>
		/// <param name="ki">Ki feedback coefficient.</param>
		public void SetThyristorKi(float ki)
		{
			this.thyristorController.SetThyristorKi(ki);
		}
		/// <summary>
		/// Set the thyristor feedback type.
		/// </summary>
		///	<remarks>
		///	Feedback type:
		///		LVEmsThyristor.FV_FEEDBACK
		///		LVEmsThyristor.FI_FEEDBACK
		///		LVEmsThyristor.WV_FEEDBACK
		///		LVEmsThyristor.WI_FEEDBACK
		///  </remarks>
		/// <param name="feedback">Thyristor feedback.</param>
		public void SetThyristorFeedback(LVEmsThyristor.FeedbackEnum feedback)
		{
			this.thyristorController.SetThyristorFeedback(feedback);
		}

		/// <summary>
		/// Set the thyristor feedback max.
		/// </summary>
		/// <param name="feedbackMax">Maximum input value.</param>
		public void SetThyristorFeedbackMax(float feedbackMax)
		{
			this.thyristorController.SetThyristorFeedbackMax(feedbackMax);
		}

		/// <summary>
		/// Refresh the command sent to the module.
		/// </summary>
		public void RefreshThyristor()
		{
			// The refresh only forwards to the thyristor controller. The setters above pass their
			// values on without calling it.
			this.thyristorController.RefreshThyristor();
		}

		#endregion

		#region SVC Methods

		/// <summary>
		/// Set SVC type.
		/// </summary>
		///	<remarks>
		///	SVC type:
		///		9028 (230V AC, three-phase Static Var Compensator)
		///		9029 (400V AC, three-phase Static Var Compensator)
		///  </remarks>
		/// <param name="svcType">SVC type.</param>
		public void SetSvcType(LVEmsSvc.FunctionType svcType)
		{
			this.svcController.SetSvcType(svcType);
		}		

		/// <summary>
		/// Set the SVC firing angle.
		/// </summary>
		/// <param name="firingAngle">Firing angle, between 0 and 180 degrees.</param>
		public void SetSvcFiringAngle(float firingAngle)
		{
			// The SVC firing angle uses the same 0 to 180 degree range as the thyristor firing
			// angle.
			this.svcController.SetSvcFiringAngle(firingAngle);
		}

		/// <summary>
		/// Set the SVC power.
		/// </summary>
		/// <param name="power">True (on) or False (off).</param>
		public void SetSvcPower(bool power)
		{
			this.svcController.SetSvcPower(power);
		}

		/// <summary>
		/// Set the SVC mode.
		/// </summary>
		///	<remarks>
		///	SVC Mode:
		///		LVEmsSvc.MODE_OFF
		///		LVEmsSvc.MODE_TSC
		///		LVEmsSvc.MODE_PWM
		///		LVEmsSvc.MODE_SVC
		///  </remarks>
		/// <param name="ctrlModeSVC">SVC mode.</param>
		public void SetSvcModeSVC(LVEmsSvc.CtrlModeSVC ctrlModeSVC)
		{
			this.svcController.SetSvcModeSVC(ctrlModeSVC);
		}
		
		/// <summary>
		/// Set SVC Firing TSC1.
		/// </summary>
		///	<remarks>
		///	TSC State:
		///		LVEmsSvc.TSC_STATE_ON
		///		LVEmsSvc.TSC_STATE_OFF
		///  </remarks>
		/// <param name="tsc1">TSC state.</param>
		public void SetSvcTsc1(LVEmsSvc.TscState tsc1)
		{
			this.svcController.SetSvcTsc1(tsc1);
		}

		/// <summary>
		/// Set SVC Firing TSC2.
		/// </summary>
		///	<remarks>
		///	TSC State:
		///		LVEmsSvc.TSC_STATE_ON
		///		LVEmsSvc.TSC_STATE_OFF
		///  </remarks>
		/// <param name="tsc2">TSC state.</param>
		public void SetSvcTsc2(LVEmsSvc.TscState tsc2)
		{
			this.svcController.SetSvcTsc2(tsc2);
		}

		/// <summary>
		/// Set the SVC reference to be applied.
		/// </summary>
		/// <param name="svcReference">Value from -1 to 1 (-100% to 100%).</param>
		public void SetSvcReference(float svcReference)
		{
			// The SVC reference is also a fraction of full scale: -1 to 1 covers -100 % to 100 %.
			this.svcController.SetSvcReference(svcReference);
		}

		/// <summary>
		/// Set the SVC Kp coefficient.
		/// </summary>
		/// <param name="svcKp">Kp Coefficient.</param>
		public void SetSvcKp(float svcKp)
		{
			this.svcController.SetSvcKp(svcKp);
		}

		/// <summary>
		/// Set the SVC Ki coefficient.
		/// </summary>
		/// <param name="svcKi">Ki Coefficient.</param>
		public void SetSvcKi(float svcKi)
		{
			this.svcController.SetSvcKi(svcKi);
		}

		/// <summary>
		/// Set the SVC phase adjuster.
		/// </summary>
		/// <param name="svcPhaseAdjuster">Phase adjuster, between -90 and 90 degrees.</param>
		public void SetSvcPhaseAdjuster(float svcPhaseAdjuster)
		{
			// The phase adjuster is documented in degrees, from -90 to 90.
			this.svcController.SetSvcPhaseAdjuster(svcPhaseAdjuster);
		}

		/// <summary>
		/// Refresh the command sent to the module.
		/// </summary>
		public void RefreshSvc(LVEmsGlobal.PoolAdding poolAdding)
		{
			// Unlike the other refresh methods, the SVC refresh takes a pool-adding mode and hands
			// it on unchanged.
			this.svcController.RefreshSvc(poolAdding);
		}

		#endregion

		#region PWM Rectifier Methods

		/// <summary>
		/// Set PWM Rectifier type.
		/// </summary>
		///	<remarks>
		///	PWM Rectifier type:
		///		8837 (5 kW regeneration unit)
		///		8838 (5 kW four-quadrant PWM rectifier/inverter)
		///		8836 (1.5 kW, 3x230 V/50 Hz version)
		///		8844 (1.5 kW, 3x208 V/60 Hz version)
		///		8840 (Single-Phase)
		///		8841 (Split-Phase)
		///		8842 (Three-Phase)
		///		9069 (Single-Phase)
		///		9069 (Three-Phase) 
		///  </remarks>
		/// <param name="pwmRectifierType">PWM Rectifier type.</param>
		public void SetPwmRectifierType(LVEmsPwmRectifier.FunctionType pwmRectifierType)
		{
			this.pwmRectifierController.SetPwmRectifierType(pwmRectifierType);
		}

		/// <summary>
		/// Set Pwm Rectifier Power.
		/// </summary>
		/// <param name="power">True (on) or False (off).</param>
		/// <returns>Returns an error code.</returns>
		public LVEmsGlobal.ErrorType SetPwmRectifierPower(bool power)
		{
			// Switching on is refused with the first conflict of the rectifier's inputs with the
			// metering, scope, phasor and harmonic inputs, the checks the acquisition starts make.
			// The phasor's reference counts only while the phasor has inputs to measure.
			LVEmsGlobal.ErrorType errorCode = LVEmsGlobal.ErrorType.NO_ERROR;
			if (power)
			{
				errorCode = this.ValidateMeteringInputForPwmRectifier();
				if (errorCode == LVEmsGlobal.ErrorType.NO_ERROR)
					errorCode = this.ValidateScopeInputForPwmRectifier();
				if (errorCode == LVEmsGlobal.ErrorType.NO_ERROR && this.phasorController.NbInput != 0)
					errorCode = this.ValidatePhasorInputForPwmRectifier();
				if (errorCode == LVEmsGlobal.ErrorType.NO_ERROR)
					errorCode = this.ValidateHarmonicInputForPwmRectifier();
				if (errorCode != LVEmsGlobal.ErrorType.NO_ERROR)
					return errorCode;
			}
			this.pwmRectifierController.SetPwmRectifierPower(power);
			
			return errorCode;
		}

		/// <summary>
		/// Set the PWMR Active Current Command.
		/// </summary>
		/// <param name="activeCurrentCommand">Active current command.</param>
		public void SetPwmRectifierActiveCurrentCommand(float activeCurrentCommand)
		{
			this.pwmRectifierController.SetPwmRectifierActiveCurrentCommand(activeCurrentCommand);
		}

		/// <summary>
		/// Set PWMR Reactive Current Command.
		/// </summary>
		/// <param name="reactiveCurrentCommand">Reactive current command.</param>
		public void SetPwmRectifierReactiveCurrentCommand(float reactiveCurrentCommand)
		{
			this.pwmRectifierController.SetPwmRectifierReactiveCurrentCommand(reactiveCurrentCommand);
		}

		/// <summary>
		/// Set the PWMR phase adjuster.
		/// </summary>
		/// <param name="phaseAjuster">Phase adjuster in degrees.</param>
		public void SetPwmRectifierPhaseAjuster(int phaseAjuster)
		{
			this.pwmRectifierController.SetPwmRectifierPhaseAjuster(phaseAjuster);
		}

		/// <summary>
		/// Set the PWMR active current Kp coefficient.
		/// </summary>
		/// <param name="activeCurrentKp">Kp coefficient.</param>
		public void SetPwmRectifierActiveCurrentKp(float activeCurrentKp)
		{
			this.pwmRectifierController.SetPwmRectifierActiveCurrentKp(activeCurrentKp);
		}

		/// <summary>
		/// Set the PWMR active current Ki coefficient.
		/// </summary>
		/// <param name="activeCurrentKi">Ki coefficient.</param>
		public void SetPwmRectifierActiveCurrentKi(float activeCurrentKi)
		{
			this.pwmRectifierController.SetPwmRectifierActiveCurrentKi(activeCurrentKi);
		}

		/// <summary>
		/// Set the PWMR reactive current Kp coefficient.
		/// </summary>
		/// <param name="reactiveCurrentKp">Kp coefficient.</param>
		public void SetPwmRectifierReactiveCurrentKp(float reactiveCurrentKp)
		{
			this.pwmRectifierController.SetPwmRectifierReactiveCurrentKp(reactiveCurrentKp);
		}

		/// <summary>
		/// Set the PWMR reactive current Ki coefficient.
		/// </summary>
		/// <param name="reactiveCurrentKi">Ki coefficient.</param>
		public void SetPwmRectifierReactiveCurrentKi(float reactiveCurrentKi)
		{
			this.pwmRectifierController.SetPwmRectifierReactiveCurrentKi(reactiveCurrentKi);
		}

		/// <summary>
		/// Set the PWM Rectifier DC bus voltage.
		/// </summary>
		/// <param name="value">Value in V. Minimum=32V Maximum=337V.</param>
		public void SetPwmRectifierDCBusVoltage(float value)
		{
			// The DC bus voltage is in volts, documented from 32 to 337.
			this.pwmRectifierController.SetPwmRectifierDCBusVoltage(value);
		}

		/// <summary>
		/// Set the PWM Rectifier Kp feedback coefficient.
		/// </summary>
		/// <param name="value">Kp coefficient.</param>
		public void SetPwmRectifierControllerKp(float value)
		{
			this.pwmRectifierController.SetPwmRectifierControllerKp(value);
		}

		/// <summary>
		/// Set the PWM Rectifier Ki feedback coefficient.
		/// </summary>
		/// <param name="value">Ki coefficient.</param>
		public void SetPwmRectifierControllerKi(float value)
		{
			this.pwmRectifierController.SetPwmRectifierControllerKi(value);
		}

		/// <summary>
		/// Set the PWM Rectifier DutyCycle Command.
		/// </summary>
		/// <param name="value">Value from -100% to 100%.</param>
		public void SetPwmRectifierDutyCycle(float value)
		{
			// This value is already in percent, unlike the fractional references. Here 25 means 25
			// %, where the chopper reference would take 0.25.
			this.pwmRectifierController.SetPwmRectifierDutyCycle(value);
		}

		/// <summary>
		/// Refresh the command sent to the module.
		/// </summary>
		public void RefreshPwmRectifier()
		{
			// The refresh only forwards to the PWM rectifier controller. The setters above pass
			// their values on without calling it.
			this.pwmRectifierController.RefreshPwmRectifier();
		}

		#endregion

		#region 8960 Methods

		/// <summary>
		/// Set the control mode of the 8960 module.
		/// </summary>
		///	<remarks>
		///	8960 Control mode:
		///		LVEmsGlobal.CONTROL_AUTO
		///		LVEmsGlobal.CONTROL_MANUAL
		///  </remarks>
		/// <param name="controlMode">Control Mode.</param>
		public void Set8960ControlMode(int controlMode)
		{
			// The control mode is passed as a plain int and forwarded unchanged to the 8960
			// controller.
			this._8960Controller.Set8960ControlMode(controlMode);
		}

		public void SetIDataTableProxy(IDataTableProxy iDataTableProxy)
		{
			// The proxy goes only to the 8960 controller. No other controller built in the
			// constructor receives it here.
			this._8960Controller.SetIDataTableProxy(iDataTableProxy);
		}

		#endregion

		#endregion

		#endregion
	}
}
