using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{      
    /// <summary>
    /// class representing a polar axis cursor
    /// </summary>         

	[ComVisible(false)]
    internal class LVGraphicPolarTriangleCursor : LVGraphicTriangleCursor 
    {

        protected LVGraphicPolarAxis mAxis;
        protected float angle;

        /// <summary>
        /// constructor of a polar cursor
        /// </summary>
        /// <param name="aLength">the cursor's length</param>
        /// <param name="aSpan">the cursor's span</param>
        public LVGraphicPolarTriangleCursor(float aLength, float aSpan)
            : base()
        {
            this.cursorLength = aLength;
            this.cursorSpan = aSpan / 2.0f;
        }

        /// <summary>
        /// mAxis accessor
        /// </summary>
        [ComVisible(true)]
        public LVGraphicPolarAxis Axis
        {
            [ComVisible(true)]
            get { return mAxis; }
            [ComVisible(true)]
            set { mAxis = value; }
        }

        /// <summary>
        /// cursor position accessor
        /// </summary>
        [ComVisible(true)]
        public float Angle
        {
            [ComVisible(true)]
            get { return angle; }
            [ComVisible(true)]
            set { angle = value; }
        }

        /// <summary>
        /// cursor span accessor
        /// </summary>
        [ComVisible(true)]
        public float Span
        {
            // Stored as a half-span so the base corners are at angle ± cursorSpan; setting 20
            // stores 10.
            [ComVisible(true)]
            get { return cursorSpan * 2.0f; }
            [ComVisible(true)]
            set { cursorSpan = value / 2.0f; }
        }

        /// <summary>
        /// tells whether the cursor is currently pointed to by the mouse parameters
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        [ComVisible(true)]
        public bool IsTargeted(int x, int y)
        {
            bool res = true;
            Point m = new Point(x, y);
            Point pt, e, f;
            // The tip sits at the axis end of the scale and the base one cursorLength further out,
            // so the triangle points inward from outside the plot; with an inverted scale that end
            // is Min and the base lies below it.
            if (this.mAxis.ScaleInverted)
            {
                pt = this.mAxis.GetImgDataFromAxisData(angle, this.mAxis.Min);
                e = this.mAxis.GetImgDataFromAxisData(angle - cursorSpan, this.mAxis.Min - cursorLength);
                f = this.mAxis.GetImgDataFromAxisData(angle + cursorSpan, this.mAxis.Min - cursorLength);
            }
            else
            {
                pt = this.mAxis.GetImgDataFromAxisData(angle, this.mAxis.Max);
                e = this.mAxis.GetImgDataFromAxisData(angle - cursorSpan, this.mAxis.Max + cursorLength);
                f = this.mAxis.GetImgDataFromAxisData(angle + cursorSpan, this.mAxis.Max + cursorLength);
            }

            // A point is inside the triangle when, for each edge, it lies on the same side as the
            // opposite vertex; points exactly on an edge count as inside.
            res &= SameSide(m, pt, e, f);
            res &= SameSide(m, e, pt, f);
            res &= SameSide(m, f, pt, e);

            return res;
        }

        /// <summary>
        /// draws the cursor
        /// </summary>
        /// <param name="g">a graphic to draw on</param>
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            Point pt, e, f;
            if (this.mAxis.ScaleInverted)
            {
                pt = this.mAxis.GetImgDataFromAxisData(angle, this.mAxis.Min);
                e = this.mAxis.GetImgDataFromAxisData(angle - cursorSpan, this.mAxis.Min - cursorLength);
                f = this.mAxis.GetImgDataFromAxisData(angle + cursorSpan, this.mAxis.Min - cursorLength);
            }
            else
            {
                pt = this.mAxis.GetImgDataFromAxisData(angle, this.mAxis.Max);
                e = this.mAxis.GetImgDataFromAxisData(angle - cursorSpan, this.mAxis.Max + cursorLength);
                f = this.mAxis.GetImgDataFromAxisData(angle + cursorSpan, this.mAxis.Max + cursorLength);
            }
            // The pen is locked because other drawables lock the same pen while drawing from other
            // threads.
            lock(mPen)
            {
                g.FillPolygon(mPen.Brush, new Point[3] { pt, e, f } );
            }
            base.Draw(g);
        }

        /// <summary>
        /// returns true if pt1's and pt2 are on the same side of the line defined by a and b
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private bool SameSide(Point pt1, Point pt2, Point a, Point b)
        {

            Point vertDir = new Point(b.X - a.X, b.Y - a.Y);
            Point dir1 = new Point(pt1.X - a.X, pt1.Y - a.Y);
            Point dir2 = new Point(pt2.X - a.X, pt2.Y - a.Y);

            // Cross products of the edge direction with each point's offset; their signs tell
            // which side of the line each point lies on.
            int n1 = vertDir.X * dir1.Y - vertDir.Y * dir1.X;
            int n2 = vertDir.X * dir2.Y - vertDir.Y * dir2.X;
            // A zero product (point on the line) is never treated as the other side, so the test
            // is inclusive.
            if (n1 * n2 < 0)
                return false;
            return true;
        }

    }

}
