/*
 * Holds a trigger condition for scope acquisition as a slope direction and a level, both read and
 * written through COM-visible properties.
 */
namespace RaltaLia.Acq
{
	using System.Runtime.InteropServices;
	/// <summary>
	/// This class is used for trigging data aquisition with the analogic scope.
	/// </summary>
	internal class LVTrigger
	{
		/// <summary>
		/// Leaves Slope at Positive, the enum's zero value, and Level at 0.
		/// </summary>
		public LVTrigger()
		{
			
		}
		public LVTrigger(SlopeType slope,float level)
		{
			mSlope = slope;
			Level = level;
		}
		[ComVisible(true)]
		public enum SlopeType
		{
			[ComVisible(true)]
			Positive,
			[ComVisible(true)]
			Negative
		}

		protected float mLevel;
		[ComVisible(true)]
		public SlopeType Slope
		{
			[ComVisible(true)]
			get
			{
				return mSlope;
			}
			[ComVisible(true)]
			set
			{
				mSlope = value;
			}
		}
		protected SlopeType mSlope;
		[ComVisible(true)]
		public float Level
		{
			[ComVisible(true)]
			get
			{
				return mLevel;
			}
			[ComVisible(true)]
			set
			{
				mLevel = value;
			}
		}
	}
}
