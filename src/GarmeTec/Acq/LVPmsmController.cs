/*
 * Keeps a local copy of every permanent-magnet machine setting and turns each change into a full
 * rebuild of the inherited init-control packets. A setter stores one field and calls
 * SetInitControl. SetInitControl writes the function byte and switch states through the base
 * helpers, fills every remaining setpoint byte, then queues both packets. Getters return only the
 * stored copy, never a value read from the device. OpenPmsm, ClosePmsm and RefreshPmsm queue their
 * own separate commands.
 */
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Holds the permanent-magnet machine setpoints. Every setter resends both init-control
    /// packets, so each single change pushes the full configuration. Values go out as big-endian
    /// words: volts, amps and hertz in tenths, percents (duty cycle, ramps in %/s) in hundredths,
    /// speed in r/min, Kp gains times 512 and Ki gains scaled so that 200 maps to 32767, as the
    /// DFIG sends them.
    /// </summary>
    class LVPmsmController : LVEmsFunctionController
    {
        #region Private Attributes
        /// <summary>
        /// Added to InitControlPmsm to form the function number. Like every field here, it starts
        /// at its language default (enum value 0, false or zero) and is sent as that until a setter
        /// changes it.
        /// </summary>
        private LVEmsPmsm.FunctionType pmsmType;
        private bool pmsmPower;
        private LVEmsPmsm.QState pmsmCh1P;
        private LVEmsPmsm.QState pmsmCh1N;
        private LVEmsPmsm.QState pmsmCh2P;
        private LVEmsPmsm.QState pmsmCh2N;
        private LVEmsPmsm.QState pmsmCh3P;
        private LVEmsPmsm.QState pmsmCh3N;
        private LVEmsPmsm.ModulationTypeEnum pmsmModulationType;
        private LVEmsPmsm.ControlModeEnum pmsmControlMode;
        private LVEmsPmsm.PhaseSequenceEnum pmsmPhaseSequence;
        private LVEmsPmsm.MPPTrackerEnum pmsmMPPTracker;
        private LVEmsPmsm.CommandInputEnum pmsmCommandInput;
        private float pmsmSwitchingFrequency;
        /// <summary>
        /// Percent, sent in hundredths: 50 % becomes 5000 and 100 % becomes 10000.
        /// </summary>
        private float pmsmDutyCycle;
        private float pmsmFrequency;
        private float pmsmKneeVoltage;
        private float pmsmKneeFrequency;
        private float pmsmBoostVoltage;
        private float pmsmAccelerationRamp;
        private float pmsmDecelerationRamp;
        /// <summary>
        /// Revolutions per minute, sent unscaled: 1800 goes out as the word 1800.
        /// </summary>
        private int pmsmSpeedCommand;
        private float pmsmIq;
        private float pmsmId;
        /// <summary>
        /// Sent times 512: a Kp of 1.5 becomes 768.
        /// </summary>
        private float pmsmSpeedKp;
        /// <summary>
        /// Sent as value / 200 * 32767 in float arithmetic. A Ki of 10 becomes about 1638 and 200
        /// becomes 32767. Because the division is done in float, small gains are not cut to zero
        /// before the multiply.
        /// </summary>
        private float pmsmSpeedKi;
        private float pmsmFluxKp;
        private float pmsmFluxKi;
        private float pmsmTorqueKp;
        private float pmsmTorqueKi;
        #endregion

        #region Constructors
        /// <summary>
        /// Only hands the data receiver to LVEmsFunctionController; the setpoint fields keep their
        /// defaults until set.
        /// </summary>
        public LVPmsmController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns whatever QueueCommand reports; the init-control packets are not touched.
        /// </summary>
        public bool OpenPmsm()
        {
            return QueueCommand(LVEmsGlobal.Commands.OpenPmsm, CommandsTo9063.OpenPmsm);
        }
        public bool ClosePmsm()
        {
            return QueueCommand(LVEmsGlobal.Commands.ClosePmsm, CommandsTo9063.ClosePmsm);
        }

        /// <summary>
        /// Changing the type changes the function number, and SetInitControl rebuilds and queues
        /// everything else along with it.
        /// </summary>
        public void SetPmsmType(LVEmsPmsm.FunctionType type)
        {
            pmsmType = type;
            SetInitControl();
        }
        /// <summary>
        /// Returns the stored type, not one read back from the device.
        /// </summary>
        public LVEmsPmsm.FunctionType GetPmsmType()
        {
            return pmsmType;
        }
        /// <summary>
        /// Each output setter stores one 2-bit switch state and then rebuilds both packets. Setting
        /// all six outputs therefore calls SetInitControl six times.
        /// </summary>
        public void SetPmsmOutput1P(LVEmsPmsm.QState ch1P)
        {
            pmsmCh1P = ch1P;
            SetInitControl();
        }
        public void SetPmsmOutput1N(LVEmsPmsm.QState ch1N)
        {
            pmsmCh1N = ch1N;
            SetInitControl();
        }
        public void SetPmsmOutput2P(LVEmsPmsm.QState ch2P)
        {
            pmsmCh2P = ch2P;
            SetInitControl();
        }
        public void SetPmsmOutput2N(LVEmsPmsm.QState ch2N)
        {
            pmsmCh2N = ch2N;
            SetInitControl();
        }
        public void SetPmsmOutput3P(LVEmsPmsm.QState ch3P)
        {
            pmsmCh3P = ch3P;
            SetInitControl();
        }
        public void SetPmsmOutput3N(LVEmsPmsm.QState ch3N)
        {
            pmsmCh3N = ch3N;
            SetInitControl();
        }

        /// <summary>
        /// Power travels in bit 0 of byte 3. Turning it off still goes through the full rebuild,
        /// carrying every other setpoint with it.
        /// </summary>
        public void SetPmsmPower(bool power)
        {
            pmsmPower = power;
            SetInitControl();
        }
        public bool GetPmsmPower()
        {
            return pmsmPower;
        }

        /// <summary>
        /// Each mode enum is cast straight to one byte, so its numeric value is the code that is
        /// sent.
        /// </summary>
        public void SetPmsmModulationType(LVEmsPmsm.ModulationTypeEnum value)
        {
            pmsmModulationType = value;
            SetInitControl();
        }

        public void SetPmsmControlMode(LVEmsPmsm.ControlModeEnum value)
        {
            pmsmControlMode = value;
            SetInitControl();
        }
        /// <summary>
        /// Returns the stored mode only.
        /// </summary>
        public LVEmsPmsm.ControlModeEnum GetPmsmControlMode()
        {
            return pmsmControlMode;
        }

        public void SetPmsmPhaseSequence(LVEmsPmsm.PhaseSequenceEnum value)
        {
            pmsmPhaseSequence = value;
            SetInitControl();
        }

        public void SetPmsmMPPTracker(LVEmsPmsm.MPPTrackerEnum value)
        {
            pmsmMPPTracker = value;
            SetInitControl();
        }
        public LVEmsPmsm.MPPTrackerEnum GetPmsmMPPTracker()
        {
            return pmsmMPPTracker;
        }

        public void SetPmsmCommandInput(LVEmsPmsm.CommandInputEnum value)
        {
            pmsmCommandInput = value;
            SetInitControl();
        }
        public LVEmsPmsm.CommandInputEnum GetPmsmCommandInput()
        {
            return pmsmCommandInput;
        }

        /// <summary>
        /// Setters drop SetInitControl's bool result. A caller that must know whether the packets
        /// were queued has to call SetInitControl itself.
        /// </summary>
        public void SetPmsmSwitchingFrequency(float value)
        {
            pmsmSwitchingFrequency = value;
            SetInitControl();
        }

        public void SetPmsmDutyCycle(float value)
        {
            pmsmDutyCycle = value;
            SetInitControl();
        }

        public void SetPmsmFrequency(float value)
        {
            pmsmFrequency = value;
            SetInitControl();
        }

        public void SetPmsmKneeVoltage(float value)
        {
            pmsmKneeVoltage = value;
            SetInitControl();
        }

        public void SetPmsmKneeFrequency(float value)
        {
            pmsmKneeFrequency = value;
            SetInitControl();
        }

        public void SetPmsmBoostVoltage(float value)
        {
            pmsmBoostVoltage = value;
            SetInitControl();
        }

        /// <summary>
        /// Percent per second, sent in hundredths like the duty cycle: 2.5 %/s becomes 250.
        /// </summary>
        public void SetPmsmAccelerationRamp(float value)
        {
            pmsmAccelerationRamp = value;
            SetInitControl();
        }

        public void SetPmsmDecelerationRamp(float value)
        {
            pmsmDecelerationRamp = value;
            SetInitControl();
        }

        public void SetPmsmSpeedCommand(int value)
        {
            pmsmSpeedCommand = value;
            SetInitControl();
        }

        /// <summary>
        /// Amps, sent in tenths: an Iq of 3.2 becomes 32.
        /// </summary>
        public void SetPmsmIq(float value)
        {
            pmsmIq = value;
            SetInitControl();
        }

        public void SetPmsmId(float value)
        {
            pmsmId = value;
            SetInitControl();
        }

        public void SetPmsmSpeedKp(float value)
        {
            pmsmSpeedKp = value;
            SetInitControl();
        }

        public void SetPmsmSpeedKi(float value)
        {
            pmsmSpeedKi = value;
            SetInitControl();
        }

        public void SetPmsmFluxKp(float value)
        {
            pmsmFluxKp = value;
            SetInitControl();
        }

        public void SetPmsmFluxKi(float value)
        {
            pmsmFluxKi = value;
            SetInitControl();
        }

        public void SetPmsmTorqueKp(float value)
        {
            pmsmTorqueKp = value;
            SetInitControl();
        }

        public void SetPmsmTorqueKi(float value)
        {
            pmsmTorqueKi = value;
            SetInitControl();
        }

        /// <summary>
        /// Asks the function's 4-byte status, queued only when none is pending.
        /// </summary>
        public void RefreshPmsm()
        {
            Queue(LVEmsGlobal.Commands.AskPmsmData, new byte[0], 4, LVEmsGlobal.PoolAdding.IfNotAdded);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number, InitControlPmsm plus the type. Byte 1 holds 1P in bits
        /// 3-2 and 1N in bits 1-0, byte 2 the 2-bit fields 2P, 2N, 3P, 3N (0 off, 1 on, 2 PWM), and
        /// bit 0 of byte 3 the power; bit 4 of byte 1 marks the second packet. The first packet
        /// carries the five modes in bytes 4-8 (modulation, control mode, phase sequence, MPP
        /// tracker, command input), then switching frequency, duty cycle, frequency, knee voltage,
        /// knee frequency, boost voltage, acceleration and deceleration ramps, speed, Iq and Id in
        /// bytes 9-30. The second carries the speed, flux and torque Kp and Ki in bytes 4-15.
        /// </summary>
        public bool SetInitControl()
        {
            // The base helpers write the function byte and switch states first. Every byte from 4
            // to 30 of the first packet and from 4 to 15 of the second is then rewritten on each
            // call, so no value from an earlier call is left behind.
            SetFunction(CommandsTo9063.InitControlPmsm, (int)pmsmType, pmsmPower);
            SetSwitchStates((int)pmsmCh1P, (int)pmsmCh1N, (int)pmsmCh2P, (int)pmsmCh2N, (int)pmsmCh3P, (int)pmsmCh3N);
            initCtrl[4] = (byte)pmsmModulationType;
            initCtrl[5] = (byte)pmsmControlMode;
            initCtrl[6] = (byte)pmsmPhaseSequence;
            initCtrl[7] = (byte)pmsmMPPTracker;
            initCtrl[8] = (byte)pmsmCommandInput;
            // Scaling is done in float here; the conversion to the two bytes is left to
            // ConvertFloatInTwoBytes.
            Utils.ConvertFloatInTwoBytes(pmsmSwitchingFrequency * 10, ref initCtrl[9], ref initCtrl[10]);
            Utils.ConvertFloatInTwoBytes(pmsmDutyCycle * 100, ref initCtrl[11], ref initCtrl[12]);
            Utils.ConvertFloatInTwoBytes(pmsmFrequency * 10, ref initCtrl[13], ref initCtrl[14]);
            Utils.ConvertFloatInTwoBytes(pmsmKneeVoltage * 10, ref initCtrl[15], ref initCtrl[16]);
            Utils.ConvertFloatInTwoBytes(pmsmKneeFrequency * 10, ref initCtrl[17], ref initCtrl[18]);
            Utils.ConvertFloatInTwoBytes(pmsmBoostVoltage * 10, ref initCtrl[19], ref initCtrl[20]);
            Utils.ConvertFloatInTwoBytes(pmsmAccelerationRamp * 100, ref initCtrl[21], ref initCtrl[22]);
            Utils.ConvertFloatInTwoBytes(pmsmDecelerationRamp * 100, ref initCtrl[23], ref initCtrl[24]);
            // The only numeric setpoint sent without scaling; the int is passed as it stands.
            Utils.ConvertFloatInTwoBytes(pmsmSpeedCommand, ref initCtrl[25], ref initCtrl[26]);
            Utils.ConvertFloatInTwoBytes(pmsmIq * 10, ref initCtrl[27], ref initCtrl[28]);
            Utils.ConvertFloatInTwoBytes(pmsmId * 10, ref initCtrl[29], ref initCtrl[30]);
            // The six gains live only in the second packet, yet a gain change still queues the
            // first packet too, because both go out together.
            Utils.ConvertFloatInTwoBytes(pmsmSpeedKp * 512, ref initCtrlPkt2[4], ref initCtrlPkt2[5]);
            Utils.ConvertFloatInTwoBytes(pmsmSpeedKi / 200 * 32767, ref initCtrlPkt2[6], ref initCtrlPkt2[7]);
            Utils.ConvertFloatInTwoBytes(pmsmFluxKp * 512, ref initCtrlPkt2[8], ref initCtrlPkt2[9]);
            Utils.ConvertFloatInTwoBytes(pmsmFluxKi / 200 * 32767, ref initCtrlPkt2[10], ref initCtrlPkt2[11]);
            Utils.ConvertFloatInTwoBytes(pmsmTorqueKp * 512, ref initCtrlPkt2[12], ref initCtrlPkt2[13]);
            Utils.ConvertFloatInTwoBytes(pmsmTorqueKi / 200 * 32767, ref initCtrlPkt2[14], ref initCtrlPkt2[15]);
            // SetInitControl's own result is whatever queueing both packets reports.
            return QueueInitControlPackets();
        }
        #endregion
    }
}
