/*
 * Simulates the acquisition module in software. Commands passed to WriteAcq set up sampling and,
 * for data requests, fill a shared byte list that the next ReadAcq calls copy out. A 9063 data
 * request reads each configured input's waveform settings from the LVBridge shared memory,
 * generates nbPoints samples per input with GenerateWaveForm, and interleaves them as two-byte
 * words. An 8960 request fills the same list with a 15-byte status and value reply instead. The
 * order of calls matters: a setup command such as SetInitTable must come before a data request,
 * and the data request before the matching ReadAcq, because each step reads the fields the
 * previous one left.
 */
using System;
using System.Collections;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Acq;
using LVBridge;

namespace RaltaLia.GarmeTec.Acq
{
    class GarmeTecPtsVirtual : GarmeTecPtsServer
    {
        #region Private Attributes
        /// <summary>
        /// Holds the reply bytes that ReadAcq copies out. Each data request rebuilds it, and it
        /// only ever receives byte values, which the (byte) unboxing casts in ReadAcq rely on.
        /// </summary>
        private ArrayList signals; // 2 bytes per signal
        /// <summary>
        /// Ticks at construction. Waveform time is measured from here in seconds, so the generated
        /// phase keeps advancing from one request to the next.
        /// </summary>
        private long firstInitTime;
        private int nbPoints; // nbPoints per signal
        private byte nbInputs; // nbInputs is equal to nbr signals
        byte[] inputs; // 16 inputs maximum
        private double samplingFreq;
        private byte range;
        /// <summary>
        /// Set from bit 1 of byte 23 of an init table. When true, ReadAcq also writes the encoder
        /// value into the reply.
        /// </summary>
        private bool encoder;
        /// <summary>
        /// Selects the 8960 simulation branch. It is taken from byte 1 of the SetInit8960 and
        /// Ask8960Data commands.
        /// </summary>
        private int sourceLoadType;
        private int lastSourceLoadType;
        private int parameterType;
        /// <summary>
        /// voltage, current and temperature persist between 8960 requests, because the power-supply
        /// simulation updates them step by step.
        /// </summary>
        private float voltage;
        private float current;
        private float temperature = 0;
        private float speed = 0;
        private float torque = 0;
        private string serialNumber = "";
        private Random rnd = new Random();
        private LVBridge.LVBridge SimBridge = new LVBridge.LVBridge();
        private long lastTime;
        private double delay; // seconds
        /// <summary>
        /// Zero routes 8960 requests to the load simulation and any other value to the power-supply
        /// simulation. The value is also sent as the first reply byte.
        /// </summary>
        private int sourceLoadState = 0;
        private float encoderValue = 0;

        /// <summary>
        /// Set by AskScopeHardData and consumed by the next ExtScopeDataSuccess read, which reports
        /// trigDetected once and clears this flag.
        /// </summary>
        private bool trigHard = false;
        /// <summary>
        /// Raw trigger threshold from bytes 24 and 25 of SetInitTable, compared against the
        /// generated sample codes from 0 to 4094.
        /// </summary>
        private float trigLevel = 0;
        private bool trigDetected;

        #endregion

        #region Constructors
        /// <summary>
        /// Connects to the shared memory before any read and sizes the input-code table for 16
        /// entries. It fills the limit arrays for 8 inputs and 2 outputs with a 12-bit raw span and
        /// an analog range of -10 to 10.
        /// </summary>
        public GarmeTecPtsVirtual(int sn)
        {
            serialNumber = sn.ToString();
            signals = new ArrayList();
            firstInitTime = System.DateTime.Now.Ticks;
            SimBridge.ConnectSharedMemory();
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
            for (int i = 0; i < 2; i++)
            {
                outputAOMax[i] = 4095;
                outputAOMin[i] = 0;
            }
        }
        #endregion

        #region Public Methods
        public override void Dispose()
        {
            // Releases the shared-memory connection opened in the constructor.
            SimBridge.Disconnect();
        }

