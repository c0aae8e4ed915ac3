namespace RaltaLia.Windows.GuiComponents
{
	using System;
	
	
	/// <summary>
	/// holder class for eventhandling
	/// </summary>
	internal class LVProbeEventArgs : EventArgs
	{
		
		/// <summary>
		/// The ID of the Probe that triggered the event
		/// </summary>
		protected int mId;
		/// <summary>
		/// The TP number that triggered the event
		/// </summary>
		protected int mTp;
		/// <summary>
		/// The Instrument that triggered the event (can be null)
		/// </summary>
		protected LVInstruments mInstrument;

		#region Manual implements methods

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="id">The ID of the Probe that triggered the event</param>
		/// <param name="tp">The TP number that triggered the event</param>
		/// <param name="instrument">The Instrument that triggered the event (can be null)</param>
		public LVProbeEventArgs(int id, int tp, LVInstruments instrument) 
		{
			// The values are taken unchecked. Instrument may be null, so handlers must test it
			// before use. Because of the setters, a handler can alter the values later handlers
			// receive.
			this.mId = id;
			this.mTp = tp;
			this.mInstrument = instrument;
		}

		#endregion

		/// <summary>
		/// Gets or sets the ID of the Probe that triggered the event 
		/// </summary>
		public int ID
		{
			get
			{
				return this.mId;
			}
			set
			{
				this.mId = value;
			}
		}
		/// <summary>
		/// Gets or sets the TP number that triggered the event
		/// </summary>
		public int TP
		{
			get
			{
				return this.mTp;
			}
			set
			{
				this.mTp = value;
			}
		}
		/// <summary>
		/// Gets or sets the Instruments that triggered the event (can be null)
		/// </summary>
		public LVInstruments Instrument
		{
			get
			{
				return this.mInstrument;
			}
			set
			{
				this.mInstrument = value;
			}
		}
	}
}
