using System;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Scope controller: eight channels, each showing an input numbered as LVEmsScope.Input (E1 to
    /// E4, I1 to I4, the powers P1 to P4 of E and I of the same number, AI1 to AI8). A trace holds
    /// NB_SCOPE_HARD_ACQ_POINTS points over the time base. Trigger type 0 runs free, 1 triggers
    /// here on the source input at the level and slope, 2 leaves the trigger to the module on the
    /// external source.
    /// </summary>
    internal class LVScopeController : LVEmsInstrumentController
    {
        /// <summary>
        /// Record of a trace: the points of the eight channels one channel after the other, then
        /// the trigger point (-1 when the trace was not triggered here).
        /// </summary>
        public const int SCOPE_DATA_SIZE = LVEmsScope.NB_SCOPE_CHANNEL * LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS + 1;

        public LVScopeController(LVAcqEmsDaiDataReceiver dr)
        {
            dataReceiver = dr;
        }

        /// <summary>
        /// Queues one trace. The software trigger needs room to find its crossing, so it acquires
        /// NB_SCOPE_ACQ_POINTS points per input and keeps NB_SCOPE_HARD_ACQ_POINTS of them; the
        /// module's trigger sends those only. False stops as InterruptScopeAcq does.
        /// </summary>
        public LVEmsGlobal.ErrorType SetStartScopeAcq(Boolean value, int units)
        {
            if (true == value)
            {
                dataReceiver.SetScopeController(this);

                lock (lockCmd)
                {
                    interrupted = false;
                    scopeUnits = units;
                    TrigHardware = (trigType == 2);
                    Sync = TrigHardware && (trigSourceExt == (int)LVEmsScope.SourceExt.Sync);
                    TrigSource = GetTrigSource();
                    NbSamplePerInput = TrigHardware ? LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS : LVEmsScope.NB_SCOPE_ACQ_POINTS;
                    SetInputList(GetInputState());
                    SampleFreq = LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS / timeBase;
                    LVEmsCommand cmd;
                    cmd = BuildRelayTable(InputRangeELow(), InputRangeILow());
                    dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded);
                    if (NbInput != 0)
                    {
                        cmd = BuildAcqTable();
                        if (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded))
                        {
                            AskScopeData();
                        }
                    }
                }
            }
            else
            {
                InterruptScopeAcq();
            }
            return LVEmsGlobal.ErrorType.NO_ERROR;
        }

        /// <summary>
        /// The trace asked for and not yet received is dropped, and the receiver stops waiting for
        /// the module's trigger.
        /// </summary>
        public void InterruptScopeAcq()
        {
            interrupted = true;
        }

        public bool Interrupted
        {
            get { return interrupted; }
        }

        public void SetScopeChInput(int channelNo, int input)
        {
            scopeChInput[channelNo] = input;
        }

        public int[] GetScopeChInput()
        {
            return scopeChInput;
        }

        /// <summary>
        /// The time the trace spans, in seconds.
        /// </summary>
        public void SetTimeBase(float timeBase)
        {
            this.timeBase = timeBase;
        }

        public void SetScopePeakDetect(bool peakDetect)
        {
            PeakDetect = peakDetect;
        }

        public void SetScopeTrigType(int type)
        {
            trigType = type;
        }

        public void SetScopeTrigSource(int source)
        {
            trigSource = source;
        }

        public void SetScopeTrigSourceExt(int sourceExt)
        {
            trigSourceExt = sourceExt;
        }

        public int GetTrigSourceExt()
        {
            return trigSourceExt;
        }

        /// <summary>
        /// Acquisition channel of the trigger source, the external one for type 2; 0 when the
        /// source is no acquired input (a power, Pm, Sync), whose level is only compared here.
        /// </summary>
        public int GetTrigSource()
        {
            return Math.Max(InputToChannel((trigType == 2) ? trigSourceExt : trigSource), 0);
        }

        /// <summary>
        /// level is compared to the traces here; convertedValue, the module's count of it, goes
        /// into the acquisition table.
        /// </summary>
        public void SetScopeTrigLevel(float level, float convertedValue)
        {
            trigLevel = level;
            TrigLevel = (int)convertedValue;
        }

        /// <summary>
        /// As LVTrigger.SlopeType: 0 rising, 1 falling.
        /// </summary>
        public void SetScopeTrigSlope(int slope)
        {
            TrigSlopePos = (slope == (int)LVTrigger.SlopeType.Positive);
        }

        /// <summary>
        /// Points of the trace shown before the trigger point.
        /// </summary>
        public void SetScopeTrigDelay(int delay)
        {
            TrigDelay = delay;
        }

        /// <summary>
        /// With filtration each input is acquired twice per point (see SetInputList) and the two
        /// samples are averaged.
        /// </summary>
        public void SetScopeFiltration(bool filtration)
        {
            this.filtration = filtration;
        }

        /// <summary>
        /// Turns the interleaved values of a trace into the record; false, and no record, when the
        /// acquisition was interrupted.
        /// </summary>
        public bool ConvertDataForScope(float[] data, float[] scopeData)
        {
            lock (lockCmd)
            {
                if (interrupted)
                {
                    return false;
                }
                int factor = filtration ? filtrationFactor : 1;
                int count = NbInput / factor;
                float[][] chanValue = new float[16][];
                for (int i = 0; i < 16; i++)
                {
                    if (inputIndexTable[i] < 0)
                    {
                        continue;
                    }
                    chanValue[i] = new float[NbSamplePerInput];
                    for (int j = 0; j < NbSamplePerInput; j++)
                    {
                        for (int k = 0; k < factor; k++)
                        {
                            chanValue[i][j] += data[inputIndexTable[i] + k * count + j * NbInput] / factor;
                        }
                    }
                }

                // The software trigger looks for the first crossing that leaves TrigDelay points
                // before it and a whole trace after it.
                int points = LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS;
                int start = 0;
                int trigPoint = -1;
                float[] source = (trigType == 1) ? GetTrace(trigSource, chanValue) : null;
                if (source != null)
                {
                    for (int j = Math.Max(TrigDelay, 1); j <= Math.Min(NbSamplePerInput - 1, NbSamplePerInput - points + TrigDelay); j++)
                    {
                        if (TrigSlopePos ? (source[j - 1] < trigLevel && source[j] >= trigLevel)
                                         : (source[j - 1] > trigLevel && source[j] <= trigLevel))
                        {
                            start = j - TrigDelay;
                            trigPoint = TrigDelay;
                            break;
                        }
                    }
                }

                for (int ch = 0; ch < LVEmsScope.NB_SCOPE_CHANNEL; ch++)
                {
                    float[] trace = GetTrace(scopeChInput[ch], chanValue);
                    for (int j = 0; j < points; j++)
                    {
                        scopeData[ch * points + j] = (trace != null) ? trace[start + j] : 0;
                    }
                }
                scopeData[SCOPE_DATA_SIZE - 1] = trigPoint;
            }
            return true;
        }

        /// <summary>
        /// The values of an input: its channel, or for P1 to P4 the product of E and I (three
        /// times that with three-phase units); null for Off, Pm and inputs not acquired.
        /// </summary>
        private float[] GetTrace(int input, float[][] chanValue)
        {
            if (input >= (int)LVEmsScope.Input.P1 && input <= (int)LVEmsScope.Input.P4)
            {
                float[] e = chanValue[(input - (int)LVEmsScope.Input.P1) * 2];
                float[] i = chanValue[(input - (int)LVEmsScope.Input.P1) * 2 + 1];
                if (e == null || i == null)
                {
                    return null;
                }
                float[] p = new float[e.Length];
                for (int j = 0; j < p.Length; j++)
                {
                    p[j] = e[j] * i[j] * ((scopeUnits == 1) ? 3 : 1);
                }
                return p;
            }
            int channel = InputToChannel(input);
            return (channel < 0) ? null : chanValue[channel];
        }

        /// <summary>
        /// Acquisition channel of an input: E1 to E4 and I1 to I4 interleave (E1 = 0, I1 = 1 ...),
        /// AI1 to AI8 are 8 to 15; -1 for the others.
        /// </summary>
        private static int InputToChannel(int input)
        {
            if (input >= (int)LVEmsScope.Input.E1 && input <= (int)LVEmsScope.Input.I4)
            {
                return LVEmsGlobal.FromOrgToAcq(input - (int)LVEmsScope.Input.E1);
            }
            if (input >= (int)LVEmsScope.Input.AI1 && input <= (int)LVEmsScope.Input.AI8)
            {
                return input - (int)LVEmsScope.Input.AI1 + 8;
            }
            return -1;
        }

        /// <summary>
        /// The channels the eight traces and the software trigger source need.
        /// </summary>
        private Boolean[] GetInputState()
        {
            Boolean[] states = new Boolean[16];
            for (int ch = 0; ch <= LVEmsScope.NB_SCOPE_CHANNEL; ch++)
            {
                int input = (ch < LVEmsScope.NB_SCOPE_CHANNEL) ? scopeChInput[ch] : ((trigType == 1) ? trigSource : 0);
                if (input >= (int)LVEmsScope.Input.P1 && input <= (int)LVEmsScope.Input.P4)
                {
                    states[(input - (int)LVEmsScope.Input.P1) * 2] = true;
                    states[(input - (int)LVEmsScope.Input.P1) * 2 + 1] = true;
                }
                else if (InputToChannel(input) >= 0)
                {
                    states[InputToChannel(input)] = true;
                }
            }
            return states;
        }

        private Boolean AskScopeData()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = TrigHardware ? LVEmsGlobal.Commands.AskScopeHardData : LVEmsGlobal.Commands.AskScopeData;
            cmd.command = new byte[1];
            cmd.command[0] = 1;
            cmd.length = NbSampleTotal * 2;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return (dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always));
        }

        private int[] scopeChInput = new int[LVEmsScope.NB_SCOPE_CHANNEL];
        private float timeBase;
        private int trigType;
        private int trigSource;
        private int trigSourceExt;
        private float trigLevel;
        private int scopeUnits;
        private bool interrupted;
    }
}