        /// <summary>
        /// Every serial number, including the three listed cases, yields an empty string.
        /// </summary>
        public override void GetModuleSerialNumber(ref string sn)
        {
            switch (serialNumber)
            {
                case "0":
                    sn = "";
                    break;
                case "1":
                    sn = "";
                    break;
                case "2":
                    sn = "";
                    break;
                default:
                    sn = "";
                    break;
            }
        }
        /// <summary>
        /// Copies the reply for the given end point into data and returns true in every case.
        /// </summary>
        public override bool ReadAcq(int length, byte[] data, byte endPoint)
        {
            int i;
            // Because && binds tighter than ||, the length check applies only to ExtScopeData;
            // ScopeData is handled for any length.
            if (endPoint == (byte)CommandsFromModule9063.ScopeData
                || endPoint == (byte)CommandsFromModule9063.ExtScopeData && length > 1)
            {
                if (encoder)
                {
                    // Copies up to length - 2 bytes, stopping early at the end of signals; bytes
                    // past signals.Count keep their old contents.
                    for (i = 0; i < length - 2; i++)
                    {
                        if (i < signals.Count)
                            data[i] = (byte)signals[i];
                    }
                    // The encoder value is shifted by 32768 into an unsigned 16-bit range and
                    // split into a high byte at length - 511 and a low byte at length - 512. For
                    // example, -1 becomes 32767; the float division gives 127.99, which the byte
                    // cast truncates to 127, and the remainder gives 255.
                    data[length - 512 + 1] = (byte)(((encoderValue + Int16.MaxValue + 1) / 256));

                    data[length - 512] = (byte)(((encoderValue + Int16.MaxValue + 1) % 256));
                }
                else
                {
                    // Without the encoder, the whole requested length is filled from signals,
                    // again only as far as signals reaches.
                    for (i = 0; i < length; i++)
                    {
                        if (i < signals.Count)
                            data[i] = (byte)signals[i];
                    }
                }
            }
            else if (endPoint == (byte)CommandsFromModule9063.ExtScopeDataSuccess)
            {
                // A hardware-triggered capture reports, once, whether the last generated waveform
                // crossed trigLevel. Every other success query reports 1.
                if (trigHard)
                {
                    data[0] = (trigDetected) ? (byte)1 : (byte)0;
                    trigHard = false;
                }
                else
                    data[0] = 1;
            }
            else
            {
                // Any other end point gets a zeroed status of two bytes, extended to three or four
                // bytes when the buffer is that long.
                data[0] = 0;
                data[1] = 0;
                if (data.GetLength(0) > 2)
                    data[2] = 0;
                if (data.GetLength(0) > 3)
                    data[3] = 0;
            }
            return true;
        }

