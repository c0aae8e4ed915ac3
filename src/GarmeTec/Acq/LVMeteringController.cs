/*
 * Acquires raw time samples for up to 18 meters, each holding a list of input numbers, and merges
 * those lists into a 16-slot enable pattern plus an encoder flag. SetStartMeteringAcq derives the
 * sample frequency from BaseFreq, the fixed 2048 samples per input and nbCycles, then queues relay
 * and acquisition tables and a data request on the shared receiver. ConvertData later splits the
 * interleaved reply into one block per slot, with the encoder value after them. BaseFreq and
 * SetNbCycles must be set before starting, since both feed the rate.
 */
using System;
using System.Text;
using System.Collections;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    internal class LVMeteringController : LVEmsInstrumentController
    {
        public LVMeteringController(LVAcqEmsDaiDataReceiver dr)
        {
            instrument = LVEmsGlobal.Instrument.Metering;
            dataReceiver = dr;
            // Fixed at 2048; ConvertData's encoder index 32768 equals 16 × 2048 and depends on
            // this count.
            NbSamplePerInput = 2048;
            // Eighteen empty lists, so GetInputState can walk every meter before any
            // SetMeteringInputs call.
            meteringMeter = new ArrayList[18];
            for (int i = 0; i < 18; i++)
            {
                meteringMeter[i] = new ArrayList();
            }
        }

        public void SetNbCycles(int cycles)
        {
            nbCycles = cycles;
        }

        public void SetStartMeteringAcq(Boolean value)
        {
            if (true == value)
            {
                // Add the data converter to the acq data receiver
                dataReceiver.SetMeteringController(this);

                lock (lockCmd)
                {
                    // Rate that fits NbSamplePerInput samples into nbCycles periods of BaseFreq.
                    // Example: 50 × 2048 / 4 = 25600. nbCycles starts at 0, so SetNbCycles must be
                    // called first with a nonzero value.
                    SampleFreq = BaseFreq * NbSamplePerInput / nbCycles;
                    LVEmsCommand cmd;
                    cmd = BuildRelayTable(InputRangeELow(), InputRangeILow());
                    dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded);
                    if (Encoder || ((NbInput != 0) && (NbSampleTotal != 0)))
                    {
                        cmd = BuildAcqTable();
                        // The data request is queued only when the acquisition table was accepted.
                        if (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded))
                        {
                            AskMeteringData();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// meter must be 0–17; the list is stored as given, not copied, and its elements must be
        /// boxed ints. Each call rebuilds the enable pattern and Encoder from all 18 lists.
        /// </summary>
        public void SetMeteringInputs(int meter, ArrayList input)
        {
            meteringMeter[meter] = input;
            inputEnabled = GetInputState();
            SetInputList(inputEnabled);
        }

        public Boolean[] GetInputEnabled()
        {
            return inputEnabled;
        }

        public int GetNbSamplePerInput()
        {
            return NbSamplePerInput;
        }

        public void ConvertData(float[] data, float[] meteringData)
        {
            int index = 0;

            // Slot i fills meteringData[i × N] to [i × N + N − 1]; sample j is read from the
            // interleaved reply at the slot's inputIndexTable offset plus j × NbInput. Disabled
            // slots, and any slot whose indexing throws, are zero-filled.
            for (int i = 0; i < 16; i++)
            {
                try
                {
                    if (inputEnabled[i])
                    {
                        index = inputIndexTable[i];
                        for (int j = 0; j < NbSamplePerInput; j++)
                        {
                            meteringData[i * NbSamplePerInput + j] = data[index + j * NbInput];
                        }
                    }
                    else
                    {
                        for (int j = 0; j < NbSamplePerInput; j++)
                        {
                            meteringData[i * NbSamplePerInput + j] = 0;
                        }
                    }
                }
                catch
                {
                    for (int j = 0; j < NbSamplePerInput; j++)
                    {
                        meteringData[i * NbSamplePerInput + j] = 0;
                    }
                }
            }
            if (Encoder) // Encoder is the last channel
            {
                // The encoder reading is the last element of data and goes just past the 16
                // channel blocks.
                meteringData[32768] = data[data.Length-1];
            }
        }
        
        public float BaseFreq
        {
            set { baseFreq = value; }
            get { return baseFreq; }
        }

        private Boolean AskMeteringData()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.AskMeteringData;
            cmd.command = new byte[1];
            cmd.command[0] = 1;
            // With the encoder on, 256 extra samples are counted before doubling.
            if (Encoder)
            {
                cmd.length = (NbSampleTotal + 256) * 2;
            }
            else
            {
                cmd.length = NbSampleTotal * 2;
            }
            cmd.module = LVEmsGlobal.Module.Module9063;
            return (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always));
        }

        private Boolean[] GetInputState()
        {
            Boolean[] states = new Boolean[16];
            for (int i = 0; i < 16; i++)
            {
                states[i] = false;
            }
            // Reset first so removing input 16 from every meter turns the encoder off.
            Encoder = false;
            for (int i = 0; i < 18; i++)
            {
                for (int j = 0; j < meteringMeter[i].Count; j++)
                {
                    // Input numbers are 0-based: 0–3 map to even slots 0, 2, 4, 6; 4–7 to odd
                    // slots 1, 3, 5, 7 (5 gives 3); 8–15 keep their number; 16 turns on the
                    // encoder; other values are ignored. An input listed by several meters just
                    // sets the same flag again.
                    if (((int)meteringMeter[i][j] >= 0) && ((int)meteringMeter[i][j] <= 3))
                    {
                        states[(int)meteringMeter[i][j] * 2] = true;
                    }
                    else if (((int)meteringMeter[i][j] >= 4) && ((int)meteringMeter[i][j] <= 7))
                    {
                        states[((int)meteringMeter[i][j] - 4)*2+1] = true;
                    }
                    else if (((int)meteringMeter[i][j] >= 8) && ((int)meteringMeter[i][j] <= 15))
                    {
                        states[(int)meteringMeter[i][j]] = true;
                    }
                    else if ((int)meteringMeter[i][j] == 16)
                    {
                        Encoder = true;
                    }
                }
            }
            return states;
        }

        /// <summary>
        /// Input lists per meter, indexed 0–17.
        /// </summary>
        ArrayList[] meteringMeter;
        private Boolean[] inputEnabled = new Boolean[16];
        private float baseFreq;
        private int nbCycles;
    }
}
