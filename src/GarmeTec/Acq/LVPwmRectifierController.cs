using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Holds the PWM rectifier setpoints. Every setter resends the init-control packet, so each
    /// single change pushes the full configuration. Values go out as big-endian words: volts, amps
    /// and degrees in tenths, the duty cycle (a percent) in hundredths, Kp gains times 512 and Ki
    /// gains scaled so that 200 maps to 32767, as the DFIG sends them.
    /// </summary>
    class LVPwmRectifierController : LVEmsFunctionController
    {
        #region Private Attributes
        private LVEmsPwmRectifier.FunctionType pwmRectifierType;
        private bool pwmRectifierPower;
        private float pwmRectifierActiveCurrentCommand;
        private float pwmRectifierReactiveCurrentCommand;
        private int pwmRectifierPhaseAjuster;
        private float pwmRectifierActiveCurrentKp;
        private float pwmRectifierActiveCurrentKi;
        private float pwmRectifierReactiveCurrentKp;
        private float pwmRectifierReactiveCurrentKi;
        private float pwmRectifierDCBusVoltage;
        private float pwmRectifierControllerKp;
        private float pwmRectifierControllerKi;
        private float pwmRectifierDutyCycle;
        #endregion

        #region Constructors
        public LVPwmRectifierController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        public bool OpenPwmRectifier()
        {
            return QueueCommand(LVEmsGlobal.Commands.OpenPwmRectifier, CommandsTo9063.OpenPwmRectifier);
        }
        public bool ClosePwmRectifier()
        {
            return QueueCommand(LVEmsGlobal.Commands.ClosePwmRectifier, CommandsTo9063.ClosePwmRectifier);
        }

        public void SetPwmRectifierType(LVEmsPwmRectifier.FunctionType type)
        {
            pwmRectifierType = type;
            SetInitControl();
        }
        public LVEmsPwmRectifier.FunctionType GetPwmRectifierType()
        {
            return pwmRectifierType;
        }

        public void SetPwmRectifierPower(bool power)
        {
            pwmRectifierPower = power;
            SetInitControl();
        }
        public bool GetPwmRectifierPower()
        {
            return pwmRectifierPower;
        }

        public void SetPwmRectifierActiveCurrentCommand(float value)
        {
            pwmRectifierActiveCurrentCommand = value;
            SetInitControl();
        }

        public void SetPwmRectifierReactiveCurrentCommand(float value)
        {
            pwmRectifierReactiveCurrentCommand = value;
            SetInitControl();
        }

        public void SetPwmRectifierPhaseAjuster(int value)
        {
            pwmRectifierPhaseAjuster = value;
            SetInitControl();
        }

        public void SetPwmRectifierActiveCurrentKp(float value)
        {
            pwmRectifierActiveCurrentKp = value;
            SetInitControl();
        }

        public void SetPwmRectifierActiveCurrentKi(float value)
        {
            pwmRectifierActiveCurrentKi = value;
            SetInitControl();
        }

        public void SetPwmRectifierReactiveCurrentKp(float value)
        {
            pwmRectifierReactiveCurrentKp = value;
            SetInitControl();
        }

        public void SetPwmRectifierReactiveCurrentKi(float value)
        {
            pwmRectifierReactiveCurrentKi = value;
            SetInitControl();
        }

        public void SetPwmRectifierDCBusVoltage(float value)
        {
            pwmRectifierDCBusVoltage = value;
            SetInitControl();
        }

        public void SetPwmRectifierControllerKp(float value)
        {
            pwmRectifierControllerKp = value;
            SetInitControl();
        }

        public void SetPwmRectifierControllerKi(float value)
        {
            pwmRectifierControllerKi = value;
            SetInitControl();
        }

        public void SetPwmRectifierDutyCycle(float value)
        {
            pwmRectifierDutyCycle = value;
            SetInitControl();
        }

        /// <summary>
        /// Asks the function's 4-byte status, queued only when none is pending.
        /// </summary>
        public void RefreshPwmRectifier()
        {
            Queue(LVEmsGlobal.Commands.AskPwmRectifierData, new byte[0], 4, LVEmsGlobal.PoolAdding.IfNotAdded);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number, InitControlPwmRectifier plus the type, and bit 0 of byte
        /// 3 the power. Active and reactive current commands, phase adjuster, active current Kp
        /// and Ki, reactive current Kp and Ki, DC bus voltage, controller Kp and Ki and duty cycle
        /// follow in bytes 4-25.
        /// </summary>
        public bool SetInitControl()
        {
            SetFunction(CommandsTo9063.InitControlPwmRectifier, (int)pwmRectifierType, pwmRectifierPower);
            Utils.ConvertFloatInTwoBytes(pwmRectifierActiveCurrentCommand * 10, ref initCtrl[4], ref initCtrl[5]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierReactiveCurrentCommand * 10, ref initCtrl[6], ref initCtrl[7]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierPhaseAjuster * 10, ref initCtrl[8], ref initCtrl[9]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierActiveCurrentKp * 512, ref initCtrl[10], ref initCtrl[11]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierActiveCurrentKi / 200 * 32767, ref initCtrl[12], ref initCtrl[13]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierReactiveCurrentKp * 512, ref initCtrl[14], ref initCtrl[15]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierReactiveCurrentKi / 200 * 32767, ref initCtrl[16], ref initCtrl[17]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierDCBusVoltage * 10, ref initCtrl[18], ref initCtrl[19]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierControllerKp * 512, ref initCtrl[20], ref initCtrl[21]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierControllerKi / 200 * 32767, ref initCtrl[22], ref initCtrl[23]);
            Utils.ConvertFloatInTwoBytes(pwmRectifierDutyCycle * 100, ref initCtrl[24], ref initCtrl[25]);
            return QueueInitControl();
        }
        #endregion
    }
}
