using System;
using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Convert Object to float32 converter and add ability to slave a float value
    /// to the mouse wheel event
    /// </summary>
    internal class Inc5CentiFloatTypeConverter : LVFloatTypeConverter, IPropertyEventReceiver
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Inc5CentiFloatTypeConverter()
        {
            step = (float)0.05;
            fineStep = (float)0.01;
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
            // Both limits must be set, otherwise the wheel leaves the value alone.
            if (spec.Up != null && spec.Bottom != null)
            {
                float a;

                if (ctrl)
                {
                    // Rounding removes float drift from repeated steps, e.g. 0.30 with delta 2
                    // gives 0.40. Ctrl steps by 0.01, rounded to 3 decimals.
                    a = (float)Math.Round(((float)descriptor.GetValue(spec) + (delta * fineStep)), 3);
                }
                else
                {
                    a = (float)Math.Round(((float)descriptor.GetValue(spec) + (delta * step)), 2);
                }
                // Limits of 0 and 0 mean no range, so no wrapping happens.
                if ((float)spec.Up != 0 || (float)spec.Bottom != 0)
                {
                    // Passing Up wraps to Bottom. With range 0 to 1, 0.98 + 0.05 = 1.03 becomes 0.
                    if (a > (float)spec.Up)
                    {
                        a = (float)spec.Bottom;
                    }
                    if (a < (float)spec.Bottom)
                    {
                        a = (float)spec.Up;
                    }
                }


                // Only written on change, so the setter is not called when wrapping lands on the
                // same value.
                if (a != (float)descriptor.GetValue(spec))
                {
                    descriptor.SetValue(spec, a);
                }
            }
        }
    }
}
