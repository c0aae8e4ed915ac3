using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Holds the home energy (solar and wind inverter) setpoints. Every setter resends both
    /// init-control packets, so each single change pushes the full configuration. Values go out
    /// as big-endian words: volts, amps, watts and hertz in tenths, the feed-forward coefficients
    /// (fractions) in ten-thousandths, Kp gains times 512 and Ki gains scaled so that 200 maps to
    /// 32767, as the DFIG sends them.
    /// </summary>
    class LVHomeEnergyController : LVEmsFunctionController
    {
        #region Private Attributes
        private LVEmsHomeEnergy.FunctionType homeEnergyType;
        private bool homeEnergyPower;
        private LVEmsHomeEnergy.QState homeEnergyCh1P;
        private LVEmsHomeEnergy.QState homeEnergyCh1N;
        private LVEmsHomeEnergy.QState homeEnergyCh2P;
        private LVEmsHomeEnergy.QState homeEnergyCh2N;
        private LVEmsHomeEnergy.QState homeEnergyCh3P;
        private LVEmsHomeEnergy.QState homeEnergyCh3N;
        private LVEmsHomeEnergy.MPPTrackerEnum homeEnergyMPPTracker;
        private float homeEnergyActiveCurrentCommand;
        private float homeEnergyReactiveCurrentCommand;
        private float homeEnergyKp;
        private float homeEnergyKi;
        private float homeEnergyFFCoeffCosCommand;
        private float homeEnergyFFCoeffSinCommand;
        private float homeEnergyDCBusVoltageCmd;
        private float homeEnergyDCVoltageKp;
        private float homeEnergyDCVoltageKi;
        private int homeEnergyPeakOutputVoltage;
        private float homeEnergyOutputPowerLimit;
        private float homeEnergyOutputFrequency;
        private float homeEnergyBatteryMinimumVoltage;
        private int homeEnergyDCBusCutOffFreq;
        #endregion

        #region Constructors
        public LVHomeEnergyController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        public bool OpenHomeEnergy()
        {
            return QueueCommand(LVEmsGlobal.Commands.OpenHomeEnergy, CommandsTo9063.OpenHomeEnergy);
        }
        public bool CloseHomeEnergy()
        {
            return QueueCommand(LVEmsGlobal.Commands.CloseHomeEnergy, CommandsTo9063.CloseHomeEnergy);
        }

        public void SetHomeEnergyType(LVEmsHomeEnergy.FunctionType type)
        {
            homeEnergyType = type;
            SetInitControl();
        }
        public LVEmsHomeEnergy.FunctionType GetHomeEnergyType()
        {
            return homeEnergyType;
        }
        public void SetHomeEnergyOutput1P(LVEmsHomeEnergy.QState ch1P)
        {
            homeEnergyCh1P = ch1P;
            SetInitControl();
        }
        public void SetHomeEnergyOutput1N(LVEmsHomeEnergy.QState ch1N)
        {
            homeEnergyCh1N = ch1N;
            SetInitControl();
        }
        public void SetHomeEnergyOutput2P(LVEmsHomeEnergy.QState ch2P)
        {
            homeEnergyCh2P = ch2P;
            SetInitControl();
        }
        public void SetHomeEnergyOutput2N(LVEmsHomeEnergy.QState ch2N)
        {
            homeEnergyCh2N = ch2N;
            SetInitControl();
        }
        public void SetHomeEnergyOutput3P(LVEmsHomeEnergy.QState ch3P)
        {
            homeEnergyCh3P = ch3P;
            SetInitControl();
        }
        public void SetHomeEnergyOutput3N(LVEmsHomeEnergy.QState ch3N)
        {
            homeEnergyCh3N = ch3N;
            SetInitControl();
        }

        public void SetHomeEnergyPower(bool power)
        {
            homeEnergyPower = power;
            SetInitControl();
        }
        public bool GetHomeEnergyPower()
        {
            return homeEnergyPower;
        }

        public void SetHomeEnergyMPPTracker(LVEmsHomeEnergy.MPPTrackerEnum value)
        {
            homeEnergyMPPTracker = value;
            SetInitControl();
        }

        public void SetHomeEnergyActiveCurrentCommand(float value)
        {
            homeEnergyActiveCurrentCommand = value;
            SetInitControl();
        }

        public void SetHomeEnergyReactiveCurrentCommand(float value)
        {
            homeEnergyReactiveCurrentCommand = value;
            SetInitControl();
        }

        public void SetHomeEnergyKp(float value)
        {
            homeEnergyKp = value;
            SetInitControl();
        }

        public void SetHomeEnergyKi(float value)
        {
            homeEnergyKi = value;
            SetInitControl();
        }

        public void SetHomeEnergyFFCoeffCosCommand(float value)
        {
            homeEnergyFFCoeffCosCommand = value;
            SetInitControl();
        }

        public void SetHomeEnergyFFCoeffSinCommand(float value)
        {
            homeEnergyFFCoeffSinCommand = value;
            SetInitControl();
        }

        public void SetHomeEnergyDCBusVoltageCmd(float value)
        {
            homeEnergyDCBusVoltageCmd = value;
            SetInitControl();
        }

        public void SetHomeEnergyDCVoltageKp(float value)
        {
            homeEnergyDCVoltageKp = value;
            SetInitControl();
        }

        public void SetHomeEnergyDCVoltageKi(float value)
        {
            homeEnergyDCVoltageKi = value;
            SetInitControl();
        }

        public void SetHomeEnergyPeakOutputVoltage(int value)
        {
            homeEnergyPeakOutputVoltage = value;
            SetInitControl();
        }

        public void SetHomeEnergyOutputPowerLimit(float value)
        {
            homeEnergyOutputPowerLimit = value;
            SetInitControl();
        }

        public void SetHomeEnergyOutputFrequency(float value)
        {
            homeEnergyOutputFrequency = value;
            SetInitControl();
        }

        public void SetHomeEnergyBatteryMinimumVoltage(float value)
        {
            homeEnergyBatteryMinimumVoltage = value;
            SetInitControl();
        }

        public void SetHomeEnergyDCBusCutOffFreq(int value)
        {
            homeEnergyDCBusCutOffFreq = value;
            SetInitControl();
        }

        /// <summary>
        /// Asks the function's 4-byte status, queued only when none is pending.
        /// </summary>
        public void RefreshHomeEnergy()
        {
            Queue(LVEmsGlobal.Commands.AskHomeEnergyData, new byte[0], 4, LVEmsGlobal.PoolAdding.IfNotAdded);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number, InitControlHomeEnergy plus the type. Byte 1 holds 1P in
        /// bits 3-2 and 1N in bits 1-0, byte 2 the 2-bit fields 2P, 2N, 3P, 3N (0 off, 1 on, 2
        /// PWM), and bit 0 of byte 3 the power; bit 4 of byte 1 marks the second packet. The first
        /// packet carries the MPP tracker in byte 4, then active and reactive current commands,
        /// Kp, Ki, feed-forward cos and sin coefficients, DC bus voltage command, DC voltage Kp and
        /// Ki, peak output voltage, output power limit, output frequency and battery minimum
        /// voltage in bytes 5-30. The second carries the DC bus cut-off frequency in bytes 4-5.
        /// </summary>
        public bool SetInitControl()
        {
            SetFunction(CommandsTo9063.InitControlHomeEnergy, (int)homeEnergyType, homeEnergyPower);
            SetSwitchStates((int)homeEnergyCh1P, (int)homeEnergyCh1N, (int)homeEnergyCh2P, (int)homeEnergyCh2N, (int)homeEnergyCh3P, (int)homeEnergyCh3N);
            initCtrl[4] = (byte)homeEnergyMPPTracker;
            Utils.ConvertFloatInTwoBytes(homeEnergyActiveCurrentCommand * 10, ref initCtrl[5], ref initCtrl[6]);
            Utils.ConvertFloatInTwoBytes(homeEnergyReactiveCurrentCommand * 10, ref initCtrl[7], ref initCtrl[8]);
            Utils.ConvertFloatInTwoBytes(homeEnergyKp * 512, ref initCtrl[9], ref initCtrl[10]);
            Utils.ConvertFloatInTwoBytes(homeEnergyKi / 200 * 32767, ref initCtrl[11], ref initCtrl[12]);
            Utils.ConvertFloatInTwoBytes(homeEnergyFFCoeffCosCommand * 10000, ref initCtrl[13], ref initCtrl[14]);
            Utils.ConvertFloatInTwoBytes(homeEnergyFFCoeffSinCommand * 10000, ref initCtrl[15], ref initCtrl[16]);
            Utils.ConvertFloatInTwoBytes(homeEnergyDCBusVoltageCmd * 10, ref initCtrl[17], ref initCtrl[18]);
            Utils.ConvertFloatInTwoBytes(homeEnergyDCVoltageKp * 512, ref initCtrl[19], ref initCtrl[20]);
            Utils.ConvertFloatInTwoBytes(homeEnergyDCVoltageKi / 200 * 32767, ref initCtrl[21], ref initCtrl[22]);
            Utils.ConvertFloatInTwoBytes(homeEnergyPeakOutputVoltage * 10, ref initCtrl[23], ref initCtrl[24]);
            Utils.ConvertFloatInTwoBytes(homeEnergyOutputPowerLimit * 10, ref initCtrl[25], ref initCtrl[26]);
            Utils.ConvertFloatInTwoBytes(homeEnergyOutputFrequency * 10, ref initCtrl[27], ref initCtrl[28]);
            Utils.ConvertFloatInTwoBytes(homeEnergyBatteryMinimumVoltage * 10, ref initCtrl[29], ref initCtrl[30]);
            Utils.ConvertFloatInTwoBytes(homeEnergyDCBusCutOffFreq * 10, ref initCtrlPkt2[4], ref initCtrlPkt2[5]);
            return QueueInitControlPackets();
        }
        #endregion
    }
}
