/*
 * Stores every setting of a thyristor function in fields. On each change it rebuilds the two
 * init-control packets held by the base class (initCtrl and initCtrlPkt2) through SetInitControl
 * and queues them. Open and Close queue single commands, and RefreshThyristor asks for the status
 * reply. Besides the settings, the only state is thyristorAction: SendAction raises it for one
 * rebuild and then clears it, so reset, start and stop are never kept between packets. Numbers are
 * scaled, truncated and cut to 16-bit words by Utils.ConvertFloatInTwoBytes before they are
 * queued.
 */
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Holds the thyristor starter and controller setpoints. Every setter resends both
    /// init-control packets, so each single change pushes the full configuration. Values go out as
    /// big-endian words: degrees and amps in tenths, the command (a fraction of full scale) in
    /// hundredths of a percent, times in milliseconds, cycles as they are, Kp times 512 and Ki
    /// scaled so that 200 maps to 32767, as the DFIG sends them. Reset, start and stop are sent
    /// once, as bits 1, 2 and 3 of byte 3 beside the power bit.
    /// </summary>
    class LVThyristorController : LVEmsFunctionController
    {
        #region Private Attributes
        private LVEmsThyristor.FunctionType thyristorType;
        private bool thyristorPower;
        /// <summary>
        /// Zero outside SendAction. While SendAction runs it holds 2, 4 or 8, and SetInitControl
        /// ORs it into byte 3 of the first packet.
        /// </summary>
        private int thyristorAction;
        private LVEmsThyristor.QState thyristorCh1P;
        private LVEmsThyristor.QState thyristorCh1N;
        private LVEmsThyristor.QState thyristorCh2P;
        private LVEmsThyristor.QState thyristorCh2N;
        private LVEmsThyristor.QState thyristorCh3P;
        private LVEmsThyristor.QState thyristorCh3N;
        private LVEmsThyristor.LoadConfiguration thyristorLoadConfig;
        private LVEmsThyristor.CtrlModeSinglePhase thyristorCtrlModeSinglePhase;
        private LVEmsThyristor.CtrlModeThreePhase thyristorCtrlModeThreePhase;
        private LVEmsThyristor.RelayControlState thyristorRelayControl;
        private LVEmsThyristor.ControlInputEnum thyristorControlInput;
        private LVEmsThyristor.OnTimeControlEnum thyristorOnTimeControl;
        private LVEmsThyristor.ArcCosineState thyristorArcCosine;
        private LVEmsThyristor.ZeroCrossingState thyristorZeroCrossing;
        private LVEmsThyristor.CommandInputEnum thyristorCommandInput;
        private LVEmsThyristor.StarterModeEnum thyristorStarterMode;
        private LVEmsThyristor.InitialTorqueEnum thyristorInitialTorque;
        private LVEmsThyristor.CurrentLimitEnum thyristorCurrentLimit;
        private LVEmsThyristor.KickStartTimeEnum thyristorKickStartTime;
        private LVEmsThyristor.SoftStopEnum thyristorSoftStop;
        private LVEmsThyristor.OverloadState thyristorOverload;
        private LVEmsThyristor.ClassEnum thyristorOverloadClass;
        private LVEmsThyristor.FeedbackEnum thyristorFeedback;
        /// <summary>
        /// Sent in tenths: 30.5 degrees becomes 305, which goes out as bytes 1 and 49.
        /// </summary>
        private float thyristorFiringAngle;
        private int thyristorPeriodInCycles;
        /// <summary>
        /// Sent in milliseconds and truncated: 0.0167 s becomes 16.7 and then 16.
        /// </summary>
        private float thyristorPeriodInS;
        private int thyristorOnTimeInCycles;
        private float thyristorOnTimeInS;
        private float thyristorStartTime;
        private float thyristorStopTime;
        /// <summary>
        /// Sent times 10, so an inverter limit of 5 goes out as 50.
        /// </summary>
        private int thyristorInverterLimit;
        private float thyristorMotorFullLoadAmps;
        private int thyristorTStart;
        /// <summary>
        /// Sent times 10000: a command of 0.5 becomes 5000, which goes out as bytes 19 and 136.
        /// </summary>
        private float thyristorCommand;
        private int thyristorFC;
        /// <summary>
        /// Sent times 512: a Kp of 1.5 becomes 768, which goes out as bytes 3 and 0.
        /// </summary>
        private float thyristorKp;
        /// <summary>
        /// Sent as Ki / 200 * 32767, computed in float and then truncated: a Ki of 100 gives
        /// 16383.5, then 16383, which goes out as bytes 63 and 255.
        /// </summary>
        private float thyristorKi;
        private float thyristorFeedbackMax;
        #endregion

        #region Constructors
        /// <summary>
        /// Every field starts at zero. Until a setter runs, each enum goes out as its zero value
        /// and each number as 0, and the first setter call already sends all of them that way.
        /// </summary>
        public LVThyristorController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        public bool OpenThyristors()
        {
            return QueueCommand(LVEmsGlobal.Commands.OpenThyristors, CommandsTo9063.OpenThyristors);
        }
        public bool CloseThyristors()
        {
            return QueueCommand(LVEmsGlobal.Commands.CloseThyristors, CommandsTo9063.CloseThyristors);
        }

        /// <summary>
        /// Like every setter here, it stores the value and at once rebuilds and queues both
        /// packets, so changing five settings queues five pairs. The bool from SetInitControl is
        /// dropped, so the caller cannot tell whether queueing succeeded.
        /// </summary>
        public void SetThyristorType(LVEmsThyristor.FunctionType type)
        {
            thyristorType = type;
            SetInitControl();
        }
        public LVEmsThyristor.FunctionType GetThyristorType()
        {
            return thyristorType;
        }
        /// <summary>
        /// The state is cast to its number, and SetSwitchStates places it in its 2-bit field.
        /// </summary>
        public void SetThyristorOutput1P(LVEmsThyristor.QState ch1P)
        {
            thyristorCh1P = ch1P;
            SetInitControl();
        }
        public void SetThyristorOutput1N(LVEmsThyristor.QState ch1N)
        {
            thyristorCh1N = ch1N;
            SetInitControl();
        }
        public void SetThyristorOutput2P(LVEmsThyristor.QState ch2P)
        {
            thyristorCh2P = ch2P;
            SetInitControl();
        }
        public void SetThyristorOutput2N(LVEmsThyristor.QState ch2N)
        {
            thyristorCh2N = ch2N;
            SetInitControl();
        }
        public void SetThyristorOutput3P(LVEmsThyristor.QState ch3P)
        {
            thyristorCh3P = ch3P;
            SetInitControl();
        }
        public void SetThyristorOutput3N(LVEmsThyristor.QState ch3N)
        {
            thyristorCh3N = ch3N;
            SetInitControl();
        }

        public void SetThyristorPower(bool power)
        {
            thyristorPower = power;
            SetInitControl();
        }
        public bool GetThyristorPower()
        {
            return thyristorPower;
        }

        /// <summary>
        /// Not stored: the reset bit goes out only in this one pair of packets, together with the
        /// current settings. Later setter calls send it cleared.
        /// </summary>
        public void SetThyristorReset()
        {
            SendAction(2);
        }

        /// <summary>
        /// Same one-shot path as reset, with the start bit.
        /// </summary>
        public void SetThyristorStart()
        {
            SendAction(4);
        }

        /// <summary>
        /// Same one-shot path as reset, with the stop bit.
        /// </summary>
        public void SetThyristorStop()
        {
            SendAction(8);
        }

        public void SetThyristorLoadConfig(LVEmsThyristor.LoadConfiguration value)
        {
            thyristorLoadConfig = value;
            SetInitControl();
        }

        public void SetCtrlModeSinglePhase(LVEmsThyristor.CtrlModeSinglePhase value)
        {
            thyristorCtrlModeSinglePhase = value;
            SetInitControl();
        }

        public void SetCtrlModeThreePhase(LVEmsThyristor.CtrlModeThreePhase value)
        {
            thyristorCtrlModeThreePhase = value;
            SetInitControl();
        }

        public void SetThyristorRelayControl(LVEmsThyristor.RelayControlState value)
        {
            thyristorRelayControl = value;
            SetInitControl();
        }

        public void SetThyristorControlInput(LVEmsThyristor.ControlInputEnum value)
        {
            thyristorControlInput = value;
            SetInitControl();
        }
        /// <summary>
        /// The control input set by SetThyristorControlInput: the reference the input checks test.
        /// </summary>
        public LVEmsThyristor.ControlInputEnum GetThyristorRefInput()
        {
            return thyristorControlInput;
        }

        public void SetThyristorOnTimeControl(LVEmsThyristor.OnTimeControlEnum value)
        {
            thyristorOnTimeControl = value;
            SetInitControl();
        }

        public void SetThyristorArcCosine(LVEmsThyristor.ArcCosineState value)
        {
            thyristorArcCosine = value;
            SetInitControl();
        }

        public void SetThyristorZeroCrossing(LVEmsThyristor.ZeroCrossingState value)
        {
            thyristorZeroCrossing = value;
            SetInitControl();
        }

        public void SetThyristorCommandInput(LVEmsThyristor.CommandInputEnum value)
        {
            thyristorCommandInput = value;
            SetInitControl();
        }

        public void SetThyristorStarterMode(LVEmsThyristor.StarterModeEnum value)
        {
            thyristorStarterMode = value;
            SetInitControl();
        }

        public void SetThyristorInitialTorque(LVEmsThyristor.InitialTorqueEnum value)
        {
            thyristorInitialTorque = value;
            SetInitControl();
        }

        public void SetThyristorCurrentLimit(LVEmsThyristor.CurrentLimitEnum value)
        {
            thyristorCurrentLimit = value;
            SetInitControl();
        }

        public void SetThyristorKickStartTime(LVEmsThyristor.KickStartTimeEnum value)
        {
            thyristorKickStartTime = value;
            SetInitControl();
        }

        public void SetThyristorSoftStop(LVEmsThyristor.SoftStopEnum value)
        {
            thyristorSoftStop = value;
            SetInitControl();
        }

        public void SetThyristorOverload(LVEmsThyristor.OverloadState value)
        {
            thyristorOverload = value;
            SetInitControl();
        }

        public void SetThyristorOverloadClass(LVEmsThyristor.ClassEnum value)
        {
            thyristorOverloadClass = value;
            SetInitControl();
        }

        public void SetThyristorFeedback(LVEmsThyristor.FeedbackEnum value)
        {
            thyristorFeedback = value;
            SetInitControl();
        }
        public LVEmsThyristor.FeedbackEnum GetThyristorFeedback()
        {
            return thyristorFeedback;
        }

        public void SetThyristorFiringAngle(float value)
        {
            thyristorFiringAngle = value;
            SetInitControl();
        }

        /// <summary>
        /// The period in cycles and the period in seconds are both kept and sent in every packet,
        /// whichever on-time control is chosen. The same holds for the two on-time fields.
        /// </summary>
        public void SetThyristorPeriodInCycles(int value)
        {
            thyristorPeriodInCycles = value;
            SetInitControl();
        }

        public void SetThyristorPeriodInS(float value)
        {
            thyristorPeriodInS = value;
            SetInitControl();
        }

        public void SetThyristorOnTimeInCycles(int value)
        {
            thyristorOnTimeInCycles = value;
            SetInitControl();
        }

        public void SetThyristorOnTimeInS(float value)
        {
            thyristorOnTimeInS = value;
            SetInitControl();
        }

        public void SetThyristorStartTime(float value)
        {
            thyristorStartTime = value;
            SetInitControl();
        }

        public void SetThyristorStopTime(float value)
        {
            thyristorStopTime = value;
            SetInitControl();
        }

        public void SetThyristorInverterLimit(int value)
        {
            thyristorInverterLimit = value;
            SetInitControl();
        }

        public void SetThyristorMotorFullLoadAmps(float value)
        {
            thyristorMotorFullLoadAmps = value;
            SetInitControl();
        }

        /// <summary>
        /// Sent as the integer itself, with no scaling.
        /// </summary>
        public void SetThyristorTSTart(int value)
        {
            thyristorTStart = value;
            SetInitControl();
        }

        public void SetThyristorCommand(float value)
        {
            thyristorCommand = value;
            SetInitControl();
        }

        /// <summary>
        /// Sent times 10 in the second packet: 3 goes out as 30.
        /// </summary>
        public void SetThyristorFC(int value)
        {
            thyristorFC = value;
            SetInitControl();
        }

        public void SetThyristorKp(float value)
        {
            thyristorKp = value;
            SetInitControl();
        }

        public void SetThyristorKi(float value)
        {
            thyristorKi = value;
            SetInitControl();
        }

        public void SetThyristorFeedbackMax(float value)
        {
            thyristorFeedbackMax = value;
            SetInitControl();
        }

        /// <summary>
        /// Asks the function's 4-byte status, queued only when none is pending.
        /// </summary>
        public void RefreshThyristor()
        {
            // The request carries no payload bytes and expects a 4-byte reply. It is skipped when
            // a request of the same command is already pending.
            Queue(LVEmsGlobal.Commands.AskThyristorData, new byte[0], 4, LVEmsGlobal.PoolAdding.IfNotAdded);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number, InitControlThyristor plus the type. Byte 1 holds 1P in
        /// bits 3-2 and 1N in bits 1-0, byte 2 the 2-bit fields 2P, 2N, 3P, 3N (0 off, 1 on, 2
        /// PWM), byte 3 the power in bit 0 and the one-shot action; bit 4 of byte 1 marks the
        /// second packet. The first packet carries the seventeen modes in bytes 4-20 (load
        /// configuration, single-phase and three-phase control modes, relay control, control
        /// input, on-time control, arc cosine, zero crossing, command input, starter mode, initial
        /// torque, current limit, kick start time, soft stop, overload, overload class, feedback),
        /// then firing angle, period in cycles and in ms, on time in cycles and in ms in bytes
        /// 21-30. The second carries start time, stop time, inverter limit, motor full load amps,
        /// tStart, command, cut-off frequency, Kp, Ki and feedback max in bytes 4-23.
        /// </summary>
        public bool SetInitControl()
        {
            // SetFunction fills byte 0 and the power bit first. The action is ORed into byte 3
            // only after SetFunction and SetSwitchStates have written the header, so the action
            // bits sit beside the power bit.
            SetFunction(CommandsTo9063.InitControlThyristor, (int)thyristorType, thyristorPower);
            // Example: a 1P of 1 and a 1N of 2 give 4 plus 2, that is 6, in the low bits of byte
            // 1.
            SetSwitchStates((int)thyristorCh1P, (int)thyristorCh1N, (int)thyristorCh2P, (int)thyristorCh2N, (int)thyristorCh3P, (int)thyristorCh3N);
            initCtrl[3] |= (byte)thyristorAction;
            // Each mode is cast straight to a byte, so only the low 8 bits of its enum value are
            // sent.
            initCtrl[4] = (byte)thyristorLoadConfig;
            initCtrl[5] = (byte)thyristorCtrlModeSinglePhase;
            initCtrl[6] = (byte)thyristorCtrlModeThreePhase;
            initCtrl[7] = (byte)thyristorRelayControl;
            initCtrl[8] = (byte)thyristorControlInput;
            initCtrl[9] = (byte)thyristorOnTimeControl;
            initCtrl[10] = (byte)thyristorArcCosine;
            initCtrl[11] = (byte)thyristorZeroCrossing;
            initCtrl[12] = (byte)thyristorCommandInput;
            initCtrl[13] = (byte)thyristorStarterMode;
            initCtrl[14] = (byte)thyristorInitialTorque;
            initCtrl[15] = (byte)thyristorCurrentLimit;
            initCtrl[16] = (byte)thyristorKickStartTime;
            initCtrl[17] = (byte)thyristorSoftStop;
            initCtrl[18] = (byte)thyristorOverload;
            initCtrl[19] = (byte)thyristorOverloadClass;
            initCtrl[20] = (byte)thyristorFeedback;
            // Every ConvertFloatInTwoBytes call truncates toward zero and keeps only the low 16
            // bits. A product of 70000 goes out as 4464 (bytes 17 and 112), and -1 goes out as 255
            // and 255.
            Utils.ConvertFloatInTwoBytes(thyristorFiringAngle * 10, ref initCtrl[21], ref initCtrl[22]);
            // Counts are passed unscaled. They are widened to float and cast back to int, and
            // whole values below 2^24 survive that unchanged.
            Utils.ConvertFloatInTwoBytes(thyristorPeriodInCycles, ref initCtrl[23], ref initCtrl[24]);
            Utils.ConvertFloatInTwoBytes(thyristorPeriodInS * 1000, ref initCtrl[25], ref initCtrl[26]);
            Utils.ConvertFloatInTwoBytes(thyristorOnTimeInCycles, ref initCtrl[27], ref initCtrl[28]);
            Utils.ConvertFloatInTwoBytes(thyristorOnTimeInS * 1000, ref initCtrl[29], ref initCtrl[30]);
            // Start and stop times, given in seconds, go out in milliseconds in the second packet:
            // 2.5 s becomes 2500.
            Utils.ConvertFloatInTwoBytes(thyristorStartTime * 1000, ref initCtrlPkt2[4], ref initCtrlPkt2[5]);
            Utils.ConvertFloatInTwoBytes(thyristorStopTime * 1000, ref initCtrlPkt2[6], ref initCtrlPkt2[7]);
            Utils.ConvertFloatInTwoBytes(thyristorInverterLimit * 10, ref initCtrlPkt2[8], ref initCtrlPkt2[9]);
            // Full load amps go out in tenths and are truncated: 12.34 A becomes 123.4 and then
            // 123.
            Utils.ConvertFloatInTwoBytes(thyristorMotorFullLoadAmps * 10, ref initCtrlPkt2[10], ref initCtrlPkt2[11]);
            Utils.ConvertFloatInTwoBytes(thyristorTStart, ref initCtrlPkt2[12], ref initCtrlPkt2[13]);
            Utils.ConvertFloatInTwoBytes(thyristorCommand * 10000, ref initCtrlPkt2[14], ref initCtrlPkt2[15]);
            Utils.ConvertFloatInTwoBytes(thyristorFC * 10, ref initCtrlPkt2[16], ref initCtrlPkt2[17]);
            Utils.ConvertFloatInTwoBytes(thyristorKp * 512, ref initCtrlPkt2[18], ref initCtrlPkt2[19]);
            // The division is done in float before the multiply, so a Ki below 200 is not rounded
            // down to zero.
            Utils.ConvertFloatInTwoBytes(thyristorKi / 200 * 32767, ref initCtrlPkt2[20], ref initCtrlPkt2[21]);
            Utils.ConvertFloatInTwoBytes(thyristorFeedbackMax * 10, ref initCtrlPkt2[22], ref initCtrlPkt2[23]);
            // The result reaches only code that calls SetInitControl directly, because the setters
            // discard it.
            return QueueInitControlPackets();
        }

        /// <summary>
        /// Sends the configuration once with the action bit set; the next packets carry it no
        /// more.
        /// </summary>
        private void SendAction(int action)
        {
            // The action must be set before SetInitControl builds the packets and cleared right
            // after, so the bit rides on exactly this queued pair and no later rebuild repeats it.
            thyristorAction = action;
            SetInitControl();
            thyristorAction = 0;
        }
        #endregion
    }
}
