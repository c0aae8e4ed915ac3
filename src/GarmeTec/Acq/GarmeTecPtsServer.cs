using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// A module as the receivers see it: commands go in through WriteAcq and replies come out
    /// through ReadAcq. GarmeTecPtsAcq is the real module, GarmeTecPtsSimulator and
    /// GarmeTecPtsVirtual stand in for it.
    /// </summary>
    internal abstract class GarmeTecPtsServer
    {
        #region Limits
        /// <summary>
        /// Raw count limits of the eight voltage/current inputs by acquisition channel (high and
        /// low range) and of the eight analog inputs; the derived constructors fill them.
        /// </summary>
        protected int[] inputHighMax = new int[8];
        protected int[] inputHighMin = new int[8];
        protected int[] inputLowMax = new int[8];
        protected int[] inputLowMin = new int[8];
        protected int[] inputAIMax = new int[8];
        protected int[] inputAIMin = new int[8];
        /// <summary>
        /// Span of the analog inputs in their own unit, -10 to 10 by default.
        /// </summary>
        protected float[] inputAIMaxRange = new float[8];
        protected float[] inputAIMinRange = new float[8];
        /// <summary>
        /// Raw count limits of the two analog outputs.
        /// </summary>
        protected int[] outputAOMax = new int[2];
        protected int[] outputAOMin = new int[2];
        /// <summary>
        /// Range of E1 to E4 and of I1 to I4.
        /// </summary>
        protected LVEmsGlobal.InputRangeE[] inputRangeE = new LVEmsGlobal.InputRangeE[4];
        protected LVEmsGlobal.InputRangeI[] inputRangeI = new LVEmsGlobal.InputRangeI[4];
        #endregion

        /// <summary>
        /// Sends a command; false when it could not be sent.
        /// </summary>
        public abstract bool WriteAcq(LVEmsCommand cmd);

        /// <summary>
        /// Reads length reply bytes from an IN endpoint into data.
        /// </summary>
        public abstract bool ReadAcq(int length, byte[] data, byte endPoint);

        /// <summary>
        /// Reads a reply that comes on no endpoint, as the 8540's serial answer. A module without
        /// one answers as on endpoint 0.
        /// </summary>
        public virtual bool ReadAcq(byte[] data)
        {
            return ReadAcq(data.Length, data, 0);
        }

        /// <summary>
        /// Peak value of E1 to E4 and of I1 to I4 at the ends of their high range; the low range
        /// is ten times smaller.
        /// </summary>
        public const float E_FULL_SCALE = 800;
        public const float I_FULL_SCALE = 40;

        /// <summary>
        /// The value of a raw count of an acquisition channel (E1 = 0, I1 = 1 ... I4 = 7, AI1 to
        /// AI8 = 8 to 15), low telling the range of E and I: the count limits span the full scale
        /// around zero, or the analog input's own range. 2047 counts on E1 high give about 0 V.
        /// </summary>
        public float CountToValue(int channel, bool low, float count)
        {
            int min, max;
            float span = GetLimits(channel, low, out min, out max);
            if (channel >= 8)
                return (count - min) / (max - min) * span + inputAIMinRange[channel - 8];
            return ((count - min) / (max - min) - 0.5f) * span;
        }

        /// <summary>
        /// The raw count of a value of an acquisition channel, as CountToValue reads it.
        /// </summary>
        public float ValueToCount(int channel, bool low, float value)
        {
            int min, max;
            float span = GetLimits(channel, low, out min, out max);
            if (channel >= 8)
                return (value - inputAIMinRange[channel - 8]) / span * (max - min) + min;
            return (value / span + 0.5f) * (max - min) + min;
        }

        /// <summary>
        /// True when a count of the channel stands on one of its limits.
        /// </summary>
        public bool IsClipped(int channel, bool low, int count)
        {
            int min, max;
            GetLimits(channel, low, out min, out max);
            return count <= min || count >= max;
        }

        /// <summary>
        /// The range of analog input index (0 = AI1), in its own unit.
        /// </summary>
        public void SetAIInputRange(int index, float min, float max)
        {
            inputAIMinRange[index] = min;
            inputAIMaxRange[index] = max;
        }

        public int GetOutputAOMin(int index)
        {
            return outputAOMin[index];
        }

        public int GetOutputAOMax(int index)
        {
            return outputAOMax[index];
        }

        /// <summary>
        /// The count limits of the channel and the span of values between them.
        /// </summary>
        private float GetLimits(int channel, bool low, out int min, out int max)
        {
            if (channel >= 8)
            {
                min = inputAIMin[channel - 8];
                max = inputAIMax[channel - 8];
                return inputAIMaxRange[channel - 8] - inputAIMinRange[channel - 8];
            }
            min = low ? inputLowMin[channel] : inputHighMin[channel];
            max = low ? inputLowMax[channel] : inputHighMax[channel];
            float fullScale = (channel % 2 == 0) ? E_FULL_SCALE : I_FULL_SCALE;
            return 2 * (low ? fullScale / 10 : fullScale);
        }

        public virtual void GetModuleSerialNumber(ref string sn)
        {
            sn = "";
        }

        public virtual void Dispose()
        {
        }
    }
}
