using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Runs the synchroscope (control function 29), which compares E3 with E4. Type and power go
    /// out in the init-control packet; RefreshSynchroscope asks the module's reading, which the
    /// receiver hands to ConvertData.
    /// </summary>
    class LVSynchroscopeController : LVEmsInstrumentController
    {
        #region Private Attributes
        private LVEmsSynchroscope.FunctionType synchroscopeType;
        private bool synchroscopePower;
        #endregion

        #region Constructors
        public LVSynchroscopeController(LVAcqEmsDaiDataReceiver dr)
        {
            dataReceiver = dr;
        }
        #endregion

        #region Public Methods
        public bool OpenSynchroscope()
        {
            dataReceiver.SetSynchroscopeController(this);
            return Queue(LVEmsGlobal.Commands.OpenSynchroscope, new byte[] { (byte)CommandsTo9063.OpenSynchroscope }, 0, LVEmsGlobal.PoolAdding.Always);
        }
        public bool CloseSynchroscope()
        {
            return Queue(LVEmsGlobal.Commands.CloseSynchroscope, new byte[] { (byte)CommandsTo9063.CloseSynchroscope }, 0, LVEmsGlobal.PoolAdding.Always);
        }

        public void SetSynchroscopeType(LVEmsSynchroscope.FunctionType type)
        {
            synchroscopeType = type;
            SetInitControl();
        }
        public LVEmsSynchroscope.FunctionType GetSynchroscopeType()
        {
            return synchroscopeType;
        }

        public void SetSynchroscopePower(bool power)
        {
            synchroscopePower = power;
            SetInitControl();
        }
        public bool GetSynchroscopePower()
        {
            return synchroscopePower;
        }

        /// <summary>
        /// Asks the 10-byte reading, queued only when none is pending, so repeated refreshes don't
        /// pile up.
        /// </summary>
        public void RefreshSynchroscope()
        {
            Queue(LVEmsGlobal.Commands.AskSynchroscopeData, new byte[0], 10, LVEmsGlobal.PoolAdding.IfNotAdded);
        }

        /// <summary>
        /// The reading comes as big-endian words: the phase of E3 against E4 in degrees (0 to
        /// 359), the amplitudes of E4 and E3 with 2048 counts for 800 V, and the frequencies of E4
        /// and E3 in hundredths of a hertz. realData gets the phase, then the voltage and the
        /// frequency differences, E3 less E4: E3 at 400 V 60.5 Hz and E4 at 400 V 60 Hz give 0 V
        /// and 0.5 Hz.
        /// </summary>
        public void ConvertData(byte[] data, float[] realData)
        {
            realData[0] = data[0] * 256 + data[1];
            realData[1] = ((data[4] * 256 + data[5]) - (data[2] * 256 + data[3])) * 800f / 2048;
            realData[2] = ((data[8] * 256 + data[9]) - (data[6] * 256 + data[7])) / 100f;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number (29) and bit 0 of byte 3 the power, which starts the
        /// reading.
        /// </summary>
        public bool SetInitControl()
        {
            initCtrl[0] = (byte)((int)CommandsTo9063.InitControlSynchroscope + (int)synchroscopeType);
            initCtrl[3] = (byte)(synchroscopePower ? 1 : 0);
            return Queue(LVEmsGlobal.Commands.SetInitControl, initCtrl, 0, LVEmsGlobal.PoolAdding.Always);
        }

        /// <summary>
        /// Queues a copy of the bytes, so that a later setter does not change a packet still
        /// waiting in the pool.
        /// </summary>
        private bool Queue(LVEmsGlobal.Commands name, byte[] command, int length, LVEmsGlobal.PoolAdding poolAdding)
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = name;
            cmd.command = (byte[])command.Clone();
            cmd.length = length;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return dataReceiver.AddCommand9063(cmd, poolAdding);
        }
        #endregion
    }
}
