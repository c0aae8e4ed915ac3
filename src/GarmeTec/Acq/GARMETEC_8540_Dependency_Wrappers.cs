/*
 * Turns acquisition and drive settings into LVEmsCommand packets for two modules. The base
 * controller holds the channel list, sample counts, timing and trigger settings, and its setters
 * keep the sample total and sample frequency in step with each other. BuildAcqTable packs all of
 * this into a 31-byte init table for Module9063, and SetTimer, Factorize and FindOneFactor split
 * the sample rate into two 16-bit timer factors for it. Relay and encoder tables share one command
 * name and differ only by their first byte. LV8540Controller adds Module8540 commands for mode,
 * start/stop, speed, torque and data requests, and hands each one to its LV8540Receiver instead of
 * returning it.
 */
using System;
using System.Text;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    class LVEmsInstrumentController
    {
        /// <summary>
        /// Size of the table BuildAcqTable sends, bytes 0 to 30.
        /// </summary>
        protected const int INIT_CTRL_LENGTH = 31;

        protected LVEmsGlobal.Instrument instrument;

        /// <summary>
        /// Maps each of the 16 channel numbers to its position in inputs, or to -1 when the channel
        /// is off; SetInputList fills it.
        /// </summary>
        protected int[] inputIndexTable;
        protected bool filtration;


        protected LVAcqEmsDaiDataReceiver dataReceiver;

        private int nbSamplePerInput;
        private float sampleFreq;
        private bool trigSlopePos = true;

        /// <summary>
        /// Channel numbers in acquisition order, in 16 slots. BuildAcqTable copies all 16 into
        /// bytes 6 to 21, whatever NbInput says.
        /// </summary>
        private int[] inputs;
        private int nbInput;
        private int nbSampleTotal;
        private float totalTime;
        private bool trigHardware;
        private int trigLevel;
        private int trigDelay;
        private int trigSource;
        private bool sync;
        private bool peakDetect;
        private bool encoder;

        protected byte[] initCtrl = new byte[INIT_CTRL_LENGTH + 1];
        protected byte[] initCtrlPkt2 = new byte[INIT_CTRL_LENGTH + 1];


        /// <summary>
        /// Either 1 or 2. SetInputList sets it only when filtration is on and at least one channel
        /// is enabled; otherwise it keeps its last value.
        /// </summary>
        protected int filtrationFactor = 1;

        public LVEmsInstrumentController()
        {
            this.inputs = new int[16];
            this.inputIndexTable = new int[16];
        }

        //--- Properties ---\\
        public int NbInput
        {
            get
            {
                return this.nbInput;
            }
            set
            {
                if (value < 0)
                    return;
                this.nbInput = value;
                // The assignment goes through the NbSampleTotal setter, so sampleFreq is
                // recomputed too; 4 inputs of 250 samples give a total of 1000.
                this.NbSampleTotal = this.nbInput * this.nbSamplePerInput;
            }
        }

        public int NbSampleTotal
        {
            get
            {
                return this.nbSampleTotal;
            }
            set
            {
                if (value < 0)
                    return;

                this.nbSampleTotal = value;
                // The guard avoids a divide by zero before SetTotalTime has run or while no input
                // is set. nbSampleTotal / nbInput is integer division, truncated before the float
                // divide: 1000 samples, 4 inputs and 0.5 s give 250 / 0.5 = 500 Hz, and 1003
                // samples give the same.
                if (this.totalTime != 0 && this.nbInput != 0)
                    this.sampleFreq = this.nbSampleTotal / this.nbInput / this.totalTime;
            }
        }

        public float SampleFreq
        {
            get
            {
                return this.sampleFreq;
            }
            set
            {
                if (value < 0)
                    return;
                // A rate set here is overwritten later whenever the NbSampleTotal setter or
                // SetTotalTime derives it from the counts.
                this.sampleFreq = value;
            }
        }

        public int[] GetInputs()
        {
            // Returns the controller's own array rather than a copy, so a caller's changes reach
            // the next BuildAcqTable.
            return this.inputs;
        }

        public int GetInput(int index)
        {
            // An out-of-range index yields -1 instead of throwing.
            if (((index < 0) || (index >= this.inputs.Length)))
                return -1;
            return this.inputs[index];
        }

        public bool SetInput(int index, int input)
        {
            // The upper bound excludes index == Length, which is one past the array.
            if ((index >= 0 && index < this.inputs.GetLength(0)))
            {
                this.inputs[index] = input;
                return true;
            }
            return false;
        }

        public bool Encoder
        {
            get
            {
                return this.encoder;
            }
            set
            {
                this.encoder = value;
            }
        }

        public int NbSamplePerInput
        {
            get
            {
                return this.nbSamplePerInput;
            }
            set
            {
                // There is no negative check here. A negative product is refused by the
                // NbSampleTotal setter, which then keeps the previous total.
                this.nbSamplePerInput = value;
                this.NbSampleTotal = this.nbInput * this.nbSamplePerInput;
            }
        }

        public bool Sync
        {
            get
            {
                return this.sync;
            }
            set
            {
                this.sync = value;
            }
        }

        public bool TrigHardware
        {
            get
            {
                return this.trigHardware;
            }
            set
            {
                this.trigHardware = value;
            }
        }

        public bool TrigSlopePos
        {
            get
            {
                return this.trigSlopePos;
            }
            set
            {
                this.trigSlopePos = value;
            }
        }

        public int TrigLevel
        {
            get
            {
                return this.trigLevel;
            }
            set 
            {
                this.trigLevel = value;
            }
        }

        public int TrigDelay
        {
            get
            {
                return this.trigDelay;
            }
            set
            {
                // Negative delays are dropped silently and the old value stays.
                if (value < 0)
                    return;
                this.trigDelay = value;
            }
        }

        public int TrigSource
        {
            get
            {
                return this.trigSource;
            }
            set
            {
                if (value < 0)
                    return;
                this.trigSource = value;
            }
        }

        public bool PeakDetect
        {
            get
            {
                return this.peakDetect;
            }
            set
            {
                this.peakDetect = value;
            }
        }

        /// <summary>
        /// Layout of the table: bytes 0-3 timer, 4 sample-count high byte, 5 input count, 6-21
        /// channel list, 22 left zero, 23 flag bits, 24-27 trigger level and delay, 28 source,
        /// 29-30 peak divisor. Every multi-byte value goes high byte first.
        /// </summary>
        public LVEmsCommand BuildAcqTable()
        {
            // This local array shadows the initCtrl field; the field is not touched.
            byte[] initCtrl = new byte[INIT_CTRL_LENGTH];

            //PeakDetect
            int peakDivisor = 0;
            if (this.peakDetect)
            {
                // In peak-detect mode the timer runs faster by peakDivisor/2. At 1000 Hz, peakDivisor =
                // round(2/1000*10000) = 20, so the timer is set to 10000 Hz.
                float temp = 2 / this.sampleFreq * 10000F;
                peakDivisor = (int)System.Math.Round(temp);
                float timer = peakDivisor * this.sampleFreq / 2f;
                this.SetTimer(timer, ref initCtrl);
            }
            else
            {
                this.SetTimer(this.sampleFreq, ref initCtrl);
            }

            // Only the high byte of the total is sent, so 2048 samples give 8. The byte cast keeps
            // the low 8 bits of the quotient, so totals of 65536 and up wrap around. An encoder
            // adds one to this count.
            initCtrl[4] = (byte)(this.nbSampleTotal / 256);
            if (this.encoder)
                initCtrl[4]++;

            //No inputs specified and a encoder
            initCtrl[5] = (byte)this.nbInput;
            // An encoder with no analog inputs still counts as one input here.
            if (this.encoder && this.nbInput == 0)
                initCtrl[5]++;

            //Inputs
            for (int i = 0; i < this.inputs.GetLength(0); i++)
                initCtrl[i + 6] = (byte)this.inputs[i];

            // Bit values are sync 1, encoder 2, hardware trigger 4, positive slope 8 and peak
            // detect 16; sync with a rising hardware trigger gives 13.
            initCtrl[23] = 0;
            if (this.sync)
                initCtrl[23] |= 1;
            if (this.encoder)
                initCtrl[23] |= 2;
            if (this.trigHardware)
                initCtrl[23] |= 4;
            if (this.trigSlopePos)
                initCtrl[23] |= 8;
            if (this.peakDetect)
                initCtrl[23] |= 16;

            //Trigger level
            initCtrl[24] = (byte)(this.trigLevel >> 8);
            // Level and delay go out as 16-bit big-endian words, so 300 becomes 0x01, 0x2C.
            initCtrl[25] = (byte)(this.trigLevel & 0xff);

            //Trigger delay
            initCtrl[26] = (byte)(this.trigDelay >> 8);
            initCtrl[27] = (byte)(this.trigDelay & 0xff);

            //Trigger source
            initCtrl[28] = (byte)this.trigSource;
            //Peak detect
            initCtrl[29] = (byte)(peakDivisor >> 8);
            // peakDivisor stays 0 when peak detect is off.
            initCtrl[30] = (byte)(peakDivisor & 0xff);

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.SetInitTable;
            cmd.command = initCtrl;
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;

            return cmd;
        }

        /// <summary>
        /// Asks dataReceiver for the range of each of four channels and reports true for each one
        /// at Low. The result is the input BuildRelayTable expects. dataReceiver must already be
        /// set; the LV8540Controller constructor sets it.
        /// </summary>
        public bool[] InputRangeELow()
        {
            bool[] iRangeELow = new bool[4];

            for (int i = 0; i < 4; i++)
                iRangeELow[i] = (this.dataReceiver.GetInputRangeE(i) == LVEmsGlobal.InputRangeE.Low);

            return iRangeELow;
        }

        public bool[] InputRangeILow()
        {
            bool[] iRangeILow = new bool[4];

            for (int i = 0; i < 4; i++)
                iRangeILow[i] = (this.dataReceiver.GetInputRangeI(i) == LVEmsGlobal.InputRangeI.Low);

            return iRangeILow;
        }

        public LVEmsCommand BuildRelayTable(bool[] inputRangeELow, bool[] inputRangeILow)
        {
            // Byte 0 set to 0 marks a relay table; the encoder table uses 1 under the same command
            // name.
            byte[] Value = new byte[2];
            Value[0] = 0x00;
            Value[1] = 0x00;

            for (int i = 0; i < 4; i++)
            {
                if (inputRangeELow[i])
                    Value[1] += (byte)((byte)0x01 << i);
            }

            for (int i = 0; i < 4; i++)
            {
                if (inputRangeILow[i])
                    Value[1] += (byte)((byte)0x01 << (i + 4));
            }

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.SetRelayOrEncoderTable;
            cmd.command = Value;
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;

            return cmd;
        }

        public LVEmsCommand BuildEncoderPPRTable(LVEmsGlobal.EncoderEnum value)
        {
            byte[] Value = new byte[2];
            Value[0] = 0x01;

            // Any value outside the four cases leaves byte 1 at 0, which is the same code as
            // Encoder360.
            switch (value)
            {
                case LVEmsGlobal.EncoderEnum.Encoder360:
                    Value[1] = 0x00;
                    break;

                case LVEmsGlobal.EncoderEnum.Encoder512:
                    Value[1] = 0x01;
                    break;

                case LVEmsGlobal.EncoderEnum.Encoder1024:
                    Value[1] = 0x02;
                    break;

                case LVEmsGlobal.EncoderEnum.Encoder2048:
                    Value[1] = 0x03;
                    break;
            }

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.SetRelayOrEncoderTable;
            cmd.command = Value;
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;

            return cmd;
        }

        /// <summary>
        /// Compacts a 16-entry enable mask into the channel list and the reverse index. With
        /// channels 1, 3 and 4 enabled, inputs becomes 1, 3, 4, those channels map to 0, 1 and 2,
        /// and every other channel maps to -1. Slots past the new list keep their old values.
        /// </summary>
        protected void SetInputList(bool[] inputEnabled)
        {
            int count = 0;
            for (int i = 0; i < 16; i++)
            {
                this.inputIndexTable[i] = -1;

                if (inputEnabled[i])
                {
                    this.inputIndexTable[i] = count;
                    this.inputs[count] = (byte)i;

                    count++;
                }
            }

            // Setting NbInput recomputes the sample total and frequency from the new count.
            this.NbInput = count;

            // With filtration on, 8 or fewer channels (16 / count >= 2) get factor 2, and the list
            // is copied after itself: 1, 3, 4 becomes 1, 3, 4, 1, 3, 4 and NbInput becomes 6. With
            // 9 or more channels the factor stays 1 and nothing is copied, so the list always fits
            // the 16 slots.
            if (this.filtration && count != 0)
            {
                this.filtrationFactor = (16 / count >= 2) ? 2 : 1;
                for (int j = 0; j < this.filtrationFactor - 1; j++)
                    for (int i = 0; i < count; i++)
                        this.inputs[count + j * count + i] = this.inputs[i];
                this.NbInput = this.filtrationFactor * count;
            }
        }

        /// <summary>
        /// Stores the acquisition time. When the time and the input count are nonzero, it derives
        /// sampleFreq with the same truncating formula as the NbSampleTotal setter, so it gives the
        /// same rate whether called before or after the counts are set.
        /// </summary>
        protected void SetTotalTime(float time)
        {
            this.totalTime = time;
            if (time != 0 && this.nbInput != 0)
                this.sampleFreq = this.nbSampleTotal / this.nbInput / time;
        }

        /// <summary>
        /// Splits the period count round(72000000 / freq) into two factors of at most 65535. It
        /// writes the smaller factor minus one, then the larger, as big-endian words into bytes
        /// 0-3. At 1000 Hz the count is 72000, Factorize returns 36000 and 2, and the bytes are
        /// 0x00 0x01 0x8C 0xA0. A frequency of 0 writes four zeros.
        /// </summary>
        protected void SetTimer(float freq, ref byte[] initCmd)
        {
            int f1 = 0, f2 = 0;

            if (freq != 0)
            {
                int t = (int)(72000000 / freq + 0.5);
                this.Factorize(t, ref f1, ref f2);

                // Puts the smaller factor first; only that one is reduced by one.
                if (f2 < f1)
                {
                    int swp = f1;
                    f1 = f2; f2 = swp;
                }
                f1--;
            }

            initCmd[0] = (byte)(f1 >> 8);
            initCmd[1] = (byte)(f1 & 255);
            initCmd[2] = (byte)(f2 >> 8);
            initCmd[3] = (byte)(f2 & 255);
        }

        /// <summary>
        /// Greedily splits n into two products no greater than 65535. While the remainder x is
        /// above 65535, it takes one factor at a time from x and multiplies it into the larger
        /// product, or into the other one if that would pass 65535. A factor of 1 means the
        /// remainder is prime, and the loop stops.
        /// </summary>
        protected void Factorize(int n, ref int fout1, ref int fout2)
        {
            int out1 = 1, out2 = 1;
            int fact_aux = 0;
            int x = n;

            for (; x > 65535 && fact_aux != 1 && fact_aux != x; x /= fact_aux)
            {
                fact_aux = this.FindOneFactor(x);
                if (out1 > out2)
                {
                    if (out1 * fact_aux > 65535)
                        out2 *= fact_aux;
                    else
                        out1 *= fact_aux;
                }
                else
                {
                    if (out2 * fact_aux > 65535)
                        out1 *= fact_aux;
                    else
                        out2 *= fact_aux;
                }
            }

            // What is left of x goes to the smaller product; for 72000 the loop takes a single 2,
            // leaving 36000 for out1.
            if (out1 > out2)
                out2 *= x;
            else
                out1 *= x;

            // If a product still exceeds 65535, the whole split is redone for n - 1, and
            // recursively for lower values. The two outputs can then multiply to slightly less
            // than n, and the timer rate moves slightly off the request.
            while (out1 > 65535 || out2 > 65535)
                this.Factorize(n - 1, ref out1, ref out2);

            fout1 = out1;
            fout2 = out2;
        }

        /// <summary>
        /// Returns 2 for even n. For a perfect square it returns the root if that root is prime,
        /// and otherwise recurses into the root. In all other cases it returns the smaller factor a
        /// - k of n = a² - k². The result need not be prime, and it is 1 when n is prime.
        /// </summary>
        private int FindOneFactor(int n)
        {
            if (n % 2 == 0)
                return 2;

            int sqrtInt = (int)System.Math.Sqrt(n);
            if (sqrtInt == System.Math.Sqrt(n))
            {
                if (this.IsPrime(sqrtInt))
                    return sqrtInt;
                return this.FindOneFactor(sqrtInt);
            }

            // a starts just above the root. temp is the next odd step 2a + 1 and b the next odd
            // step 2k + 1, so diffSquares tracks a² - n - k² without multiplying. For n = 15, a =
            // 4 and diffSquares = 1; one b step makes it 0 with temp 9 and b 3, so (9 - 3) / 2 =
            // 3.
            int a = sqrtInt + 1;
            int temp = a * 2 + 1;
            int b = 1;
            int diffSquares = a * a - n;

            while (diffSquares != 0)
            {
                while (diffSquares < 0)
                {
                    diffSquares += temp;
                    temp += 2;
                }

                while (diffSquares > 0)
                {
                    diffSquares -= b;
                    b += 2;
                }
            }
            return (temp - b) / 2;
        }

        //***********************************************************************
        /// <summary>
        /// Determines whether the number t is prime.
        /// </summary>
        /// <param name="t">The number t.</param>
        /// <returns>Returns true if the number t is prime, false if not.</returns>
        private bool IsPrime(int t)
        {
            // Even numbers and numbers below 3 are settled here; only 2 among them is prime.
            if ((t % 2) == 0 || t < 3)
                return t == 2;

            // Trial division by odd divisors from 3. Once the quotient drops below the divisor, no
            // divisor up to the root remains. For 7, 7 / 3 = 2 < 3 gives true; for 9, remainder 0
            // ends the loop and gives false.
            int i = 3;
            int r;
            int c;
            r = 1;
            while (r != 0)
            {
                c = (int)(t / i);
                r = t - c * i;

                if (c < i) return true;
                i = i + 2;
            }
            return false;
        }

        protected static Object lockCmd = new Object();
    }

    class LV8540Controller : LVEmsInstrumentController
    {
        /// <summary>
        /// Default mode until Set8540Function runs. Set8540StartStop reads this field to choose its
        /// start or stop command.
        /// </summary>
        private LVEms8540.Function function = LVEms8540.Function.CSPrimeMoverCW;
        private LVEms8540.Power powerBtnState;

        private float torque;
        private float speed;
        private LV8540Receiver data8540Receiver;

        /// <summary>
        /// dr serves the inherited range queries, and dr2 receives every 8540 command.
        /// </summary>
        public LV8540Controller(LVAcqEmsDaiDataReceiver dr, LV8540Receiver dr2)
        {
            this.instrument = LVEmsGlobal.Instrument._8540Ctrl;
            this.dataReceiver = dr;
            this.data8540Receiver = dr2;
        }

        public bool Start8540()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.Initialize8540;
            cmd.command = new byte[0];
            cmd.length = 0;
            cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;

            // Returns whatever AddCommand8540 reports; the other senders in this class discard
            // that result.
            return this.data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
        }

        public bool Close8540()
        {
            return true;
        }

        public void Set8540Function(LVEms8540.Function value)
        {
            this.function = value;

            // Only Torque selects torque mode. Both prime-mover directions use speed mode, and the
            // later start command picks the direction.
            if (this.function == LVEms8540.Function.Torque)
            {
                LVEmsCommand cmd = new LVEmsCommand();
                cmd.name = LVEmsGlobal.Commands.SetTorqueMode8540;
                cmd.command = new byte[0];
                cmd.length = 0;
                cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
                data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
            }
            else
            {
                LVEmsCommand cmd = new LVEmsCommand();
                cmd.name = LVEmsGlobal.Commands.SetSpeedMode8540;
                cmd.command = new byte[0];
                cmd.length = 0;
                cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
                this.data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
            }
        }

        public void Set8540StartStop(LVEms8540.Power value)
        {
            this.powerBtnState = value;
            // Any state other than Start counts as a stop. A Start whose function is not one of
            // the three checked sends nothing.
            if (this.powerBtnState == LVEms8540.Power.Start)
            {
                if (this.function == LVEms8540.Function.Torque)
                {
                    LVEmsCommand cmd = new LVEmsCommand();
                    cmd.name = LVEmsGlobal.Commands.StartTorque8540;
                    cmd.command = new byte[0];
                    cmd.length = 0;
                    cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
                    data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
                }
                else if (this.function == LVEms8540.Function.CSPrimeMoverCW)
                {
                    LVEmsCommand cmd = new LVEmsCommand();
                    cmd.name = LVEmsGlobal.Commands.StartSpeedForward8540;
                    cmd.command = new byte[0];
                    cmd.length = 0;
                    cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
                    data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
                }
                else if (this.function == LVEms8540.Function.CSPrimeMoverCCW)
                {
                    LVEmsCommand cmd = new LVEmsCommand();
                    cmd.name = LVEmsGlobal.Commands.StartSpeedReverse8540;
                    cmd.command = new byte[0];
                    cmd.length = 0;
                    cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
                    data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
                }
            }
            else
            {
                if (this.function == LVEms8540.Function.Torque)
                {
                    LVEmsCommand cmd = new LVEmsCommand();
                    cmd.name = LVEmsGlobal.Commands.StopTorque8540;
                    // Stop commands carry one zero byte, unlike the empty start commands.
                    cmd.command = new byte[1];
                    cmd.command[0] = 0x00;
                    cmd.length = 0;
                    cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
                    data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
                }
                else
                {
                    LVEmsCommand cmd = new LVEmsCommand();
                    cmd.name = LVEmsGlobal.Commands.StopSpeed8540;
                    cmd.command = new byte[1];
                    cmd.command[0] = 0x00;
                    cmd.length = 0;
                    cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
                    this.data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
                }
            }
        }

        public void Set8540Speed(float value)
        {
            this.speed = value;

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.Set8540Speed;
            cmd.command = new byte[2];
            // The two-byte payload is filled by Utils.ConvertFloatInTwoBytes.
            Utils.ConvertFloatInTwoBytes(this.speed, ref cmd.command[0], ref cmd.command[1]);
            cmd.length = 0;
            cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
            this.data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
        }

        public void Set8540Torque(float value)
        {
            this.torque = value;

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.Set8540Torque;
            cmd.command = new byte[2];
            Utils.ConvertFloatInTwoBytes(this.torque, ref cmd.command[0], ref cmd.command[1]);
            cmd.length = 0;
            cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;
            this.data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.Always);
        }

        public void Refresh8540()
        {
            // Registers this controller with the receiver before asking for data; Init8540 only
            // registers.
            this.data8540Receiver.Set8540Controller(this);
            this.Ask8540data();
        }

        public void Init8540()
        {
            this.data8540Receiver.Set8540Controller(this);
        }

        /// <summary>
        /// Decodes a four-byte reply. Bytes 0-1 are a signed big-endian 16-bit value and bytes 2-3
        /// are unsigned big-endian hundredths, so 0xFF 0x38 0x04 0xB0 gives -200 and 12.0. data
        /// needs four bytes and realData two.
        /// </summary>
        public void ConvertData(byte[] data, float[] realData)
        {
            realData[0] = (short)(data[0] * 256 + data[1]);
            realData[1] = ((float)(data[2] * 256 + data[3])) / 100;
        }

        private bool Ask8540data()
        {
            byte[] Value = new byte[0];

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.Ask8540Data;
            cmd.command = Value;
            // This is the only command here with a nonzero length, 4, which matches the bytes
            // ConvertData reads. It is also the only one queued with IfNotAdded.
            cmd.length = 4;
            cmd.module = RaltaLia.GarmeTec.LVEmsCommon.LVEmsGlobal.Module.Module8540;

            return this.data8540Receiver.AddCommand8540(cmd, LVEmsGlobal.PoolAdding.IfNotAdded);
        }
    }
}
