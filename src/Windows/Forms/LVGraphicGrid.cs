/*
 * Splits the drawing area into rows and columns drawn with the inherited pen and frames it with a
 * separate border pen. Draw picks the inner layout from Style, then draws the border rectangle,
 * then calls the inherited Draw. Normal spaces rows and columns evenly. Special1 first draws a
 * line at FirstDivisionHeight and divides only the remaining height into rows. Both division
 * counts start at 1, which gives no inner lines. The border pen is created black and 1 wide, owned
 * by this object and disposed in the finalizer. The inner-line methods are virtual, so a subclass
 * can replace them and keep the border.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;


namespace RaltaLia.Windows.Forms
{
	internal class LVGraphicGrid:LVGraphicDrawable
	{

        [System.Runtime.InteropServices.ComVisible(true)]
        public enum StyleEnum
        {

            [System.Runtime.InteropServices.ComVisible(true)]
            Normal,
            [System.Runtime.InteropServices.ComVisible(true)]
            Special1
            
        }


        public LVGraphicGrid()
		{
			
			mHorizontalDivisionNb = 1;

			mVerticalDivisionNb = 1;

			style = StyleEnum.Normal;

			mBorderPen = new Pen(Color.Black, 1);

		}

		StyleEnum style;

		private int mHorizontalDivisionNb;

		private int mVerticalDivisionNb;

		Pen mBorderPen;

        /// <summary>
        /// Zero by default. Special1 then draws its extra line at the top row and divides the full
        /// height.
        /// </summary>
        int firstDivisionHeight;

		~LVGraphicGrid()
		{

			mBorderPen.Dispose();
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public StyleEnum Style
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return style;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				style = value;
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public int HorizontalDivisionNb
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mHorizontalDivisionNb;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				mHorizontalDivisionNb = value;
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public int VerticalDivisionNb
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mVerticalDivisionNb;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				mVerticalDivisionNb = value;
			}
		}

		/// <summary>
		/// Changes the inherited pen, so it affects every line drawn with that pen, not the border.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public System.Drawing.Drawing2D.DashStyle LinesStyle
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mPen.DashStyle;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				mPen.DashStyle = value;
			}
		}

		/// <summary>
		/// Changes only the border rectangle's colour.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public System.Drawing.Color BorderColor
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mBorderPen.Color;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				mBorderPen.Color = value;
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public int FirstDivisionHeight
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return firstDivisionHeight;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				firstDivisionHeight = value;
			}
		}


        [System.Runtime.InteropServices.ComVisible(true)]
		override public void Draw(Graphics g)
		{
			switch (style)
			{
				case StyleEnum.Normal :
					DrawNormal(g);
					break;
        
				case StyleEnum.Special1 :
					DrawSpecial1(g);
					break;
					
				// An enum value cast from any other number falls back to Normal.
				default :
					DrawNormal(g);
					break;
			}

			// Drawn after the inner lines, so the frame lies over any line ending at an edge.
			lock(mBorderPen)
				g.DrawRectangle(mBorderPen, 0, 0, WindowSize.Width, WindowSize.Height);

			base.Draw(g);
		}

		virtual protected void DrawNormal(Graphics g)
		{
			// A count of zero or less gives Infinity or a negative step, but the loops below then
			// never run, so no line is drawn and nothing throws.
			float divisionHeight = (float)this.WindowSize.Height / (float)mHorizontalDivisionNb;
			float divisionWidth = (float) this.WindowSize.Width / (float) this.VerticalDivisionNb;
			
			int i;


			for (i = 1; i < mHorizontalDivisionNb; i++)
			{
				
				// Rows are counted up from the bottom and the step is truncated. With Height 100
				// and 3 divisions, the step is 33.33 and the lines fall at 67 and 34.
				int height = this.WindowSize.Height - (int)(divisionHeight*i);

				lock(mPen)
					g.DrawLine(	mPen, 
									new Point(0, height),
									new Point(WindowSize.Width, height ));
				
			}

			for (i = 1; i < this.VerticalDivisionNb; i++ )
			{
				// With Width 90 and 3 divisions, the lines fall at x = 30 and 60.
				int width = (int) (divisionWidth * i);
				lock(mPen)
				g.DrawLine( mPen, 
							   new Point( width, 0),
							   new Point( width, this.WindowSize.Height));
			}

		}

	virtual protected void DrawSpecial1(Graphics g)
	{
		// Only the height below the first band is divided. With Height 100, FirstDivisionHeight 20
		// and 4 divisions, the step is 20.
		float divisionHeight = (float)(this.WindowSize.Height - this.firstDivisionHeight) / (float)mHorizontalDivisionNb;
		float divisionWidth = (float) this.WindowSize.Width / (float) this.VerticalDivisionNb;
		
		int i;


		// The band's lower edge is drawn at y = FirstDivisionHeight even when the division count
		// allows no rows.
		lock(mPen)
			g.DrawLine(	mPen, 
							new Point(0, firstDivisionHeight),
							new Point(WindowSize.Width, firstDivisionHeight ));

		for (i = 1; i < this.mHorizontalDivisionNb; i++ )
		{
			// Continuing the example, the rows fall at 80, 60 and 40, and the band line sits at
			// 20.
			int height = this.WindowSize.Height - (int)(divisionHeight*i);

			lock(mPen)
				g.DrawLine(	mPen, 
								new Point(0, height),
								new Point(WindowSize.Width, height ));
			
		}

		for (i = 1; i < this.VerticalDivisionNb; i++ )
		{
			int width = (int) (divisionWidth * i);
			lock(mPen)
			g.DrawLine( mPen, 
							new Point( width, 0),
							new Point( width, this.WindowSize.Height));
		}

		}

	}//EndClas LVGraphicGrid:LVGraphicDrawable
}//EndNamspace RaltaLia.Windows.Forms
