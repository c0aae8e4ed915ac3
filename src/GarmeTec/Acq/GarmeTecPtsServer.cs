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
        /// Raw count limits of the eight voltage/current inputs (high and low range) and of the
        /// eight analog inputs; the derived constructors fill them.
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

        public virtual void GetModuleSerialNumber(ref string sn)
        {
            sn = "";
        }

        public virtual void Dispose()
        {
        }
    }
}
