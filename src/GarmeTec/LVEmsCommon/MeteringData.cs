using System;
using RaltaLia.Acq;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    //  PURPOSE.................: Object that holds a metering acquisition and performs
    //                          calculus on it.
    //*************************************************************************

    /// <summary>
    /// A metering record as LVMeteringController.ConvertData writes it: 16 blocks of samples, one
    /// per acquisition channel (E1 = 0, I1 = 1 ... I4 = 7, AI1 to AI8 = 8 to 15), block i starting
    /// at i times SamplingWindow, then the encoder value at 16 * 2048.
    /// </summary>
    [Serializable]
    internal class MeteringData : LVAcqData
    {
        #region Protected Constants
        protected const int NB_BYTES = (16 * 2048 + 1) * sizeof(float);
        #endregion

        #region Private Data
        private int mSamplingWindow = 2048;
        #endregion

        #region Constructor
        public MeteringData()
            : base(LVAcqDataType.EmsMetering, NB_BYTES)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Samples per input in the record: the count given to SetNbSamplePerInput, 2048 by
        /// default.
        /// </summary>
        public int SamplingWindow
        {
            get { return mSamplingWindow; }
            set { mSamplingWindow = value; }
        }

        public float[] E1
        {
            get { return GetInput(0); }
        }

        public float[] E3
        {
            get { return GetInput(4); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Voltage of E1 to E4 (function 0 to 3): its RMS over whole periods in AC mode, its mean
        /// in DC mode (mode as LVEmsScope.AcDcEnum).
        /// </summary>
        public virtual double CalculVoltage(int function, int mode)
        {
            LVInstrumentsCalcul cal = new LVInstrumentsCalcul(GetInput(LVEmsGlobal.FromOrgToAcq(function)));
            return (mode == (int)LVEmsScope.AcDcEnum.DC) ? cal.CalculDC() : cal.CalculRMS();
        }

        /// <summary>
        /// Power of E and I of phase 1 to 4 (function 0 to 3): the mean of their product in AC
        /// mode, the product of their means in DC mode; three times that with three-phase units
        /// (1).
        /// </summary>
        public virtual double CalculPower(int function, int mode, int units)
        {
            float[] e = GetInput(LVEmsGlobal.FromOrgToAcq(function));
            float[] i = GetInput(LVEmsGlobal.FromOrgToAcq(function + 4));
            double power;
            if (mode == (int)LVEmsScope.AcDcEnum.DC)
            {
                power = new LVInstrumentsCalcul(e).CalculDC() * new LVInstrumentsCalcul(i).CalculDC();
            }
            else
            {
                float[] p = new float[e.Length];
                for (int j = 0; j < p.Length; j++)
                {
                    p[j] = e[j] * i[j];
                }
                power = new LVInstrumentsCalcul(p).CalculDC();
            }
            return (units == 1) ? power * 3 : power;
        }

        /// <summary>
        /// Degrees by which the current of phase 1 to 4 (function 0 to 3) lags its voltage; 0 in
        /// DC mode.
        /// </summary>
        public virtual double CalculPhaseShift(int function, int mode)
        {
            if (mode == (int)LVEmsScope.AcDcEnum.DC)
            {
                return 0;
            }
            LVSeriesCompensationCalcul calcul = new LVSeriesCompensationCalcul(SamplingWindow);
            return calcul.CalculPhase(GetInput(LVEmsGlobal.FromOrgToAcq(function)), GetInput(LVEmsGlobal.FromOrgToAcq(function + 4)));
        }

        public override object Clone()
        {
            MeteringData copy = (MeteringData)MemberwiseClone();
            copy.mData = (byte[])mData.Clone();
            return copy;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The SamplingWindow samples of an acquisition channel.
        /// </summary>
        private float[] GetInput(int channel)
        {
            float[] samples = new float[mSamplingWindow];
            Buffer.BlockCopy(mData, channel * mSamplingWindow * sizeof(float), samples, 0, mSamplingWindow * sizeof(float));
            return samples;
        }
        #endregion
    }
}
