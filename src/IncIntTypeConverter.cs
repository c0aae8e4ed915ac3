using System;
using System.ComponentModel;

namespace RaltaLia
{
    /// <summary>
    /// Convert Object to int32 converter and add ability to slave a int value
    /// to the mouse wheel event
    /// </summary>
    internal class IncIntTypeConverter : LVIntTypeConverter, IPropertyEventReceiver
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IncIntTypeConverter()
        {
            step = 1;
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
            // Nothing happens unless both limits are set.
            if (spec.Up != null && spec.Bottom != null)
            {
                // Integer arithmetic needs no rounding; delta multiplies the step of 1.
                int a = (int)descriptor.GetValue(spec) + (delta * step);
                // Limits of 0 and 0 mean the value is never wrapped.
                if ((int)spec.Up != 0 || (int)spec.Bottom != 0)
                {
                    // With range 0 to 10, 10 + 1 = 11 wraps to 0 and 0 - 1 wraps to 10.
                    if (a > (int)spec.Up)
                    {
                        a = (int)spec.Bottom;
                    }
                    if (a < (int)spec.Bottom)
                    {
                        a = (int)spec.Up;
                    }
                }


                // Written only when the value changed.
                if (a != (int)descriptor.GetValue(spec))
                {
                    descriptor.SetValue(spec, a);
                }
            }
        }
    }
}
