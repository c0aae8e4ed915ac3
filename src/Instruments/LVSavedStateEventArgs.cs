namespace RaltaLia.Instruments
{
	using System;
	using System.Runtime.InteropServices ;

	/// <summary>
	/// LVSavedStateEventArgs class is dedicated to saving all instrument Settings
	/// This argument is used in reflection, In order to find the type that was used on the sender side
	/// for example a IEmsSerializable
	/// </summary>
	[Serializable]
	internal class LVSavedStateEventArgs : EventArgs
	{
		/// <summary>
		/// Set only in the constructors, and exposed through getters only. For remoting, the
		/// runtime object behind savedState must itself be serializable.
		/// </summary>
		private IEmsSerializable savedState;
		private Type instrumentType;
		private int index;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="state">the instance of IEmsSerializable</param>
		/// <param name="instrument">The type of the instrument ( IEmsSerializable Interface)</param>
		public LVSavedStateEventArgs(IEmsSerializable state,Type instrument)
		{
			savedState = state;
			instrumentType = instrument;
			// The two-argument form gives index 0, which cannot be told apart from an explicit
			// index of 0.
			index = 0;
		}

		public LVSavedStateEventArgs(IEmsSerializable state, Type instrument, int index)
		{
			savedState = state;
			instrumentType = instrument;
			this.index = index;
		}

		[ComVisible(true)]
		public IEmsSerializable SavedState
		{
			[ComVisible(true)]
			get {return savedState;}
		}

		[ComVisible(true)]
		public Type InstrumentType
		{
			[ComVisible(true)]
			get {return instrumentType;}
		}
		[ComVisible(true)]
		public int Index
		{
			[ComVisible(true)]
			get {return index;}
		}
	}
}
