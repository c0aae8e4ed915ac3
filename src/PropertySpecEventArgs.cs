/*
 * Carries a PropertySpec and an object value as event data; the property is fixed at construction.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	internal class PropertySpecEventArgs : EventArgs
	{
		private PropertySpec property;
		private object val;
		public PropertySpecEventArgs(PropertySpec property, object val)
		{
			this.property = property;
			this.val = val; 
		}
		[ComVisible(true)]
		public PropertySpec Property {[ComVisible(true)] get { return property; } }

        /// <summary>
        /// Unlike Property, Value has a setter, so anyone holding these arguments can replace it
        /// after construction.
        /// </summary>
        [ComVisible(true)]
        public object Value { [ComVisible(true)] get { return val; } [ComVisible(true)] set { val = value; } }
	}
}
