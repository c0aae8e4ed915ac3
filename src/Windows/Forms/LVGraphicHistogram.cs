using System;
using System.Drawing;
using System.Collections;


namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// The graphic that will paint the histogram
    /// </summary>
    internal class LVGraphicHistogram : LVGraphicDrawable
    {
        #region MemVar

        protected Pen mSelectedPen;
        protected ArrayList mBarList;
        protected LVGraphicAxis mHorizontalAxis, mVerticalAxis;
        protected int mBarSpacing;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public LVGraphicHistogram()
        {
            // The selected pen colour fills selected bars; red is used until SelectedItemColor is
            // set.
            mSelectedPen = new Pen(Color.Red, 1);
            mBarList = new ArrayList();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~LVGraphicHistogram()
        {
            // The finalizer disposes the selected pen; it is not released any earlier.
            mSelectedPen.Dispose();
        }

        #region Public methods

        /// <summary>
        /// Color of the bar when the bar is selected
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public Color SelectedItemColor
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                // Locking the pen keeps a colour change from overlapping a fill that uses it.
                lock (mSelectedPen)
                    return mSelectedPen.Color;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                lock (mSelectedPen)
                    mSelectedPen.Color = value;
            }
        }

        /// <summary>
        /// Getter on bar collection
        /// </summary>
        /// <param name="aIndex">The index of the chart</param>
        /// <returns>A reference to the bar</returns>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVHistogramBar GetBar(int aIndex)
        {
            // An out-of-range index returns null instead of throwing.
            if (aIndex >= 0 && aIndex < mBarList.Count)
                return (LVHistogramBar)mBarList[aIndex];
            else
                return null;
        }

        /// <summary>
        /// Get the numbers of bar in the collection
        /// </summary>
        /// <returns>the number of bars in the collection</returns>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int GetBarQty()
        {
            // The null checks allow for a missing list, although the constructor always creates
            // it.
            if( mBarList != null )
                return mBarList.Count;
            return 0;
        }

        /// <summary>
        /// Clear all the bars in the collection
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void ClearBars()
        {
            if( mBarList != null )
                mBarList.Clear();
        }
        
        /// <summary>
        /// Add a bar to the collection
        /// </summary>
        /// <param name="aBar">A reference to the bar to add</param>
        /// <returns>The position of the bar in the collection</returns>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int AddBar(LVHistogramBar aBar)
        {
            // Null or duplicate bars are accepted as they are.
            return mBarList.Add(aBar);
        }

        /// <summary>
        /// Remove the specified bar from the collection
        /// </summary>
        /// <param name="aIndex">The index of the bar to delete</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void RemoveBar(int aIndex)
        {
            // RemoveAt throws on an out-of-range index, unlike GetBar.
            mBarList.RemoveAt(aIndex);
        }

        /// <summary>
        /// Getter/setter on the horizontal axis
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVGraphicAxis HorizontalAxis
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return mHorizontalAxis;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                mHorizontalAxis = value;
            }
        }

        /// <summary>
        /// Getter/setter on the vertical axis
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVGraphicAxis VerticalAxis
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return mVerticalAxis;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                mVerticalAxis = value;
            }
        }

        /// <summary>
        /// Getter/setter on the barspacing
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int BarSpacing
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return mBarSpacing;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                // Spacing is in pixels and is cut from the left of each bar in the derived draw.
                mBarSpacing = value;
            }
        }

        #endregion

        /// <summary>
        /// Draw of graphic
        /// </summary>
        /// <param name="g">The graphic where to draw</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override void Draw(Graphics g)
        {
            

            // This class only holds bar data; subclasses draw the bars before calling the base
            // draw.
            base.Draw(g);
        }
    }
}
