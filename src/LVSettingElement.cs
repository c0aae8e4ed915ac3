/*
 * Pairs an untyped key with an untyped value, both settable; the parameterless constructor starts
 * with an empty-string key and a null value.
 */
using System.Runtime.InteropServices;

namespace RaltaLia
{
	class LVSettingElement
	{
		public LVSettingElement() : this("", null)
		{
		}

		public LVSettingElement(object key, object value)
		{
			mKey = key;
			mValue = value;
		}

		private object mKey;
		private object mValue;

		[ComVisible(true)]
		public object Key
		{
			get { return mKey; }
			set { mKey = value; }
		}

		[ComVisible(true)]
		public object Value
		{
			get { return mValue; }
			set { mValue = value; }
		}
	}

}
