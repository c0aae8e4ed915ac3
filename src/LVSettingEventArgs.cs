/*
 * Event data carrying an old and a new value, fixed at construction and exposed read-only; either
 * may be null and is stored as given.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	class LVSettingEventArgs : EventArgs
	{
		protected object mOldValue;
		protected object mNewValue;

		public LVSettingEventArgs(object oldValue, object newValue)
		{
			mOldValue = oldValue;
			mNewValue = newValue;
		}
		#region Public accessors

		[ComVisible(true)]
		public object OldValue
		{
			get { return mOldValue; }
		}

		[ComVisible(true)]
		public object NewValue
		{
			get { return mNewValue; }
		}

		#endregion
	}
}
