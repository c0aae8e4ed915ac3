/*
 * Holds the settings of one periodic signal as a serializable object; the constructor starts with
 * a sine shape and every number at zero, and Clone builds a separate copy.
 */
namespace RaltaLia.Acq
{
    /// <summary>
    /// Description résumée de LVEmsSignal.
    /// </summary>
    [System.Serializable]
    internal class LVEmsSignal
    {
        public enum WaveForm {Sinus, Square, Triangle, SawTooth};

        public WaveForm waveForm;
        public double frequency;
        public double amplitude;
        public double phase;
        public double DC;
        public double max;
        public double min;
        
        /// <summary>
        /// Copies all seven fields; each is a value type, so later changes to the copy leave this
        /// object untouched.
        /// </summary>
        public LVEmsSignal Clone()
        {
            LVEmsSignal sig = new LVEmsSignal();
            sig.waveForm = this.waveForm;
            sig.frequency = this.frequency;
            sig.amplitude = this.amplitude;
            sig.phase = this.phase;
            sig.DC = this.DC;
            sig.max = this.max;
            sig.min = this.min;
            return sig;
        }

        public LVEmsSignal()
        {
            waveForm = WaveForm.Sinus;
            frequency = 0;
            amplitude = 0;
            phase = 0;
            DC = 0;
            max = 0;
            min = 0;
        }
    }
}
