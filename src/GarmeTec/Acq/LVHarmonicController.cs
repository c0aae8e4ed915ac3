/*
 * Sets up harmonic analysis on one selected input and turns the returned samples into harmonic
 * levels 0–40 plus two THD figures. It picks a sample count and rate that fit a whole number of
 * fundamental periods, then queues relay, acquisition and data-request commands on the shared
 * receiver. SetStartHarmonicAcq either acquires directly or, when the fundamental frequency type
 * is 2, starts an automatic run at 8192 samples and 8192 Hz. An automatic run leaves harmonicReady
 * false until FinishAutomaticAcq receives a frequency, retunes the sampling and asks for the real
 * data. FindFundamentalFreq can derive that frequency from samples. Command building and the
 * sampling settings share the base class's lockCmd, which ConvertDataForHarmonic also takes while
 * it reads them.
 */
using System;
using System.Text;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    internal class LVHarmonicController : LVEmsInstrumentController
    {
        /// <summary>
        /// Cleared when an automatic run is requested and set again by FinishAutomaticAcq; while it
        /// is false, SetStartHarmonicAcq does nothing, so a second start cannot overlap a pending
        /// automatic run.
        /// </summary>
        private bool harmonicReady = true;

        public LVHarmonicController(LVAcqEmsDaiDataReceiver dr)
        {
            instrument = LVEmsGlobal.Instrument.Harmonic;
            dataReceiver = dr;
            // fundamentalFreq is still 0 here, so no candidate passes FindEchFreq's range tests
            // and its defaults apply: 512 samples per input at 512000 Hz over one cycle.
            FindEchFreq();
        }

        public int FundamentalFrequencyType
        {
            get { return fundamentalFreqType; }
        }

        /// <summary>
        /// Only a true value while harmonicReady is set has any effect; false is ignored rather
        /// than stopping an acquisition.
        /// </summary>
        public void SetStartHarmonicAcq(Boolean value)
        {
            if (true == value)
            {
                if (true == harmonicReady)
                {
                    // Add the data converter to the acq data receiver
                    dataReceiver.SetHarmonicController(this);

                    lock (lockCmd)
                    {
                        // Type 2 is the automatic path; any other type acquires directly at the
                        // rate FindEchFreq last chose.
                        if (FundamentalFrequencyType != 2)
                        {
                            LVEmsCommand cmd;
                            // The relay table is queued first with IfNotAdded, so a copy already
                            // waiting is not duplicated; its result is not checked.
                            cmd = BuildRelayTable(InputRangeELow(), InputRangeILow());
                            dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded);
                            // The acquisition table is built only when the encoder is on or there
                            // are inputs and samples to take, and the data request follows only if
                            // that table was queued.
                            if (Encoder || ((NbInput != 0) && (NbSampleTotal != 0)))
                            {
                                cmd = BuildAcqTable();
                                if (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded))
                                {
                                    AskHarmonicData();
                                }
                            }
                        }
                        else
                        {
                            // The automatic run uses a fixed 8192 samples at 8192 Hz, one second
                            // per input, whatever fundamentalFreq holds.
                            NbSamplePerInput = 8192;
                            SampleFreq = 8192;
                            LVEmsCommand cmd;
                            cmd = BuildRelayTable(InputRangeELow(), InputRangeILow());
                            dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded);
                            if (Encoder || ((NbInput != 0) && (NbSampleTotal != 0)))
                            {
                                cmd = BuildAcqTable();
                                if (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded))
                                {
                                    AskHarmonicDataAutomatic();
                                    // Stays false until FinishAutomaticAcq, so repeated starts are
                                    // ignored in the meantime.
                                    harmonicReady = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Second half of an automatic run: the given frequency, or the network default when it is
        /// 0, sets the sampling before the same commands as the direct path are queued.
        /// harmonicReady is restored even when no command could be queued.
        /// </summary>
        public void FinishAutomaticAcq(float fundFreq)
        {
            // Called before taking lockCmd; FindEchFreq inside it takes the same lock for its own
            // writes.
            SetFundamentalFreq(fundFreq);
            lock (lockCmd)
            {
                LVEmsCommand cmd;
                cmd = BuildRelayTable(InputRangeELow(), InputRangeILow());
                dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded);
                if (Encoder || ((NbInput != 0) && (NbSampleTotal != 0)))
                {
                    cmd = BuildAcqTable();
                    if (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded))
                    {
                        AskHarmonicData();
                    }
                }
                harmonicReady = true;
            }
        }

        /// <summary>
        /// Stores the selected input, 0 meaning none, and passes the matching 16-slot enable
        /// pattern from GetInputState to the base class.
        /// </summary>
        public void SetHarmonicInput(int input)
        {
            harmonicInput = input;
 
            Boolean[] states = GetInputState();
            SetInputList(states);
        }

        public int GetHarmonicInput()
        {
            return harmonicInput;
        }

        public int NbCycles
        {
            get { return nbCycles; }
        }

        public void SetFundamentalFreq(float freq)
        {
            // Zero means no frequency was found; the default is chosen from the AC network
            // setting, 60 Hz for the Net120_60 and Net220_60 settings and 50 Hz otherwise.
            if (freq != 0)
            {
                fundamentalFreq = freq;
            }
            else
            {
                if ((LVEmsGlobal.ACNetwork.Net120_60 == dataReceiver.ACNetwork) || (LVEmsGlobal.ACNetwork.Net220_60 == dataReceiver.ACNetwork))
                {
                    fundamentalFreq = 60;
                }
                else
                {
                    fundamentalFreq = 50;
                }
            }
            // Every change of fundamental frequency reruns the sampling search, which also updates
            // nbCycles used to locate harmonic bins.
            FindEchFreq();
        }

        public void SetFundamentalFreqType(int type)
        {
            fundamentalFreqType = type;
        }

        public float GetFundamentalFreq()
        {
            return fundamentalFreq;
        }

        /// <summary>
        /// freqEch is a sample frequency whose reciprocal is passed as the sample period; a zero
        /// rate returns 0 instead of dividing, and SetFundamentalFreq turns that 0 into the network
        /// default.
        /// </summary>
        public float FindFundamentalFreq(float[] data, float freqEch)
        {
            LVInstrumentsCalcul cal = new LVInstrumentsCalcul(data);
            if (freqEch != 0)
            {
                return (float)cal.CalculFrequency(1.0 / freqEch);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// harmonicData must hold the array from GetHarmonics and at least indices 41 and 42, which
        /// receive the two THD percentages.
        /// </summary>
        public void ConvertDataForHarmonic(float[] data, float[] harmonicData)
        {
            int i;
            float[] harmData;
            LVInstrumentsCalcul cal;
            float[] harmoniques;
            // GetHarmonicData and GetHarmonics read NbSamplePerInput, which FindEchFreq writes
            // under this same lock.
            lock (lockCmd)
            {
                harmData = GetHarmonicData(data);
                cal = new LVInstrumentsCalcul(harmData);
                harmoniques = GetHarmonics(harmData);
            }

            for (i = 0; i < harmoniques.Length; i++)
            {
                harmonicData[i] = harmoniques[i];
            }
            // Computation of the THD
            Double RMSTotal = cal.CalculRMSTotal();
            Double DCComponent = cal.CalculDC();
            // Index 1 is the fundamental, since GetHarmonics stores harmonic h at index h.
            Double RMSFunda = harmonicData[1];

            // Both figures remove DC from the total RMS and the numerator also removes the
            // fundamental. Example: total 10, DC 0, fundamental 8 gives denominator 10 and
            // numerator 6, so index 41 is 60 and index 42 is 75.
            Double denominatorOne = Math.Sqrt(RMSTotal * RMSTotal - DCComponent * DCComponent);
            Double nominatorOne = Math.Sqrt(RMSTotal * RMSTotal - DCComponent * DCComponent - RMSFunda * RMSFunda);
            
            // With no AC content the ratios are undefined, so both THD slots get the marker value
            // 1000000.
            if (denominatorOne == 0.0)
            {
                harmonicData[41] = 1000000;
                harmonicData[42] = 1000000;
            }
            else
            {
                harmonicData[41] = (float)((nominatorOne / denominatorOne) * 100);
                harmonicData[42] = (float)((nominatorOne / RMSFunda) * 100);
            }
        }

        /// <summary>
        /// Tries 1 to 15 cycles and sample counts 512, 1024 … 16384; each rate is count / cycles ×
        /// fundamental and must be under 512000 and above 100000, or above 16000 when the
        /// fundamental is below 7 Hz. The rate closest, relative to itself, to 12E6 divided by a
        /// whole number wins, and with &lt;= a later equal candidate replaces an earlier one.
        /// </summary>
        private void FindEchFreq()
        {
            // Starts at 1 so the first candidate in range replaces the defaults; if none is in
            // range, 512 samples at 512000 Hz and one cycle remain.
            float minmax = 1;
            float newFreq = 512000;
            int newnbech = 512;

            nbCycles = 1;
            for (int tmpnbcycle = 1; tmpnbcycle <= 15; tmpnbcycle++)
            {
                for (int tmpnbech = 512; tmpnbech <= 16384; tmpnbech = (tmpnbech << 1))
                {
                    float tmpfreq = (float)tmpnbech / (float)tmpnbcycle * fundamentalFreq;  // Freq Ech. tmp
                    if (fundamentalFreq < 7)
                    {
                        if ((tmpfreq < 512000) && (tmpfreq > 16000))
                        {
                            // Nearest whole divisor of 12E6 and the relative gap to the rate it
                            // yields. Example: fundamental 50, one cycle, 4096 samples gives
                            // 204800; 12E6 / 204800 ≈ 58.6 rounds to 59, 12E6 / 59 ≈ 203389.8, gap
                            // ≈ 0.0069.
                            float tmpnbperiode = (float)Math.Floor(12E6f / tmpfreq + 0.5f);
                            float tmpmax = Math.Abs(tmpfreq - 12E6f / tmpnbperiode) / tmpfreq;
                            if (tmpmax <= minmax)
                            {
                                minmax = tmpmax;
                                nbCycles = tmpnbcycle;
                                newnbech = tmpnbech;
                                newFreq = tmpfreq;
                            }
                        }
                    }
                    else
                    {
                        if ((tmpfreq < 512000) && (tmpfreq > 100000))
                        {
                            float tmpnbperiode = (float)Math.Floor(12E6f / tmpfreq + 0.5f);
                            float tmpmax = Math.Abs(tmpfreq - 12E6f / tmpnbperiode) / tmpfreq;
                            if (tmpmax <= minmax)
                            {
                                minmax = tmpmax;
                                nbCycles = tmpnbcycle;
                                newnbech = tmpnbech;
                                newFreq = tmpfreq;
                            }
                        }
                    }
                }
            }
            // Only the two base-class settings are written under the lock; nbCycles was already
            // set without it.
            lock(lockCmd)
            {
                NbSamplePerInput = newnbech;
                SampleFreq = newFreq;
            }
        }

        /// <summary>
        /// Maps the 1-based input to a slot: inputs 1–4 go to even slots 0, 2, 4, 6, inputs 5–8 to
        /// odd slots 1, 3, 5, 7 (input 6 gives 6 × 2 − 9 = 3), higher inputs to input − 1. Zero or
        /// negative leaves every slot off.
        /// </summary>
        private Boolean[] GetInputState()
        {
            Boolean[] states = new Boolean[16];
            for (int i = 0; i < 16; i++)
            {
                states[i] = false;
            }
            if (harmonicInput > 0)
            {
                if ((harmonicInput >= 1) && (harmonicInput <= 4))
                {
                    states[harmonicInput * 2 - 2] = true;
                }
                else if ((harmonicInput >= 5) && (harmonicInput <= 8))
                {
                    states[harmonicInput * 2 - 9] = true;
                }
                else
                {
                    states[harmonicInput - 1] = true;
                }
            }
            return states;
        }

        /// <summary>
        /// Data requests are queued with Always, unlike the table commands, with a reply length of
        /// NbSampleTotal × 2.
        /// </summary>
        private Boolean AskHarmonicData()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.AskHarmonicData;
            cmd.command = new byte[1];
            cmd.command[0] = 1;
            cmd.length = NbSampleTotal * 2;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always));
        }

        /// <summary>
        /// Same as AskHarmonicData except for the command name.
        /// </summary>
        private Boolean AskHarmonicDataAutomatic()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.AskHarmonicDataAutomatic;
            cmd.command = new byte[1];
            cmd.command[0] = 1;
            cmd.length = NbSampleTotal * 2;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always));
        }

        /// <summary>
        /// Returns HARMONIC_DATA_SIZE values with index h holding harmonic h for h from 0 to 40;
        /// any exception during the transform or indexing yields all zeros.
        /// </summary>
        private float[] GetHarmonics(float[] harmonicBuffer)
        {
            float[] harmValue = new float[LVAcqEmsDaiDataReceiver.HARMONIC_DATA_SIZE];
            try
            {
                // The FFT routine takes a 1-based buffer: samples go at 1..N, positions N+1..2N
                // are zeroed and index 0 is unused.
                float[] complexBuffer = new float[2 * NbSamplePerInput + 1];
                for (int j = 0; j < NbSamplePerInput; j++)
                {
                    complexBuffer[j + 1] = harmonicBuffer[j];
                    complexBuffer[j + 1 + NbSamplePerInput] = 0;
                }
                LVInstrumentsCalcul.CalculFFT(ref complexBuffer, (ulong)NbSamplePerInput, 1);
                // Shifts the result down one place so bin k sits at index k.
                for (int j = 0; j < complexBuffer.Length - 1; j++)
                {
                    complexBuffer[j] = complexBuffer[j + 1];
                }
                // Bins 1 to N/2 are scaled by √2/N and bin 0 by 1/N; index 1 is later treated as
                // the fundamental's RMS in the THD.
                for (int j = 1; j <= NbSamplePerInput / 2; j++)
                {
                    complexBuffer[j] = (float)Math.Abs(Math.Sqrt(2) / NbSamplePerInput * complexBuffer[j]);
                }
                complexBuffer[0] = (float)Math.Abs((complexBuffer[0] / NbSamplePerInput));
                // The window spans nbCycles fundamental periods, so harmonic h lies in bin h ×
                // nbCycles; with 3 cycles the 5th harmonic is read from bin 15.
                for (int j = 0; j <= 40; j++)
                {
                    harmValue[j] = complexBuffer[j * nbCycles];
                }
            }
            catch
            {
                for (int j = 0; j < LVAcqEmsDaiDataReceiver.HARMONIC_DATA_SIZE; j++)
                {
                    harmValue[j] = 0;
                }
            }
            return (harmValue);
        }

        /// <summary>
        /// Copies the first NbSamplePerInput values unchanged when an input is selected; returns
        /// zeros when harmonicInput is 0 or when data is too short and indexing throws.
        /// </summary>
        private float[] GetHarmonicData(float[] data)
        {
            float[] chanValue = new float[NbSamplePerInput];
            try
            {
                if (harmonicInput != 0)
                {
                    for (int j = 0; j < NbSamplePerInput; j++)
                    {
                        chanValue[j] = data[j];
                    }
                }
                else
                {
                    for (int j = 0; j < NbSamplePerInput; j++)
                    {
                        chanValue[j] = 0;
                    }
                }
            }
            catch
            {
                for (int j = 0; j < NbSamplePerInput; j++)
                {
                    chanValue[j] = 0;
                }
            }
            return (chanValue);
        }
        /// <summary>
        /// 0 means no input; GetInputState then enables nothing and GetHarmonicData returns zeros.
        /// </summary>
        private int harmonicInput;
        private float fundamentalFreq;
        /// <summary>
        /// 2 selects the automatic start path in SetStartHarmonicAcq.
        /// </summary>
        private int fundamentalFreqType;
        /// <summary>
        /// Number of fundamental periods in one acquisition window, chosen by FindEchFreq and used
        /// to locate harmonic bins.
        /// </summary>
        private int nbCycles;
    }
}
