/*
 * Adapts the base metering calculations to series-compensation acquisitions. The power result from
 * the base class is multiplied by 3 and divided by 1,000,000. The voltage result is multiplied by
 * 1.732 and divided by 1000. Phase shift is computed between E1 and E3, and only for function 5.
 */
using System;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    //  PURPOSE.................: Object that holds acquisition data and performs
    //                          calculus on the acquisition data.
    //*************************************************************************

    [Serializable]
    internal class SeriesCompensationData : MeteringData
    {
        #region Private Constants
        private const double PL_E_FACT = 1.732;
        private const double PL_P_FACT = 3;
        #endregion

        #region Constructor
        public SeriesCompensationData()
        {
            mData = new byte[NB_BYTES];
            this.mDataType = RaltaLia.Acq.LVAcqDataType.EmsSeriesCompensation;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// For example, a base power of 2,000,000 gives 2,000,000 × 3 / 1,000,000 = 6, and a base
        /// voltage of 1000 gives 1.732.
        /// </summary>
        public override double CalculPower(int function, int mode, int units)
        {
            return (base.CalculPower(function, mode, units) * PL_P_FACT) / 1000000.0;
        }
        public override double CalculVoltage(int function, int mode)
        {
            return (base.CalculVoltage(function, mode) * PL_E_FACT) / 1000.0;
        }
        /// <summary>
        /// Each call builds a new calculator from the current SamplingWindow. Every function other
        /// than 5 returns 0.
        /// </summary>
        public override double CalculPhaseShift(int function, int mode)
        {
            double aPhaseShift = 0;
            LVSeriesCompensationCalcul mSeriesCalcul = new LVSeriesCompensationCalcul(SamplingWindow);
            switch (function)
            {
                case 5:
                    aPhaseShift = mSeriesCalcul.CalculPhase(E1, E3);
                    break;
            }
            return aPhaseShift;
        }

        #endregion



    }

}
