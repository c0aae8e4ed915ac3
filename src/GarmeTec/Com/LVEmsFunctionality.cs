namespace RaltaLia.GarmeTec.Com
{
	/// <summary>
	/// What one module of a kind reports about itself: its number among the modules of its kind
	/// and its feature keys, two blocks of 16 words as AcqWrapped.GetFunctionality reads them.
	/// </summary>
	internal class LVEmsFunctionality
	{
		public const int NB_KEYS = 32;

		private int mModuleIndex;
		private uint[] mKeys = new uint[NB_KEYS];

		public LVEmsFunctionality(int moduleIndex)
		{
			mModuleIndex = moduleIndex;
		}

		public int ModuleIndex
		{
			get { return mModuleIndex; }
		}

		/// <summary>
		/// Filled by ModuleFunctionality; all zero when the module did not answer.
		/// </summary>
		public uint[] Keys
		{
			get { return mKeys; }
		}
	}
}
