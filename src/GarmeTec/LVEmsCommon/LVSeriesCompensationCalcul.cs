using System;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Calculus between two inputs of a series compensation acquisition, over the first
    /// samplingWindow samples of each.
    /// </summary>
    internal class LVSeriesCompensationCalcul
    {
        #region privateData
        private int samplingWindow;
        #endregion

        public LVSeriesCompensationCalcul(int aSamplingWindow)
        {
            samplingWindow = aSamplingWindow;
        }

        /// <summary>
        /// Degrees, -180 to 180, by which reference leads signal: the distance between their first
        /// rising crossings of their mean, over the reference's period. 0 when the reference has
        /// no whole period.
        /// </summary>
        public double CalculPhase(float[] reference, float[] signal)
        {
            LVInstrumentsCalcul calRef = new LVInstrumentsCalcul(GetWindow(reference));
            LVInstrumentsCalcul calSignal = new LVInstrumentsCalcul(GetWindow(signal));
            double period = calRef.GetLengthPeriod();
            if (period == 0)
            {
                return 0;
            }
            double lag = calSignal.CalculPhase(calSignal.CalculDC()) - calRef.CalculPhase(calRef.CalculDC());
            double phase = (lag / period * 360) % 360;
            if (phase > 180)
            {
                phase -= 360;
            }
            else if (phase <= -180)
            {
                phase += 360;
            }
            return phase;
        }

        private float[] GetWindow(float[] points)
        {
            float[] window = new float[Math.Min(samplingWindow, points.Length)];
            Array.Copy(points, window, window.Length);
            return window;
        }
    }
}
