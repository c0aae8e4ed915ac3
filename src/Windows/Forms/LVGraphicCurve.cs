using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
namespace RaltaLia.Windows.Forms
{
    /// <summary>
    ///     Graphic curve 
    /// </summary>
    [ComVisible(true)]
    internal class LVGraphicCurve : LVGraphicDrawable
    {
        #region Members
        /// <summary>
        ///     Max numberof data to store in buffer
        /// </summary>
        protected int mMaxDataNumber;
        /// <summary>
        ///     Axis which the curve is based on
        /// </summary>
        protected LVGraphicAxis mHorizontalAxis;
        /// <summary>
        ///     Axis which the curve is based on
        /// </summary>
        protected LVGraphicAxis mVerticalAxis;
        /// <summary>
        ///     Data array of curve
        /// </summary>
        protected ArrayList mData;
        /// <summary>
        ///     Identifier of curve
        /// </summary>
        protected string mId;
        /// <summary>
        /// Wether a square curve is plotted instead of a direct line.
        /// </summary>
        protected bool squared;
        /// <summary>
        /// Wether the curve should be plotted left to right only.
        /// </summary>
        protected bool leftToRight;
        #endregion
        /// <summary>
        ///     Create new instance
        /// </summary>
        public LVGraphicCurve()
        {
            // -1 means the buffer has no size limit; any other value trims it to the newest
            // points.
            mMaxDataNumber = -1;
            mData = new ArrayList();
        } //LVGraphicCurve

        #region Properties
        /// <summary>
        ///     Unique identifier of the array
        /// </summary>
        [ComVisible(true)]
        public string Id
        {
            [ComVisible(true)]
            get { return mId; }
            [ComVisible(true)]
            set
            {
                mId = value;
            }
        } //Id
        /// <summary>
        /// Get or Set if the curve should be plotted left to right only
        /// </summary>
        [ComVisible(true)]
        public bool TraceLeftToRightOnly
        {
            [ComVisible(true)]
            get { return leftToRight; }
            [ComVisible(true)]
            set
            {
                leftToRight = value;
            }
        } //LeftToRight
        /// <summary>
        ///     Get or Set data
        /// </summary>
        [ComVisible(true)]
        public ArrayList Data
        {
            [ComVisible(true)]
            get { lock (mData) { return mData; } }
            [ComVisible(true)]
            set
            {
                lock (mData)
                {
                    // Replacing the list locks the old instance, so a thread holding the new list
                    // is not excluded. Points must be PointF or the casts in Draw and lookup fail.
                    mData = value;
                }
            }
        } //Data

        /// <summary>
        /// Axis which the curve is based on
        /// </summary>
        [ComVisible(true)]
        public LVGraphicAxis HorizontalAxis
        {
            [ComVisible(true)]
            get { return mHorizontalAxis; }
            [ComVisible(true)]
            set
            {
                mHorizontalAxis = value;
            }
        }
        /// <summary>
        /// Max numberof data to store in buffer
        /// </summary>
        [ComVisible(true)]
        public int MaxDataNumber
        {
            [ComVisible(true)]
            get { return mMaxDataNumber; }
            [ComVisible(true)]
            set {
                mMaxDataNumber = value;
                lock (mData)
                {
                    // Trimming removes the oldest points from the front. For example, 100 points
                    // with a new limit of 60 drops the first 40. A limit of 0 clears the list, and
                    // any other negative value except -1 makes RemoveRange throw.
                    if (mData.Count > mMaxDataNumber && mMaxDataNumber != -1)
                        mData.RemoveRange(0, mData.Count - mMaxDataNumber);
                }
            }
        } //MaxDataNumber

        /// <summary>
        /// Axis which the curve is based on
        /// </summary>
        [ComVisible(true)]
        public LVGraphicAxis VerticalAxis
        {
            [ComVisible(true)]
            get { return mVerticalAxis; }
            [ComVisible(true)]
            set { mVerticalAxis = value; }
        } //VerticalAxis
        /// <summary>
        /// Wether a square curve is plotted instead of a direct line.
        /// </summary>
        [ComVisible(true)]
        public bool Squared
        {
            [ComVisible(true)]
            get { return squared; }
            [ComVisible(true)]
            set {
                squared = value; }
        } //Squared
        #endregion

        #region Methodes
        /// <summary>
        ///     Clear all data in this curve
        /// </summary>
        [ComVisible(true)]
        public virtual void ClearData()
        {
            lock (mData) mData.Clear();
        } //ClearData

