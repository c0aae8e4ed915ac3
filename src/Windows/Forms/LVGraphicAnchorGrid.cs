/*
 * Draws the grid behind an anchored plot. Horizontal lines are placed at the tick steps of
 * mHorAxis, spread over the window height, and vertical lines at the tick steps of mVerAxis,
 * spread over the width. A border and the base Draw follow. Both line sets use the same step range
 * and anchor-offset expressions as LVGraphicAnchorAxis.Draw, so they line up with its ticks when
 * the grid and the axis share size and settings. The grid works in coordinates from 0 with no
 * location offset. Lines use the inherited mPen, whose dash style LinesStyle exposes, and the
 * border uses its own pen.
 */
namespace RaltaLia.Windows.Forms
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	internal class LVGraphicAnchorGrid : LVGraphicDrawable
	{
		/// <summary>
		/// The grid stores references to the axes and reads their Min, Max, Spacing and Anchor on
		/// every Draw, so later changes to an axis show on the next draw.
		/// </summary>
		protected LVGraphicAnchorAxis mVerAxis, mHorAxis;
        private Pen mBorderPen;
        private int firstDivisionHeight;
		
		/// <summary>
		/// Initiate a LVGraphicAnchorGrid object that use the given axis
		/// </summary>
		/// <param name="aVAxis">Vertical Axis</param>
		/// <param name="aHAxis">Horizontal Axis</param>
		public LVGraphicAnchorGrid(LVGraphicAnchorAxis aVAxis, LVGraphicAnchorAxis aHAxis)
		{		
			mVerAxis = aVAxis;
			mHorAxis = aHAxis;
            mBorderPen = new Pen(Color.Black, 1);
		}



        /// <summary>
        /// Releases the border pen's GDI+ resources when the grid is finalized.
        /// </summary>
        ~LVGraphicAnchorGrid()
        {
            mBorderPen.Dispose();
        }

        /// <summary>
        /// Get or set the graphic line paint style (mPen.DashStyle).
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public DashStyle LinesStyle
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
        /// Border color
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public Color BorderColor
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


        /// <summary>
        /// Get or set the height of the first division box (width of vertical grids)
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int FirstDivisionHeight
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return this.firstDivisionHeight;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                this.firstDivisionHeight = value;
            }
        }

        /// <summary>
        /// Draws this LVGraphicAnchorGrid
        /// </summary>
        /// <param name="g">Graphic object</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override void Draw(Graphics g)
        {
            // Prepare variables for repetition
            float numberOfDivisionsA = (mHorAxis.Max - mHorAxis.Min) / mHorAxis.Spacing;
            float numberOfDivisionsB = (mHorAxis.Max - mHorAxis.Anchor) / mHorAxis.Spacing;
            float numberOfDivF = (numberOfDivisionsA - numberOfDivisionsB);
            float percentShift = numberOfDivF / numberOfDivisionsA;

            // Draw
            // //////////////////////////////////////////////////////
            //

            float distance = WindowSize.Height / numberOfDivisionsA;

            int i;
            int horizontalPos;
            for (i = -(int)Math.Floor(numberOfDivF); i < Math.Ceiling(numberOfDivisionsB); i++)
            {
                // Same expression as the West and East tick y, without the location offset. The
                // anchor line sits percentShift of the height up from the bottom, and steps go
                // upward.
                horizontalPos = WindowSize.Height - (int)(WindowSize.Height * percentShift) - (int)(distance * i);

                lock (mPen)
                {
                    g.DrawLine(
                        mPen,
                        new Point(0, horizontalPos),
                        new Point(WindowSize.Width, horizontalPos));
                }
            }

            // Recomputes the step values from mVerAxis for the vertical lines, which spread across
            // the width.
            numberOfDivisionsA = (mVerAxis.Max - mVerAxis.Min) / mVerAxis.Spacing;
            numberOfDivisionsB = (mVerAxis.Max - mVerAxis.Anchor) / mVerAxis.Spacing;
            numberOfDivF = (numberOfDivisionsA - numberOfDivisionsB);
            percentShift = numberOfDivF / numberOfDivisionsA;

            distance = WindowSize.Width / numberOfDivisionsA;
            for (i = -(int)Math.Floor(numberOfDivF); i < Math.Ceiling(numberOfDivisionsB); i++)
            {
                int distanceToMove = (int)(distance * i);
                // The step and the shift are truncated separately, as in the North and South
                // ticks, so a line gets the same integer x as the matching tick.
                horizontalPos = distanceToMove + (int)(WindowSize.Width * percentShift);

                lock (mPen)
                {
                    g.DrawLine(
                        mPen,
                        new Point(horizontalPos, 0),
                        new Point(horizontalPos, WindowSize.Height));
                }
            }

            // Draw border
            lock (mBorderPen)
            {
                // Drawn after the lines so the border lies on top of them.
                g.DrawRectangle(mBorderPen, 0, 0, WindowSize.Width, WindowSize.Height);
            }


            // Call the base class to draw our children
            base.Draw(g);
        }
    }
}
