using System.Drawing;
using System.Runtime.InteropServices;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// Vector object made of other vector objects, kept in mLVVectorObjectArray.
	/// </summary>
	internal abstract class LVComposite : LVVectorObject
	{
		protected LVVectorObject[] mLVVectorObjectArray;

		protected LVComposite()
		{
		}

		[ComVisible(true)]
		public LVVectorObject[] VectorObjectArray
		{
			[ComVisible(true)]
			get { return mLVVectorObjectArray; }
		}

		/// <summary>
		/// Enables or disables every component along with the composite.
		/// </summary>
		[ComVisible(true)]
		public override bool IsEnabled
		{
			[ComVisible(true)]
			get { return base.IsEnabled; }
			[ComVisible(true)]
			set
			{
				base.IsEnabled = value;
				for (int i = 0; i < mLVVectorObjectArray.Length; i++)
				{
					mLVVectorObjectArray[i].IsEnabled = value;
				}
			}
		}

		/// <summary>
		/// The smallest rectangle holding the bounding boxes of all components.
		/// </summary>
		[ComVisible(true)]
		public override RectangleF GetBoundingBox()
		{
			RectangleF result = mLVVectorObjectArray[0].GetBoundingBox();
			for (int i = 1; i < mLVVectorObjectArray.Length; i++)
			{
				result = RectangleF.Union(result, mLVVectorObjectArray[i].GetBoundingBox());
			}
			return result;
		}
	}
}
