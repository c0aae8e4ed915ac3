using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Holds the synchronous generator control setpoints. Every setter resends both init-control
    /// packets, so each single change pushes the full configuration. Values go out as big-endian
    /// words: volts, hertz, degrees and the acceleration in tenths, droops (percents) in
    /// hundredths, times in milliseconds, speed in r/min, Kp and Kd gains times 512 and Ki gains
    /// scaled so that 200 maps to 32767, as the DFIG sends them.
    /// </summary>
    class LVGeneratorController : LVEmsFunctionController
    {
        #region Private Attributes
        private LVEmsGeneratorCtrl.FunctionType generatorCtrlType;
        private bool generatorCtrlOpened;
        private bool generatorCtrlPower;
        private LVEmsGeneratorCtrl.ControlModeEnum generatorCtrlControlMode;
        private LVEmsGeneratorCtrl.RelayOutputEnum generatorCtrlRelayOutput;
        private float generatorCtrlNominalVoltage;
        private float generatorCtrlLiveBusVoltageThreshold;
        private float generatorCtrlVoltageDifference;
        private float generatorCtrlFrequencyDifference;
        private float generatorCtrlPhaseDifference;
        private float generatorCtrlCBOperateTime;
        private float generatorCtrlDeadBusVoltageThreshold;
        private float generatorCtrlDeadTime;
        private float generatorCtrlGeneratorVoltageCommand;
        private float generatorCtrlVoltageDroop;
        private float generatorCtrlFiringAngle;
        private float generatorCtrlMinFiringAngleLimit;
        private float generatorCtrlMaxFiringAngleLimit;
        private float generatorCtrlVoltageKp;
        private float generatorCtrlVoltageKi;
        private float generatorCtrlSpeedCommand;
        private float generatorCtrlSpeedDroop;
        private float generatorCtrlAcceleration;
        private float generatorCtrlKp;
        private float generatorCtrlKd;
        #endregion

        #region Constructors
        public LVGeneratorController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        public bool OpenGeneratorCtrl()
        {
            generatorCtrlOpened = true;
            return QueueCommand(LVEmsGlobal.Commands.OpenGeneratorCtrl, CommandsTo9063.OpenGeneratorCtrl);
        }
        public bool CloseGeneratorCtrl()
        {
            generatorCtrlOpened = false;
            return QueueCommand(LVEmsGlobal.Commands.CloseGeneratorCtrl, CommandsTo9063.CloseGeneratorCtrl);
        }

        /// <summary>
        /// True from OpenGeneratorCtrl to CloseGeneratorCtrl: the input checks of the
        /// acquisitions apply to the generator for as long as it is open.
        /// </summary>
        public bool GeneratorCtrlOpened
        {
            get
            {
                return generatorCtrlOpened;
            }
        }

        public void SetGeneratorCtrlType(LVEmsGeneratorCtrl.FunctionType type)
        {
            generatorCtrlType = type;
            SetInitControl();
        }
        public LVEmsGeneratorCtrl.FunctionType GetGeneratorCtrlType()
        {
            return generatorCtrlType;
        }

        public void SetGeneratorCtrlPower(bool power)
        {
            generatorCtrlPower = power;
            SetInitControl();
        }

        public void SetGeneratorCtrlControlMode(LVEmsGeneratorCtrl.ControlModeEnum value)
        {
            generatorCtrlControlMode = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlRelayOutput(LVEmsGeneratorCtrl.RelayOutputEnum value)
        {
            generatorCtrlRelayOutput = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlNominalVoltage(float value)
        {
            generatorCtrlNominalVoltage = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlLiveBusVoltageThreshold(float value)
        {
            generatorCtrlLiveBusVoltageThreshold = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlVoltageDifference(float value)
        {
            generatorCtrlVoltageDifference = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlFrequencyDifference(float value)
        {
            generatorCtrlFrequencyDifference = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlPhaseDifference(float value)
        {
            generatorCtrlPhaseDifference = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlCBOperateTime(float value)
        {
            generatorCtrlCBOperateTime = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlDeadBusVoltageThreshold(float value)
        {
            generatorCtrlDeadBusVoltageThreshold = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlDeadTime(float value)
        {
            generatorCtrlDeadTime = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlGeneratorVoltageCommand(float value)
        {
            generatorCtrlGeneratorVoltageCommand = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlVoltageDroop(float value)
        {
            generatorCtrlVoltageDroop = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlFiringAngle(float value)
        {
            generatorCtrlFiringAngle = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlMinFiringAngleLimit(float value)
        {
            generatorCtrlMinFiringAngleLimit = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlMaxFiringAngleLimit(float value)
        {
            generatorCtrlMaxFiringAngleLimit = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlVoltageKp(float value)
        {
            generatorCtrlVoltageKp = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlVoltageKi(float value)
        {
            generatorCtrlVoltageKi = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlSpeedCommand(float value)
        {
            generatorCtrlSpeedCommand = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlSpeedDroop(float value)
        {
            generatorCtrlSpeedDroop = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlAcceleration(float value)
        {
            generatorCtrlAcceleration = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlKp(float value)
        {
            generatorCtrlKp = value;
            SetInitControl();
        }

        public void SetGeneratorCtrlKd(float value)
        {
            generatorCtrlKd = value;
            SetInitControl();
        }

        /// <summary>
        /// Asks the function's 4-byte status; the caller chooses how the request joins the pool.
        /// </summary>
        public void RefreshGeneratorCtrl(LVEmsGlobal.PoolAdding poolAdding)
        {
            Queue(LVEmsGlobal.Commands.AskGeneratorCtrlData, new byte[0], 4, poolAdding);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number, InitControlGenerator plus the type, bit 0 of byte 3 the
        /// power, and bit 4 of byte 1 marks the second packet (the generator drives no switch
        /// outputs). The first packet carries the control mode and relay output in bytes 4-5, then
        /// nominal voltage, live bus threshold, voltage, frequency and phase differences, CB operate
        /// time, dead bus threshold, dead time, generator voltage command, voltage droop, firing
        /// angle and its minimum in bytes 6-29. The second carries the maximum firing angle,
        /// voltage Kp and Ki, speed command, speed droop, acceleration, Kp and Kd in bytes 4-19.
        /// </summary>
        public bool SetInitControl()
        {
            SetFunction(CommandsTo9063.InitControlGenerator, (int)generatorCtrlType, generatorCtrlPower);
            initCtrl[4] = (byte)generatorCtrlControlMode;
            initCtrl[5] = (byte)generatorCtrlRelayOutput;
            Utils.ConvertFloatInTwoBytes(generatorCtrlNominalVoltage * 10, ref initCtrl[6], ref initCtrl[7]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlLiveBusVoltageThreshold * 10, ref initCtrl[8], ref initCtrl[9]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlVoltageDifference * 10, ref initCtrl[10], ref initCtrl[11]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlFrequencyDifference * 10, ref initCtrl[12], ref initCtrl[13]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlPhaseDifference * 10, ref initCtrl[14], ref initCtrl[15]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlCBOperateTime * 1000, ref initCtrl[16], ref initCtrl[17]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlDeadBusVoltageThreshold * 10, ref initCtrl[18], ref initCtrl[19]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlDeadTime * 1000, ref initCtrl[20], ref initCtrl[21]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlGeneratorVoltageCommand * 10, ref initCtrl[22], ref initCtrl[23]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlVoltageDroop * 100, ref initCtrl[24], ref initCtrl[25]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlFiringAngle * 10, ref initCtrl[26], ref initCtrl[27]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlMinFiringAngleLimit * 10, ref initCtrl[28], ref initCtrl[29]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlMaxFiringAngleLimit * 10, ref initCtrlPkt2[4], ref initCtrlPkt2[5]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlVoltageKp * 512, ref initCtrlPkt2[6], ref initCtrlPkt2[7]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlVoltageKi / 200 * 32767, ref initCtrlPkt2[8], ref initCtrlPkt2[9]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlSpeedCommand, ref initCtrlPkt2[10], ref initCtrlPkt2[11]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlSpeedDroop * 100, ref initCtrlPkt2[12], ref initCtrlPkt2[13]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlAcceleration * 10, ref initCtrlPkt2[14], ref initCtrlPkt2[15]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlKp * 512, ref initCtrlPkt2[16], ref initCtrlPkt2[17]);
            Utils.ConvertFloatInTwoBytes(generatorCtrlKd * 512, ref initCtrlPkt2[18], ref initCtrlPkt2[19]);
            return QueueInitControlPackets();
        }
        #endregion
    }
}
