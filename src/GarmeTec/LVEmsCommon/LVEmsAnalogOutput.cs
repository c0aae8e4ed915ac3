using RaltaLia.Acq;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Settings of the analog outputs AO1 and AO2.
    /// </summary>
    internal class LVEmsAnalogOutput
    {
        #region enumDef
        /// <summary>
        /// No value is named by the code yet: the value is sent as its number.
        /// </summary>
        public enum FunctionType { };

        /// <summary>
        /// The waveforms the module generates, the same as LVEmsSignal.WaveForm.
        /// </summary>
        public enum Waveform
        {
            Sinus = LVEmsSignal.WaveForm.Sinus,
            Square = LVEmsSignal.WaveForm.Square,
            Triangle = LVEmsSignal.WaveForm.Triangle,
            SawTooth = LVEmsSignal.WaveForm.SawTooth
        };
        #endregion
    }
}
