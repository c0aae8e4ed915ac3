using System;
using System.Collections;
using System.Threading;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
	/// <summary>
	/// Acquisition of the 9063: a thread writes the queued commands to the module and hands each
	/// reply to the controller that asked for it; the values it converts go to the buffers of
	/// their record type. The receiver also keeps the input ranges, units, encoder and network
	/// that every controller reads.
	/// </summary>
	internal class LVAcqEmsDaiDataReceiver
	{
        #region member
        /// <summary>
        /// Metering record: 16 blocks of 2048 samples, then the encoder value, as
        /// LVMeteringController.ConvertData writes them.
        /// </summary>
        public const int METERING_DATA_SIZE = 16 * 2048 + 1;
        public const int PHASOR_DATA_SIZE = 8 * 3;
        public const int HARMONIC_DATA_SIZE = 43;
        public const int DFIG_DATA_SIZE = 7;
        public const int SYNCHROSCOPE_DATA_SIZE = 3;

        /// <summary>
        /// Rate of the phasor reference table (LVPhasorController.SetInitTableForPhasorRef).
        /// </summary>
        private const float PHASOR_REF_FREQ = 12800F;
        /// <summary>
        /// The control functions answer on pipe 3; samples come on the scope pipe.
        /// </summary>
        private const byte PIPE_IN_CONTROL = 3 | 0x80;
        /// <summary>
        /// With the encoder on, the last 256 words of a trace are the encoder's.
        /// </summary>
        private const int ENCODER_WORDS = 256;

        protected LVAcqDataVirtualBuffer virtualBuffer;

        ArrayList commands9063 = new ArrayList();

        LVPhasorController phasorController;
        LVMeteringController meteringController;
        LVHarmonicController harmonicController;
        LVDfigController dfigController;
        LVScopeController scopeController;
        LVSeriesCompensationController seriesCompensationController;
        LVSynchroscopeController synchroscopeController;
        LVOutputController outputController;

		GarmeTecPtsServer acq9063;

		bool acqOn;
        bool ended;

		Thread threadProcess9063;

		int module9063Index = -1;

        ModuleConnectionMode connectionMode;

        LVEmsGlobal.ACNetwork acNetwork;
        int units;
        LVEmsGlobal.EncoderEnum encoderPPR;
        LVEmsGlobal.InputRangeE[] inputRangeE = new LVEmsGlobal.InputRangeE[4];
        LVEmsGlobal.InputRangeI[] inputRangeI = new LVEmsGlobal.InputRangeI[4];
        float[] inputAIMin = new float[8];
        float[] inputAIMax = new float[8];
        bool[] clipping = new bool[16];

        LVEmsGlobal.ErrorType errorType9063 = LVEmsGlobal.ErrorType.NO_ERROR;
        int nbDeconnection9063;
        bool connected9063 = true;

        // Lock
        Object thisLock = new Object();

        #endregion

		#region constructor/destructor

		public LVAcqEmsDaiDataReceiver()
		{
            virtualBuffer = new LVAcqDataVirtualBuffer();
            for (int i = 0; i < 8; i++)
            {
                inputAIMin[i] = -10;
                inputAIMax[i] = 10;
            }
			threadProcess9063 = new Thread(new ThreadStart(Process9063));
			threadProcess9063.Name = "ThreadAcq9063";
		}

		public virtual void Dispose()
		{
            DeleteModule9063();
		}

		#endregion

        #region Controllers

        public void SetPhasorController(LVPhasorController pc)
        {
            phasorController = pc;
        }

        public void SetMeteringController(LVMeteringController mc)
        {
            meteringController = mc;
        }

        public void SetHarmonicController(LVHarmonicController hc)
        {
            harmonicController = hc;
        }

        public void SetDfigController(LVDfigController dc)
        {
            dfigController = dc;
        }

        public void SetScopeController(LVScopeController sc)
        {
            scopeController = sc;
        }

        public void SetSeriesCompensationController(LVSeriesCompensationController sc)
        {
            seriesCompensationController = sc;
        }

        public void SetSynchroscopeController(LVSynchroscopeController sc)
        {
            synchroscopeController = sc;
        }

        /// <summary>
        /// The output controller gives a module just initialised the relays, the encoder and the
        /// analog outputs in force.
        /// </summary>
        public void SetOutputController(LVOutputController oc)
        {
            outputController = oc;
        }

        #endregion

        public void AddBuffer(LVAcqDataBuffer acqBuffer)
        {
            virtualBuffer.AddBuffer(acqBuffer);
        }

        public void RemoveBuffer(LVAcqDataBuffer acqBuffer)
        {
            virtualBuffer.RemoveBuffer(acqBuffer);
        }

        #region Thread

        /// <summary>
        /// Starts the thread, or a new one once the last has ended: a stopped Thread cannot be
        /// restarted.
        /// </summary>
		public void Start()
		{
            lock (thisLock)
            {
                acqOn = true;
                ended = false;
                if (threadProcess9063.ThreadState == ThreadState.Stopped)
                {
                    threadProcess9063 = new Thread(new ThreadStart(Process9063));
                    threadProcess9063.Name = "ThreadAcq9063";
                }
                if (threadProcess9063.ThreadState == ThreadState.Unstarted)
                    threadProcess9063.Start();
            }
		}

        /// <summary>
        /// Returns once the thread has sent the commands still queued and ended.
        /// </summary>
        public void Stop()
		{
            acqOn = false;
            if (threadProcess9063.IsAlive)
                threadProcess9063.Join();
		}

        /// <summary>
        /// Set after CloseLVDAM is queued: the thread ends once the queue is empty, as on Stop.
        /// </summary>
        public bool Ended
        {
            get { return ended; }
            set { ended = value; }
        }

        /// <summary>
        /// Always adds the command; IfNotAdded refuses it (false) when a command of the same name
        /// and bytes is queued; Replace puts its bytes into the first queued command of the same
        /// name, which keeps its place.
        /// </summary>
        public bool AddCommand9063(LVEmsCommand cmd, LVEmsGlobal.PoolAdding poolAdding)
        {
			lock(thisLock)
			{
				return AddToPool(commands9063, cmd, poolAdding);
			}
        }

        /// <summary>
        /// The pool rules of every EMS command queue (AddCommand9063 above, LV8960Receiver's).
        /// </summary>
        internal static bool AddToPool(ArrayList commands, LVEmsCommand cmd, LVEmsGlobal.PoolAdding poolAdding)
        {
			switch(poolAdding)
			{
				case LVEmsGlobal.PoolAdding.IfNotAdded:
				{
					for(int i=0;i<commands.Count;i++)
					{
						if (LV8540Receiver.IsEqual(((LVEmsCommand)commands[i]).command, cmd.command) && ((LVEmsCommand)commands[i]).name == cmd.name)
							return false;
					}
					commands.Add(cmd);
					break;
				}

				case LVEmsGlobal.PoolAdding.Replace:
				{
					for(int i=0;i<commands.Count;i++)
					{
						if (((LVEmsCommand)commands[i]).name == cmd.name)
						{
							((LVEmsCommand)commands[i]).command = cmd.command;
							return true;
						}
					}
					commands.Add(cmd);
					break;
				}

				case LVEmsGlobal.PoolAdding.Always:
				{
					commands.Add(cmd);
					break;
				}
			}
			return true;
        }

        /// <summary>
        /// Works the queue first in, first out; it keeps running after Stop or Ended until the
        /// queue is empty.
        /// </summary>
		private void Process9063()
		{
			while((acqOn && !ended) || commands9063.Count > 0)
			{
                LVEmsCommand cmd = null;
                lock (thisLock)
                {
                    if (commands9063.Count > 0)
                    {
                        cmd = (LVEmsCommand)commands9063[0];
                        commands9063.RemoveAt(0);
                    }
                }
                if (cmd != null)
                    ProcessCommand9063(cmd);
                else
                    Thread.Sleep(10);
			}
		}

        /// <summary>
        /// Writes the command and reads its reply of cmd.length bytes. With no module initialised
        /// the command is dropped. A failed write or read counts as a disconnection.
        /// </summary>
        private void ProcessCommand9063(LVEmsCommand cmd)
        {
            GarmeTecPtsServer acq = acq9063;
            if (acq == null)
                return;
            bool success = acq.WriteAcq(cmd);
            if (success && cmd.length > 0)
            {
                byte[] rep = new byte[cmd.length];
                switch (cmd.name)
                {
                    case LVEmsGlobal.Commands.AskScopeHardData:
                        {
                            // The trace is read once the module tells the hardware trigger fired, or the
                            // scope is interrupted.
                            byte[] trig = new byte[1];
                            while (acqOn && !(scopeController != null && scopeController.Interrupted) && acq.ReadAcq(1, trig, (byte)CommandsFromModule9063.ExtScopeDataSuccess) && trig[0] == 0)
                                Thread.Sleep(10);
                            success = acq.ReadAcq(rep.Length, rep, (byte)CommandsFromModule9063.ScopeData);
                            break;
                        }
                    case LVEmsGlobal.Commands.AskScopeData:
                    case LVEmsGlobal.Commands.AskPhasorRef:
                    case LVEmsGlobal.Commands.AskPhasorData:
                    case LVEmsGlobal.Commands.AskMeteringData:
                    case LVEmsGlobal.Commands.AskSeriesCompensationData:
                    case LVEmsGlobal.Commands.AskHarmonicData:
                    case LVEmsGlobal.Commands.AskHarmonicDataAutomatic:
                        success = acq.ReadAcq(rep.Length, rep, (byte)CommandsFromModule9063.ScopeData);
                        break;
                    default:
                        success = acq.ReadAcq(rep.Length, rep, PIPE_IN_CONTROL);
                        break;
                }
                if (success)
                    ProcessReply9063(cmd.name, rep);
            }
            if (!success && connected9063)
                nbDeconnection9063++;
            connected9063 = success;
        }

        /// <summary>
        /// Hands a reply to the controller that asked for it and writes the converted record; a
        /// reply no controller is registered for is dropped.
        /// </summary>
        private void ProcessReply9063(LVEmsGlobal.Commands name, byte[] rep)
        {
            if ((name == LVEmsGlobal.Commands.AskPhasorRef || name == LVEmsGlobal.Commands.AskPhasorData) && phasorController == null
                || name == LVEmsGlobal.Commands.AskMeteringData && meteringController == null
                || (name == LVEmsGlobal.Commands.AskHarmonicData || name == LVEmsGlobal.Commands.AskHarmonicDataAutomatic) && harmonicController == null
                || name == LVEmsGlobal.Commands.AskDfigData && dfigController == null
                || (name == LVEmsGlobal.Commands.AskScopeData || name == LVEmsGlobal.Commands.AskScopeHardData) && scopeController == null
                || name == LVEmsGlobal.Commands.AskSeriesCompensationData && seriesCompensationController == null
                || name == LVEmsGlobal.Commands.AskSynchroscopeData && synchroscopeController == null)
                return;
            switch (name)
            {
                case LVEmsGlobal.Commands.AskPhasorRef:
                    {
                        // The reference alone, at the reference table's rate: its frequency sizes
                        // the phasor acquisition.
                        int channel = phasorController.GetPhasorRef();
                        float[] data = new float[rep.Length / 2];
                        for (int k = 0; k < data.Length; k++)
                            data[k] = ConvertSample(rep, k, channel);
                        LVInstrumentsCalcul cal = new LVInstrumentsCalcul(data);
                        phasorController.FinishPhasorAcq((float)cal.CalculFrequency(1.0 / PHASOR_REF_FREQ));
                        break;
                    }
                case LVEmsGlobal.Commands.AskPhasorData:
                    {
                        float[] phasorData = new float[PHASOR_DATA_SIZE];
                        phasorController.ConvertDataForPhasor(ConvertSamples(rep, phasorController), phasorData);
                        Transfer(phasorData, LVAcqDataType.EmsPhasor);
                        break;
                    }
                case LVEmsGlobal.Commands.AskMeteringData:
                    {
                        float[] meteringData = new float[METERING_DATA_SIZE];
                        meteringController.ConvertData(ConvertSamples(rep, meteringController), meteringData);
                        Transfer(meteringData, LVAcqDataType.EmsMetering);
                        break;
                    }
                case LVEmsGlobal.Commands.AskHarmonicData:
                    {
                        float[] harmonicData = new float[HARMONIC_DATA_SIZE];
                        harmonicController.ConvertDataForHarmonic(ConvertSamples(rep, harmonicController), harmonicData);
                        Transfer(harmonicData, LVAcqDataType.EmsHarmonic);
                        break;
                    }
                case LVEmsGlobal.Commands.AskHarmonicDataAutomatic:
                    {
                        // The first, fixed acquisition only finds the fundamental; the controller
                        // then asks for the real one.
                        float fundFreq = harmonicController.FindFundamentalFreq(ConvertSamples(rep, harmonicController), harmonicController.SampleFreq);
                        harmonicController.FinishAutomaticAcq(fundFreq);
                        break;
                    }
                case LVEmsGlobal.Commands.AskScopeData:
                case LVEmsGlobal.Commands.AskScopeHardData:
                    {
                        float[] scopeData = new float[LVScopeController.SCOPE_DATA_SIZE];
                        if (scopeController.ConvertDataForScope(ConvertSamples(rep, scopeController), scopeData))
                            Transfer(scopeData, LVAcqDataType.EmsScope);
                        break;
                    }
                case LVEmsGlobal.Commands.AskSeriesCompensationData:
                    {
                        float[] scData = new float[METERING_DATA_SIZE];
                        seriesCompensationController.ConvertData(ConvertSamples(rep, seriesCompensationController), scData);
                        Transfer(scData, LVAcqDataType.EmsSeriesCompensation);
                        break;
                    }
                case LVEmsGlobal.Commands.AskDfigData:
                    {
                        float[] dfigData = new float[DFIG_DATA_SIZE];
                        dfigController.ConvertData(rep, dfigData);
                        Transfer(dfigData, LVAcqDataType.EmsDfig);
                        break;
                    }
                case LVEmsGlobal.Commands.AskSynchroscopeData:
                    {
                        float[] synchroscopeData = new float[SYNCHROSCOPE_DATA_SIZE];
                        synchroscopeController.ConvertData(rep, synchroscopeData);
                        Transfer(synchroscopeData, LVAcqDataType.EmsSynchroscope);
                        break;
                    }
            }
        }

        #endregion

        #region Conversion

        /// <summary>
        /// The values of a trace, interleaved as the controller's input list was acquired; with
        /// the encoder on, the encoder value follows them. Records which channels clipped.
        /// </summary>
        private float[] ConvertSamples(byte[] rep, LVEmsInstrumentController ctrl)
        {
            int[] inputs = ctrl.GetInputs();
            int nbInput = ctrl.NbInput;
            int nbSamples = rep.Length / 2;
            if (ctrl.Encoder)
                nbSamples = Math.Max(nbSamples - ENCODER_WORDS, 0);
            float[] data = new float[ctrl.Encoder ? nbSamples + 1 : nbSamples];
            bool[] clip = new bool[16];
            for (int k = 0; k < nbSamples && nbInput > 0; k++)
            {
                int channel = inputs[k % nbInput];
                data[k] = ConvertSample(rep, k, channel);
                clip[channel] |= acq9063.IsClipped(channel, IsLowRange(channel), 4095 - ReadWord(rep, k));
            }
            for (int i = 0; i < nbInput; i++)
                clipping[inputs[i]] = clip[inputs[i]];
            // The encoder counts around 32768, so that a signed count fits the unsigned word.
            if (ctrl.Encoder && rep.Length >= 2 * nbSamples + 2)
                data[nbSamples] = ReadWord(rep, nbSamples) - 32768;
            return data;
        }

        /// <summary>
        /// Sample k of the reply as a value of the channel: words come low byte first, inverted
        /// against 4095.
        /// </summary>
        private float ConvertSample(byte[] rep, int k, int channel)
        {
            return acq9063.CountToValue(channel, IsLowRange(channel), 4095 - ReadWord(rep, k));
        }

        private static int ReadWord(byte[] rep, int k)
        {
            return rep[2 * k] + rep[2 * k + 1] * 256;
        }

        /// <summary>
        /// Acquisition channels 0 to 7 alternate E and I: E1, I1, E2 ... I4.
        /// </summary>
        private bool IsLowRange(int channel)
        {
            if (channel >= 8)
                return false;
            if (channel % 2 == 0)
                return GetInputRangeE(channel / 2) == LVEmsGlobal.InputRangeE.Low;
            return GetInputRangeI(channel / 2) == LVEmsGlobal.InputRangeI.Low;
        }

        /// <summary>
        /// The raw count the module compares to a level of the acquisition channel source, as the
        /// trigger level of the acquisition table; 0 with no module initialised.
        /// </summary>
        public float GetConvertedValue(float level, int source)
        {
            if (acq9063 == null)
                return 0;
            return acq9063.ValueToCount(source, IsLowRange(source), level);
        }

        /// <summary>
        /// True when the last acquisition of the channel reached the end of its range.
        /// </summary>
        public bool Clipping(int input)
        {
            return clipping[input];
        }

        /// <summary>
        /// Each float is copied as its 4 bytes in the machine's order, as LV8540Receiver does.
        /// </summary>
        private void Transfer(float[] data, LVAcqDataType type)
        {
            byte[] tempbuffer = new byte[data.Length * sizeof(float)];
            Buffer.BlockCopy(data, 0, tempbuffer, 0, tempbuffer.Length);
            ArrayList buffers = virtualBuffer.FindBuffers((int)type);
            // When no buffer is registered for this data type, the measurement is discarded.
            if (buffers != null)
            {
                for (int i = 0; i < buffers.Count; i++)
                    ((LVAcqDataBuffer)buffers[i]).Write(tempbuffer, 0, tempbuffer.Length);
            }
        }

        #endregion

        #region Module

        public int Module9063Index
        {
            get { return module9063Index; }
            set { module9063Index = value; }
        }

        public void SetConnectionMode(ModuleConnectionMode mode)
        {
            connectionMode = mode;
        }

        public ModuleConnectionMode GetConnectionMode()
        {
            return connectionMode;
        }

        /// <summary>
        /// Creates the module by connection mode: the simulator stand-alone, the virtual device, or
        /// the 9063 itself. Asked to connect with no 9063 found (index -1), the receiver runs
        /// stand-alone. False when the 9063 does not give its device ID.
        /// </summary>
        public bool InitModule9063()
        {
            DeleteModule9063();
            if (connectionMode == ModuleConnectionMode.Connect && module9063Index == -1)
            {
                connectionMode = ModuleConnectionMode.StandAlone;
            }
            acq9063 = CreateModule(connectionMode, LVEmsGlobal.Module.Module9063, module9063Index);
            if (acq9063 == null)
                return false;
            for (int i = 0; i < 8; i++)
                acq9063.SetAIInputRange(i, inputAIMin[i], inputAIMax[i]);
            connected9063 = true;
            if (outputController != null)
            {
                outputController.UpdateRange();
                outputController.UpdateEncoderPPR(encoderPPR);
                outputController.UpdateAnalogOutputs();
            }
            return true;
        }

        /// <summary>
        /// The module of a connection mode (InitModule9063 and LV8960Receiver.InitModule8960): the
        /// simulator stand-alone, the virtual device, or the module itself; null when the module
        /// does not give its device ID.
        /// </summary>
        internal static GarmeTecPtsServer CreateModule(ModuleConnectionMode mode, LVEmsGlobal.Module module, int index)
        {
            if (mode == ModuleConnectionMode.StandAlone)
                return new GarmeTecPtsSimulator(Math.Max(index, 0));
            if (mode == ModuleConnectionMode.Virtual)
                return new GarmeTecPtsVirtual(index);
            GarmeTecPtsAcq acq = new GarmeTecPtsAcq(module, index);
            if (acq.ValidateDeviceId())
                return acq;
            acq.Dispose();
            return null;
        }

        /// <summary>
        /// Releases the module; commands are dropped until the next InitModule9063.
        /// </summary>
        public void DeleteModule9063()
        {
            GarmeTecPtsServer acq = acq9063;
            acq9063 = null;
            if (acq != null)
                acq.Dispose();
        }

        /// <summary>
        /// The version as a big-endian word (0x0105 for 1.05); 0 from the simulator and the
        /// virtual device.
        /// </summary>
        public void GetFirmwareVersion(int model, ref int version)
        {
            GarmeTecPtsAcq acq = acq9063 as GarmeTecPtsAcq;
            version = (acq != null) ? (int)acq.GetFirmwareVersion() : 0;
        }

        public string GetModuleSerialNumber()
        {
            string sn = "";
            if (acq9063 != null)
                acq9063.GetModuleSerialNumber(ref sn);
            return sn;
        }

        public LVEmsGlobal.ErrorType GetErrorType9063()
        {
            return errorType9063;
        }

        public void SetErrorType9063(LVEmsGlobal.ErrorType errorType)
        {
            errorType9063 = errorType;
        }

        /// <summary>
        /// How many times the module stopped answering since it was initialised.
        /// </summary>
        public int Get9063NbDeconnection()
        {
            return nbDeconnection9063;
        }

        #endregion

        #region Simulation

        /// <summary>
        /// The waveform the simulator generates on input parameter (E1 to E4 = 0 to 3, I1 to
        /// I4 = 4 to 7, AI1 to AI8 = 8 to 15); other modules have none.
        /// </summary>
        public void SetSimulationParameter(int parameter, LVEmsSignal signal)
        {
            GarmeTecPtsSimulator sim = acq9063 as GarmeTecPtsSimulator;
            if (sim != null)
                sim.InitParameters(parameter, signal);
        }

        /// <summary>
        /// The encoder count the simulator and the virtual device report.
        /// </summary>
        public void SetEncoderValue(float value)
        {
            if (acq9063 is GarmeTecPtsSimulator)
                ((GarmeTecPtsSimulator)acq9063).SetEncoderValue(value);
            else if (acq9063 is GarmeTecPtsVirtual)
                ((GarmeTecPtsVirtual)acq9063).SetEncoderValue(value);
        }

        #endregion

        #region Settings

        public LVEmsGlobal.ACNetwork ACNetwork
        {
            get { return acNetwork; }
            set { acNetwork = value; }
        }

        public int Units
        {
            get { return units; }
            set { units = value; }
        }

        public void SetEncoderPPR(LVEmsGlobal.EncoderEnum value)
        {
            encoderPPR = value;
        }

        public LVEmsGlobal.EncoderEnum GetEncoderPPR()
        {
            return encoderPPR;
        }

        public void SetInputRangeE(int index, LVEmsGlobal.InputRangeE range)
        {
            inputRangeE[index] = range;
        }

        /// <summary>
        /// The range the relay table and the conversions use: the setting.
        /// </summary>
        public LVEmsGlobal.InputRangeE GetInputRangeE(int index)
        {
            return inputRangeE[index];
        }

        public LVEmsGlobal.InputRangeE GetInputRangeSettingE(int index)
        {
            return inputRangeE[index];
        }

        public void SetInputRangeI(int index, LVEmsGlobal.InputRangeI range)
        {
            inputRangeI[index] = range;
        }

        public LVEmsGlobal.InputRangeI GetInputRangeI(int index)
        {
            return inputRangeI[index];
        }

        public LVEmsGlobal.InputRangeI GetInputRangeSettingI(int index)
        {
            return inputRangeI[index];
        }

        /// <summary>
        /// The range of analog input index (0 = AI1) in its own unit; the module scales its
        /// counts over it.
        /// </summary>
        public void SetAIInputRange(int index, float min, float max)
        {
            inputAIMin[index] = min;
            inputAIMax[index] = max;
            if (acq9063 != null)
                acq9063.SetAIInputRange(index, min, max);
        }

        /// <summary>
        /// Raw limits of analog output index; 0 with no module initialised.
        /// </summary>
        public int GetOutputAOMin(int index)
        {
            return (acq9063 != null) ? acq9063.GetOutputAOMin(index) : 0;
        }

        public int GetOutputAOMax(int index)
        {
            return (acq9063 != null) ? acq9063.GetOutputAOMax(index) : 0;
        }

        #endregion
	}
}
