/*
 * Draws a log-log grid: lines along the height and along the width are spaced logarithmically
 * inside equal bands, like decade graph paper, followed by a border and then the base drawing. The
 * division counts set how many bands each axis has, and the sub-division counts and bases set
 * where lines fall inside each band. Draw calls DrawHorizontalLines, then either DrawVerticalLines
 * or its mirrored twin DrawVerticalLinesInverted depending on InvertX. All grid lines share the
 * inherited mPen, whose dash style LinesStyle sets, and each stroke is made while holding a lock
 * on its pen, the same lock the pen-backed properties take.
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
    internal class LVGraphicLogGrid : LVGraphicDrawable
    {
        
        ///<summary>
        /// Constructor.
        ///</summary>
        public LVGraphicLogGrid()
        {
            // Both log bases start at 10, so each band spans one decade until HorizontalBase or
            // VerticalBase is changed.
            mVerticalBase = 10;
            mHorizontalBase = 10;
            // A separate one-pixel black pen for the outer rectangle lets BorderColor differ from
            // the grid line pen; this object releases it in its finalizer.
            mBorderPen = new Pen(Color.Black, 1);
        }
        #region public members

        ///<summary>
        /// Number of horizontal division.
        ///</summary> 
        private int mHorizontalDivisionNb;
        ///<summary>
        /// Number of vertical division
        ///</summary> 
        private int mVerticalDivisionNb;
        ///<summary>
        /// Number of vertical sub-division.
        ///</summary> 
        private int mVerticalSubDivisionNb;
        ///<summary>
        /// Number of horizontal sub-division.
        ///</summary> 
        private int mHorizontalSubDivisionNb;
        ///<summary>
        /// Base for the logarithmic vertical bar.
        ///</summary> 
        private float mVerticalBase;
        ///<summary>
        /// Base for the logarithmic horizontal bar.
        ///</summary> 
        private float mHorizontalBase;
        ///<summary>
        /// Pen used to draw border.
        ///</summary> 
        private Pen mBorderPen;

        ///<summary>
        /// Destructor.
        ///</summary> 
        ~LVGraphicLogGrid()
        {
            // Releases only the border pen created in the constructor; the grid pen is inherited
            // and is not touched here.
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
            // Stored with no checks. The horizontal band height is WindowSize.Height divided by
            // this count, and band boundaries are drawn only for bands 1 to count-1, so 0 or 1
            // yields no boundary lines; the top and bottom edges come from the border.
            set
            {
                mHorizontalDivisionNb = value;
            }
        }

        ///<summary>
        /// Horizontal sub-division number.
        ///</summary> 
        [LVDescription("Horizontal division number.")]
        [TypeConverter(typeof(LVIntTypeConverter))] 
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public int HorizontalSubDivisionNb
        {
            get
            {
                return mHorizontalSubDivisionNb;
            }
            // Number of intervals each band is cut into. Lines are drawn for steps 1 to count-1,
            // so 0 or 1 leaves the bands without sub-division lines.
            set
            {
                mHorizontalSubDivisionNb = value;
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
            // Used as the logarithm base when placing sub-division lines. Step j of n lands at
            // log_base((base-1)/n*j+1) of a band, so base 10 with 9 steps puts lines at log10(2)
            // through log10(9).
            set
            {
                mHorizontalBase = value;
            }
        }

        ///<summary>
        /// Vertical division number.
        ///</summary> 
        [LVDescription("Vertical division number.")]
        [TypeConverter(typeof(LVIntTypeConverter))] 
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public  int VerticalDivisionNb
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
        /// Vertical sub-division number.
        ///</summary> 
        [LVDescription("Vertical sub-division number.")]
        [TypeConverter(typeof(LVIntTypeConverter))] 
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public int VerticalSubDivisionNb
        {
            get
            {
                return mVerticalSubDivisionNb;
            }
            set
            {
                mVerticalSubDivisionNb = value;
            }
        }

        ///<summary>
        /// Pen line style.
        ///</summary> 
        [LVDescription("Pen line style.")]
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public System.Drawing.Drawing2D.DashStyle LinesStyle
        {
            get
            {
                // Reading and writing the shared grid pen takes the same lock as each DrawLine in
                // the drawing methods, so a style change is serialized with drawing.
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
        /// Vertical base.
        ///</summary> 
        [LVDescription("Vertical base.")]
        [LVCategory("Log Grid")]
        [DefaultValue(0)]
        public float VerticalBase
        {
            get
            {
                return mVerticalBase;
            }
            set
            {
                mVerticalBase = value;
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
                // Uses the same lock that Draw takes around DrawRectangle.
                lock(mBorderPen)
                {
                    mBorderPen.Color = value;
                }
            }
        }

        ///<summary>
        /// Indicate if the X horizontal axis is inverted
        ///</summary>
        [LVDescription("Indicate if the X horizontal axis is inverted.")]
        [LVCategory("Log Grid")]
        [TypeConverter(typeof(LVBooleanTypeConverter))]
        [DefaultValue(false)]
        public bool InvertX
        {
            // Read only by Draw, which picks the mirrored vertical-line routine when this is true.
            get { return invertX; }
            set { invertX = value; }
        }

        #endregion

        #region public methods

        ///<summary>
        /// Used to draw graphic objects in the flow.
        ///</summary> 
        public override void Draw(Graphics g)
        {
            // Grid lines come first and the border afterward, so the border is painted over line
            // ends at the edges. base.Draw runs last, so anything it paints sits on top of the
            // grid.
            DrawHorizontalLines(g);
            if (InvertX)
            {
                DrawVerticalLinesInverted(g);
            }
            else
            {
                DrawVerticalLines(g);
            }
            lock (mBorderPen)
            {
                g.DrawRectangle(mBorderPen, 0, 0, WindowSize.Width, WindowSize.Height);
            }
            base.Draw(g);
        }
        #endregion


        /// <summary>
        /// Indicates whether to invert the axis or not.
        /// </summary>
        private bool invertX;

        /// <summary>
        /// Draws horizontal lines measured up from the bottom edge. lDiv is the height of one band.
        /// The first loop fills the lowest band with sub-division lines, and the second loop draws
        /// each higher band's lower boundary plus that band's sub-division lines. Offsets are cut
        /// to int before being subtracted from Height.
        /// </summary>
        private void DrawHorizontalLines(System.Drawing.Graphics g)
        {
            // horizontal line
            float lDiv = (float)this.WindowSize.Height / (float)this.mHorizontalDivisionNb;

            // sub divisions
            for (int i = 1; i < mHorizontalSubDivisionNb; ++i)
            {
                // Offset of sub-line i inside the lowest band. With base 10, 9 sub-divisions and
                // lDiv 100, i=1 gives log10(9/9*1+1)=log10(2)≈0.301, about 30 px up; i=8 gives
                // log10(9)≈0.954, about 95 px. The log argument runs between 1 and base, so the
                // offsets stay between 0 and lDiv.
                float lSub = (float)Math.Log(((this.mHorizontalBase- 1) / this.mHorizontalSubDivisionNb * i + 1), this.mHorizontalBase) * lDiv;
                lock (this.mPen)
                {
                    // Y is Height minus the offset, so the scale grows upward and the lines crowd
                    // toward the top of each band.
                    g.DrawLine(this.mPen, new Point(0, WindowSize.Height - (int)lSub), new Point(this.WindowSize.Width, this.WindowSize.Height - (int)lSub));
                }
            }
            // big lines
            for (int i = 1; i < this.mHorizontalDivisionNb; ++i)
            {
                lock (this.mPen)
                {
                    // Boundary between band i-1 and band i, at i band heights above the bottom
                    // edge.
                    g.DrawLine(
                            this.mPen,
                            new Point(0, this.WindowSize.Height - (int)(lDiv * i)),
                            new Point(this.WindowSize.Width, this.WindowSize.Height - (int)(lDiv * i)));
                }
                // sub divisions
                for (int j = 1; j < this.mHorizontalSubDivisionNb; ++j)
                {
                    // Uses the same offsets as the lowest band, recomputed for each band and
                    // shifted up by lDiv*i, so every band repeats the same log pattern.
                    float lValue = (float)Math.Log(((this.mHorizontalBase- 1) / this.mHorizontalSubDivisionNb * j + 1), this.mHorizontalBase) * lDiv;
                    lock (this.mPen)
                    {
                        g.DrawLine(
                                this.mPen,
                                new Point(0, this.WindowSize.Height - (int)(lDiv * i + lValue)),
                                new Point(this.WindowSize.Width, this.WindowSize.Height - (int)(lDiv * i + lValue)));
                    }
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of DrawHorizontalLines. It measures rightward from the left edge,
        /// uses Width / VerticalDivisionNb as the band width and VerticalBase as the log base, and
        /// crowds lines toward the right of each band.
        /// </summary>
        private void DrawVerticalLines(System.Drawing.Graphics g)
        {
            // vertical line
            float lDiv = (float)base.WindowSize.Width / (float)this.VerticalDivisionNb;

            // sub divisions
            for (int i = 1; i < this.VerticalSubDivisionNb; ++i)
            {
                float lSub = (float)Math.Log(((this.mVerticalBase- 1) / this.VerticalSubDivisionNb * i + 1), this.mVerticalBase) * lDiv;
                lock (this.mPen)
                {
                    g.DrawLine(this.mPen, new Point((int)lSub, 0), new Point((int)lSub, this.WindowSize.Height));
                }

            }

            for (int i = 1; i < this.VerticalDivisionNb; ++i)
            {
                lock (this.mPen)
                {
                    g.DrawLine(
                            this.mPen,
                            new Point((int)(lDiv * i), 0),
                            new Point((int)(lDiv * i), this.WindowSize.Height));
                }
                // sub divisions
                for (int j = 1; j < this.VerticalSubDivisionNb; ++j)
                {
                    float lValue = (float)Math.Log(((this.mVerticalBase- 1) / this.VerticalSubDivisionNb * j + 1), this.mVerticalBase) * lDiv;
                    lock (this.mPen)
                    {
                        g.DrawLine(
                                this.mPen,
                                new Point((int)(lDiv * i + lValue), 0),
                                new Point((int)(lDiv * i + lValue), this.WindowSize.Height));
                    }
                }
            }
        }

        /// <summary>
        /// Mirror image of DrawVerticalLines. Every x offset is subtracted from Width, so the scale
        /// starts at the right edge and the lines crowd toward the left of each band.
        /// </summary>
        private void DrawVerticalLinesInverted(System.Drawing.Graphics g)
        {
            // vertical line
            float lDiv = (float)base.WindowSize.Width / (float)this.VerticalDivisionNb;

            // sub divisions
            for (int i = 1; i < this.VerticalSubDivisionNb; ++i)
            {
                float lSub = (float)Math.Log(((this.mVerticalBase - 1) / this.VerticalSubDivisionNb * i + 1), this.mVerticalBase) * lDiv;
                lock (this.mPen)
                {
                    // lSub is measured from the right edge here, not from the left.
                    g.DrawLine(this.mPen, new Point((int)(WindowSize.Width - lSub), 0), new Point((int)(WindowSize.Width - lSub), this.WindowSize.Height));
                }

            }

            for (int i = 1; i < this.VerticalDivisionNb; ++i)
            {
                lock (this.mPen)
                {
                    g.DrawLine(
                            this.mPen,
                            new Point((int)(WindowSize.Width - lDiv * i), 0),
                            new Point((int)(WindowSize.Width - lDiv * i), this.WindowSize.Height));
                }
                // sub divisions
                for (int j = 1; j < this.VerticalSubDivisionNb; ++j)
                {
                    float lValue = (float)Math.Log(((this.mVerticalBase - 1) / this.VerticalSubDivisionNb * j + 1), this.mVerticalBase) * lDiv;
                    lock (this.mPen)
                    {
                        g.DrawLine(
                                this.mPen,
                                new Point((int)(WindowSize.Width - (lDiv * i + lValue)), 0),
                                new Point((int)(WindowSize.Width - (lDiv * i + lValue)), this.WindowSize.Height));
                    }
                }
            }
        }
    }
}
