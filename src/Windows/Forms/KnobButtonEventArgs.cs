using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Arguments of the knob's ValueChanged event
    /// </summary>
    internal class KnobButtonEventArgs : EventArgs
    {
        private float value;

        /// <summary>
        /// Holds the knob's value after the change
        /// </summary>
        public KnobButtonEventArgs(float value)
        {
            this.value = value;
        }

        /// <summary>
        /// The knob's new value
        /// </summary>
        [ComVisible(true)]
        public float Value
        {
            [ComVisible(true)]
            get { return this.value; }
        }
    }
}
