/*
 * Emulates an acquisition and control module in software. WriteAcq takes each command, stores
 * configuration or state, and for a data request fills the shared signals list with reply bytes,
 * which ReadAcq later copies into the caller's buffer. Scope-style requests synthesize one 12-bit
 * waveform per configured input from the 16 signal parameter sets loaded by InitParameters. 8960
 * requests model a power supply or a dynamometer working against a fixed load, with battery types
 * drifting between calls. 8540 commands drive a separate first-order speed and torque model whose
 * reply waits in its own buffer for the one-argument ReadAcq.
 */
using System;
using System.Collections;
using System.Resources;
using System.Threading;

using RaltaLia.GarmeTec.Acq.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Acq;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// A module is first configured (SetInitTable, SetInitTableForPhasorRef, SetInit8960 and so
    /// on), then asked for data, then read. Each data request overwrites the previous reply in
    /// signals.
    /// </summary>
    class GarmeTecPtsSimulator : GarmeTecPtsServer
    {
        /// <summary>
        /// Filled by Generate9063Inputs, Generate8960Inputs and the Ask8960Speed case, and cleared
        /// at the start of each rebuild, so it only ever holds the latest reply.
        /// </summary>
        private ArrayList signals;           // Contains the trace to display
        /// <summary>
        /// Tick origin for waveform time. Traces are computed from time elapsed since construction,
        /// so successive traces continue each other rather than restarting at phase zero.
        /// </summary>
        private long firstInitTime;

        // Acquisition/Control Table of Scope application
        private int nbPoints;               // Number of cells taken for an input
        private byte nbInputs;              // Number of inputs
        /// <summary>
        /// Channel codes copied from the init table, 16 slots. Codes 0 to 7 select param 0 to 7 by
        /// even/odd pairing; higher codes index param directly.
        /// </summary>
        private byte[] inputs;              // Contains the inputs number
        /// <summary>
        /// Derived from the 72 MHz divider in the init table; together with nbPoints it sets the
        /// trace duration.
        /// </summary>
        private double samplingFreq;        // Sampling frequency
        /// <summary>
        /// Bitmask read by Generate9063Inputs: bit i set selects the narrow range of param i.
        /// </summary>
        private byte range;                 // Range selection
        /// <summary>
        /// When set, ReadAcq places the encoder count in the trace reply as well as the trace
        /// bytes.
        /// </summary>
        private bool encoder;               // Encoder selection
        string serialNumber = "";
        /// <summary>
        /// Signal parameters per channel: slots 0 to 3 span ±800 or ±80, slots 4 to 7 ±40 or ±4,
        /// slots 8 to 15 the analog input range.
        /// </summary>
        private LVEmsSignal[] param = new LVEmsSignal[16];
        private Random rnd = new Random();
        private int sourceLoadType;
        /// <summary>
        /// Compared with sourceLoadType on each 8960 command; a difference resets the simulated
        /// battery state.
        /// </summary>
        private int lastSourceLoadType;
        private int parameterType;
        private float voltage;
        private float current;
        /// <summary>
        /// Starts at 20 degrees and returns to 20 whenever the source type changes.
        /// </summary>
        float temperature = 20;
        private float speed;
        private float torque;
        /// <summary>
        /// Ticks of the previous 8960 command; delay is the seconds since then.
        /// </summary>
        private long lastTime;
        private double delay;
        /// <summary>
        /// 0 selects the dynamometer model and any other value the power supply model. It is set
        /// only through InitSourceLoadSwitch.
        /// </summary>
        private int sourceLoadState;
        private float encoderValue;
        /// <summary>
        /// Set by AskScopeHardData and cleared by the next single-byte read on endpoint 129, so the
        /// trigger status is reported once.
        /// </summary>
        private bool trigHard;
       
        /// <summary>
        /// Compared with every generated sample count before inversion, so it uses the same 0 to
        /// 4094 scale.
        /// </summary>
        private float trigLevel;
        /// <summary>
        /// Reset at the start of each GenerateWaveForm call, so after a multi-input trace it
        /// reflects only the last input generated.
        /// </summary>
        private bool trigDetected;
        /// <summary>
        /// -1 until SetInitControl arrives; ReadAcq replies with data only for function 29.
        /// </summary>
        private int functionNo = -1;

        /// <summary>
        /// Control run flag from bit 0 of SetInitControl command[3].
        /// </summary>
        private bool started;
        private bool running8960;
        /// <summary>
        /// Raw 2048-byte lookup from SetLookup8960; null until one of exactly that length arrives.
        /// </summary>
        private byte[] solarCurve;
        /// <summary>
        /// The bench the 8960 drives: a resistive load on the power supply (150 V gives 5 A) and a
        /// viscous load on the dynamometer shaft (2500 rpm gives 3 N·m).
        /// </summary>
        private const float LOAD_RESISTANCE = 30f;
        /// <summary>
        /// Torque per rpm of the viscous load: 2500 rpm × 0.0012 gives 3 N·m, the full scale of the
        /// torque count.
        /// </summary>
        private const float LOAD_VISCOSITY = 0.0012f;
        /// <summary>
        /// Running phases in degrees of param 2 and param 3, advanced on each function 29 read when
        /// their frequencies differ.
        /// </summary>
        private double phaseE3;
        private double phaseE4;
        /// <summary>
        /// Ticks of the last function 29 read, used for the elapsed time between reads.
        /// </summary>
        private long tInit;

        // 8540 prime mover: the mode, whether it runs, the set points and the readings.
        private bool torqueMode8540;
        private bool started8540;
        private float speedSet8540;
        private float torqueSet8540;
        private float speed8540;
        private float torque8540;
        /// <summary>
        /// Pending reply built by Ask8540Data; null once read.
        /// </summary>
        private byte[] reply8540;

        /// <summary>
        /// Fills the inherited calibration tables so every channel reads as full scale: eight
        /// inputs at 0 to 4094 counts over -10 to +10, two outputs at 0 to 4095. Every param slot
        /// is allocated here so InitParameters can write fields without a null check.
        /// </summary>
        public GarmeTecPtsSimulator(int sn)
        {
            serialNumber = sn.ToString();
            signals = new ArrayList();
            firstInitTime = DateTime.Now.Ticks;
            inputs = new byte[16];  
            for (int i = 0; i < 8; i++)
            {
                inputHighMax[i] = 4094;
                inputHighMin[i] = 0;
                inputLowMax[i] = 4094;
                inputLowMin[i] = 0;
                inputAIMax[i] = 4094;
                inputAIMin[i] = 0;
                inputAIMaxRange[i] = 10;
                inputAIMinRange[i] = -10;
            }
            for (int i=0; i<2; i++)
            {
                outputAOMax[i] = 4095;
                outputAOMin[i] = 0;
            }

            for (int i = 0; i < 16; i++)
            {
                param[i] = new LVEmsSignal();
            }
        }


        /// <summary>
        /// Reports the module index plus one followed by a localized suffix. For example, an index
        /// of 0 gives "1" followed by Strings.Module0, and any index above 2 uses Strings.ModuleN.
        /// </summary>
        public override void GetModuleSerialNumber(ref string sn)
        {
            switch (serialNumber)
            {
                case "0": sn = (Convert.ToInt16(serialNumber) + 1).ToString() + Strings.Module0;
                    break;
                case "1": sn = (Convert.ToInt16(serialNumber) + 1).ToString() + Strings.Module1;
                    break;
                case "2": sn = (Convert.ToInt16(serialNumber) + 1).ToString() + Strings.Module2;
                    break;
                default: sn = (Convert.ToInt16(serialNumber) + 1).ToString() + Strings.ModuleN;
                    break;
            }
        }


        /// <summary>
        /// The endpoint chooses the reply. 130, or 129 with more than one byte, returns trace
        /// bytes. 129 with one byte returns the trigger status. Any other endpoint returns the
        /// control reply of the current function.
        /// </summary>
        public override bool ReadAcq(int length, byte[] data, byte endPoint)
        {
            if (endPoint == 130 || (endPoint == 129 && length > 1))
            {
                if (encoder)
                {
                    // With the encoder on, the encoder count goes into a fixed slot 512 bytes from
                    // the end of the buffer, written after the trace bytes so it replaces whatever
                    // trace byte was there.
                    for (int i = 0; i < length - 2; i++)
                    {
                        // Bytes past the end of the stored reply are left as the caller passed
                        // them.
                        if (i < signals.Count) data[i] = (byte)signals[i];
                    }
                    // The 32768 offset turns the signed count into an unsigned 16-bit value,
                    // stored low byte first. For example, -1 gives 32767: byte 127 at length-511
                    // and 255 at length-512.
                    data[length - 512 + 1] = (byte)((encoderValue + 32768) / 256);
                    data[length - 512] = (byte)((encoderValue + 32768) % 256);

                }
                else
                {
                    for (int i = 0; i < length; i++)
                    {
                        if (i < signals.Count) data[i] = (byte)signals[i];
                    }
                }
            }
            else if (endPoint == 129)
            {
                // After a hard-trigger request the byte reports whether the last generated input
                // crossed trigLevel. Every other single-byte read reports 1.
                if (trigHard)
                {
                    if (trigDetected) data[0] = 1;
                    else data[0] = 0;
                    trigHard = false;
                }
                else data[0] = 1;
            }
            else
            {
                // Only function 29 has a reply; every other function gets zeros.
                switch (functionNo)
                {
                    case 29:
                        if (started)
                        {
                           
                            DateTime d1 =  DateTime.Now;
                            long temp = d1.Ticks;
                           
                            // Ticks are 100 ns, so dividing by 10^7 gives seconds since the
                            // previous read.
                            double deltaT = (temp - tInit) / 10000000.0;
                            tInit = temp; 
                            double angle;
                            // With different frequencies the relative angle keeps turning: each
                            // phase advances 360·f·Δt degrees. For example, at 60 Hz and 59 Hz
                            // over 0.5 s, phaseE3 returns to 0 and phaseE4 ends at 180, giving an
                            // angle of 180.
                            if (param[3].frequency != param[2].frequency)
                            {
                                phaseE3 += (deltaT * param[2].frequency * 360);
                                phaseE3 = phaseE3 % 360;
                                phaseE4 += (deltaT * param[3].frequency * 360);
                                phaseE4 = phaseE4 % 360;
                                angle = (phaseE3 - phaseE4 + 360) % 360;
                            }
                            else
                            {
                                // With equal frequencies the angle is fixed: the stored phase
                                // difference in radians converted to degrees, then brought into 0
                                // to 360.
                                angle = (param[3].phase - param[2].phase) * 180 / Math.PI;
                                angle = (angle + 360) % 360;
                            }

                            // The angle is sent as a big-endian word of whole degrees; the byte
                            // casts drop the fraction.
                            data[0] = (byte)(angle / 256);
                            data[1] = (byte)(angle % 256);

                            // Amplitudes are sent at 2048 counts per 800, big-endian. For example,
                            // 120 gives 307.2, which is sent as bytes 1 and 51.
                            data[2] = (byte)(param[3].amplitude * 2048 / 800 / 256);
                            data[3] = (byte)(param[3].amplitude * 2048 / 800 % 256);
                            data[4] = (byte)(param[2].amplitude * 2048 / 800 / 256);
                            data[5] = (byte)(param[2].amplitude * 2048 / 800 % 256);
                            // Frequencies are sent in hundredths. For example, 60 Hz gives 6000,
                            // sent as bytes 23 and 112.
                            data[6] = (byte)(param[3].frequency * 100 / 256);
                            data[7] = (byte)(param[3].frequency * 100 % 256);
                            data[8] = (byte)(param[2].frequency * 100 / 256);
                            data[9] = (byte)(param[2].frequency * 100 % 256);
                        }
                        else 
                        {
                            // While stopped, tInit follows the clock so the first read after
                            // starting sees a small elapsed time.
                            tInit = DateTime.Now.Ticks;
                            data[0] = 0; data[1] = 0; data[2] = 0; data[3] = 0; data[4] = 0;
                            data[5] = 0; data[6] = 0; data[7] = 0; data[8] = 0; data[9] = 0;
                        }
                        break;
                    default:
                        data[0] = 0;
                        data[1] = 0;
                        // Only the first two bytes are written unconditionally; bytes 2 and 3 are
                        // written only if the buffer is long enough.
                        if(data.GetLength(0) > 2) data[2] = 0;
                        if (data.GetLength(0) > 3) data[3] = 0;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// The 8540 reply of the last Ask8540Data; false when none waits.
        /// </summary>
        public override bool ReadAcq(byte[] data)
        {
            if (reply8540 == null)
                return false;
            // Copies at most the shorter of the two lengths. Clearing the reply afterwards means
            // each 8540 reply is read once.
            Array.Copy(reply8540, data, Math.Min(data.Length, reply8540.Length));
            reply8540 = null;
            return true;
        }

        /// <summary>
        /// Decodes one command by name, updates the simulated state and, for requests, builds the
        /// reply that a later ReadAcq returns. It returns true for every command, including unknown
        /// ones, which are ignored.
        /// </summary>
        public override bool WriteAcq(LVEmsCommand cmd)
        {
            switch (cmd.name)
            {
                case LVEmsGlobal.Commands.SetInitTable:
                    {
                        // The repeat count is sent minus one, so 0 means one repetition.
                        int nbRepeat = cmd.command[0] * 256 + cmd.command[1] + 1;
                        int SampleRate = cmd.command[2] * 256 + cmd.command[3];

                        // For example, a repeat word of 0 and a rate word of 7200 give 72,000,000
                        // / 7199.5, about 10,000.7 Hz.
                        samplingFreq = 72000000d / (nbRepeat * SampleRate - 0.5);
                        // In peak detect (bit 4 of command[23]) the timer runs command[29..30] / 2
                        // times faster than the points sent.
                        if ((cmd.command[23] & 0x10) != 0 && cmd.command[29] * 256 + cmd.command[30] != 0)
                            samplingFreq = samplingFreq * 2 / (cmd.command[29] * 256 + cmd.command[30]);
                        nbInputs = cmd.command[5];
                        // command[4]·256 cells are shared among the inputs. For example, 8 with
                        // two inputs gives 1024 points each. Zero inputs gives zero points instead
                        // of dividing by zero.
                        nbPoints = nbInputs > 0 ? cmd.command[4] * 256 / nbInputs : 0;
                        // The channel codes start at command[6]. The inputs array has 16 slots, so
                        // nbInputs must not exceed 16.
                        for (int i = 0; i < nbInputs; i++)
                        {
                            inputs[i] = cmd.command[6 + i];
                        }
                        // Bit 1 of command[23] turns on the encoder slot in trace replies.
                        encoder = ((cmd.command[23] & 0x02) != 0);
                        // Big-endian count compared with each generated sample in
                        // GenerateWaveForm.
                        trigLevel = cmd.command[24] * 256 + cmd.command[25];
                        break;
                    }
                case LVEmsGlobal.Commands.SetRelayOrEncoderTable:
                    {
                        // command[0] = 1 is the encoder table, whose command[1] is the PPR code.
                        if (cmd.command[0] == 0)
                            range = cmd.command[1];
                        break;
                    }
                // Same timing and channel layout as SetInitTable, without the peak detect
                // adjustment; the range mask comes from command[22] instead of the relay table.
                case LVEmsGlobal.Commands.SetInitTableForPhasorRef:
                    {
                        int nbRepeat = cmd.command[0] * 256 + cmd.command[1] + 1;
                        int SampleRate = cmd.command[2] * 256 + cmd.command[3];

                        samplingFreq = 72000000d / (nbRepeat * SampleRate - 0.5);
                        nbInputs = cmd.command[5];
                        nbPoints = nbInputs > 0 ? cmd.command[4] * 256 / nbInputs : 0;
                        for (int i = 0; i < nbInputs; i++)
                        {
                            inputs[i] = cmd.command[6 + i];
                        }
                        range = cmd.command[22];
                        encoder = ((cmd.command[23] & 0x02) != 0);
                        break;
                    }
                case LVEmsGlobal.Commands.AskScopeData:
                    {
                        // The software is asking for a trace. We calculate the delay
                        // taking into account the sampling frequency
                        // and we wait this delay before sending the answer.
                        // This delay shall correspond to the delay in the real application
                        Thread.Sleep((int)(nbPoints / samplingFreq) * 1000);
                        Generate9063Inputs();
                        break;
                    }
                // Flags the trace so the next one-byte read on endpoint 129 reports whether the
                // trigger level was crossed.
                case LVEmsGlobal.Commands.AskScopeHardData:
                    trigHard = true;
                    Generate9063Inputs();
                    break;
                // These requests all produce the same interleaved trace from the current
                // configuration; only the name differs.
                case LVEmsGlobal.Commands.AskHarmonicData:
                    Generate9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskHarmonicDataAutomatic:
                    Generate9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskPhasorRef:
                    Generate9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskPhasorData:
                    Generate9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskMeteringData:
                    Generate9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskSeriesCompensationData:
                    Generate9063Inputs();
                    break;

                // command[0] selects the function whose reply ReadAcq builds; bit 0 of command[3]
                // starts or stops it.
                case LVEmsGlobal.Commands.SetInitControl:
                    {
                        functionNo = cmd.command[0];
                        started = ((cmd.command[3] & 0x01) != 0);
                        break;
                    }

                case LVEmsGlobal.Commands.SetInit8960:
                case LVEmsGlobal.Commands.Ask8960Data:
                    {
                        // command[1] chooses the model (battery types 10 to 16, solar 17, emulated
                        // loads 8 and 11 to 13), and command[2] says which set point the command
                        // carries.
                        sourceLoadType = cmd.command[1];
                        parameterType = cmd.command[2];
                        // command[3] is the power command: Stop (0), Start (1) or NoChange (2).
                        // While stopped every set point reads as 0.
                        if (cmd.command[3] != (byte)LVEms8960.Power.NoChange)
                        {
                            running8960 = cmd.command[3] == (byte)LVEms8960.Power.Start;
                        }
                        // Multiplying each decoded set point by this factor makes a stopped module
                        // read 0.
                        float run = running8960 ? 1 : 0;
                        // Source/load state 0 is the dynamometer, which takes a speed or a torque;
                        // the power supply takes a voltage or a current (types 10 to 16 are
                        // batteries that drift between set points).
                        if (sourceLoadState != 0)
                        {
                            // default shares the 10 to 16 path, so every source type is handled by
                            // this block.
                            switch (sourceLoadType)
                            {
                                default:
                                case 10:
                                case 11:
                                case 12:
                                case 13:
                                case 14:
                                case 15:
                                case 16:
                                    DateTime d1 =  DateTime.Now;
                                    long temp = d1.Ticks;

                                    // The elapsed seconds since the previous call drive the
                                    // simulated drift. A change of source type resets the state to
                                    // 20 degrees, zero current and zero volts (-50 V for type 8,
                                    // which its AC set point then replaces).
                                    if (sourceLoadType == lastSourceLoadType)
                                    {
                                        // For example, 2.5·10^7 ticks since the last command gives
                                        // a delay of 2.5 s.
                                        delay = temp - lastTime;
                                        delay = delay / 10000000.0;

                                    }
                                    else
                                    {
                                        delay = 0;
                                        
                                        
                                        if (sourceLoadType == 8)
                                        {
                                            voltage = -50;

                                        }
                                        else
                                        {
                                            voltage = 0;
                                        }
                                        current = 0;
                                        temperature = 20;
                                    }
                                    // Updated on both branches, so the next call measures from
                                    // this one.
                                    lastTime = temp;
                                    // The set point is a 12-bit count scaled linearly as the
                                    // controller packs it: 0 gives -154.7 V and 4096 +154.6 V, or
                                    // -8.6 A to +8.6 A for current; an AC amplitude is 2596
                                    // counts per 140 V around 2048.
                                    if (parameterType == 0)
                                    {
                                        // For example, a mid-scale count of 2048 decodes to about
                                        // -0.04 V.
                                        voltage = cmd.command[4] * 256 + cmd.command[5];
                                        voltage = run * (voltage / 4096 * 309.3363f - 154.70592f);
                                    }
                                    else if (parameterType == 1)
                                    {
                                        current = cmd.command[6] * 256 + cmd.command[7];
                                        // For example, a count of 2048 decodes to about -0.002 A.
                                        current = run * (current / 4096 * 17.2f - 8.6021f);
                                    }
                                    else if (parameterType == 2)
                                    {
                                        voltage = cmd.command[4] * 256 + cmd.command[5];
                                        // Centred on 2048. For example, a count of 3346 gives
                                        // (1298)·140/2596 = 70 V.
                                        voltage = run * (voltage - 2048) * 140 / 2596;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Speed (parameter type 4) or torque (3) on the module's side of the
                            // pulley; the emulated loads (8, 11 to 13) take theirs from
                            // Ask8960Speed.
                            switch (sourceLoadType == 8 || sourceLoadType > 10 ? -1 : parameterType)
                            {
                                case 4:
                                    {
                                        // For example, a count of 3072 gives 0.75·5000 - 2500 =
                                        // 1250 rpm. Other parameter types leave both speed and
                                        // torque as they were.
                                        speed = cmd.command[4] * 256 + cmd.command[5];
                                        // 0 to 4096 maps to -2500 to +2500 for speed and -3 to
                                        // +3 for torque.
                                        speed = run * (speed / 4096 * 5000 - 2500);
                                        break;
                                    }
                                case 3:
                                    {
                                        torque = cmd.command[6] * 256 + cmd.command[7];
                                        // For example, a count of 1024 gives 1.5 - 3 = -1.5 N·m.
                                        torque = run * (torque / 4096 * 6 - 3);
                                        break;
                                    }

                            }
                        }

                        // Stored after decoding so the next command can detect a change of type.
                        lastSourceLoadType = sourceLoadType;
                        // The reply always reflects the state just updated, including the derived
                        // load value.
                        Generate8960Inputs();
                        break;
                    }

                case LVEmsGlobal.Commands.Ask8960Switch:
                    {
                        // Rebuilds the reply from the stored fields without decoding any set
                        // point.
                        Generate8960Inputs();
                        break;
                    }

                case LVEmsGlobal.Commands.Ask8960Speed:
                    {
                        // The speed an emulated load commands (rpm). The reply: that speed, the
                        // torque of the load on the shaft (0 to 4095 over -3 to +3 N·m) and the
                        // analog input (0).
                        speed = (short)(cmd.command[0] * 256 + cmd.command[1]);
                        // For example, 1250 rpm gives 1.5 N·m, which encodes as (4.5 / 6)·4095 +
                        // 0.5 = 3071.75, truncated to 3071.
                        torque = speed * LOAD_VISCOSITY;
                        int count = (int)((torque + 3) / 6 * 4095 + 0.5);
                        signals.Clear();
                        // The speed bytes are echoed exactly as received; the torque count goes
                        // out big-endian.
                        signals.AddRange(new byte[] { cmd.command[0], cmd.command[1], (byte)(count >> 8), (byte)count, 0, 0 });
                        break;
                    }

                case LVEmsGlobal.Commands.SetLookup8960:
                    {
                        // 2048 bytes are the solar panel curve: 512 voltages, then 512 currents.
                        if (cmd.command.Length == 2048)
                            solarCurve = cmd.command;
                        break;
                    }

                // The 8540 as the drive takes its commands: a mode change stops it, the set points
                // come as big-endian words of whole rpm and N.m (Utils.ConvertFloatInTwoBytes).
                case LVEmsGlobal.Commands.SetSpeedMode8540:
                case LVEmsGlobal.Commands.SetTorqueMode8540:
                    // The command name alone selects the mode; either mode command leaves the
                    // module stopped until a start command.
                    torqueMode8540 = cmd.name == LVEmsGlobal.Commands.SetTorqueMode8540;
                    started8540 = false;
                    break;
                case LVEmsGlobal.Commands.StartSpeedForward8540:
                case LVEmsGlobal.Commands.StartSpeedReverse8540:
                case LVEmsGlobal.Commands.StartTorque8540:
                    started8540 = true;
                    break;
                case LVEmsGlobal.Commands.StopSpeed8540:
                case LVEmsGlobal.Commands.StopTorque8540:
                    started8540 = false;
                    break;
                case LVEmsGlobal.Commands.Set8540Speed:
                    // Read as a signed 16-bit word, so 65535 is -1 rpm.
                    speedSet8540 = (short)(cmd.command[0] * 256 + cmd.command[1]);
                    break;
                case LVEmsGlobal.Commands.Set8540Torque:
                    torqueSet8540 = (short)(cmd.command[0] * 256 + cmd.command[1]);
                    break;
                case LVEmsGlobal.Commands.Ask8540Data:
                    {
                        // Each request moves the readings half way to the set point of the running
                        // mode, or to rest when stopped. The reply is laid out as the drive's:
                        // speed in rpm as a word, torque in hundredths (LV8540Controller.ConvertData).
                        speed8540 += ((started8540 && !torqueMode8540 ? speedSet8540 : 0) - speed8540) / 2;
                        torque8540 += ((started8540 && torqueMode8540 ? torqueSet8540 : 0) - torque8540) / 2;
                        // A fresh buffer each time; the one-argument ReadAcq hands it out once and
                        // then drops it.
                        reply8540 = new byte[4];
                        Utils.ConvertFloatInTwoBytes(speed8540, ref reply8540[0], ref reply8540[1]);
                        Utils.ConvertFloatInTwoBytes(torque8540 * 100, ref reply8540[2], ref reply8540[3]);
                        break;
                    }


            }
            return true;
        }


        

        /// <summary>
        /// Copies only the waveform fields into the existing slot, so the max and min that
        /// Generate9063Inputs sets from the range mask are kept. i must be 0 to 15.
        /// </summary>
        public void InitParameters(int i, LVEmsSignal signal)
        {
            
                param[i].waveForm = signal.waveForm;
                param[i].amplitude = signal.amplitude;
                param[i].frequency = signal.frequency;
                param[i].phase = signal.phase;
                param[i].DC = signal.DC;
           
        }

        /// <summary>
        /// Chooses between the dynamometer (0) and power supply (non-zero) models for the next 8960
        /// commands.
        /// </summary>
        public void InitSourceLoadSwitch(int state)
        {
            sourceLoadState = state;
        }

        /// <summary>
        /// Used by ReadAcq when the encoder is on.
        /// </summary>
        public void SetEncoderValue(float value)
        {
            encoderValue = value;
        }

        /// <summary>
        /// Sets each channel's span from the range mask, generates one waveform per configured
        /// input and interleaves them, point by point, as inverted 16-bit little-endian counts.
        /// </summary>
        private void Generate9063Inputs()
        {
            // Trace duration in seconds. For example, 1024 points at 10,000 Hz gives 0.1024 s.
            double duration = nbPoints / samplingFreq;
            ArrayList tabFormes = new System.Collections.ArrayList();

            for (int i = 0; i < 4; i++)
            {
                // A clear bit gives ±800 and a set bit ±80; the span divides every sample, so the
                // narrow range shows a waveform ten times larger in counts.
                param[i].max = (range & (1 << i)) == 0 ? 800 : 80;
                param[i].min = (range & (1 << i)) == 0 ? -800 : -80;
            }
            for (int i = 4; i < 8; i++)
            {
                param[i].max = (range & (1 << i)) == 0 ? 40 : 4;
                param[i].min = (range & (1 << i)) == 0 ? -40 : -4;
            }

            for (int i = 8; i < 16; i++)
            {
                // Analog inputs take their span from the inherited range tables, ±10 as set by the
                // constructor.
                param[i].max = inputAIMaxRange[i - 8];
                param[i].min = inputAIMinRange[i - 8];
            }

            DateTime d1 = DateTime.Now;
            // Seconds since construction, the start time of this trace.
            double temp = d1.Ticks - firstInitTime;
            temp = temp / 10000000.0;

            tabFormes.Clear();
            for (int z = 0; z < nbInputs; z++)
            {

                LVEmsSignal p;
                // Even codes 0 to 6 select param 0 to 3 and odd codes 1 to 7 select param 4 to 7.
                // For example, code 5 gives (5 - 1) / 2 + 4 = 6.
                if (inputs[z] == 0 || inputs[z] == 2 || inputs[z] == 4 || inputs[z] == 6)
                    p = param[inputs[z] / 2].Clone();
                else if (inputs[z] == 1 || inputs[z] == 3 || inputs[z] == 5 || inputs[z] == 7)
                    p = param[(inputs[z] - 1) / 2 + 4].Clone();
                else
                {
                    // Other codes index param directly, and their DC is rescaled by span/20, so
                    // the ±10 default span leaves it unchanged. The clone keeps the rescaling out
                    // of the stored parameters.
                    p = param[inputs[z]].Clone();
                    p.DC = p.DC * (p.max - p.min) / 20;
                }

                double scale = 4094;

                int[] tabForme1 = GenerateWaveForm(nbPoints, duration, temp, p, scale);
                tabFormes.Add(tabForme1);

            }
            signals.Clear();
            // The layout is point-major: for each point, two bytes per input in input order.
            for (int i = 0; i < nbPoints; i++)
            {

                for (int y = 0; y < tabFormes.Count; y++)
                {
                    // Counts are inverted against 4095 and sent low byte first. For example, a
                    // sample of 0 gives 4095, sent as bytes 255 and 15.
                    int Signal = 4095 - (((int[])tabFormes[y])[i]);
                    signals.Add((byte)(Signal % 256));
                    signals.Add((byte)(Signal / 256));
                }
            }
        }

        /// <summary>
        /// Builds the 15-byte 8960 reply from either the dynamometer or the power supply model and
        /// puts it in signals for ReadAcq.
        /// </summary>
        public void Generate8960Inputs()
        {
            byte[] data = new byte[15];
            int[] moduleDAC = new int[7];
            signals.Clear();
            if (sourceLoadState == 0) 
            {
                GenerateLoadInputs(ref moduleDAC);
            }
            else
            {
                GeneratePowerSupplyInputs(ref moduleDAC);
            }
          
            data[0] = (byte)sourceLoadState;
            // The first two values go out as 32-bit big-endian (float bits, or the speed as a
            // signed word in bytes 3 and 4) and the thermistor count as 16-bit; byte 11 tells
            // whether the module runs, and the fault and saturation bytes stay zero.
            data[1] = (byte)(moduleDAC[0] >> 24);
            data[2] = (byte)(moduleDAC[0] >> 16);
            data[3] = (byte)(moduleDAC[0] >> 8);
            data[4] = (byte)(moduleDAC[0]);
            data[5] = (byte)(moduleDAC[1] >> 24);
            data[6] = (byte)(moduleDAC[1] >> 16);
            data[7] = (byte)(moduleDAC[1] >> 8);
            data[8] = (byte)(moduleDAC[1]);
            // Thermistor count, big-endian; bytes 12 to 14 are never written and stay zero.
            data[9] = (byte)(moduleDAC[2] / 256);
            data[10] = (byte)(moduleDAC[2] % 256);
            data[11] = (byte)(running8960 ? 1 : 0);

            for (int i = 0; i < data.GetLength(0); i++)
            {
                signals.Add(data[i]);
            }
        }

        /// <summary>
        /// Works out the electrical state for the current source type and returns voltage and
        /// current as float bit patterns plus the thermistor count.
        /// </summary>
        private void GeneratePowerSupplyInputs(ref int[] data)
        {
            switch (sourceLoadType)
            {
                default:
                    // The resistive load: the voltage set point gives the current, the current set
                    // point the voltage.
                    if (parameterType == 1) voltage = current * LOAD_RESISTANCE;
                    else current = voltage / LOAD_RESISTANCE;
                    break;
                case 17:
                    // The solar panel's curve as the controller sent it, from short circuit up:
                    // the point where it meets the resistive load.
                    voltage = current = 0;
                    // Walks the curve until the panel voltage reaches the load line V = I·30,
                    // stopping after at most 512 points. When stopped, or with no curve loaded,
                    // both stay 0.
                    for (int i = 0; running8960 && solarCurve != null && voltage < current * LOAD_RESISTANCE + 0.001f; i++)
                    {
                        // Each stored word is a signed offset; adding 2048 brings it into 0 to
                        // 4095 before the same scaling the set points use.
                        voltage = ((short)(solarCurve[i * 2] * 256 + solarCurve[i * 2 + 1]) + 2048) / 4095f * 309.3363f - 154.70592f;
                        current = ((short)(solarCurve[1024 + i * 2] * 256 + solarCurve[1024 + i * 2 + 1]) + 2048) / 4095f * 17.2f - 8.6021f;
                        if (i == 511) break;
                    }
                    break;
                case 10:
                    // Each type advances the simulated voltage, current and temperature by the
                    // elapsed delay.
                    if (parameterType == 0) current = (float)(current - current * (1 - Math.Pow(0.9, delay)));
                    else voltage = (float)(voltage + delay / 5);
                    // Temperature rises by current/50 per reply regardless of the elapsed time.
                    temperature = (float)(temperature + current / 50);
                    break;
                case 11:
                    // The voltage changes at a rate of delay/5 × current/3.21.
                    voltage = (float)(voltage + (delay / 5) * current / 3.21);
                    temperature = (float)(temperature + current / 50);
                    break;
                case 12:
                    voltage = (float)(voltage + (delay / 5) * current / 3.21);
                    temperature = (float)(temperature + current / 50);
                    break;
                case 13:
                    // With a positive current the voltage climbs below 15 and falls above it, so
                    // it hovers around 15.
                    if (voltage < 15)
                        voltage = (float)(voltage + (delay / 5) * current / 3.21);
                    else
                        voltage = (float)(voltage - (delay / 5) * current / 3.21);
                    temperature = (float)(temperature + current / 50);
                    break;
                case 14:
                    voltage = (float)(voltage + (delay / 5) * current / 3.21);
                    // Here the temperature rise follows the product current × voltage / 150.
                    temperature = (float)(temperature + current * voltage / 150);
                    break;
                case 15:
                    voltage = (float)(voltage + (delay / 5) * current / 3.21);
                    temperature = (float)(temperature + current * voltage / 150);
                    break;
                case 16:
                    voltage = (float)(voltage - (delay / 5) * current / 3.21);
                    temperature = (float)(temperature + current * voltage / 150);
                    break;
            }
            // Bit patterns, not scaled counts; Generate8960Inputs shifts them out big-endian.
            data[0] = FloatBits(voltage);
            data[1] = FloatBits(current);
            data[2] = ThermistorCount(temperature);
        }

        /// <summary>
        /// Works out shaft speed and torque for the dynamometer and returns the rounded speed, the
        /// torque's float bits and the thermistor count.
        /// </summary>
        private void GenerateLoadInputs(ref int[] data)
        {
            switch (sourceLoadType)
            {
                // The viscous load: the speed set point gives the torque, the torque set point the
                // speed. The emulated loads keep what Ask8960Speed set.
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 9:
                case 10:
                    // For example, 1250 rpm gives 1.5 N·m; a torque of -1.5 N·m gives -1250 rpm.
                    if (parameterType == 4) torque = speed * LOAD_VISCOSITY;
                    else speed = torque / LOAD_VISCOSITY;
                    break;
                case 8:
                case 11:
                case 12:
                case 13:
                    break;
            }
            // Rounded to whole rpm; the reply carries it as a signed word in bytes 3 and 4.
            data[0] = (int)Math.Round(speed);
            data[1] = FloatBits(torque);
            data[2] = ThermistorCount(temperature);
        }

        private static int FloatBits(float value)
        {
            // GetBytes and ToInt32 use the same byte order, so the int holds the IEEE-754 pattern.
            // For example, 1.0f gives 0x3F800000.
            return BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
        }

        /// <summary>
        /// The thermistor's raw count: 16 per entry of the T1 table, at the first entry the
        /// controller reads back as the temperature or below.
        /// </summary>
        private static int ThermistorCount(float temperature)
        {
            // Advances while the table entry over 16 is above the temperature, stopping at index
            // 255, so the count ranges from 0 to 4080 in steps of 16.
            int i = 0;
            while (i < 255 && LVEms8960.lutT1[i] / 16 > temperature)
                i++;
            return i * 16;
        }


        /// <summary>
        /// Samples one signal over the trace and maps each value to 0 to scale, with min at 0 and
        /// max at scale. It also records whether any sample exceeded trigLevel.
        /// </summary>
        private int[] GenerateWaveForm(int nbrPts, double duration, double initTime, LVEmsSignal s, double scale)
        {
            double w = 2 * Math.PI * s.frequency;
            int[] tab = new int[nbrPts];
            double amplitude;
            switch (s.waveForm)
            {
                case LVEmsSignal.WaveForm.Sinus:
                    // The factors turn the stored amplitude into a peak: √2 for a sine, √3 for a
                    // triangle and 1 for a square. The sawtooth takes 2√3 because the
                    // IEEERemainder below spans only half of it on each side of zero.
                    amplitude = s.amplitude * Math.Sqrt(2);
                    break;

                case LVEmsSignal.WaveForm.Square:
                    amplitude = s.amplitude;
                    break;

                case LVEmsSignal.WaveForm.Triangle:
                    amplitude = s.amplitude * Math.Sqrt(3);
                    break;

                case LVEmsSignal.WaveForm.SawTooth:
                    amplitude = s.amplitude * 2 * Math.Sqrt(3);
                    break;

                default:
                    amplitude = s.amplitude * Math.Sqrt(2);
                    break;

            }

            double t = initTime;
            trigDetected = false;
            for (int i = 0; i < nbrPts; i++)
            {
                switch (s.waveForm)
                {
                    case LVEmsSignal.WaveForm.Sinus:
                        // For example, with a span of 1600 and a value of 400, the result is (0.25
                        // + 0.5)·4094 = 3070.5, which Math.Round takes to the even 3070.
                        tab[i] = (int)Math.Round(((amplitude * Math.Cos(w * t + s.phase) + s.DC) / (s.max - s.min) + 0.5) * scale);
                        break;

                    case LVEmsSignal.WaveForm.Square:
                        // IEEERemainder folds the phase into -π to π; the positive half gives the
                        // high level and the rest the low level.
                        if (Math.IEEERemainder((w * t + s.phase), 2 * Math.PI) > 0 && Math.IEEERemainder((w * t + s.phase), 2 * Math.PI) < Math.PI)
                            tab[i] = (int)Math.Round(((amplitude + s.DC) / (s.max - s.min) + 0.5) * scale);
                        else
                            tab[i] = (int)Math.Round(((-amplitude + s.DC) / (s.max - s.min) + 0.5) * scale);
                        break;

                    case LVEmsSignal.WaveForm.Triangle:
                        double temp0 = Math.IEEERemainder((w * t + s.phase), 2 * Math.PI);
                        if (temp0 > 0 && temp0 < Math.PI)
                            tab[i] = (int)Math.Round(((amplitude * temp0 / Math.PI * 2 - amplitude + s.DC) / (s.max - s.min) + 0.5) * scale);
                        else
                            tab[i] = (int)Math.Round(((-amplitude * temp0 / Math.PI * 2 - amplitude + s.DC) / (s.max - s.min) + 0.5) * scale);
                        break;

                    case LVEmsSignal.WaveForm.SawTooth:
                        tab[i] = (int)Math.Round(((Math.IEEERemainder((amplitude * (w * t + s.phase) / Math.PI / 2), amplitude) + s.DC) / (s.max - s.min) + 0.5) * scale);
                        break;
                    default: break;
                }
                // Clamped to 0 to scale so values outside the selected range saturate instead of
                // wrapping.
                if (tab[i] > scale) tab[i] = (int)scale;
                if (tab[i] < 0) tab[i] = 0;
                // Once set, it stays true for the rest of this call.
                if (tab[i] > trigLevel) trigDetected = true;
                // Points are equally spaced over the trace: duration/nbrPts seconds apart.
                t += (duration / nbrPts);
            }
            return tab;
        }
       

       

    }
}
