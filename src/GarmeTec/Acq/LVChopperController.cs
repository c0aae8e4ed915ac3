/*
 * Keeps every chopper setpoint in fields and, whenever any one of them changes, rebuilds the two
 * init-control packets from all fields and queues both for the 9063 module. Fields keep the
 * caller's units; each value is scaled only while a packet is built, so rebuilding never compounds
 * a scale. Packet bytes live in the base class buffers, and the base Queue clones each packet
 * before it enters the pool. Open, close and refresh requests are queued separately and do not
 * touch these buffers.
 */
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Holds the chopper setpoints. Every setter resends both init-control packets, so each single
    /// change pushes the full configuration. Values go out as big-endian words: volts, amps and
    /// hertz in tenths, percents and fractions of full scale in hundredths of a percent (duty
    /// cycle 25 and reference 0.25 both give 2500), ramps in milliseconds, speed in r/min, Kp
    /// gains times 512 and Ki gains scaled so that 200 maps to 32767, as the DFIG sends them.
    /// </summary>
    class LVChopperController : LVEmsFunctionController
    {
        #region Private Attributes
        /// <summary>
        /// Added to InitControlChopper in SetFunction to form the function number in byte 0.
        /// </summary>
        private LVEmsChopper.FunctionType chopperType;
        private bool chopperPower;
        /// <summary>
        /// Each output state fills a 2-bit field of byte 1 or byte 2 of the packets.
        /// </summary>
        private LVEmsChopper.QState chopperCh1P;
        private LVEmsChopper.QState chopperCh1N;
        private LVEmsChopper.QState chopperCh2P;
        private LVEmsChopper.QState chopperCh2N;
        private LVEmsChopper.QState chopperCh3P;
        private LVEmsChopper.QState chopperCh3N;
        private LVEmsChopper.ModulationTypeEnum chopperModulationType;
        private LVEmsChopper.ReferenceInputEnum chopperRefInput;
        private LVEmsChopper.PulleyRatio chopperPulleyRatio;
        private LVEmsChopper.FeedbackRange chopperFeedbackRange;
        private LVEmsChopper.FeedbackEnum chopperFeedback;
        private LVEmsChopper.RotationEnum chopperRotation;
        /// <summary>
        /// Floats hold unscaled user values; SetInitControl multiplies copies of them, so calling
        /// it again sends the same words.
        /// </summary>
        private float chopperSwitchingFrequency;
        private float chopperDutyCycle;
        private float chopperFrequency;
        private float chopperVoltage;
        private float chopperKneeVoltage;
        private float chopperKneeFrequency;
        private float chopperReference;
        private float chopperSpeedCommand;
        /// <summary>
        /// Held as an int; SetInitControl multiplies it by 10 in integer arithmetic before it
        /// becomes a float.
        /// </summary>
        private int chopperFC;
        private float chopperCurrentLimit;
        private float chopperKp;
        private float chopperKi;
        private float chopperCurrentControlKp;
        private float chopperCurrentControlKi;
        private float chopperFeedbackMax;
        private float chopperAccelerationRamp;
        private float chopperDecelerationRamp;
        private float chopperCurrentCmd;
        private int chopperDCBusCutOffFreq;
        #endregion

        #region Constructors
        /// <summary>
        /// No setpoint is set here, so every field starts at zero, false or its enum default, and
        /// the first setter sends those defaults for everything not yet set.
        /// </summary>
        public LVChopperController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Only queues the command, with no reply expected; this class keeps no open or closed
        /// flag, so nothing here tells whether the choppers are open.
        /// </summary>
        public bool OpenChoppers()
        {
            return QueueCommand(LVEmsGlobal.Commands.OpenChoppers, CommandsTo9063.OpenChoppers);
        }
        public bool CloseChoppers()
        {
            return QueueCommand(LVEmsGlobal.Commands.CloseChoppers, CommandsTo9063.CloseChoppers);
        }

        /// <summary>
        /// Every setter follows this pattern and drops the bool from SetInitControl, so a caller
        /// cannot see whether the packets were queued. Setting five values in a row queues ten
        /// packets, each carrying the values set so far.
        /// </summary>
        public void SetChopperType(LVEmsChopper.FunctionType type)
        {
            chopperType = type;
            SetInitControl();
        }
        public LVEmsChopper.FunctionType GetChopperType()
        {
            return chopperType;
        }
        public void SetChopperOutput1P(LVEmsChopper.QState ch1P)
        {
            chopperCh1P = ch1P;
            SetInitControl();
        }
        public void SetChopperOutput1N(LVEmsChopper.QState ch1N)
        {
            chopperCh1N = ch1N;
            SetInitControl();
        }
        public void SetChopperOutput2P(LVEmsChopper.QState ch2P)
        {
            chopperCh2P = ch2P;
            SetInitControl();
        }
        public void SetChopperOutput2N(LVEmsChopper.QState ch2N)
        {
            chopperCh2N = ch2N;
            SetInitControl();
        }
        public void SetChopperOutput3P(LVEmsChopper.QState ch3P)
        {
            chopperCh3P = ch3P;
            SetInitControl();
        }
        public void SetChopperOutput3N(LVEmsChopper.QState ch3N)
        {
            chopperCh3N = ch3N;
            SetInitControl();
        }

        /// <summary>
        /// Sets bit 0 of byte 3 in both packets; the second copies it from the first.
        /// </summary>
        public void SetChopperPower(bool power)
        {
            chopperPower = power;
            SetInitControl();
        }
        public bool GetChopperPower()
        {
            return chopperPower;
        }

        public void SetChopperModulationType(LVEmsChopper.ModulationTypeEnum value)
        {
            chopperModulationType = value;
            SetInitControl();
        }

        public void SetChopperRefInput(LVEmsChopper.ReferenceInputEnum value)
        {
            chopperRefInput = value;
            SetInitControl();
        }
        public LVEmsChopper.ReferenceInputEnum GetChopperRefInput()
        {
            return chopperRefInput;
        }

        public void SetChopperPulleyRatio(LVEmsChopper.PulleyRatio value)
        {
            chopperPulleyRatio = value;
            SetInitControl();
        }

        public void SetChopperFeedbackRange(LVEmsChopper.FeedbackRange value)
        {
            chopperFeedbackRange = value;
            SetInitControl();
        }

        public void SetChopperFeedback(LVEmsChopper.FeedbackEnum value)
        {
            chopperFeedback = value;
            SetInitControl();
        }
        public LVEmsChopper.FeedbackEnum GetChopperFeedback()
        {
            return chopperFeedback;
        }

        public void SetChopperRotation(LVEmsChopper.RotationEnum value)
        {
            chopperRotation = value;
            SetInitControl();
        }

        public void SetChopperSwitchingFrequency(float value)
        {
            chopperSwitchingFrequency = value;
            SetInitControl();
        }

        public void SetChopperDutyCycle(float value)
        {
            chopperDutyCycle = value;
            SetInitControl();
        }

        public void SetChopperFrequency(float value)
        {
            chopperFrequency = value;
            SetInitControl();
        }

        public void SetChopperVoltage(float value)
        {
            chopperVoltage = value;
            SetInitControl();
        }

        public void SetChopperKneeVoltage(float value)
        {
            chopperKneeVoltage = value;
            SetInitControl();
        }

        public void SetChopperKneeFrequency(float value)
        {
            chopperKneeFrequency = value;
            SetInitControl();
        }

        /// <summary>
        /// Scaled by 10000 when sent: 0.25 becomes 2500.
        /// </summary>
        public void SetChopperReference(float value)
        {
            chopperReference = value;
            SetInitControl();
        }

        /// <summary>
        /// Sent without scaling: 1500 r/min goes out as 1500.
        /// </summary>
        public void SetChopperSpeedCommand(float value)
        {
            chopperSpeedCommand = value;
            SetInitControl();
        }

        /// <summary>
        /// Sent times 10: 60 goes out as 600.
        /// </summary>
        public void SetChopperFC(int value)
        {
            chopperFC = value;
            SetInitControl();
        }

        public void SetChopperCurrentLimit(float value)
        {
            chopperCurrentLimit = value;
            SetInitControl();
        }

        /// <summary>
        /// Sent times 512: a Kp of 1.5 goes out as 768.
        /// </summary>
        public void SetChopperKp(float value)
        {
            chopperKp = value;
            SetInitControl();
        }

        /// <summary>
        /// Divided by 200, then multiplied by 32767: a Ki of 100 goes out as 16383.5 before
        /// conversion.
        /// </summary>
        public void SetChopperKi(float value)
        {
            chopperKi = value;
            SetInitControl();
        }

        public void SetChopperCurrentControlKp(float value)
        {
            chopperCurrentControlKp = value;
            SetInitControl();
        }

        public void SetChopperCurrentControlKi(float value)
        {
            chopperCurrentControlKi = value;
            SetInitControl();
        }

        public void SetChopperFeedbackMax(float value)
        {
            chopperFeedbackMax = value;
            SetInitControl();
        }

        /// <summary>
        /// Sent times 1000: 2.5 goes out as 2500.
        /// </summary>
        public void SetChopperAccelerationRamp(float value)
        {
            chopperAccelerationRamp = value;
            SetInitControl();
        }

        public void SetChopperDecelerationRamp(float value)
        {
            chopperDecelerationRamp = value;
            SetInitControl();
        }

        public void SetChopperCurrentCmd(float value)
        {
            chopperCurrentCmd = value;
            SetInitControl();
        }

        public void SetChopperDCBusCutOffFreq(int value)
        {
            chopperDCBusCutOffFreq = value;
            SetInitControl();
        }

        /// <summary>
        /// Asks the function's 4-byte status, queued only when none is pending.
        /// </summary>
        public void RefreshChopper()
        {
            // The payload is empty and 4 reply bytes are awaited; IfNotAdded keeps repeated
            // refreshes from stacking up while one is still pending.
            Queue(LVEmsGlobal.Commands.AskChopperData, new byte[0], 4, LVEmsGlobal.PoolAdding.IfNotAdded);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number, InitControlChopper plus the type. Byte 1 holds 1P in
        /// bits 3-2 and 1N in bits 1-0, byte 2 the 2-bit fields 2P, 2N, 3P, 3N (0 off, 1 on, 2
        /// PWM), and bit 0 of byte 3 the power; bit 4 of byte 1 marks the second packet. The first
        /// packet carries the six modes in bytes 4-9 (modulation, reference input, pulley ratio,
        /// feedback range, feedback, rotation), then switching frequency, duty cycle, frequency,
        /// voltage, knee voltage, knee frequency, reference, speed, cut-off frequency and current
        /// limit in bytes 10-29. The second carries Kp, Ki, current-control Kp and Ki, feedback
        /// max, acceleration and deceleration ramps, current command and DC bus cut-off frequency
        /// in bytes 4-21.
        /// </summary>
        public bool SetInitControl()
        {
            // Writes byte 0 and byte 3 only, so it cannot overwrite the switch bytes written next.
            SetFunction(CommandsTo9063.InitControlChopper, (int)chopperType, chopperPower);
            // PWM (2) on 1P and on (1) on 1N give byte 1 = 2*4 | 1 = 9; 2P on and 3P PWM give byte
            // 2 = 64 | 8 = 72.
            SetSwitchStates((int)chopperCh1P, (int)chopperCh1N, (int)chopperCh2P, (int)chopperCh2N, (int)chopperCh3P, (int)chopperCh3N);
            initCtrl[4] = (byte)chopperModulationType;
            initCtrl[5] = (byte)chopperRefInput;
            initCtrl[6] = (byte)chopperPulleyRatio;
            initCtrl[7] = (byte)chopperFeedbackRange;
            initCtrl[8] = (byte)chopperFeedback;
            initCtrl[9] = (byte)chopperRotation;
            // Frequencies go out in tenths: 50 becomes 500.
            Utils.ConvertFloatInTwoBytes(chopperSwitchingFrequency * 10, ref initCtrl[10], ref initCtrl[11]);
            Utils.ConvertFloatInTwoBytes(chopperDutyCycle * 100, ref initCtrl[12], ref initCtrl[13]);
            Utils.ConvertFloatInTwoBytes(chopperFrequency * 10, ref initCtrl[14], ref initCtrl[15]);
            Utils.ConvertFloatInTwoBytes(chopperVoltage * 10, ref initCtrl[16], ref initCtrl[17]);
            Utils.ConvertFloatInTwoBytes(chopperKneeVoltage * 10, ref initCtrl[18], ref initCtrl[19]);
            Utils.ConvertFloatInTwoBytes(chopperKneeFrequency * 10, ref initCtrl[20], ref initCtrl[21]);
            // Fractions of full scale use 10000, unlike the duty cycle, which already arrives in
            // percent and uses 100.
            Utils.ConvertFloatInTwoBytes(chopperReference * 10000, ref initCtrl[22], ref initCtrl[23]);
            Utils.ConvertFloatInTwoBytes(chopperSpeedCommand, ref initCtrl[24], ref initCtrl[25]);
            // chopperFC * 10 is an int product and becomes a float only when it is passed.
            Utils.ConvertFloatInTwoBytes(chopperFC * 10, ref initCtrl[26], ref initCtrl[27]);
            Utils.ConvertFloatInTwoBytes(chopperCurrentLimit * 10, ref initCtrl[28], ref initCtrl[29]);
            // Only bytes 4 on of the second packet are filled here; QueueInitControlPackets copies
            // bytes 0-3 from the first, so initCtrl must be complete before that call.
            Utils.ConvertFloatInTwoBytes(chopperKp * 512, ref initCtrlPkt2[4], ref initCtrlPkt2[5]);
            // Dividing first keeps the arithmetic in float: a Ki of 200 maps to exactly 32767.
            Utils.ConvertFloatInTwoBytes(chopperKi / 200 * 32767, ref initCtrlPkt2[6], ref initCtrlPkt2[7]);
            Utils.ConvertFloatInTwoBytes(chopperCurrentControlKp * 512, ref initCtrlPkt2[8], ref initCtrlPkt2[9]);
            Utils.ConvertFloatInTwoBytes(chopperCurrentControlKi / 200 * 32767, ref initCtrlPkt2[10], ref initCtrlPkt2[11]);
            Utils.ConvertFloatInTwoBytes(chopperFeedbackMax * 10, ref initCtrlPkt2[12], ref initCtrlPkt2[13]);
            // Ramps go out in milliseconds from seconds: 0.8 becomes 800.
            Utils.ConvertFloatInTwoBytes(chopperAccelerationRamp * 1000, ref initCtrlPkt2[14], ref initCtrlPkt2[15]);
            Utils.ConvertFloatInTwoBytes(chopperDecelerationRamp * 1000, ref initCtrlPkt2[16], ref initCtrlPkt2[17]);
            Utils.ConvertFloatInTwoBytes(chopperCurrentCmd * 10, ref initCtrlPkt2[18], ref initCtrlPkt2[19]);
            Utils.ConvertFloatInTwoBytes(chopperDCBusCutOffFreq * 10, ref initCtrlPkt2[20], ref initCtrlPkt2[21]);
            // Returns only the result of queuing the second packet; the result for the first
            // packet is lost.
            return QueueInitControlPackets();
        }
        #endregion
    }
}
