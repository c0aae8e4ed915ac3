/*
 * Fills one rectangle per histogram bar, mapping each bar's Start, End and Value through the
 * horizontal and vertical axes into window pixels. Selected bars use the selected pen's brush, the
 * others the normal pen's brush, and the base class draws afterwards.
 */
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// The graphic that will paint the bar histogram
    /// </summary>
    internal class LVGraphicBarHistogram : LVGraphicHistogram
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LVGraphicBarHistogram()
        {
        }

        /// <summary>
        /// Draw of graphic
        /// </summary>
        /// <param name="g">The graphic where to draw</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override void Draw(Graphics g)
        {
            for (int barIndex = 0; barIndex < mBarList.Count; barIndex++)
            {

                // Each bar rises from the bottom edge to the pixel of its value. Spacing moves the
                // left edge right and shrinks the width by the same amount. Start and End mapping
                // to 10 and 50 with spacing 2 give x = 12 and width 38, keeping the right edge at
                // 50 and leaving the gap on the left.
                Rectangle mBarRectangle = new Rectangle(mHorizontalAxis.GetImgDataFromAxisData(((LVHistogramBar)mBarList[barIndex]).Start) + this.mBarSpacing,
                        mVerticalAxis.GetImgDataFromAxisData(((LVHistogramBar)mBarList[barIndex]).Value),
                         mHorizontalAxis.GetImgDataFromAxisData(((LVHistogramBar)mBarList[barIndex]).End) - mHorizontalAxis.GetImgDataFromAxisData(((LVHistogramBar)mBarList[barIndex]).Start) - this.mBarSpacing,
                        WindowSize.Height - mVerticalAxis.GetImgDataFromAxisData(((LVHistogramBar)mBarList[barIndex]).Value));

                if (((LVHistogramBar)mBarList[barIndex]).IsSelected)
                {
                    
                    lock (mSelectedPen)
                        g.FillRectangle(mSelectedPen.Brush, mBarRectangle);
                }
                else
                {
                    lock (mPen)
                        g.FillRectangle(mPen.Brush, mBarRectangle);
                }

            }
            
            // Drawn after the bars so base content stays on top of them.
            base.Draw(g);
        }
    }
}
