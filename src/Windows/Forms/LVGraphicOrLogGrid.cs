/*
 * Draws a semi-log grid: horizontal lines are spaced logarithmically within equal-height bands,
 * while vertical lines are evenly spaced with no sub-divisions, followed by a border and the base
 * drawing. All drawing happens in Draw; the properties only store the counts, the log base and pen
 * settings. Grid lines use the inherited mPen, whose dash style LinesStyle sets, and the border
 * uses a separate pen owned by this object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using RaltaLia.Windows.Forms.Design;

namespace RaltaLia.Windows.Forms
{
    ///<summary>
    /// Used to draw log graphic informations on the front.
    ///</summary> 
    internal class LVGraphicOrLogGrid : LVGraphicDrawable
    {

        ///<summary>
        /// Constructor.
        ///</summary> 
        public LVGraphicOrLogGrid()
        {
            // The horizontal log base starts at 10, giving one decade per band; there is no
            // vertical base because vertical spacing is linear.
            mHorizontalBase = 10;
            mBorderPen = new Pen(Color.Black, 1);
        }
        #region public members

        ///<summary>
        /// Number of horizontal division.
        ///</summary> 
        private int mHorizontalDivisionNb;
        ///<summary>
        /// Number of vertical division.
        ///</summary> 
        private int mVerticalDivisionNb;
        ///<summary>
        /// Number of horizontal sub-division.
        ///</summary> 
        private int mHorizontalSubDivisionNb;
        ///<summary>
        /// Base for the horizontal logarithmic bar.
        ///</summary> 
        private float mHorizontalBase;
        ///<summary>
        /// Pen used to draw borders.
        ///</summary> 
        private Pen mBorderPen;

        ///<summary>
        /// Destructor.
        ///</summary> 
        ~LVGraphicOrLogGrid()
        {
            // Releases the border pen created in the constructor.
            mBorderPen.Dispose();
        }
        ///<summary>
        /// Horizontal division number.
        ///</summary> 
        [LVDescription("Horizontal division number.")]
        [TypeConverter(typeof(LVIntTypeConverter))] 
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public int HorizontalDivisionNb
        {
            get
            {
                return mHorizontalDivisionNb;
            }
            set
            {
                mHorizontalDivisionNb = value;
            }
        }

        ///<summary>
        /// Horizontal sub-division number.
        ///</summary> 
        [LVDescription("Horizontal sub-division number.")]
        [TypeConverter(typeof(LVIntTypeConverter))] 
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public int HorizontalSubDivisionNb
        {
            get
            {
                return mHorizontalSubDivisionNb;
            }
            // Not validated. Sub-division lines are drawn for steps 1 to count-1, so 0 or 1 gives
            // none.
            set
            {
                mHorizontalSubDivisionNb = value;
            }
        }

        ///<summary>
        /// Vertical division number.
        ///</summary> 
        [LVDescription("Vertical division number.")]
        [TypeConverter(typeof(LVIntTypeConverter))] 
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public int VerticalDivisionNb
        {
            get
            {
                return mVerticalDivisionNb;
            }
            set
            {
                mVerticalDivisionNb = value;
            }
        }

        ///<summary>
        /// Horizontal base.
        ///</summary> 
        [LVDescription("Horizontal base.")]
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public float HorizontalBase
        {
            get
            {
                return mHorizontalBase;
            }
            set
            {
                mHorizontalBase = value;
            }
        }

        ///<summary>
        /// Line style.
        ///</summary> 
        [LVDescription("Line style.")]
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public System.Drawing.Drawing2D.DashStyle LinesStyle
        {
            get
            {
                // Takes the same lock that Draw holds around each grid line, so style changes are
                // serialized with drawing.
                lock (mPen)
                {
                    return mPen.DashStyle;
                }
            }
            set
            {
                lock (mPen)
                {
                    mPen.DashStyle = value;
                }
            }
        }

        ///<summary>
        /// Border color.
        ///</summary> 
        [LVDescription("Border color.")]
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public Color BorderColor
        {
            get
            {
                lock (mBorderPen)
                {
                    return mBorderPen.Color;
                }
            }
            set
            {
                lock(mBorderPen)
                {
                    mBorderPen.Color = value;
                }
            }
        }
        #endregion

        #region public methods

        ///<summary>
        /// Used to draw graphic objects in the flow.
        ///</summary> 
        public override void Draw(Graphics g)
        {
            // horizontal line
            float lDiv = (float)this.WindowSize.Height / (float)this.mHorizontalDivisionNb;
            // Column width for the linear vertical lines. Example: Width 400 with 4 divisions
            // gives 100 px, so lines fall at x 100, 200 and 300.
            float lVDiv = (float)this.WindowSize.Width / (float)this.mVerticalDivisionNb;

            // sub divisions
            for (int i = 1; i < this.mHorizontalSubDivisionNb; ++i)
            {
                // Sub-line offsets in the lowest band are log_base((base-1)/n*i+1) times the band
                // height, measured up from the bottom. With base 10, 9 steps and a 100 px band,
                // the lines run from 30 px up (log10 2) to 95 px up (log10 9).
                float lSub = (float)Math.Log(((this.mHorizontalBase- 1) / this.mHorizontalSubDivisionNb * i + 1), this.mHorizontalBase) * lDiv;
                lock (this.mPen)
                {
                    g.DrawLine(
                            this.mPen,
                            new Point(
                                0,
                                this.WindowSize.Height - (int)lSub),
                            new Point(
                                this.WindowSize.Width,
                                this.WindowSize.Height - (int)lSub));

                }
            }
            // big lines
            for (int i = 1; i < this.mHorizontalDivisionNb; ++i)
            {
                // Band boundaries sit lDiv*i above the bottom for i from 1 to count-1; the top and
                // bottom edges are left to the border.
                lock (this.mPen)
                {
                    g.DrawLine(
                            this.mPen,
                            new Point(
                                0,
                                this.WindowSize.Height - (int)(lDiv * i)),
                            new Point(
                                this.WindowSize.Width,
                                this.WindowSize.Height - (int)(lDiv * i)));
                }
                // sub divisions
                for (int j = 1; j < this.mHorizontalSubDivisionNb; ++j)
                {
                    // Uses the same offsets as the lowest band, shifted up by lDiv*i, so each band
                    // repeats one log pattern.
                    float lValue = (float)Math.Log(((this.mHorizontalBase- 1) / this.mHorizontalSubDivisionNb * j + 1), this.mHorizontalBase) * lDiv;
                    lock (this.mPen)
                    {
                        g.DrawLine(
                                this.mPen,
                                new Point(
                                    0,
                                    this.WindowSize.Height - (int)(lDiv * i + lValue)),
                                new Point(
                                    this.WindowSize.Width,
                                    this.WindowSize.Height - (int)(lDiv * i + lValue)));
                    }
                }
            }

            // Vertical lines are linear: only the division count matters, and no sub-division
            // count or base is used on this axis.
            for (int i = 1; i < this.mVerticalDivisionNb; ++i)
            {
                lock (this.mPen)
                {
                    g.DrawLine(
                            this.mPen,
                            new Point((int)(lVDiv * i), 0),
                            new Point((int)(lVDiv * i), this.WindowSize.Height));
                }
            }

            lock (this.mPen)
            {
                // The border is drawn after all grid lines, so it lies over line ends at the
                // edges.
                g.DrawRectangle(this.mBorderPen, 0, 0, this.WindowSize.Width, this.WindowSize.Height);
            }
            // Base drawing follows the border, so anything it paints goes on top of the grid.
            base.Draw(g);
        }
        #endregion
    }
}
