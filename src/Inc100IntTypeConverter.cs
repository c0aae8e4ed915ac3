/*
 * Lets the mouse wheel step an integer property by 100 per notch, wrapping around between the
 * spec's Bottom and Up bounds.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	internal class Inc100IntTypeConverter: LVIntTypeConverter,IPropertyEventReceiver
	{
		public Inc100IntTypeConverter()
		{
			step = 100;
		}

		protected int step;

		[ComVisible(true)]
		public void MouseWheel(int delta, int x, int y, PropertyDescriptor descriptor, PropertySpec spec, bool ctrl)
		{
			// With either bound null the wheel does nothing.
			if(spec.Up != null && spec.Bottom != null)
			{
				int v = (int) descriptor.GetValue(spec)+delta*step;
				// If both bounds are 0 no wrapping is done; otherwise with Bottom 0, Up 1000 and
				// value 950, one notch up gives 1050, which wraps to 0.
				if( ( (int) spec.Up != 0) || ( (int) spec.Bottom != 0) )
				{
					if (v>(int) spec.Up) 
						v=(int) spec.Bottom;
					if (v<(int) spec.Bottom) 
						v=(int) spec.Up; 
				}
				// Writes only when the value changed.
				if(v!=(int) descriptor.GetValue(spec))
				{
					descriptor.SetValue(spec,v);
				}
			}
		}
	}
}
