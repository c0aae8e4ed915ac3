using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Runs the synchroscope (control function 29), which compares E3 with E4. Type and power go
    /// out in the init-control packet; RefreshSynchroscope asks the module's reading, which the
    /// receiver hands to ConvertData.
    /// </summary>
    class LVSynchroscopeController : LVEmsFunctionController
    {
        #region Private Attributes
        private LVEmsSynchroscope.FunctionType synchroscopeType;
        private bool synchroscopePower;
        #endregion

        #region Constructors
        public LVSynchroscopeController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        public bool OpenSynchroscope()
        {
            dataReceiver.SetSynchroscopeController(this);
            return QueueCommand(LVEmsGlobal.Commands.OpenSynchroscope, CommandsTo9063.OpenSynchroscope);
        }
        public bool CloseSynchroscope()
        {
            return QueueCommand(LVEmsGlobal.Commands.CloseSynchroscope, CommandsTo9063.CloseSynchroscope);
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
            SetFunction(CommandsTo9063.InitControlSynchroscope, (int)synchroscopeType, synchroscopePower);
            return QueueInitControl();
        }
        #endregion
    }
}
