/*
 * Keeps (angle, radius) PointF samples and draws them on a polar axis as a polyline, optionally
 * closed back to the first sample. AddData appends, and MaxDataNumber caps the list by dropping
 * the oldest. Every Draw converts each sample to pixels through the axis. ShiftData rotates the
 * radii over the fixed angles by whole index positions.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	internal class LVGraphicPolarCurve : LVGraphicDrawable
	{
		public LVGraphicPolarCurve() : base()
		{
			mMaxDataNumber = -1;
			this.canBeShifted = true;
			mData = new ArrayList();
		}

		/// <summary>
		/// -1 means no limit; any other value keeps at most that many of the newest samples.
		/// </summary>
		protected int mMaxDataNumber;

		protected ArrayList mData;
		[ComVisible(true)]
		public ArrayList Data
		{
			[ComVisible(true)]
			get{ return mData;}
			[ComVisible(true)]
			set{ mData = value;}
		}
		protected LVGraphicPolarAxis mAxis;
		[ComVisible(true)]
		public LVGraphicPolarAxis Axis
		{
			[ComVisible(true)]
			get{ return mAxis; }
			[ComVisible(true)]
			set{ mAxis = value; }
		}
		protected int offset;
		[ComVisible(true)]
		public int Offset
		{
			[ComVisible(true)]
			get{ return offset; }
			[ComVisible(true)]
			set{ offset = value; }
		}

		private bool circular;
		[ComVisible(true)]
		public bool Circular
		{
			[ComVisible(true)]
			get{return circular;}
			[ComVisible(true)]
			set{circular = value;}
		}
		
		[ComVisible(true)]
		public int MaxDataNumber
		{
			[ComVisible(true)]
			get{ return mMaxDataNumber;}
			[ComVisible(true)]
			set{ mMaxDataNumber = value;
				// Trimming removes from the front; e.g. 10 samples with a cap of 4 keep the last
				// 4.
				if ((mData.Count > mMaxDataNumber) && ( mMaxDataNumber != -1))
				{
					mData.RemoveRange(0, mData.Count - mMaxDataNumber);
				}
			}
		}
		
		private bool canBeShifted;

		[ComVisible(true)]
		public bool CanBeShifted
		{
			[ComVisible(true)]
			get{return canBeShifted;}
			[ComVisible(true)]
			set{canBeShifted = value;}
		}

		[ComVisible(true)]
		public virtual void ClearData()
		{
			mData.Clear();
		}
		[ComVisible(true)]
		public override  void Draw(Graphics g)
		{
			for(int i = 0; i < mData.Count - 1; i++)
			{
				Point pt1 = mAxis.GetImgDataFromAxisData(((PointF)mData[i]).X, ((PointF)mData[i]).Y);
				Point pt2 = mAxis.GetImgDataFromAxisData(((PointF)mData[i+1]).X, ((PointF)mData[i+1]).Y);
				// The segment is dropped when either end lies outside WindowSize.
				if(pt1.X >= 0 && pt1.X <= WindowSize.Width && pt2.X >= 0 && pt2.X <= WindowSize.Width
					&& pt1.Y >= 0 && pt1.Y <= WindowSize.Height && pt2.Y >= 0 && pt2.Y <= WindowSize.Height)
				{
					lock(this.mPen)
						g.DrawLine(this.mPen, pt1, pt2);				
				}
			}
			// Closing segment from the last sample back to the first; needs at least two samples.
			if (circular && (mData.Count > 1))
			{
				Point pt1 = mAxis.GetImgDataFromAxisData(((PointF)mData[mData.Count-1]).X,((PointF)mData[mData.Count-1]).Y);
				Point pt2 = mAxis.GetImgDataFromAxisData(((PointF)mData[0]).X, ((PointF)mData[0]).Y);
				if(pt1.X >= 0 && pt1.X <= WindowSize.Width && pt2.X >= 0 && pt2.X <= WindowSize.Width
					&& pt1.Y >= 0 && pt1.Y <= WindowSize.Height && pt2.Y >= 0 && pt2.Y <= WindowSize.Height)
					lock(this.mPen)
						g.DrawLine(this.mPen, pt1, pt2);				
			}
			base.Draw(g);
		}
		[ComVisible(true)]
		public virtual void AddData(float theta, float r)
		{
			mData.Add(new PointF(theta, r));
			if ((mData.Count > mMaxDataNumber) && ( mMaxDataNumber != -1))
				mData.RemoveRange(0, mData.Count - mMaxDataNumber);
		}

		/// <summary>
		/// Shift already applied, so ShiftData moves only by the difference from it.
		/// ClearCurrentAngle resets it without moving data.
		/// </summary>
		int currentAngle = 0;
		[ComVisible(true)]
		public void ShiftData(int shiftAngle)
		{
			ArrayList tmpArray = new ArrayList();
			PointF  tmpPt = new PointF(0f,0f);

			int shift = (shiftAngle - currentAngle);

			if (this.canBeShifted == false)
			{
				Console.WriteLine("Polar curve can not be shifted. Set property CanBeShifted to true");
				return;
			}
			currentAngle = shiftAngle;

			for(int i = 0; i < mData.Count; i++)
			{
				// Each sample keeps its angle and takes the radius at index i - shift, wrapped. C#
				// % keeps the dividend's sign, so one added Count fixes negatives. With 4 samples
				// and shift 1, index 0 takes index 3's radius.
				int tmpIndex = (-shift+i) % mData.Count;
				if (tmpIndex < 0)
					tmpIndex+=mData.Count;
				tmpPt.X = ((PointF)mData[i]).X;
				tmpPt.Y = ((PointF)mData[tmpIndex]).Y;
				// PointF is a value type, so each Add boxes a separate copy even though tmpPt is
				// reused.
				tmpArray.Add(tmpPt);
			}
			for(int i = 0; i < mData.Count; i++)
			{
				mData[i] = tmpArray[i];
			}
		}

		[ComVisible(true)]
		public void ClearCurrentAngle()
		{
			currentAngle = 0;
		}
	}
}
