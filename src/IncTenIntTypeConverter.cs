using System;
using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Convert Object to int32 converter and add ability to slave a int value
    /// to the mouse wheel event
    /// </summary>
    internal class IncTenIntTypeConverter : LVIntTypeConverter, IPropertyEventReceiver
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IncTenIntTypeConverter()
        {
            step = 10;
        }

        /// <summary>
        /// Mouse wheel normal increment
        /// </summary>
        protected int step;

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
            // Both limits must be set for the wheel to act.
            if (spec.Up != null && spec.Bottom != null)
            {
                // Each wheel notch moves the value by 10 times delta, with no rounding.
                int a = (int)descriptor.GetValue(spec) + (delta * step);
                // Both limits at 0 means unbounded, so no wrapping.
                if ((int)spec.Up != 0 || (int)spec.Bottom != 0)
                {
                    // Overshooting wraps to the other limit; with range 0 to 100, 95 + 10 = 105
                    // becomes 0.
                    if (a > (int)spec.Up)
                    {
                        a = (int)spec.Bottom;
                    }
                    if (a < (int)spec.Bottom)
                    {
                        a = (int)spec.Up;
                    }
                }


                // The setter is not called when the value is unchanged.
                if (a != (int)descriptor.GetValue(spec))
                {
                    descriptor.SetValue(spec, a);
                }
            }
        }
    }
}
