/*
 * Draws a grid inside the current WindowSize with evenly spaced horizontal lines and a logarithmic
 * horizontal axis. The axis is made of equal-width cycles, each cut by vertical lines at
 * logarithmic positions. The division counts, base and direction set through the properties are
 * read only in Draw. Draw lays down the horizontal lines, then the vertical ones, then a border
 * rectangle, and calls the base Draw last. The line pen and the border pen are locked around each
 * use, so setters that lock the same pen wait for the line being drawn.
 */
using System;

using System.Drawing;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// A grid that use one logarithmic axis (for the power needle, example)
    /// </summary>
    internal class LVGraphicAbLogGrid : LVGraphicDrawable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LVGraphicAbLogGrid()
        {
            // Base 10 makes each cycle a decade; the division counts start at 0, so until they are
            // set Draw emits only the border.
            mVerticalBase = 10;
            mBorderPen = new Pen(Color.Black, 1);
        }

        #region MemVar
        int mHorizontalDivisionNb;
        int mVerticalDivisionNb;
        /// <summary>
        /// Number of equal parts the values 1..base are cut into within one cycle; n parts give n-1
        /// sub lines per cycle.
        /// </summary>
        int mVerticalSubDivisionNb;
        float mVerticalBase;
        Pen mBorderPen;
        bool invertX;
        #endregion

        /// <summary>
        /// Destructor
        /// </summary>
        ~LVGraphicAbLogGrid()
        {
            // Only the border pen is created in this class, so it is the only one released here.
            mBorderPen.Dispose();
        }

        #region Properties

        /// <summary>
        /// The number of division of the horizontal scale
        /// </summary>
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

        

        /// <summary>
        /// The number of sub division on the logarithmic scale
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int VerticalSubDivisionNb
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return mVerticalSubDivisionNb;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                mVerticalSubDivisionNb = value;
            }
        }

        /// <summary>
        /// The number of divisions on the logarithmic scale
        /// </summary>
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
        /// The dash style of the pen for drawing all the lines
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public System.Drawing.Drawing2D.DashStyle LinesStyle
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                // Same lock object Draw holds for every grid line, so a style change waits for the
                // line in progress.
                lock (mPen)
                    return mPen.DashStyle;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                lock (mPen)
                    mPen.DashStyle = value;
            }
        }

        /// <summary>
        /// The base of the logarithm
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public float VerticalBase
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return mVerticalBase;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                mVerticalBase = value;
            }
        }

        /// <summary>
        /// The color of the rectangl drawn around the grid.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public Color BorderColor
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                lock (mBorderPen)
                    return mBorderPen.Color;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                lock (mBorderPen)
                    mBorderPen.Color = value;
            }
        }

        /// <summary>
        /// When false, scale will go from left to right, starting by 0.
        /// When true, scale will go from right to left, starting by 0 on the right.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public bool InvertX
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return invertX;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                invertX = value;
            }
        }

        #endregion

        /// <summary>
        /// Draw of graphic
        /// </summary>
        /// <param name="g">The graphic element where to paint</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override void Draw(Graphics g)
        {
            float lDivision, lHDivision;
            int divisionCount;

            // Horizontal lines are spaced linearly from the bottom: 4 divisions on a
            // 200-pixel-high window put them at y = 150, 100 and 50, leaving the edges to the
            // border.
            lHDivision = (float)WindowSize.Height / (float)mHorizontalDivisionNb;
            // Width of one logarithmic cycle, e.g. 300 pixels over 3 divisions gives 100 pixels
            // per cycle.
            lDivision = (float)WindowSize.Width / (float)VerticalDivisionNb;

            for (divisionCount = 1; divisionCount < mHorizontalDivisionNb; divisionCount++)
            {
                lock (mPen)
                    g.DrawLine(mPen, new Point(0, WindowSize.Height - (int)(lHDivision * divisionCount)), new Point(WindowSize.Width, WindowSize.Height - (int)(lHDivision * divisionCount)));
            }

            float log;
            if (InvertX)
            {
                for (int tmpDivCount = 1; tmpDivCount < VerticalSubDivisionNb; tmpDivCount++)
                {
                    // Sub line t sits at log_base(((base - 1) / sub) * t + 1) of a cycle width,
                    // spreading t evenly over the values 1..base. With base 10, 9 subdivisions and
                    // a 100-pixel cycle, t = 1 gives log10(2) * 100 ≈ 30.1 and t = 8 gives
                    // log10(9) * 100 ≈ 95.4, so lines crowd toward the end of the cycle. Here the
                    // offset is measured from the right edge.
                    log = (float)Math.Log((((mVerticalBase - 1) / VerticalSubDivisionNb) * tmpDivCount) + 1, mVerticalBase) * lDivision;
                    lock (mPen)
                        g.DrawLine(mPen, new Point((int)(WindowSize.Width - log), 0), new Point((int)(WindowSize.Width - log), WindowSize.Height));
                }
                // Major lines fall only on inner cycle boundaries; each is followed by the sub
                // lines of the cycle starting there, so with the loop above every cycle gets its
                // sub lines.
                for (divisionCount = 1; divisionCount < VerticalDivisionNb; divisionCount++)
                {
                    lock (mPen)
                        g.DrawLine(mPen, new Point((int)(WindowSize.Width - lDivision * divisionCount), 0), new Point((int)(WindowSize.Width - lDivision * divisionCount), WindowSize.Height));

                    for (int tmpDivCount = 1; tmpDivCount < VerticalSubDivisionNb; tmpDivCount++)
                    {
                        // The offset within cycle k is added to k cycle widths before mirroring: k
                        // = 1, t = 1 with the numbers above gives 300 - 130.1, truncated to 169.
                        log = (float)Math.Log((((mVerticalBase - 1) / VerticalSubDivisionNb) * tmpDivCount) + 1, mVerticalBase) * lDivision;
                        lock (mPen)
                            g.DrawLine(mPen, new Point((int)(WindowSize.Width - ((lDivision * divisionCount) + log)), 0), new Point((int)(WindowSize.Width - ((lDivision * divisionCount) + log)), WindowSize.Height));
                    }
                }
            }
            else
            {
                for (int tmpDivCount = 1; tmpDivCount < VerticalSubDivisionNb; tmpDivCount++)
                {
                    log = (float)Math.Log((((mVerticalBase - 1) / VerticalSubDivisionNb) * tmpDivCount) + 1, mVerticalBase) * lDivision;
                    lock (mPen)
                        g.DrawLine(mPen, new Point((int)log, 0), new Point((int)log, WindowSize.Height));
                }
                // Same layout without mirroring, cycles running left to right from x = 0; the int
                // cast truncates, so the 30.1 line lands at x = 30.
                for (divisionCount = 1; divisionCount < VerticalDivisionNb; divisionCount++)
                {
                    lock (mPen)
                        g.DrawLine(mPen, new Point((int)(lDivision * divisionCount), 0), new Point((int)(lDivision * divisionCount), WindowSize.Height));

                    for (int tmpDivCount = 1; tmpDivCount < VerticalSubDivisionNb; tmpDivCount++)
                    {
                        log = (float)Math.Log((((mVerticalBase - 1) / VerticalSubDivisionNb) * tmpDivCount) + 1, mVerticalBase) * lDivision;
                        lock (mPen)
                            g.DrawLine(mPen, new Point((int)((lDivision * divisionCount) + log), 0), new Point((int)((lDivision * divisionCount) + log), WindowSize.Height));
                    }
                }
            }

            // Draws the outer edges that the loops skip, since each loop starts at index 1.
            lock (mBorderPen)
                g.DrawRectangle(mBorderPen, 0, 0, WindowSize.Width, WindowSize.Height);

            // Called last, so whatever the base class draws lands on top of the grid.
            base.Draw(g);
        }
    }
}