        /// <summary>
        ///     Draw this curve
        /// </summary>
        /// <param name="g">Graphic used to draw this curve</param>
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            lock (mData)
            {
                // Segments join each point to the next one, so fewer than two points draw nothing.
                for (int i = 0; i < mData.Count - 1; i++)
                {
                    Point point1 = new Point(mHorizontalAxis.GetImgDataFromAxisData(((PointF)mData[i]).X), mVerticalAxis.GetImgDataFromAxisData(((PointF)mData[i]).Y));
                    Point point2 = new Point(mHorizontalAxis.GetImgDataFromAxisData(((PointF)mData[i + 1]).X), mVerticalAxis.GetImgDataFromAxisData(((PointF)mData[i + 1]).Y));

                    // In left-to-right mode, a segment whose end lies left of its start in pixels
                    // is skipped, which hides the wrap-back line when x restarts.
                    if (!leftToRight || (leftToRight && point2.X >= point1.X))
                    {
                        //Draw the line
                        try
                        {
                            lock (mPen)
                            {
                                // Step mode runs horizontally to the next x first, then
                                // vertically, so each value holds until the next sample.
                                if (squared) {
                                    Point intermediatePoint = new Point(point2.X, point1.Y);
                                    g.DrawLine(mPen, point1, intermediatePoint);
                                    g.DrawLine(mPen, intermediatePoint, point2);
                                } else {
                                    g.DrawLine(mPen, point1, point2);
                                }
                            }
                        }
                        catch { /* do nothing */ }
                    }
                }//for
            }//lock
            base.Draw(g);
        }//VTable:OnDraw

        /// <summary>
        ///     Add a data to curve
        /// </summary>
        [ComVisible(true)]
        public virtual void AddData(float x, float y)
        {
            lock (mData)
            {
                mData.Add(new PointF(x, y));
                // The newest point is always kept; the oldest are removed to stay within the
                // limit.
                if (mData.Count > mMaxDataNumber && mMaxDataNumber != -1)
                    mData.RemoveRange(0, mData.Count - mMaxDataNumber);
            }
        } // AddData

        /// <summary>
        ///     Clone array
        /// </summary>
        /// <returns>The array clone</returns>
        [ComVisible(true)]
        public ArrayList CloneData()
        {
            ArrayList data = new ArrayList();
            // The copy is made without locking mData, so a concurrent AddData can shift the
            // indices during the loop.
            for (int i = 0; i < mData.Count; i++)
            {
                data.Add(new PointF(((PointF)mData[i]).X, ((PointF)mData[i]).Y));
            }
            return data;
        }//ClonedData

        /// <summary>
        ///     Get the y which correspond to the called x axis position
        /// </summary>
        /// <param name="x">x wanted</param>
        /// <returns>-1e6 if no y on curve for the x value received</returns>
        [ComVisible(true)]
        public float GetYAtXPosition(float x)
        {
            // -1e6 is returned when x lies beyond the last point, when the list is empty, or when
            // an error is swallowed.
            float result = -1e6f;
            int i = 0;
            try
            {
                lock (mData)
                {
                    // The scan assumes the points are in ascending x order; the first point with x
                    // greater than or equal to the requested x decides the result.
                    while (i < mData.Count)
                    {
                        if (((PointF)mData[i]).X == x)
                        {
                            result = ((PointF)mData[i]).Y;
                            break;
                        }

                        if (((PointF)mData[i]).X > x)
                        {
                            // An x before the first point takes the first point's y rather than
                            // extrapolating.
                            if (i == 0)
                            {
                                result = ((PointF)mData[i]).Y;
                                break;
                            }
                            else
                            {
                                PointF p1 = (PointF)mData[i - 1];
                                PointF p2 = (PointF)mData[i];
                                // The result is linear interpolation between the neighbours. For
                                // example, (0,0) and (10,20) at x=4 gives slope 2, intercept 0,
                                // and a result of 8. Two points with the same x would give a zero
                                // divisor.
                                float slope = (p2.Y - p1.Y) / (p2.X - p1.X);
                                float yIntersection = p2.Y - (p2.X * slope);
                                result = slope * x + yIntersection;
                                break;
                            }
                        }
                        i++;
                    }//while
                }//Lock
            }
            catch {

            }
            return result;
        }//GetYAtXPosition

        #endregion
    
    
    } //LVGraphicCurve
} //RaltaLia.Windows.Forms
