/*
 * Draws a selectable radial line on a polar axis. Both ends come from the axis conversion at
 * Angle, one at the axis Min radius and one at Max. So the line spans the whole radial range and
 * follows ZeroPosition, RotationDir and ScaleInverted.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	internal class LVGraphicPolarCursor : LVGraphicDrawable
	{
		public LVGraphicPolarCursor() : base ()
		{
			canBeSelected = true;
		}
		protected LVGraphicPolarAxis mAxis;
		[ComVisible(true)]
		public LVGraphicPolarAxis Axis
		{
			[ComVisible(true)]
			get{ return mAxis;}
			[ComVisible(true)]
			set{ mAxis = value;}
		}
		protected float angle;
		[ComVisible(true)]
		public float Angle
		{
			[ComVisible(true)]
			get{ return angle;}
			[ComVisible(true)]
			set{ angle = value;}
		}

		protected bool canBeSelected;
		[ComVisible(true)]
		public bool CanBeSelected
		{
			[ComVisible(true)]
			get{return canBeSelected;}
			[ComVisible(true)]
			set{canBeSelected = value;}
		}
		
		[ComVisible(true)]
		public override void Draw(Graphics g)
		{
			Point pt1 = mAxis.GetImgDataFromAxisData(angle, mAxis.Min);
			Point pt2 = mAxis.GetImgDataFromAxisData(angle, mAxis.Max);

			// The line is skipped, not clipped, when either end lies outside WindowSize.
			if(pt1.X >= 0 && pt1.X <= WindowSize.Width && pt2.X >= 0 && pt2.X <= WindowSize.Width
				&& pt1.Y >= 0 && pt1.Y <= WindowSize.Height && pt2.Y >= 0 && pt2.Y <= WindowSize.Height)
			{
				lock(this.mPen)
					g.DrawLine(this.mPen, pt1, pt2);
			}
			base.Draw(g);
		}
	}
}
