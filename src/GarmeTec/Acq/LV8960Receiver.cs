using System;
using System.Collections;
using System.Threading;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
	/// <summary>
	/// Acquisition of the 8960: a thread writes the queued commands to the module and hands each
	/// reply to the 8960 controller; the readings go to the Ems8960 buffers.
	/// </summary>
	internal class LV8960Receiver
	{
        #region member
        /// <summary>
        /// Ems8960 record: the seven values of LV8960Controller.ConvertData, then 1 once a sweep
        /// has ended.
        /// </summary>
        public const int DATA_8960_SIZE = 8;

        /// <summary>
        /// The 8960 answers on pipe 1 (endpoint 129), as LV8960EntryPoint reads it.
        /// </summary>
        private const byte PIPE_IN_8960 = 1 | 0x80;
        /// <summary>
        /// The instant reply: speed, generator torque and analog input, as
        /// LV8960Controller.ConvertInstantData reads it.
        /// </summary>
        private const int INSTANT_DATA_LENGTH = 6;

        protected LVAcqDataVirtualBuffer virtualBuffer;

        ArrayList commands8960 = new ArrayList();

        LV8960Controller _8960Controller;

		GarmeTecPtsServer acq8960;

		bool acqOn;
		bool ended;

		Thread threadProcess8960;

		int module8960Index = -1;

        ModuleConnectionMode connectionMode;

        LVEmsGlobal.ACNetwork acNetwork;
        LVEmsGlobal.ErrorType errorType8960 = LVEmsGlobal.ErrorType.NO_ERROR;
        int nbDeconnection8960;
        bool connected8960 = true;
        bool endSweep;
        /// <summary>
        /// The last language, units and analog output scale sent; a module that cannot be asked
        /// reports these.
        /// </summary>
        byte language8960, units8960, nScale8960;

        // Lock
        Object thisLock = new Object();

        #endregion

		#region constructor/destructor

		public LV8960Receiver()
		{
            virtualBuffer = new LVAcqDataVirtualBuffer();
			threadProcess8960 = new Thread(new ThreadStart(Process8960));
			threadProcess8960.Name = "ThreadAcq8960";
		}

		public virtual void Dispose()
		{
            GarmeTecPtsServer acq = acq8960;
            acq8960 = null;
            if (acq != null)
                acq.Dispose();
		}

		#endregion

        public void Set8960Controller(LV8960Controller pc)
        {
            _8960Controller = pc;
        }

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
        /// Starts the thread, or a new one once the last has ended.
        /// </summary>
		public void Start()
		{
            lock (thisLock)
            {
                acqOn = true;
                ended = false;
                if (threadProcess8960.ThreadState == ThreadState.Stopped)
                {
                    threadProcess8960 = new Thread(new ThreadStart(Process8960));
                    threadProcess8960.Name = "ThreadAcq8960";
                }
                if (threadProcess8960.ThreadState == ThreadState.Unstarted)
                    threadProcess8960.Start();
            }
		}

        /// <summary>
        /// Returns once the thread has sent the commands still queued and ended.
        /// </summary>
        public void Stop()
		{
            acqOn = false;
            if (threadProcess8960.IsAlive)
                threadProcess8960.Join();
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
        /// The pool rules of LVAcqEmsDaiDataReceiver.AddCommand9063.
        /// </summary>
        public bool AddCommand8960(LVEmsCommand cmd, LVEmsGlobal.PoolAdding poolAdding)
        {
			lock(thisLock)
			{
				return LVAcqEmsDaiDataReceiver.AddToPool(commands8960, cmd, poolAdding);
			}
        }

		private void Process8960()
		{
			while((acqOn && !ended) || commands8960.Count > 0)
			{
                LVEmsCommand cmd = null;
                lock (thisLock)
                {
                    if (commands8960.Count > 0)
                    {
                        cmd = (LVEmsCommand)commands8960[0];
                        commands8960.RemoveAt(0);
                    }
                }
                if (cmd != null)
                    ProcessCommand8960(cmd);
                else
                    Thread.Sleep(10);
			}
		}

        /// <summary>
        /// Writes the command and hands its reply to the controller. A failed write or read counts
        /// one disconnection and tells the controller; the next reply tells it the module is back.
        /// </summary>
        private void ProcessCommand8960(LVEmsCommand cmd)
        {
            GarmeTecPtsServer acq = acq8960;
            if (acq == null)
                return;
            if (cmd.name == LVEmsGlobal.Commands.Set8960LanguageAndUnits)
            {
                language8960 = cmd.command[1];
                units8960 = cmd.command[2];
                nScale8960 = cmd.command[3];
            }
            bool success = acq.WriteAcq(cmd);
            if (success && cmd.length > 0)
            {
                switch (cmd.name)
                {
                    case LVEmsGlobal.Commands.Ask8960Speed:
                        {
                            byte[] rep = new byte[INSTANT_DATA_LENGTH];
                            success = acq.ReadAcq(rep.Length, rep, PIPE_IN_8960);
                            if (success && _8960Controller != null)
                                _8960Controller.ConvertInstantData(rep);
                            break;
                        }
                    default:
                        {
                            byte[] rep = new byte[cmd.length];
                            success = acq.ReadAcq(rep.Length, rep, PIPE_IN_8960);
                            if (success && _8960Controller != null)
                            {
                                float[] datas = new float[DATA_8960_SIZE];
                                _8960Controller.ConvertData(rep, datas);
                                datas[DATA_8960_SIZE - 1] = endSweep ? 1 : 0;
                                Transfer(datas, LVAcqDataType.Ems8960);
                            }
                            break;
                        }
                }
            }
            if (success != connected8960)
            {
                if (!success)
                    nbDeconnection8960++;
                if (_8960Controller != null)
                    _8960Controller.SetReconnectedState(success);
            }
            connected8960 = success;
        }

        #endregion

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

        #region Module

        public int Module8960Index
        {
            get { return module8960Index; }
            set { module8960Index = value; }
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
        /// As LVAcqEmsDaiDataReceiver.InitModule9063, for the 8960.
        /// </summary>
        public bool InitModule8960()
        {
            Dispose();
            if (connectionMode == ModuleConnectionMode.Connect && module8960Index == -1)
            {
                connectionMode = ModuleConnectionMode.StandAlone;
            }
            acq8960 = LVAcqEmsDaiDataReceiver.CreateModule(connectionMode, LVEmsGlobal.Module.Module8960, module8960Index);
            if (acq8960 == null)
                return false;
            connected8960 = true;
            return true;
        }

        public void GetFirmwareVersion(int model, ref int version)
        {
            GarmeTecPtsAcq acq = acq8960 as GarmeTecPtsAcq;
            version = (acq != null) ? (int)acq.GetFirmwareVersion() : 0;
        }

        public string GetModuleSerialNumber()
        {
            string sn = "";
            if (acq8960 != null)
                acq8960.GetModuleSerialNumber(ref sn);
            return sn;
        }

        /// <summary>
        /// What the 8960 keeps; the simulator and the virtual device report what was last sent.
        /// </summary>
        public void Get8960LangAndUnits(ref byte language, ref byte units, ref byte nScale)
        {
            language = language8960;
            units = units8960;
            nScale = nScale8960;
            GarmeTecPtsAcq acq = acq8960 as GarmeTecPtsAcq;
            if (acq != null)
                acq.Get8960LangAndUnits(ref language, ref units, ref nScale);
        }

        public LVEmsGlobal.ErrorType GetErrorType8960()
        {
            return errorType8960;
        }

        public void SetErrorType8960(LVEmsGlobal.ErrorType errorType)
        {
            errorType8960 = errorType;
        }

        public int Get8960NbDeconnection()
        {
            return nbDeconnection8960;
        }

        public void Reset8960NbDeconnection()
        {
            nbDeconnection8960 = 0;
        }

        /// <summary>
        /// The module counts as answering again, so the next failed exchange is a new
        /// disconnection.
        /// </summary>
        public void Reset8960DeconnectionTimer()
        {
            connected8960 = true;
        }

        #endregion

        public LVEmsGlobal.ACNetwork ACNetwork
        {
            get { return acNetwork; }
            set { acNetwork = value; }
        }

        /// <summary>
        /// Set when a speed or torque sweep ends; the readings carry it.
        /// </summary>
        public void SetEndSweep(bool value)
        {
            endSweep = value;
        }

        /// <summary>
        /// The source/load switch position the simulator and the virtual device report.
        /// </summary>
        public void SetSourceLoadSwitch(int state)
        {
            if (acq8960 is GarmeTecPtsSimulator)
                ((GarmeTecPtsSimulator)acq8960).InitSourceLoadSwitch(state);
            else if (acq8960 is GarmeTecPtsVirtual)
                ((GarmeTecPtsVirtual)acq8960).InitSourceLoadSwitch(state);
        }
	}
}