        /// <summary>
        /// Applies one command to the simulated state. Setup commands only store fields, while data
        /// requests regenerate signals; unknown commands are ignored and still return true.
        /// </summary>
        public override bool WriteAcq(LVEmsCommand cmd)
        {
            switch (cmd.name)
            {
                case LVEmsGlobal.Commands.SetInitTable:
                    {
                        int div = cmd.command[0] * 256 + cmd.command[1] + 1;
                        int decimationFactor = cmd.command[2] * 256 + cmd.command[3];
                        // Sampling frequency is 72 MHz divided by the divider times the
                        // decimation, less 0.5. Example: div bytes 0,99 give div 100, decimationFactor 1
                        // gives 72000000 / 99.5, about 723618 Hz. A zero decimation makes the
                        // denominator negative.
                        samplingFreq = 72000000.0 / (div * decimationFactor - 0.5);
                        // Example: byte 4 set to 4 with 2 inputs gives 4 * 256 / 2 = 512 points
                        // per signal. Zero inputs give zero points, so later requests generate
                        // nothing.
                        nbInputs = cmd.command[5];
                        nbPoints = (nbInputs != 0) ? (cmd.command[4] * 256 / nbInputs) : 0;
                        // Bytes 6 onward list one input code per signal, and GetVirtual9063Inputs
                        // maps these codes to bridge channels.
                        for (int i = 0; i < nbInputs; i++)
                            inputs[i] = cmd.command[6 + i];
                        encoder = ((cmd.command[23] & 0x02) != 0);

                        // Big-endian word from bytes 24 and 25; for example, bytes 8 and 0 give a
                        // threshold of 2048.
                        trigLevel = cmd.command[24] * 256 + cmd.command[25];
                        break;
                    }
                case LVEmsGlobal.Commands.SetRelayOrEncoderTable:
                    // Only byte 1 of this command is kept.
                    range = cmd.command[1];
                    break;
                case LVEmsGlobal.Commands.SetInitTableForPhasorRef:
                    {
                        // Same layout as SetInitTable, except that byte 22 sets range and no
                        // trigger level is read, so trigLevel keeps its previous value.
                        int div = cmd.command[0] * 256 + cmd.command[1] + 1;
                        int decimationFactor = cmd.command[2] * 256 + cmd.command[3];
                        samplingFreq = 72000000.0 / (div * decimationFactor - 0.5);
                        nbInputs = cmd.command[5];
                        nbPoints = (nbInputs != 0) ? (cmd.command[4] * 256 / nbInputs) : 0;
                        for (int i = 0; i < nbInputs; i++)
                            inputs[i] = cmd.command[6 + i];
                        range = cmd.command[22];
                        encoder = ((cmd.command[23] & 0x02) != 0);
                    }
                    break;
                case LVEmsGlobal.Commands.AskScopeData:
                    // simulate time to process
                    System.Threading.Thread.Sleep((int)(nbPoints / samplingFreq) * 1000);
                    GetVirtual9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskScopeHardData:
                    {
                        // Marks the capture so that the next ExtScopeDataSuccess read reports the
                        // trigger result of this generation.
                        trigHard = true;
                        GetVirtual9063Inputs();
                        break;
                    }
                // The harmonic, phasor, metering and series-compensation requests all regenerate
                // the same sampled waveforms.
                case LVEmsGlobal.Commands.AskHarmonicData:
                    GetVirtual9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskHarmonicDataAutomatic:
                    GetVirtual9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskPhasorRef:
                    GetVirtual9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskPhasorData:
                    GetVirtual9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskMeteringData:
                    GetVirtual9063Inputs();
                    break;
                case LVEmsGlobal.Commands.AskSeriesCompensationData:
                    GetVirtual9063Inputs();
                    break;
                case LVEmsGlobal.Commands.SetOutputTable:
                    {
                        // Two output words are rebuilt from big-endian byte pairs, with each high
                        // byte first reduced by a fixed offset, and stored as DC levels on bridge
                        // channels 16 and 17. For example, bytes 17 and 0 give (17 - 16) * 256 + 0
                        // = 256 for the first word.
                        LVEmsSignal sig = new LVEmsSignal();
                        sig.DC = ((cmd.command[0] - 16) * 256 + cmd.command[1]);
                        SimBridge.Write(sig, 16);
                        sig.DC = ((cmd.command[2] - 80) * 256 + cmd.command[3]);
                        SimBridge.Write(sig, 17);
                        break;
                    }
                // Both commands take the 8960 type from byte 1 and the parameter from byte 2
                // before building the reply, while Ask8960Switch rebuilds the reply with the
                // stored settings.
                case LVEmsGlobal.Commands.SetInit8960:
                case LVEmsGlobal.Commands.Ask8960Data:
                    sourceLoadType = cmd.command[1];
                    parameterType = cmd.command[2];
                    GetVirtual8960Inputs();
                    break;
                case LVEmsGlobal.Commands.Ask8960Switch:
                    GetVirtual8960Inputs();
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Chooses which 8960 simulation later requests use, as described at sourceLoadState.
        /// </summary>
        public void InitSourceLoadSwitch(int state)
        {
            sourceLoadState = state;
        }

        /// <summary>
        /// Stored for ReadAcq, which appends it to scope replies only when the encoder flag is set.
        /// </summary>
        public void SetEncoderValue(float value)
        {
            encoderValue = value;
        }
        #endregion

        #region Private Methodes

        /// <summary>
        /// Current inputs are scaled by this factor on top of the bridge amplitude, so a bridge
        /// amplitude of 1 becomes 20 before any range factor.
        /// </summary>
        private static int DEFAULT_I_VIRTUAL_AMP_MULTIPLIER = 20;
        // when the high range is activated (range low), the amplitude is multiplied by this value
        private static int VIRTUAL_LOW_RANGE_AMP_MULTIPLIER = 10;

        /// <summary>
        /// Rebuilds signals for a 9063 data request: it builds one signal description per
        /// configured input, generates nbPoints samples for each, then interleaves the results by
        /// sample.
        /// </summary>
        private void GetVirtual9063Inputs()
        {
            // Capture length in seconds; 512 points at 72000 Hz last about 7.1 ms.
            // GenerateWaveForm steps time by duration / nbPoints, which is one sampling period.
            double duration = nbPoints / samplingFreq;
            ArrayList srcData = new ArrayList();

            DateTime dateTime = System.DateTime.Now;
            // Seconds since construction, since one tick is 100 ns. Each capture starts at this
            // time, so consecutive captures continue the same signal.
            double initTime = dateTime.Ticks - firstInitTime;
            initTime /= 10000000;

            // generate data for each input
            srcData.Clear();
            for (int i = 0; i < nbInputs; i++)
            {
                LVEmsSignal sig = null;
                // Codes 0, 2 and 4 read bridge channels 0 to 2 and check the voltage range at that
                // index; a Low range multiplies the amplitude by 10.
                if (inputs[i] == 0 || inputs[i] == 2 || inputs[i] == 4)
                {
                    sig = SimBridge.Read(inputs[i] / 2);
                    if (this.inputRangeE[inputs[i] / 2] == LVEmsGlobal.InputRangeE.Low)
                        sig.amplitude = sig.amplitude * VIRTUAL_LOW_RANGE_AMP_MULTIPLIER;
                }
                else if (inputs[i] == 1 || inputs[i] == 3 || inputs[i] == 5)
                {
                    // Codes 1, 3 and 5 read bridge channels 3 to 5. The amplitude is always
                    // multiplied by 20, and by a further 10 under ScaleHigh, so a bridge amplitude
                    // of 1 becomes 200.
                    sig = SimBridge.Read((inputs[i] - 1) / 2 + 3);
                    sig.amplitude = sig.amplitude * DEFAULT_I_VIRTUAL_AMP_MULTIPLIER;
                    if (this.inputRangeI[(inputs[i] - 1) / 2] == LVEmsGlobal.InputRangeI.ScaleHigh)
                        sig.amplitude = sig.amplitude * VIRTUAL_LOW_RANGE_AMP_MULTIPLIER;
                }
                else if (inputs[i] == 14 || inputs[i] == 15)
                {
                    // Codes 14 and 15 read bridge channels 6 and 7 but keep only the DC level,
                    // scaled against that channel's configured analog range, which is -10 to 10 by
                    // default.
                    sig = SimBridge.Read(inputs[i] - 8);
                    sig.amplitude = 0;
                    sig.frequency = 0;
                    sig.phase = 0;
                    sig.max = inputAIMaxRange[inputs[i] - 8];
                    sig.min = inputAIMinRange[inputs[i] - 8];
                }
                else
                {
                    // Any other code produces a flat zero over a -800 to 800 span, which maps to
                    // mid-scale: (0 / 1600 + 0.5) * 4094 = 2047.
                    sig = new LVEmsSignal();
                    sig.amplitude = 0;
                    sig.frequency = 0;
                    sig.phase = 0;
                    sig.DC = 0;
                    sig.min = -800;
                    sig.max = 800;
                }

                if (sig != null)
                {
                    // Samples are 12-bit codes from 0 to 4094.
                    double scale = 4094.0f;
                    int[] generated = GenerateWaveForm(nbPoints, duration, initTime, sig, scale);
                    try
                    {
                        srcData.Add(generated);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }

            // convert data generated
            signals.Clear();
            // Interleaves by sample index. With 2 inputs the order is input 0 then input 1 for
            // point 0, then the same for point 1, and so on, giving nbPoints * inputs * 2 bytes.
            for (int i = 0; i < nbPoints; i++)
            {
                for (int j = 0; j < srcData.Count; j++)
                {
                    // Each code is inverted against 4095 and stored low byte first. For example, a
                    // code of 4094 becomes 1, stored as 1 then 0, and a code of 0 becomes 4095,
                    // stored as 255 then 15.
                    int value = 4095 - ((int[])srcData[j])[i];
                    signals.Add((byte)(value % 256));
                    signals.Add((byte)(value / 256));
                }
            }
        }

        /// <summary>
        /// The 15-byte 8960 reply, read back as the samples are: the source/load state, then the
        /// generated values of the load or of the power supply as big-endian words (32, 32 and 16
        /// bits).
        /// </summary>
        private void GetVirtual8960Inputs()
        {
            int[] values = new int[3];
            if (sourceLoadState == 0)
                GenerateLoadInputs(ref values);
            else
                GeneratePowerSupplyInputs(ref values);
            byte[] data = new byte[15];
            data[0] = (byte)sourceLoadState;
            // values[0] fills bytes 1 to 4 and values[1] fills bytes 5 to 8, most significant byte
            // first. Only the low 16 bits of values[2] go into bytes 9 and 10, and bytes 11 to 14
            // stay zero.
            for (int i = 0; i < 4; i++)
            {
                data[4 - i] = (byte)(values[0] >> (8 * i));
                data[8 - i] = (byte)(values[1] >> (8 * i));
            }
            data[9] = (byte)(values[2] >> 8);
            data[10] = (byte)values[2];
            // The reply replaces whatever samples signals held, so the next ReadAcq returns these
            // 15 bytes.
            signals.Clear();
            signals.AddRange(data);
        }

        /// <summary>
        /// Advances the simulated voltage, current and temperature fields according to
        /// sourceLoadType; these fields carry over between calls.
        /// </summary>
        private void GeneratePowerSupplyInputs(ref int[] data)
        {
            Random rnd = new Random();
            switch (sourceLoadType)
            {
                case 0:     // AC
                case 3:	    // DC
                    data[0] = rnd.Next(8386560);
                    data[1] = rnd.Next(8386560);
                    data[2] = rnd.Next((1 << 12) - 1);
                    break;
                case 10:	// DC Loaded (2233)
                    // For parameter type 0 the current is scaled by 0.9 raised to the power delay;
                    // otherwise the voltage rises by delay / 5.
                    if (parameterType == 0) // current
                        current -= (float)((1 - Math.Pow(0.9, delay)) * current);
                    else
                        voltage += (float)delay / 5;

                    // Temperature rises by one fiftieth of the current on each request.
                    temperature += current / 50;
                    data[0] = (int)((voltage - (-154.70592f)) / 309.3363f * 8386560);
                    data[1] = (int)((current - (-8.6021f)) / 17.2f * 8386560);
                    data[2] = (int)((temperature - (-100)) / (2 * 100) * 0xfff);

                    break;
                case 11:	// 2 quads
                    voltage += (float)delay / 5 * current / 3.21f;
                    temperature += current / 50;
                    data[0] = (int)((voltage - (-154.70592f)) / 309.3363f * 8386560);
                    data[1] = (int)((current - (-8.6021f)) / 17.2f * 8386560);
                    data[2] = (int)((temperature - (-100)) / (2 * 100) * 0xfff);
                    break;
                case 12:	// 4 quads (2231)
                    voltage += (float)delay / 5 * current / 3.21f;
                    temperature += current / 50;
                    data[0] = (int)((voltage - (-154.70592f)) / 309.3363f * 8386560);
                    data[1] = (int)((current - (-8.6021f)) / 17.2f * 8386560);
                    data[2] = (int)((temperature - (-100)) / (2 * 100) * 0xfff);
                    break;
                case 13:	// 1 quad
                    // In this type the voltage moves up while it is below 15 and down otherwise.
                    if (voltage < 15)
                        voltage += (float)delay / 5 * current / 3.21f;
                    else
                        voltage -= (float)delay / 5 * current / 3.21f;
                    temperature += current / 50;
                    data[0] = (int)((voltage - (-154.70592f)) / 309.3363f * 8386560);
                    data[1] = (int)((current - (-8.6021f)) / 17.2f * 8386560);
                    data[2] = (int)((temperature - (-100)) / (2 * 100) * 0xfff);
                    break;
                case 14:	// 2 quads (DC)
                    voltage += (float)delay / 5 * current / 3.21f;
                    // In the DC types the temperature rise follows power: current times voltage,
                    // divided by 150.
                    temperature += current * voltage / 150;
                    data[0] = (int)((voltage - (-154.70592f)) / 309.3363f * 8386560);
                    data[1] = (int)((current - (-8.6021f)) / 17.2f * 8386560);
                    data[2] = (int)((temperature - (-100)) / (2 * 100) * 0xfff);
                    break;
                case 15:	// 4 quads (DC)
                    voltage += (float)delay / 5 * current / 3.21f;
                    temperature += current * voltage / 150;
                    data[0] = (int)((voltage - (-154.70592f)) / 309.3363f * 8386560);
                    data[1] = (int)((current - (-8.6021f)) / 17.2f * 8386560);
                    data[2] = (int)((temperature - (-100)) / (2 * 100) * 0xfff);
                    break;
                case 16:	// 1 quad (DC)
                    voltage -= (float)delay / 5 * current / 3.21f;
                    temperature += current * voltage / 150;
                    data[0] = (int)((voltage - (-154.70592f)) / 309.3363f * 8386560);
                    data[1] = (int)((current - (-8.6021f)) / 17.2f * 8386560);
                    data[2] = (int)((temperature - (-100)) / (2 * 100) * 0xfff);
                    break;
            }
            data[0] = 0;
            data[1] = 0;
            data[2] = 0;
        }

        /// <summary>
        /// Load-side counterpart of GeneratePowerSupplyInputs, used while sourceLoadState is 0.
        /// </summary>
        private void GenerateLoadInputs(ref int[] data)
        {
            Random rnd = new Random();
            switch (sourceLoadType)
            {
                case 0:     // module passive load
                case 1:     // LVDL5
                case 2:     // LVDL10
                case 3:     // LVDL20
                case 4:     // LVDL30
                case 5:     // LVDL60
                case 6:     // LVDL120
                case 7:     // LVDL240
                    data[0] = rnd.Next(8386560);
                    data[1] = rnd.Next(8386560);
                    data[2] = rnd.Next((1 << 12) - 1);
                    break;
                case 9:
                    // modeleur speed
                    data[0] = (int)((speed - (-2500)) / (5000) * 8386560 + 0.5f);
                    break;
                case 10:
                    // modeleur torque
                    data[1] = (int)((torque - (-3)) / (6) * 8386560 + 0.5f);
                    break;
                case 11:	// not-used
                    break;
                case 12:	// not-used
                    break;
                case 13:	// modeleur flux (fixed = 1)
                    break;
            }
            data[0] = 0;
            data[1] = 0;
            data[2] = 0;
        }

        /// <summary>
        /// Returns nbrPts sample codes for one signal, starting at initTime and spaced duration /
        /// nbrPts apart, and sets trigDetected from these samples alone.
        /// </summary>
        private int[] GenerateWaveForm(int nbrPts, double duration, double initTime, LVEmsSignal s, double scale)
        {
            // Angular frequency in rad/s; a frequency of 60 Hz gives about 377.
            double omega = Math.PI * 2 * s.frequency;
            int[] data = new int[nbrPts];
            double Vp;

            // amplitude is treated as an RMS value and converted to the peak of each wave shape:
            // times sqrt 2 for a sine, sqrt 3 for a triangle and 1 for a square. For the sawtooth,
            // the factor 2 sqrt 3 gives its peak-to-peak span.
            switch (s.waveForm)
            {
                case LVEmsSignal.WaveForm.Sinus:
                    Vp = s.amplitude * Math.Sqrt(2);
                    break;
                case LVEmsSignal.WaveForm.Square:
                    Vp = s.amplitude;
                    break;
                case LVEmsSignal.WaveForm.Triangle:
                    Vp = s.amplitude * Math.Sqrt(3);
                    break;
                case LVEmsSignal.WaveForm.SawTooth:
                    Vp = s.amplitude * 2 * Math.Sqrt(3);
                    break;
                default:
                    Vp = s.amplitude * Math.Sqrt(2);
                    break;
            }

            double time = initTime;
            // Reset on every call, so after GetVirtual9063Inputs the flag reflects only the last
            // input generated.
            trigDetected = false;
            for (int i = 0; i < nbrPts; i++)
            {
                switch (s.waveForm)
                {
                    case LVEmsSignal.WaveForm.Sinus:
                        // The signal plus DC is divided by the span max - min and offset by one
                        // half, so the middle of the span maps to scale / 2. Example: an amplitude
                        // of 100 RMS with zero DC and a span of 1600, at a cosine peak, gives
                        // (141.42 / 1600 + 0.5) * 4094, about 2409.
                        data[i] = (int)(Math.Round(((Vp * Math.Cos(omega * time + s.phase) + s.DC) / (s.max - s.min) + 0.5) * scale));
                        break;
                    case LVEmsSignal.WaveForm.Square:
                        // IEEERemainder folds the phase into -π to π; the positive half outputs
                        // +Vp and the rest -Vp.
                        if (Math.IEEERemainder(omega * time + s.phase, 2 * Math.PI) > 0
                            && Math.IEEERemainder(omega * time + s.phase, 2 * Math.PI) < Math.PI)
                            data[i] = (int)Math.Round((((Vp + s.DC) / (s.max - s.min) + 0.5) * scale));
                        else
                            data[i] = (int)Math.Round((((-Vp + s.DC) / (s.max - s.min) + 0.5) * scale));
                        break;
                    case LVEmsSignal.WaveForm.Triangle:
                        double t = Math.IEEERemainder(omega * time + s.phase, 2 * Math.PI);
                        // Both halves map the folded phase t to a ramp from -Vp at t = 0 to +Vp at
                        // t = ±π, which together form a triangle.
                        if (t > 0 && t < Math.PI)
                            data[i] = (int)Math.Round(((((Vp * t / Math.PI * 2) - Vp + s.DC) / (s.max - s.min) + 0.5) * scale));
                        else
                            data[i] = (int)Math.Round(((((-Vp * t / Math.PI * 2) - Vp + s.DC) / (s.max - s.min) + 0.5) * scale));
                        break;
                    case LVEmsSignal.WaveForm.SawTooth:
                        // The phase is scaled so that one period spans Vp, and IEEERemainder folds
                        // it into -Vp/2 to Vp/2, giving a ramp that jumps once per period.
                        data[i] = (int)Math.Round(((Math.IEEERemainder(Vp * (omega * time + s.phase) / Math.PI / 2, Vp) + s.DC) / (s.max - s.min) + 0.5) * scale);
                        break;
                }
                // clip signal
                if (data[i] > scale) data[i] = (int)scale;
                if (data[i] < 0) data[i] = 0;
                if (data[i] > trigLevel)
                    trigDetected = true;
                // Time advances by one sampling period per sample.
                time += duration / nbrPts;
            }
            return data;
        }
        #endregion
    }
}
