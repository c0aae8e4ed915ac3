using System;
using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Convert Object to float32 converter and add ability to slave a float value
    /// to the mouse wheel event
    /// </summary>
    internal class IncFloatTypeConverter : LVFloatTypeConverter, IPropertyEventReceiver
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IncFloatTypeConverter()
        {
            step = (float)0.1;
            fineStep = (float)0.005;
        }

        /// <summary>
        /// Mouse wheel normal increment
        /// </summary>
        protected float step;

        /// <summary>
        /// Mouse wheel fine increment
        /// </summary>
        protected float fineStep;

        /// <summary>
        /// Mouse wheel event
        /// </summary>
        /// <param name="delta"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="descriptor"></param>
        /// <param name="spec"></param>
        /// <param name="ctrl"></param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void MouseWheel(int delta, int x, int y, PropertyDescriptor descriptor, PropertySpec spec, bool ctrl)
        {
            // With either limit unset the wheel is ignored.
            if (spec.Up != null && spec.Bottom != null)
            {
                float a;

                if (ctrl)
                {
                    // With Ctrl the step is 0.005, rounded to 3 decimals, e.g. 0.995 + 0.005 gives
                    // 1.000.
                    a = (float)Math.Round(((float)descriptor.GetValue(spec) + (delta * fineStep)), 3);
                }
                else
                {
                    // The normal step of 0.1 is rounded to 1 decimal, so a value such as 0.25
                    // snaps to one decimal after the step.
                    a = (float)Math.Round(((float)descriptor.GetValue(spec) + (delta * step)), 1);
                }
                // Up and Bottom both 0 means no range to wrap within.
                if ((float)spec.Up != 0 || (float)spec.Bottom != 0)
                {
                    // Leaving the range wraps to the other end; with range 0 to 1, 1.0 + 0.1
                    // becomes 0.
                    if (a > (float)spec.Up)
                    {
                        a = (float)spec.Bottom;
                    }
                    if (a < (float)spec.Bottom)
                    {
                        a = (float)spec.Up;
                    }
                }
                // The setter is skipped when the value stays the same.
                if (a != (float)descriptor.GetValue(spec))
                {
                    descriptor.SetValue(spec, a);
                }
            }
        }
    }
}
