/*
 * Feeds data from one 8540 module to the acquisition buffers through a background thread. Callers
 * queue commands with AddCommand8540 under thisLock, and the Process8540 thread sends the oldest
 * one to the device chosen by InitModule8540. On a later pass it reads that command's reply. Data
 * replies are converted by the controller given to Set8540Controller into two floats, and their
 * bytes are written to every registered Ems8540 buffer. Start and Stop only toggle the flag that
 * the thread polls, and pending commands are still drained after Stop.
 */
using System;
using System.IO.Ports;
using System.Collections;
using System.Threading;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
	/// <summary>
	/// Acquisition.
	/// </summary>
	internal class LV8540Receiver
	{

        #region member
        /// <summary>
        /// Groups the registered data buffers; WriteBuffer asks it for those matching a data type.
        /// </summary>
        protected LVAcqDataVirtualBuffer virtualBuffer;

        /// <summary>
        /// Pending LVEmsCommand objects, read and changed only under thisLock; the worker always
        /// takes index 0, so commands are sent in the order they were added.
        /// </summary>
        ArrayList commands8540 = new ArrayList();

        LV8540Controller _8540Controller;
        
		// Private variables
		GarmeTecPtsServer acq8540;

        /// <summary>
        /// Reply bytes still expected for the last command sent; while above zero the worker reads
        /// instead of sending, and each read sets it back to zero whatever the outcome.
        /// </summary>
        int waiting8540Bytes;
		
		bool acqOn;
		
		Thread threadProcess8540;

        int portCom8540;

		/// <summary>
		/// -1 means no 8540 was found, which makes InitModule8540 turn Connect into StandAlone.
		/// </summary>
		int module8540Index = -1;

        ModuleConnectionMode connectionMode;

        // Lock
        Object thisLock = new Object();

        #endregion

		#region constructor/destructor

		/// <summary>
		/// The worker thread is only created here; Start runs it.
		/// </summary>
		public LV8540Receiver()
		{
            virtualBuffer = new LVAcqDataVirtualBuffer();

			threadProcess8540 = new System.Threading.Thread(new System.Threading.ThreadStart(Process8540));
			threadProcess8540.Name = "ThreadAcq8540";
            commands8540.Clear();
		}

		/// <summary>
		/// After this the device is gone, so any further data reply is given up by Process8540Data.
		/// </summary>
		public virtual void Dispose()
		{

            if (acq8540 != null)
            {
                acq8540.Dispose();
                acq8540 = null;
            }
		}

		#endregion

        public void Set8540Controller(LV8540Controller pc)
        {
            _8540Controller = pc;
        }

        public void AddBuffer(LVAcqDataBuffer acqBuffer)
        {
            virtualBuffer.AddBuffer(acqBuffer);
        }

        public void RemoveBuffer(LVAcqDataBuffer acqBuffer)
        {
            virtualBuffer.RemoveBuffer(acqBuffer);
        }

		/// <summary>
		/// The flag is set before the thread starts so its loop runs at once. A stopped thread
		/// cannot be restarted, so a new one is built. A thread that is still running is left as it
		/// is.
		/// </summary>
		public void Start()
		{
			acqOn = true;
			
			if (threadProcess8540.ThreadState == ThreadState.Unstarted)
            {
                threadProcess8540.Start();
            }
            else if (threadProcess8540.ThreadState == ThreadState.Stopped)
            {
                threadProcess8540 = new System.Threading.Thread(new System.Threading.ThreadStart(Process8540));
                threadProcess8540.Start();
            }
		}

        /// <summary>
        /// Busy-waits until the worker ends; because the loop also runs while commands are pending,
        /// this returns only once the pool is empty. A never-started thread is not alive, so Stop
        /// then returns at once.
        /// </summary>
        public void Stop()
		{
            acqOn = false;
			
			do
			{}while(threadProcess8540.IsAlive == true);
		}

        /// <summary>
        /// Returns false only when IfNotAdded finds a command with the same name and equal bytes.
        /// Replace copies only the new bytes into the first command of that name, keeping its
        /// queued length and module, and appends the command when no name matches.
        /// </summary>
        public bool AddCommand8540(LVEmsCommand cmd, LVEmsGlobal.PoolAdding poolAdding)
        {
			lock(thisLock)
			{
				switch(poolAdding)
				{
					case LVEmsGlobal.PoolAdding.IfNotAdded:
					{		
						for(int i=0;i<commands8540.Count;i++)
						{
                            if (IsEqual(((LVEmsCommand)commands8540[i]).command, cmd.command) == true && ((LVEmsCommand)commands8540[i]).name == cmd.name)
								return false;
						}
						commands8540.Add(cmd);
						break;
					}

					case LVEmsGlobal.PoolAdding.Replace:
					{
						for(int i=0;i<commands8540.Count;i++)
						{
                            if (((LVEmsCommand)commands8540[i]).name == cmd.name)
							{
                                ((LVEmsCommand)commands8540[i]).command = cmd.command;
								return true;
							}
						}
						commands8540.Add(cmd);
						break;
					}

					case LVEmsGlobal.PoolAdding.Always:
					{
						commands8540.Add(cmd);
						break;
					}
				}
			}
			return true;
        }

        #region Properties
        
        /// <summary>
        /// InitModule8540 assigns this again after creating the device, so a port set earlier still
        /// reaches it.
        /// </summary>
        public int PortCom8540
        {
            set
            {
                portCom8540 = value;
                // Only the module itself has a serial port; InitModule8540 hands it the port.
                if (acq8540 is GarmeTecPtsAcq)
                    ((GarmeTecPtsAcq)acq8540).SetPortCom8540(value);
            }
        }

        public int Module8540Index
        {
            get
            {
                return module8540Index;
            }

            set
            {
                module8540Index = value;
            }
        }

        #endregion

        public void SetConnectionMode(ModuleConnectionMode mode)
        {
            connectionMode = mode;
        }

        public ModuleConnectionMode GetConnectionMode()
        {
            return connectionMode;
        }

        /// <summary>
        /// Picks the device from the connection mode: a simulator for StandAlone, a virtual device
        /// for Virtual, and real acquisition otherwise. It replaces any device made before without
        /// disposing it.
        /// </summary>
        public void InitModule8540()
        {
            // As the 9063 and 8960 receivers: asked to connect with no 8540 found (index -1), the
            // receiver runs stand-alone.
            if (connectionMode == ModuleConnectionMode.Connect && module8540Index == -1)
            {
                connectionMode = ModuleConnectionMode.StandAlone;
            }
            if (connectionMode == ModuleConnectionMode.StandAlone)
            {
                acq8540 = new GarmeTecPtsSimulator(module8540Index);
            }
            else if (connectionMode == ModuleConnectionMode.Virtual)
            {
                acq8540 = new GarmeTecPtsVirtual(module8540Index);
            }
            else
            {
                acq8540 = new GarmeTecPtsAcq(LVEmsGlobal.Module.Module8540, module8540Index);
            }
            PortCom8540 = portCom8540;
        }

		/// <summary>
		/// Each pass either reads the pending reply or sends the next command, then sleeps 10 ms.
		/// </summary>
		private void Process8540()
		{
            int currentCommand = -1;
            LVEmsGlobal.Module currentModule = LVEmsGlobal.Module.Module8540;
            int cptCommands = 0;
            waiting8540Bytes = 0;

			// Keeps running after Stop until every queued command has been sent.
			while(acqOn || commands8540.Count>0)
			{
				if(waiting8540Bytes>0)
				{
                    switch (currentModule)
                    {
                        case LVEmsGlobal.Module.Module8540:
                            {
                                ProcessCommand8540(currentCommand, ref waiting8540Bytes);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
				 }
				else
				{
					lock(thisLock)
					{
						if(commands8540.Count>0)
						{
                            // Reset each time so the head of the pool is taken; the bounds check
                            // then holds because Count is above zero.
                            cptCommands = 0;
							// Get next command in pool
							if(cptCommands < commands8540.Count)
							{
                                LVEmsCommand cmd = (LVEmsCommand)commands8540[cptCommands];
                                currentCommand = (int)cmd.name;
                                // A command with length zero is written but no reply is read for
                                // it.
                                waiting8540Bytes = cmd.length;

                                currentModule = cmd.module;

                                switch (currentModule)
                                {
                                    case LVEmsGlobal.Module.Module8540:
                                        {
                                            if (acq8540 != null)
                                            {
                                                // When no device has been created by InitModule8540,
                                                // the command is still removed from the pool, and
                                                // Process8540Data then gives up its reply.
                                                acq8540.WriteAcq(cmd);
                                            }
                                            commands8540.RemoveAt(cptCommands);
                                            break;
                                        }
                                    default:
                                        {
                                            // A command for another module is dropped unsent,
                                            // and no reply is awaited for it.
                                            commands8540.RemoveAt(cptCommands);
                                            waiting8540Bytes = 0;
                                            break;
                                        }
                                }
							}
						}
					}
				}
				
				Thread.Sleep(10);
			}
		}
		
		/// <summary>
		/// Only the data command has its reply read; for any other command the expected count is
		/// cleared, so its reply bytes are never consumed.
		/// </summary>
		private bool ProcessCommand8540(int commandNo, ref int waitingBytes)
		{
            bool success = true;
			switch(commandNo)
			{
                case (int)LVEms8540.CommandID.CmdIonEms8540Data:
				{
					success = Process8540Data(ref waitingBytes);
					break;
				}
                default:
                    {
                        waitingBytes = 0;
                        break;
                    }
			}
            return success;
        }

        #region Methods/node Ions.

        /// <summary>
        /// Reads a 4-byte reply and has the controller turn it into two floats. Both outcomes clear
        /// nbBytes, so a failed read is not retried and the worker moves on to the next command.
        /// </summary>
        private bool Process8540Data(ref int nbBytes)
        {
            byte[] rep = new byte[4];
            float[] datas = new float[2];
            
            // With no device (before InitModule8540 or after Dispose) the reply is given up.
            if(acq8540 != null && acq8540.ReadAcq(rep))
            {
                // Converting
                _8540Controller.ConvertData(rep, datas);

                // Transfering
                Transfer8540(datas, LVAcqDataType.Ems8540, false);
 
                nbBytes = 0;
                return true;
            }
            else
            {
                nbBytes = 0;
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Copies each float's four bytes in memory order into one 8-byte record. For example, on a
        /// little-endian machine the data {1.0f, 0f} gives 00 00 80 3F 00 00 00 00.
        /// </summary>
        private unsafe void Transfer8540(float[] data, LVAcqDataType type, bool polling)
        {
            Byte[] tempbuffer = new Byte[2 * sizeof(float)];

            //Convert float into Byte

            int cpt = 0;

            for (int i = 0; i < 2; i++)
            {
                float data2 = data[i];
                tempbuffer[cpt++] = *((byte*)&data2);
                tempbuffer[cpt++] = *((byte*)&data2 + 1);
                tempbuffer[cpt++] = *((byte*)&data2 + 2);
                tempbuffer[cpt++] = *((byte*)&data2 + 3);
            }

            WriteBuffer(tempbuffer, type);
        }

        /// <summary>
        /// A null lookup means no buffer wants this type, and the record is dropped; otherwise
        /// every matching buffer gets the same 8 bytes.
        /// </summary>
        private void WriteBuffer(Byte[] tempbuffer, LVAcqDataType dataType)
        {
            // do we have buffers from this source type?
            ArrayList buffers = virtualBuffer.FindBuffers((int)dataType);
            if (buffers != null)
            {
                // write the buffer to these buffers.
                for (int i = 0; i < buffers.Count; i++)
                {
                    LVAcqDataBuffer dataBuffer = (LVAcqDataBuffer)buffers[i];
                    dataBuffer.Write(tempbuffer, 0, tempbuffer.Length);
                }
            }
        }

        /// <summary>
        /// Compares element by element. Two empty arrays are equal, but a null on either side, or
        /// on both, counts as not equal.
        /// </summary>
        internal static bool IsEqual(byte[] a, byte[] b)
		{
			if(a!=null && b!=null && (a.GetLength(0) == b.GetLength(0)))
			{
				for(int i=0; i < a.GetLength(0); i++)
				{
					if(a[i] != b[i])
					{
						return false;
					}
				}
                return true;
			}
            return false;
		}
	}
}
