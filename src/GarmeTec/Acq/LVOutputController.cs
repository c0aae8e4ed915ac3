using System;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Settings;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Output controller: the settings of the analog outputs AO1 and AO2, the input relays and the
    /// encoder resolution. The setters only store; each Update* queues the table that applies
    /// them.
    /// </summary>
    internal class LVOutputController : LVEmsInstrumentController
    {
        public LVOutputController(LVAcqEmsDaiDataReceiver dr)
        {
            dataReceiver = dr;
        }

        /// <summary>
        /// The raw count of the output, between GetOutputAOMin and GetOutputAOMax.
        /// </summary>
        public void SetAnalogOutputValue(int index, int value)
        {
            aoValue[index] = value;
        }

        public void SetAnalogOutputFunction(int index, LVEmsAnalogOutput.FunctionType value)
        {
            aoFunction[index] = value;
        }

        public void SetAnalogOutputWaveform(int index, LVEmsAnalogOutput.Waveform value)
        {
            aoWaveform[index] = value;
        }

        public void SetAnalogOuputFrequency(int index, float value)
        {
            aoFrequency[index] = value;
        }

        public void SetAnalogOuputAmplitude(int index, float value)
        {
            aoAmplitude[index] = value;
        }

        public void SetAnalogOutputStartStop(int index, StartStopStatus value)
        {
            aoStartStop[index] = value;
        }

        public void UpdateEncoderPPR(LVEmsGlobal.EncoderEnum value)
        {
            dataReceiver.AddCommand9063(BuildEncoderPPRTable(value), LVEmsGlobal.PoolAdding.IfNotAdded);
        }

        /// <summary>
        /// Sends the relays of the ranges the receiver holds.
        /// </summary>
        public void UpdateRange()
        {
            dataReceiver.AddCommand9063(BuildRelayTable(InputRangeELow(), InputRangeILow()), LVEmsGlobal.PoolAdding.IfNotAdded);
        }

        /// <summary>
        /// Table layout: bytes 0-1 the AO1 count with 16 added to its high byte, bytes 2-3 the AO2
        /// count with 80 added (as GarmeTecPtsVirtual reads them); then for AO1 at byte 4 and AO2
        /// at byte 10: function, waveform, frequency and amplitude in tenths (two big-endian bytes
        /// each); byte 16: bit 0 AO1 started, bit 1 AO2 started. A table still queued is replaced.
        /// </summary>
        public void UpdateAnalogOutputs()
        {
            byte[] table = new byte[17];
            table[0] = (byte)(16 + (aoValue[0] >> 8));
            table[1] = (byte)(aoValue[0] & 0xff);
            table[2] = (byte)(80 + (aoValue[1] >> 8));
            table[3] = (byte)(aoValue[1] & 0xff);
            for (int i = 0; i < 2; i++)
            {
                table[4 + i * 6] = (byte)aoFunction[i];
                table[5 + i * 6] = (byte)aoWaveform[i];
                Utils.ConvertFloatInTwoBytes(aoFrequency[i] * 10, ref table[6 + i * 6], ref table[7 + i * 6]);
                Utils.ConvertFloatInTwoBytes(aoAmplitude[i] * 10, ref table[8 + i * 6], ref table[9 + i * 6]);
                if (aoStartStop[i] == StartStopStatus.Started)
                {
                    table[16] |= (byte)(1 << i);
                }
            }

            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.SetOutputTable;
            cmd.command = table;
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;
            dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Replace);
        }

        private int[] aoValue = new int[2];
        private LVEmsAnalogOutput.FunctionType[] aoFunction = new LVEmsAnalogOutput.FunctionType[2];
        private LVEmsAnalogOutput.Waveform[] aoWaveform = new LVEmsAnalogOutput.Waveform[2];
        private float[] aoFrequency = new float[2];
        private float[] aoAmplitude = new float[2];
        private StartStopStatus[] aoStartStop = new StartStopStatus[2];
    }
}
