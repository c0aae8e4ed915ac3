/*
 * Draws up to four edge lines around the drawing area with the inherited pen, each side switched
 * by its own flag. All four flags are on after construction. The edges run from 0 to
 * WindowSize.Width and WindowSize.Height, and the inherited Draw runs after them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	internal class LVGraphicBorders:LVGraphicDrawable
	{
		public LVGraphicBorders()
		{
			this.WestBorder = true;

			this.EastBorder = true;

			this.NorthBorder = true;

			this.SouthBorder = true;

		}

		/// <summary>
		/// Protected so subclasses can read the flags without going through the properties.
		/// </summary>
		protected bool mWestBorder;

		protected bool mEastBorder;

		protected bool mNorthBorder;

		protected bool mSouthBorder;

		[System.Runtime.InteropServices.ComVisible(true)]
		public bool WestBorder
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return this.mWestBorder;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				this.mWestBorder = value;
			}
		}


		[System.Runtime.InteropServices.ComVisible(true)]
		public bool EastBorder
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return this.mEastBorder;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				this.mEastBorder = value;
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public bool NorthBorder
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return this.mNorthBorder;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				this.mNorthBorder = value;
			}
		}


		[System.Runtime.InteropServices.ComVisible(true)]
		public bool SouthBorder
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return this.mSouthBorder;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				this.mSouthBorder = value;
			}
		}

        [System.Runtime.InteropServices.ComVisible(true)]
		override public void Draw(Graphics g)
		{
			// The south and east edges are placed at exactly these values, not one pixel less.
			int width = (int) (WindowSize.Width) ;
			int height = (int) (WindowSize.Height) ;

			if(mSouthBorder)
			{
				// Each side locks the shared pen only around its own line.
				lock(mPen)
				g.DrawLine(	mPen, 
								new Point(0, height),
								new Point(width, height));
			}

			if(mNorthBorder)
			{
				lock(mPen)
				g.DrawLine(	mPen, 
								new Point(0, 0),
								new Point(width, 0));
			}

			if(mWestBorder)
			{
				lock(mPen)
				g.DrawLine(	mPen, 
								new Point(0, 0),
								new Point(0, height));
			}
			if(mEastBorder)
			{
				lock(mPen)
					g.DrawLine(	mPen, 
					new Point( width, 0),
					new Point( width, height));
			}

			// Inherited drawing runs only after every enabled edge has been drawn.
			base.Draw(g);
		}

	}//End class LVGraphicBorders:LVGraphicDrawable
}//End namspace RaltaLia.Windows.Forms
