/*
 * Measures RMS, phase and frequency for eight inputs in two steps. SetStartPhasorAcq queues a
 * fixed-size acquisition of the reference input chosen with SetPhasorRef. FinishPhasorAcq then
 * takes a frequency, sizes the acquisition time, and queues relay and acquisition tables and the
 * data request for the inputs switched on with SetPhasorInput. ConvertDataForPhasor splits the
 * interleaved reply by channel and writes three values per input, using the same mapping of inputs
 * 0–3 to even slots and 4–7 to odd slots as GetInputState.
 */
using System;
using System.Text;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    internal class LVPhasorController : LVEmsInstrumentController
    {
        public LVPhasorController(LVAcqEmsDaiDataReceiver dr)
        {
            instrument = LVEmsGlobal.Instrument.Phasor;
            dataReceiver = dr;
            // Fixed 1024 samples per input for the data acquisition; the reference request uses
            // its own fixed reply length.
            NbSamplePerInput = 1024;
        }

        public void SetStartPhasorAcq(Boolean value)
        {
            if (true == value)
            {
                dataReceiver.SetPhasorController(this);

                lock (lockCmd)
                {
                    // The reference request is queued only if its init table was accepted.
                    if (SetInitTableForPhasorRef())
                    {
                        AskPhasorRef();
                    }
                }
            }
        }

        public void FinishPhasorAcq(float freq)
        {
            // Rate is the frequency times half the sample count times the input count, clamped to
            // 10000–512000. Unclamped, the total time NbInput × N / rate equals 2 / freq: 50 Hz
            // with 4 inputs gives 102400 and 0.04. With no inputs the rate clamps to 10000 and the
            // time is 0.
            float bandwith = (float)(freq * NbSamplePerInput / 2.0 * NbInput);
            if (bandwith < 10000)
            {
                bandwith = 10000;
            }
            else if (bandwith > 512000)
            {
                bandwith = 512000;
            }
            SetTotalTime((float)(NbInput * NbSamplePerInput / bandwith));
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
                        AskPhasorData();
                    }
                }
            }
        }

        /// <summary>
        /// input is 0–7 and out-of-range values throw; the 16-slot enable pattern is rebuilt on
        /// every call.
        /// </summary>
        public void SetPhasorInput(int input, OnOffEnumFullText state)
        {
            phasorInput[input] = state;
 
            Boolean[] states = GetInputState();
            SetInputList(states);
        }

        public OnOffEnumFullText GetPhasorInput(int input)
        {
            return (phasorInput[input]);
        }

        public void SetPhasorRef(int input)
        {
            // Stored after FromOrgToAcq conversion and later cast to one byte of the reference
            // init table.
            phasorRef = LVEmsGlobal.FromOrgToAcq(input);
        }

        public int GetPhasorRef()
        {
            return phasorRef;
        }

        /// <summary>
        /// phasorData needs 24 entries: for input i, RMS at 3i, phase in degrees at 3i + 1 and
        /// frequency at 3i + 2. Inputs that are off, or whose indexing throws, are zero-filled and
        /// still computed.
        /// </summary>
        public void ConvertDataForPhasor(float[] data, float[] phasorData)
        {
            float[][] chanValue = new float[8][];

            for (int i = 0; i < phasorInput.GetLength(0); i++)
            {
                chanValue[i] = new float[NbSamplePerInput];
                try
                {
                    if (phasorInput[i] == OnOffEnumFullText.On)
                    {
                        int k = i;
                        int index;
                        // Same slot mapping as GetInputState: input 2 reads slot 4 and input 5
                        // reads slot 3.
                        if ((k >= 0) && (k < 4))
                        {
                            index = inputIndexTable[k * 2];
                        }
                        else if ((k >= 4) && (k < 8))
                        {
                            index = inputIndexTable[(k - 4) * 2 + 1];
                        }
                        else
                        {
                            index = inputIndexTable[k];
                        }
                        for (int j = 0; j < NbSamplePerInput; j++)
                        {
                            chanValue[i][j] = data[index + j * NbInput];
                        }
                    }
                    else
                    {
                        for (int j = 0; j < NbSamplePerInput; j++)
                        {
                            chanValue[i][j] = 0;
                        }
                    }
                }
                catch
                {
                    for (int j = 0; j < NbSamplePerInput; j++)
                    {
                        chanValue[i][j] = 0;
                    }
                }

                // Compute the phasor data.
                LVInstrumentsCalcul cal = new LVInstrumentsCalcul(chanValue[i]);

                // RMS value calculation
                phasorData[i * 3] = (float)cal.CalculRMS();

                // Real and imaginary parts are interleaved here, unlike the harmonic buffer:
                // sample j at 2j + 1, zero at 2j + 2, index 0 unused.
                float[] buffer = new float[2 * NbSamplePerInput + 1];
                for (int j = 0; j < NbSamplePerInput; j++)
                {
                    buffer[2 * j + 1] = chanValue[i][j];
                    buffer[2 * j + 2] = 0;
                }
                // After the transform, the value at NbSamplePerInput + 2 is negated and converted
                // from radians to degrees as the phase.
                LVInstrumentsCalcul.CalculFFT(ref buffer, (ulong)NbSamplePerInput, 1);

                // Phase shift value calculation
                phasorData[i * 3 + 1] = (float)(-buffer[NbSamplePerInput + 2] * 180.0 / Math.PI);

                // The frequency is measured from the time samples using the current SampleFreq's
                // period.
                Double period = 1 / SampleFreq;
                // Frequency calculation dependent on the Sample frequency
                phasorData[i * 3 + 2] = (float)cal.CalculFrequency(period);
            }
        }

        /// <summary>
        /// Inputs 0–3 land on even slots 0–6 and inputs 4–7 on odd slots 1–7; slots 8–15 stay off.
        /// </summary>
        private Boolean[] GetInputState()
        {
            Boolean[] states = new Boolean[16];
            for (int i = 0; i < 16; i++)
            {
                states[i] = false;
            }
            states[0] = (phasorInput[0] == OnOffEnumFullText.On);
            states[1] = (phasorInput[4] == OnOffEnumFullText.On);
            states[2] = (phasorInput[1] == OnOffEnumFullText.On);
            states[3] = (phasorInput[5] == OnOffEnumFullText.On);
            states[4] = (phasorInput[2] == OnOffEnumFullText.On);
            states[5] = (phasorInput[6] == OnOffEnumFullText.On);
            states[6] = (phasorInput[3] == OnOffEnumFullText.On);
            states[7] = (phasorInput[7] == OnOffEnumFullText.On);
            return states;
        }

        private Boolean SetInitTableForPhasorRef()
        {
            // 31-byte table for the reference acquisition: SetTimer fills it for 12800 first, then
            // bytes 4, 5, 6 and 23 are set, with byte 6 carrying phasorRef.
            Byte[] bufferCmd = new Byte[31];
            // Command channel 0 (Phasor ref)
            SetTimer(12800F, ref bufferCmd);
            bufferCmd[4] = 8;
            bufferCmd[5] = 1;
            bufferCmd[6] = (byte)phasorRef;
            bufferCmd[23] = 0;

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.SetInitTableForPhasorRef;
            cmd.command = bufferCmd;
            // The table command gets reply length 0; only the Ask commands set one.
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded));
        }

        private Boolean AskPhasorRef()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.AskPhasorRef;
            cmd.command = new byte[1];
            cmd.command[0] = 1;
            // Fixed 4096, independent of NbInput and NbSampleTotal.
            cmd.length = 1024 * 2 * 2;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always));
        }

        private Boolean AskPhasorData()
        {

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.AskPhasorData;
            cmd.command = new byte[1];
            cmd.command[0] = 1;
            cmd.length = NbSampleTotal * 2;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always));
        }

        private int phasorRef;
        /// <summary>
        /// One on/off state per input 0–7, each starting at the enum's default value.
        /// </summary>
        private OnOffEnumFullText[] phasorInput = new OnOffEnumFullText[8];
    }
}
