using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Holds the static synchronous compensator setpoints. Every setter resends the init-control
    /// packet, so each single change pushes the full configuration. Values go out as big-endian
    /// words: volts and degrees in tenths, Kp gains times 512 and Ki gains scaled so that 200 maps
    /// to 32767, as the DFIG sends them.
    /// </summary>
    class LVStatComController : LVEmsFunctionController
    {
        #region Private Attributes
        private LVEmsStatCom.FunctionType statComType;
        private bool statComPower;
        private LVEmsStatCom.CtrlMode statComControlMode;
        private float statComVdcRefCommand;
        private float statComVacRefCommand;
        private int statComPhaseAjuster;
        private float statComActiveCurrentKp;
        private float statComActiveCurrentKi;
        private float statComReactiveCurrentKp;
        private float statComReactiveCurrentKi;
        private float statComDCBusVoltageKp;
        private float statComDCBusVoltageKi;
        private float statComACBusVoltageKp;
        private float statComACBusVoltageKi;
        #endregion

        #region Constructors
        public LVStatComController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        public bool OpenStatCom()
        {
            return QueueCommand(LVEmsGlobal.Commands.OpenStatCom, CommandsTo9063.OpenStatCom);
        }
        public bool CloseStatCom()
        {
            return QueueCommand(LVEmsGlobal.Commands.CloseStatCom, CommandsTo9063.CloseStatCom);
        }

        public void SetStatComType(LVEmsStatCom.FunctionType type)
        {
            statComType = type;
            SetInitControl();
        }
        public LVEmsStatCom.FunctionType GetStatComType()
        {
            return statComType;
        }

        public void SetStatComPower(bool power)
        {
            statComPower = power;
            SetInitControl();
        }
        public bool GetStatComPower()
        {
            return statComPower;
        }

        public void SetStatComControlMode(LVEmsStatCom.CtrlMode value)
        {
            statComControlMode = value;
            SetInitControl();
        }

        public void SetStatComVdcRefCommand(float value)
        {
            statComVdcRefCommand = value;
            SetInitControl();
        }

        public void SetStatComVacRefCommand(float value)
        {
            statComVacRefCommand = value;
            SetInitControl();
        }

        public void SetStatComPhaseAjuster(int value)
        {
            statComPhaseAjuster = value;
            SetInitControl();
        }

        public void SetStatComActiveCurrentKp(float value)
        {
            statComActiveCurrentKp = value;
            SetInitControl();
        }

        public void SetStatComActiveCurrentKi(float value)
        {
            statComActiveCurrentKi = value;
            SetInitControl();
        }

        public void SetStatComReactiveCurrentKp(float value)
        {
            statComReactiveCurrentKp = value;
            SetInitControl();
        }

        public void SetStatComReactiveCurrentKi(float value)
        {
            statComReactiveCurrentKi = value;
            SetInitControl();
        }

        public void SetStatComDCBusVoltageKp(float value)
        {
            statComDCBusVoltageKp = value;
            SetInitControl();
        }

        public void SetStatComDCBusVoltageKi(float value)
        {
            statComDCBusVoltageKi = value;
            SetInitControl();
        }

        public void SetStatComACBusVoltageKp(float value)
        {
            statComACBusVoltageKp = value;
            SetInitControl();
        }

        public void SetStatComACBusVoltageKi(float value)
        {
            statComACBusVoltageKi = value;
            SetInitControl();
        }

        /// <summary>
        /// Asks the function's 4-byte status, queued only when none is pending.
        /// </summary>
        public void RefreshStatCom()
        {
            Queue(LVEmsGlobal.Commands.AskStatComData, new byte[0], 4, LVEmsGlobal.PoolAdding.IfNotAdded);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number, InitControlStatCom plus the type, and bit 0 of byte 3 the
        /// power. Byte 4 carries the control mode, then Vdc and Vac references, phase adjuster,
        /// active current Kp and Ki, reactive current Kp and Ki, DC bus voltage Kp and Ki and AC bus
        /// voltage Kp and Ki follow in bytes 5-26.
        /// </summary>
        public bool SetInitControl()
        {
            SetFunction(CommandsTo9063.InitControlStatCom, (int)statComType, statComPower);
            initCtrl[4] = (byte)statComControlMode;
            Utils.ConvertFloatInTwoBytes(statComVdcRefCommand * 10, ref initCtrl[5], ref initCtrl[6]);
            Utils.ConvertFloatInTwoBytes(statComVacRefCommand * 10, ref initCtrl[7], ref initCtrl[8]);
            Utils.ConvertFloatInTwoBytes(statComPhaseAjuster * 10, ref initCtrl[9], ref initCtrl[10]);
            Utils.ConvertFloatInTwoBytes(statComActiveCurrentKp * 512, ref initCtrl[11], ref initCtrl[12]);
            Utils.ConvertFloatInTwoBytes(statComActiveCurrentKi / 200 * 32767, ref initCtrl[13], ref initCtrl[14]);
            Utils.ConvertFloatInTwoBytes(statComReactiveCurrentKp * 512, ref initCtrl[15], ref initCtrl[16]);
            Utils.ConvertFloatInTwoBytes(statComReactiveCurrentKi / 200 * 32767, ref initCtrl[17], ref initCtrl[18]);
            Utils.ConvertFloatInTwoBytes(statComDCBusVoltageKp * 512, ref initCtrl[19], ref initCtrl[20]);
            Utils.ConvertFloatInTwoBytes(statComDCBusVoltageKi / 200 * 32767, ref initCtrl[21], ref initCtrl[22]);
            Utils.ConvertFloatInTwoBytes(statComACBusVoltageKp * 512, ref initCtrl[23], ref initCtrl[24]);
            Utils.ConvertFloatInTwoBytes(statComACBusVoltageKi / 200 * 32767, ref initCtrl[25], ref initCtrl[26]);
            return QueueInitControl();
        }
        #endregion
    }
}
