/*
 * Runs a series compensation acquisition on the metering machinery it inherits. Set NbCycles
 * before calling SetStartSCAcq, because the sample frequency is computed from it. Starting
 * registers this controller with the receiver. Then, under lockCmd, it queues the relay table and,
 * when allowed, the acquisition table. The data request is sent only if that table was accepted.
 * Passing false does nothing.
 */
using System;
using System.Collections;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Series compensation controller: a metering acquisition of its own meters, asked with
    /// AskSeriesCompensationData; its records are read as SeriesCompensationData.
    /// </summary>
    internal class LVSeriesCompensationController : LVMeteringController
    {
        public LVSeriesCompensationController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }

        public int NbCycles
        {
            set
            {
                nbCycles = value;
                // Keeps its own copy for the sample frequency and also hands the value to the
                // metering base.
                SetNbCycles(value);
            }
            get { return nbCycles; }
        }

        public void SetSCInputs(int meter, ArrayList input)
        {
            SetMeteringInputs(meter, input);
        }

        public void SetStartSCAcq(Boolean value)
        {
            if (true == value)
            {
                dataReceiver.SetSeriesCompensationController(this);

                lock (lockCmd)
                {
                    // As metering: the window covers nbCycles base periods.
                    SampleFreq = BaseFreq * NbSamplePerInput / nbCycles;
                    LVEmsCommand cmd;
                    cmd = BuildRelayTable(InputRangeELow(), InputRangeILow());
                    dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded);
                    // An encoder alone is enough to acquire; without one, zero inputs or zero
                    // samples skip both the acquisition table and the request.
                    if (Encoder || ((NbInput != 0) && (NbSampleTotal != 0)))
                    {
                        cmd = BuildAcqTable();
                        if (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded))
                        {
                            AskSeriesCompensationData();
                        }
                    }
                }
            }
        }

        private Boolean AskSeriesCompensationData()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.AskSeriesCompensationData;
            cmd.command = new byte[1];
            cmd.command[0] = 1;
            // An encoder adds 256 words after the samples, two bytes each: 1000 samples give 2512
            // bytes instead of 2000.
            cmd.length = Encoder ? (NbSampleTotal + 256) * 2 : NbSampleTotal * 2;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always));
        }

        private int nbCycles;
    }
}
