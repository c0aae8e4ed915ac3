using System;
using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Convert Object to float32 converter and add ability to slave a float value
    /// to the mouse wheel event
    /// </summary>
    internal class Inc1FloatTypeConverter : LVFloatTypeConverter, IPropertyEventReceiver
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Inc1FloatTypeConverter()
        {
            step = (float)1;
            fineStep = (float)0.1;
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
            // Both limits are required before any step is applied.
            if (spec.Up != null && spec.Bottom != null)
            {
                float a;

                if (ctrl)
                {
                    // With Ctrl the step is 0.1, rounded to 1 decimal.
                    a = (float)Math.Round(((float)descriptor.GetValue(spec) + (delta * fineStep)), 1);
                }
                else
                {
                    // Rounding to 0 decimals also snaps a fractional value to a whole number, e.g.
                    // 2.4 + 1 = 3.4 gives 3.
                    a = (float)Math.Round(((float)descriptor.GetValue(spec) + (delta * step)), 0);
                }
                // Limits of 0 and 0 disable wrapping.
                if ((float)spec.Up != 0 || (float)spec.Bottom != 0)
                {
                    // Wrap-around: with range 0 to 10, 10 + 1 = 11 becomes 0, and 0 - 1 becomes
                    // 10.
                    if (a > (float)spec.Up)
                    {
                        a = (float)spec.Bottom;
                    }
                    if (a < (float)spec.Bottom)
                    {
                        a = (float)spec.Up;
                    }
                }
                // The value is written only when it actually changed.
                if (a != (float)descriptor.GetValue(spec))
                {
                    descriptor.SetValue(spec, a);
                }
            }
        }
    }
}
