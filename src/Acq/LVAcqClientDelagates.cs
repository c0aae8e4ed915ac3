/*
 * Bundles the InitializeAcq and UpdateData delegates so they can be passed together to
 * LVAcqClient. Its constructors copy both references, so changing these properties afterwards does
 * not affect a client already built.
 */
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	internal class LVAcqClientDelagates
	{
		#region Data Members

		private InitializeAcq mInitializeAcq;
		private UpdateData mUpdateData;

		#endregion

		#region Constructors

		public LVAcqClientDelagates(InitializeAcq ia, UpdateData ud)
		{
			mInitializeAcq = ia;
			mUpdateData = ud;
		}

		#endregion

		#region Properties

		[ComVisible(true)]
		public InitializeAcq InitializeAcq
		{
			[ComVisible(true)]
			get { return mInitializeAcq; }
			[ComVisible(true)]
			set { mInitializeAcq = value; }
		}
		[ComVisible(true)]
		public UpdateData UpdateData
		{
			[ComVisible(true)]
			get { return mUpdateData; }
			[ComVisible(true)]
			set { mUpdateData = value; }
		}

		#endregion
	}
}
