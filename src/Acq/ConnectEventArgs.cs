/*
 * Carries a ConnectState, set once in the constructor and exposed read-only through State, as
 * event data.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	internal class ConnectEventArgs : EventArgs
	{
		private ConnectState connectState;

		[ComVisible(true)]
		public ConnectState State
		{
			[ComVisible(true)]
			get
			{
				return connectState;
			}
		}

		public ConnectEventArgs(ConnectState newState)
			: base()
		{
			connectState = newState;
		}
	}
}
