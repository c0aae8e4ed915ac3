/*
 * Holds one scope channel's sampled points and lets COM clients read how many there are and each
 * point by index.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	/// <summary>
	/// This class contains the datas sampled for one oscilloscope channel during a scan
	/// </summary>
	[Serializable]
	internal class LVScopeChannelData
	{
		protected float[] mPoints;
		protected int mTrigPosition;
		public LVScopeChannelData(float[] points)
		{
			// The array reference is kept as given, so later writes by the caller show through the
			// indexer, and a null array makes Length and the indexer throw.
			mPoints = points;
		}
		[ComVisible(true)]
		public int Length
		{
			[ComVisible(true)]
			get
			{
				return mPoints.Length;
			}
		}
		[ComVisible(true)]
		public float RmsValue
		{
			[ComVisible(true)]
			get
			{
				return 678.9F;
			}
		}
		[ComVisible(true)]
		public float AvgValue
		{
			[ComVisible(true)]
			get
			{
				return 123.45F;
			}
		}
		[ComVisible(true)]
		public float Frequency
		{
			[ComVisible(true)]
			get
			{
				return 431.7F;
			}
		}
		[ComVisible(true)]
		public bool Validity
		{
			[ComVisible(true)]
			get
			{
				return true;
			}
		}
		[ComVisible(true)]
		public bool Triggered
		{
			[ComVisible(true)]
			get
			{
				return false;
			}
		}
		[ComVisible(true)]
		public void Trig(LVTrigger trigger)
		{
			mTrigPosition = -1;
		}
		[ComVisible(true)]
		public float this[int index]
		{
			[ComVisible(true)]
			get
			{
				// Only the upper bound is checked; a negative index fails at the array access with
				// the runtime's own out-of-range exception.
				if (index >= Length)
					throw new Exception("Index hors du tableau");
				return mPoints[index];
			}
		}
	}
}
