/*
 * Defines cursor markers drawn over a graph. LVGraphicTriangleCursor holds the size fields, a
 * selectable flag and an edge-side test. LVGraphicLinTriangleCursor draws a filled triangle or
 * pentagon with a text label. Its GetPoints sets the vertices from two axes: the moveable-axis
 * position fixes the apex and the shape's width, and the locked-axis position fixes the apex and
 * the direction the shape extends. Draw and IsTargeted both call GetPoints, so hit-testing uses
 * the same vertices Draw paints for the current fields. Both axes must be assigned before either
 * method is called.
 */
using System;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Shared base for cursors; subclasses fill cursorLength and cursorSpan, and SameSide supports
    /// convex-polygon hit tests.
    /// </summary>
    class LVGraphicTriangleCursor : LVGraphicDrawable
    {
        /// <summary>
        /// Size of the triangle. Use on axis if the field axisRef is set to true, in pixel if set to false
        /// </summary>
        protected float cursorLength;

        /// <summary>
        /// Height of the triangle. Use on axis if the field axisRef is set to true, in pixel if set to false
        /// </summary>
        protected float cursorSpan;

        public LVGraphicTriangleCursor()
        {
            // Cursors start out selectable.
            canBeSelected = true;
        }

        protected bool canBeSelected;
        
        #region Properties set / get
        /// <summary>
        /// Cursor length
        /// </summary>
        public float Length
        {
            get
            {
                return cursorLength;
            }
            set
            {
                cursorLength = value;
            }
        }

        /// <summary>
        /// Indicates if the cursor can be moved by the user
        /// </summary>
        public bool CanBeSelected
        {
            get
            {
                return canBeSelected;
            }
            set
            {
                canBeSelected = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns true when pt1 and pt2 lie on the same side of the infinite line through a and b,
        /// using the sign of the 2D cross product of a-&gt;b with a-&gt;pt. A point exactly on the
        /// line gives 0 and counts as the same side, so edges and vertices register as hits.
        /// Example: a=(0,0), b=(10,0); pt (5,3) gives 10*3 - 0*5 = 30 and pt (5,-2) gives -20; the
        /// product is -600 &lt; 0, so the result is false.
        /// </summary>
        protected bool SameSide(Point pt1, Point pt2, Point a, Point b)
        {
            Point ab = new Point(b.X - a.X, b.Y - a.Y);
            Point ap1 = new Point(pt1.X - a.X, pt1.Y - a.Y);
            Point ap2 = new Point(pt2.X - a.X, pt2.Y - a.Y);
            int comp1 = ab.X * ap1.Y - ab.Y * ap1.X;
            int comp2 = ab.X * ap2.Y - ab.Y * ap2.X;
            if (comp1 * comp2 < 0)
            {
                return false;
            }

            return true;
        }
    }
	

    /// <summary>
    /// Cursor whose apex sits where a position on the moveable axis meets a position on the locked
    /// axis, with its base cursorLength away from the apex.
    /// </summary>
    class LVGraphicLinTriangleCursor : LVGraphicTriangleCursor
    {
        /// <summary>
        /// Cursor form (traingle or pentagone)
        /// </summary>
        public enum form { Triangle, Pentagone };

        /// <summary>
        /// Triangle cursor used to measure data on the linear or logarithmic graph
        /// </summary>
        /// <param name="aLength">Length (distance between the peak of the triangle and the axis pin of the graph)</param>
        /// <param name="aSpan">Span (distance between the 2 axises reference and the axis pin of the graph)</param>
        public LVGraphicLinTriangleCursor(float aLength, float aSpan)
        {
            design = form.Pentagone;
            text = "";
            // Length and span start out as axis units rather than pixels.
            axisRef = true;
            cursorLength = aLength;
            // cursorSpan holds half the span, so GetPoints can place the base at moveabledPos
            // minus and plus it; Span doubles and halves to keep that. aSpan 4 stores 2, giving a
            // base from pos - 2 to pos + 2.
            cursorSpan = aSpan / 2;
            inverted = false;
            // TextColor casts this brush to SolidBrush, which holds as long as this field keeps
            // the brush created here.
            textBrush = new SolidBrush(Color.Black);
        }


        protected System.Drawing.Brush textBrush;
        protected form design;
        protected string text;
        /// <summary>
        /// The cursor is placed by one value on each axis; GetPoints converts them to pixels and
        /// dereferences both axes, so both must be non-null by then.
        /// </summary>
        protected LVGraphicLinAxis moveabledAxis;
        protected LVGraphicLinAxis lockedAxis;
        protected float moveabledPos;
        protected float lockedPos;

        protected bool inverted;

        /// <summary>
        /// Determine if the cursor length is relative to the axis data
        /// </summary>
        protected bool axisRef;

        /// <summary>
        /// Disposes the text brush when the cursor is finalized.
        /// </summary>
        ~LVGraphicLinTriangleCursor()
        {
            textBrush.Dispose();
        }

        #region Properties set / get
        public LVGraphicLinAxis MoveabledAxis
        {
            get
            {
                return moveabledAxis;
            }
            set
            {
                moveabledAxis = value;
            }
        }

        public LVGraphicLinAxis LockedAxis
        {
            get
            {
                return lockedAxis;
            }
            set
            {
                lockedAxis = value;
            }
        }

        public float MoveabledPos
        {
            get
            {
                return moveabledPos;
            }
            set
            {
                moveabledPos = value;
            }
        }

        public float LockedPos
        {
            get
            {
                return lockedPos;
            }
            set
            {
                lockedPos = value;
            }
        }

        public float Span
        {
            get
            {
                // Reports the full width, twice the stored half-span.
                return cursorSpan * 2;
            }
            set
            {
                cursorSpan = value / 2;
            }
        }

        public bool Inverted
        {
            set
            {
                inverted = value;
            }
        }

        public string Text
        {
            set
            {
                text = value;
            }
        }

        public Color TextColor
        {
            set
            {
                // Locks the same brush object that Draw locks while drawing the text, so a colour
                // change and the string drawing do not interleave.
                lock (textBrush)
                {
                    ((SolidBrush)textBrush).Color = value;
                }
            }
        }

        /// <summary>
        /// When false, GetPoints treats Length and Span as pixel distances added to the apex's
        /// pixel position instead of axis offsets.
        /// </summary>
        public bool AxisRef
        {
            set
            {
                axisRef = value;
            }
        }

        #endregion

        /// <summary>
        /// Test if a point on the graph is the triangle
        /// </summary>
        /// <param name="x">X pixel on the graphic panel</param>
        /// <param name="y">Y pixel on the graphic panel</param>
        /// <returns>True if the point is in the triangle, false otherwise</returns>
        public bool IsTargeted(int x, int y)
        {
            bool test = true;
            Point mpos = new Point(x, y);
            Point p0 = new Point(0, 0);
            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);
            Point p3 = new Point(0, 0);
            Point p4 = new Point(0, 0);

            GetPoints(ref p0, ref p1, ref p2, ref p3, ref p4);

            if (design == form.Pentagone)
            {
                // A point is inside a convex polygon when it is on the inner side of every edge.
                // Each call pairs one edge of the drawn order p0, p3, p1, p2, p4 with a vertex off
                // that edge as the inside reference; for example, edge p0-p3 is tested against p2.
                test &= SameSide(mpos, p2, p0, p3);
                test &= SameSide(mpos, p4, p3, p1);
                test &= SameSide(mpos, p0, p1, p2);
                test &= SameSide(mpos, p3, p2, p4);
                test &= SameSide(mpos, p1, p4, p0);
            }
            else
            {
                // Triangle case: edges p1-p2, p0-p2 and p0-p1 are each tested against the opposite
                // vertex; p3 and p4 play no part.
                test &= SameSide(mpos, p0, p1, p2);
                test &= SameSide(mpos, p1, p0, p2);
                test &= SameSide(mpos, p2, p0, p1);
            }

            return test;
        }


        /// <summary>
        /// Draw the triangle and the text
        /// </summary>
        /// <param name="g">Graphic object used to draw</param>
        public override void Draw(Graphics g)
        {
            Point p0 = new Point(0, 0);
            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);
            Point p3 = new Point(0, 0);
            Point p4 = new Point(0, 0);

            GetPoints(ref p0, ref p1, ref p2, ref p3, ref p4);

            if (design == form.Pentagone)
            {
                lock (mPen)
                {
                    // The order apex, near then far point on one side, far then near on the other,
                    // traces the outline without crossing itself. The fill uses mPen's brush.
                    g.FillPolygon(mPen.Brush, new Point[5] { p0, p3, p1, p2, p4 });
                }
            }
            else
            {
                lock (mPen)
                {
                    g.FillPolygon(mPen.Brush, new Point[3] { p0, p1, p2 });
                }
            }

            Font textFont = new Font(FontFamily.GenericSansSerif, 8);
            // The label anchor is the mean of p1..p4, shifted 6 pixels up and left. p3 and p4 are
            // computed in triangle mode too, so they still move the anchor. Example: p1=(90,20),
            // p2=(110,20), p3=(90,41), p4=(110,41) gives (94, 24).
            int x = (p1.X + p2.X + p3.X + p4.X) / 4 - 6;
            int y = (p1.Y + p2.Y + p3.Y + p4.Y) / 4 - 6;

            lock (textBrush)
            {
                g.DrawString(text, textFont, textBrush, x, y);
            }

            base.Draw(g);
        }

        /// <summary>
        /// Calclulate the position (on the graphic) of the triangle summits
        /// </summary>
        /// <param name="p0">Appex position</param>
        /// <param name="p1">Base summit position #1 (on top of the axis)</param>
        /// <param name="p2">Base summit position #2 (opposite of the axis)</param>
        /// <param name="p3">Base summit position #3 (on top of the axis)</param>
        /// <param name="p4">Base summit position #4 (opposite of the axis)</param>
        private void GetPoints(ref Point p0, ref Point p1, ref Point p2, ref Point p3, ref Point p4)
        {
            // With axisRef, every vertex offset is an axis value converted through its axis.
            // Without it, only the apex goes through the axes and the offsets are added in pixels.
            if (axisRef)
            {
                // Only the moveable axis's orientation is checked. A vertical moveable axis
                // supplies Y and the locked axis supplies X; otherwise the roles swap.
                if (moveabledAxis.Orientation == Orientation.East || moveabledAxis.Orientation == Orientation.West)
                {
                    p0.Y = moveabledAxis.GetImgDataFromAxisData(moveabledPos);
                    // p3 and p1 share the low side of the span and p2 and p4 the high side, so the
                    // base is 2 * cursorSpan wide in axis units.
                    p3.Y = moveabledAxis.GetImgDataFromAxisData(moveabledPos - cursorSpan);
                    p1.Y = moveabledAxis.GetImgDataFromAxisData(moveabledPos - cursorSpan);
                    p2.Y = moveabledAxis.GetImgDataFromAxisData(moveabledPos + cursorSpan);
                    p4.Y = moveabledAxis.GetImgDataFromAxisData(moveabledPos + cursorSpan);

                    p0.X = lockedAxis.GetImgDataFromAxisData(lockedPos);
                    if (inverted)
                    {
                        // The shoulders p3 and p4 sit at 30% of the length, and the base corners
                        // p1 and p2 at the full length. Inverted sends the shape toward lower
                        // locked-axis values instead of higher ones.
                        p3.X = lockedAxis.GetImgDataFromAxisData(lockedPos - 0.3f * cursorLength);
                        p1.X = lockedAxis.GetImgDataFromAxisData(lockedPos - cursorLength);
                        p2.X = lockedAxis.GetImgDataFromAxisData(lockedPos - cursorLength);
                        p4.X = lockedAxis.GetImgDataFromAxisData(lockedPos - 0.3f * cursorLength);
                    }
                    else
                    {
                        p3.X = lockedAxis.GetImgDataFromAxisData(lockedPos + 0.3f * cursorLength);
                        p1.X = lockedAxis.GetImgDataFromAxisData(lockedPos + cursorLength);
                        p2.X = lockedAxis.GetImgDataFromAxisData(lockedPos + cursorLength);
                        p4.X = lockedAxis.GetImgDataFromAxisData(lockedPos + 0.3f * cursorLength);
                    }
                }
                else
                {
                    p0.X = moveabledAxis.GetImgDataFromAxisData(moveabledPos);
                    p3.X = moveabledAxis.GetImgDataFromAxisData(moveabledPos - cursorSpan);
                    p1.X = moveabledAxis.GetImgDataFromAxisData(moveabledPos - cursorSpan);
                    p2.X = moveabledAxis.GetImgDataFromAxisData(moveabledPos + cursorSpan);
                    p4.X = moveabledAxis.GetImgDataFromAxisData(moveabledPos + cursorSpan);

                    p0.Y = lockedAxis.GetImgDataFromAxisData(lockedPos);
                    if (inverted)
                    {
                        p3.Y = lockedAxis.GetImgDataFromAxisData(lockedPos - 0.3f * cursorLength);
                        p1.Y = lockedAxis.GetImgDataFromAxisData(lockedPos - cursorLength);
                        p2.Y = lockedAxis.GetImgDataFromAxisData(lockedPos - cursorLength);
                        p4.Y = lockedAxis.GetImgDataFromAxisData(lockedPos - 0.3f * cursorLength);
                    }
                    else
                    {
                        p3.Y = lockedAxis.GetImgDataFromAxisData(lockedPos + 0.3f * cursorLength);
                        p1.Y = lockedAxis.GetImgDataFromAxisData(lockedPos + cursorLength);
                        p2.Y = lockedAxis.GetImgDataFromAxisData(lockedPos + cursorLength);
                        p4.Y = lockedAxis.GetImgDataFromAxisData(lockedPos + 0.3f * cursorLength);
                    }
                }
            }
            else
            {
                if (moveabledAxis.Orientation == Orientation.East || moveabledAxis.Orientation == Orientation.West)
                {
                    p0.Y = moveabledAxis.GetImgDataFromAxisData(moveabledPos);
                    // Pixel mode: span and length are pixel distances from the apex, truncated to
                    // int.
                    p3.Y = (int)(p0.Y - cursorSpan);
                    p1.Y = (int)(p0.Y - cursorSpan);
                    p2.Y = (int)(p0.Y + cursorSpan);
                    p4.Y = (int)(p0.Y + cursorSpan);

                    p0.X = lockedAxis.GetImgDataFromAxisData(lockedPos);
                    if (inverted)
                    {
                        p3.X = (int)(p0.X - 0.3f * cursorLength);
                        p1.X = (int)(p0.X - cursorLength);
                        p2.X = (int)(p0.X - cursorLength);
                        p4.X = (int)(p0.X - 0.3f * cursorLength);
                    }
                    else
                    {
                        p3.X = (int)(p0.X + 0.3f * cursorLength);
                        p1.X = (int)(p0.X + cursorLength);
                        p2.X = (int)(p0.X + cursorLength);
                        p4.X = (int)(p0.X + 0.3f * cursorLength);
                    }
                }
                else
                {
                    // Example with apex (100, 50), Span 20 (cursorSpan 10), Length 30, not
                    // inverted: p3 and p1 get X 90, p2 and p4 get X 110, the shoulders get Y 50 -
                    // 9 = 41, and the base gets Y 20.
                    p0.X = moveabledAxis.GetImgDataFromAxisData(moveabledPos);
                    p3.X = (int)(p0.X - cursorSpan);
                    p1.X = (int)(p0.X - cursorSpan);
                    p2.X = (int)(p0.X + cursorSpan);
                    p4.X = (int)(p0.X + cursorSpan);

                    p0.Y = lockedAxis.GetImgDataFromAxisData(lockedPos);
                    if (inverted)
                    {
                        // In this branch inverted adds to Y, moving the shape down on screen,
                        // while not inverted subtracts and moves it up.
                        p3.Y = (int)(p0.Y + 0.3f * cursorLength);
                        p1.Y = (int)(p0.Y + cursorLength);
                        p2.Y = (int)(p0.Y + cursorLength);
                        p4.Y = (int)(p0.Y + 0.3f * cursorLength);
                    }
                    else
                    {
                        p3.Y = (int)(p0.Y - 0.3f * cursorLength);
                        p1.Y = (int)(p0.Y - cursorLength);
                        p2.Y = (int)(p0.Y - cursorLength);
                        p4.Y = (int)(p0.Y - 0.3f * cursorLength);
                    }
                }
            }
        }
    }
}
