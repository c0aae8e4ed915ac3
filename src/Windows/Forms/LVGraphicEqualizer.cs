/*
 * Draws each bar in the inherited bar list as a thin horizontal band centered on the bar's value,
 * not as a column. Bar positions go through the inherited horizontal and vertical axes. Selected
 * bars are filled with the selected pen's brush and the others with the normal pen's brush, then
 * the base drawing runs.
 */
using System.Drawing;
using System.Runtime.InteropServices;

//IVL:LVGraphicEqualizer
namespace RaltaLia.Windows.Forms
{
    //:Class
    //!LVGraphicEqualizer is a compound class halfway between a curve and a histogram.
    [ComVisible(true)]
    internal class LVGraphicEqualizer : LVGraphicHistogram
    {
        #region Members
        /// <summary>
        /// Band thickness in pixels. The band top is the mapped value minus half of this, by
        /// integer division, so a height of 5 puts 2 pixels above the value and 3 below.
        /// </summary>
        protected int mBarHeight;
        #endregion

        #region Constructor
        public LVGraphicEqualizer()
            : base()
        {
            mBarHeight = 4;
        }//New

        #endregion

        #region Properties
        /// <summary>
        /// Height of bars
        /// </summary>
        [
            ComVisible(true)
        ]
        public int BarHeight
        {
            [ComVisible(true)]
            get { return mBarHeight; }
            [ComVisible(true)]
            set { mBarHeight = value; }
        }//BarHeight

        #endregion

        #region Methodes
        /// <summary>
        ///     Draw this Equalizer
        /// </summary>
        /// <param name="g">Graphic used to draw this equalizer</param>
        //:VTable
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            for (int i = 0; i < mBarList.Count; i++)
            {
                // The left edge is the start pixel plus the spacing, and the width is end minus
                // start minus spacing, so the right edge meets the end pixel: start 100, end 140
                // and spacing 2 give x 102 and width 38.
                Rectangle drawnRectangle = new Rectangle(mHorizontalAxis.GetImgDataFromAxisData(((LVHistogramBar)mBarList[i]).Start) + mBarSpacing,
                     mVerticalAxis.GetImgDataFromAxisData((float)((LVHistogramBar)mBarList[i]).Value) - mBarHeight / 2,
                    mHorizontalAxis.GetImgDataFromAxisData((float)((LVHistogramBar)mBarList[i]).End) - mHorizontalAxis.GetImgDataFromAxisData(((LVHistogramBar)mBarList[i]).Start) - mBarSpacing,
                    mBarHeight);
                if (((LVHistogramBar)mBarList[i]).IsSelected)
                {
                    lock (mSelectedPen)
                        g.FillRectangle(mSelectedPen.Brush, drawnRectangle);
                }
                else
                {
                    lock (mPen)
                        g.FillRectangle(mPen.Brush, drawnRectangle);
                }
            }//for
            base.Draw(g);
        }//VTable.OnDraw
        #endregion
    } //LVGraphicEqualizer
} //RaltaLia.Windows.Forms
