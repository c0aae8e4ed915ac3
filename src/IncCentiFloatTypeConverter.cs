using System;
using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Convert Object to float32 converter and add ability to slave a float value
    /// to the mouse wheel event
    /// </summary>
    internal class IncCentiFloatTypeConverter : LVFloatTypeConverter, IPropertyEventReceiver
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IncCentiFloatTypeConverter()
        {
            step = (float)0.01;
            fineStep = (float)0.001;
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
            // Without both limits the wheel does nothing.
            if (spec.Up != null && spec.Bottom != null)
            {
                float a;

                if (ctrl)
                {
                    // The Ctrl step of 0.001 is rounded to 3 decimals and the normal step of 0.01
                    // to 2, so drift never builds up. For example, 0.12 with delta 3 gives 0.15.
                    a = (float)Math.Round(((float)descriptor.GetValue(spec) + (delta * fineStep)), 3);
                }
                else
                {
                    a = (float)Math.Round(((float)descriptor.GetValue(spec) + (delta * step)), 2);
                }

                // Up and Bottom both 0 means unbounded.
                if ((float)spec.Up != 0 || (float)spec.Bottom != 0)
                {
                    // Going above Up wraps to Bottom, and going below Bottom wraps to Up. With
                    // range 0 to 1, 0.995 + 0.01 becomes 0.
                    if (a > (float)spec.Up)
                    {
                        a = (float)spec.Bottom;
                    }
                    if (a < (float)spec.Bottom)
                    {
                        a = (float)spec.Up;
                    }
                }
                // Skips the setter when the value is unchanged.
                if (a != (float)descriptor.GetValue(spec))
                {
                    descriptor.SetValue(spec, a);
                }
            }
        }
    }
}
