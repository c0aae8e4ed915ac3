/*
 * Converts between data values and pixel offsets on a linear axis, and paints that axis with tick
 * marks, numeric labels, optional first/last values, a units string and, on West axes, a header.
 * North and South axes run horizontally across WindowSize.Width; East and West axes run vertically
 * across WindowSize.Height, with image y growing downward, so larger values sit higher. Draw hands
 * off to DrawInverted when Invert is set. Both paint ticks and labels first and then call the base
 * Draw. All range, spacing, size, location, pen and font state comes from the base class and must
 * be set before any method here is called. Labels that would overlap the previously drawn one are
 * skipped by tracking that label's edge in lLast.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// LVGraphic Linear Axis
    /// </summary>
    internal class LVGraphicLinAxis : LVGraphicAxis
    {
        /// <summary>
        /// initialize with default values
        /// </summary>
        public LVGraphicLinAxis()
        {
            // Defaults give a 0..110 range with a tick every 10 units, so 11 intervals, and tick
            // marks 4 pixels long, since mLineLength is added directly to pixel coordinates.
            mMin = 0.0f;
            mMax = 110.0f;
            mSpacing = 10;
            mLineLength = 4;
        }

        /// <summary>
        /// Gets a value from the graphic, using an image position
        /// </summary>
        /// <param name="aImgData">position in the image</param>
        /// <returns>Value at that position on the graph</returns>
        [ComVisible(true)]
        public override float GetAxisDataFromImgData(int aImgData)
        {
            float lDelta;
            float retVal;

            // Horizontal axes map across the width. Neither mMax - mMin nor WindowSize.Width is
            // guarded against zero, so both must be non-zero for a finite result.
            if (Orientation == Orientation.North || Orientation == Orientation.South)
            {
                lDelta = (float)mMax - (float)mMin;

                if (Invert)
                {
                    // Inverted horizontal axes put mMax at x = 0 and count down. Example: range
                    // 0..110, Width 220, aImgData 44 gives 110 - 0.5 * 44 = 88.
                    retVal = (float)mMax - (float)(lDelta / WindowSize.Width) * aImgData;
                }
                else
                {
                    // Non-inverted example with the same numbers: 0.5 * 44 + 0 = 22, so x = 0 maps
                    // to mMin and x = Width maps to mMax.
                    retVal = (float)(lDelta / WindowSize.Width) * aImgData + (float)mMin;
                }
            }
            else if (Orientation == Orientation.East || Orientation == Orientation.West)
            {
                lDelta = (float)mMax - (float)mMin;
                // Height - aImgData flips image y so the bottom edge maps to mMin and the top to
                // mMax. Invert plays no part in this branch. Example: Height 110, range 0..110, y
                // = 10 gives 1 * 100 + 0 = 100.
                retVal = (float)(lDelta / WindowSize.Height) * (float)((float)WindowSize.Height - (float)aImgData) + (float)mMin;
            }
            else
            {
                // Any orientation other than the four compass values yields 0 rather than
                // throwing.
                retVal = 0;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the image position from the graph, using a value in the graph
        /// </summary>
        /// <param name="mAxisData">value of graphic for which we wish to find the image position</param>
        /// <returns>image position in the graph</returns>
        [ComVisible(true)]
        public override int GetImgDataFromAxisData(float mAxisData)
        {
            // This overload always turns on the out-of-bound check, so callers that must not
            // trigger OutOfBoundEvent need the two-argument form.
            return GetImgDataFromAxisData(mAxisData, true);
        }

        /// <summary>
        /// Gets the image position, using a value in the graph
        /// </summary>
        /// <param name="mAxisData">Value of graphic for which we wish to find the image position</param>
        /// <param name="aOutOfBoundCheck">check for the out of bounds value</param>
        /// <returns>Image position in the graph</returns>
        [ComVisible(true)]
        public override int GetImgDataFromAxisData(float mAxisData, bool aOutOfBoundCheck)
        {
            float lDelta;
            int retVal;

            if (Orientation == Orientation.North || Orientation == Orientation.South)
            {
                // The math here is the inverse of GetAxisDataFromImgData. The result is truncated
                // toward zero by the int cast, so a value that falls between pixels lands on the
                // lower pixel.
                lDelta = mMax - mMin;

                if (Invert)
                {
                    // Inverted example: Width 220, range 0..110, value 55 gives 220 - 2 * 55 =
                    // 110, and value 0 gives 220.
                    retVal = (int)(WindowSize.Width - WindowSize.Width / lDelta * (mAxisData - mMin));
                }
                else
                {
                    // Non-inverted example: value 55 gives 2 * 55 = 110, and value 110 gives 220.
                    retVal = (int)(WindowSize.Width / lDelta * (mAxisData - mMin));
                }
                // OutOfBoundEvent receives the computed pixel, the edge it crossed and which
                // dimension was exceeded. The pixel is still returned unchanged afterwards.
                if (aOutOfBoundCheck)
                {
                    // The test is >=, so a value that maps exactly to Width counts as out of
                    // bounds. On a non-inverted axis that value is mMax itself; on an inverted
                    // axis it is mMin.
                    if (retVal >= WindowSize.Width)
                    {
                        OutOfBoundEvent(retVal, WindowSize.Width, OutOfBoundOrientation.Width);
                    }

                    if (retVal < 0)
                    {
                        OutOfBoundEvent(retVal, 0, OutOfBoundOrientation.Width);
                    }
                }
            }
            else if (Orientation == Orientation.East || Orientation == Orientation.West)
            {
                lDelta = mMax - mMin;
                // The scaled offset is truncated to int before it is subtracted from Height, so
                // the flip happens in whole pixels. Example: Height 110, range 0..110, value 100
                // gives 110 - 100 = 10.
                retVal = WindowSize.Height - (int)(WindowSize.Height / lDelta * (mAxisData - mMin));

                if (aOutOfBoundCheck)
                {
                    // A value at or below mMin maps to y >= Height and a value above mMax gives a
                    // negative y. Each case raises OutOfBoundEvent against the matching edge.
                    if (retVal >= WindowSize.Height)
                    {
                        OutOfBoundEvent(retVal, WindowSize.Height, OutOfBoundOrientation.Height);
                    }

                    if (retVal < 0)
                    {
                        OutOfBoundEvent(retVal, 0, OutOfBoundOrientation.Height);
                    }
                }
            }
            else
            {
                // Unknown orientations return pixel 0 and raise no out-of-bound event.
                retVal = 0;
            }
            return retVal;
        }

        /// <summary>
        /// Draw the axis onto the graph
        /// </summary>
        /// <param name="g">Graphics</param>
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            // Inverted axes are drawn entirely by DrawInverted, which also calls the base Draw
            // itself, so returning here avoids painting the base twice.
            if(Invert)
            {
                DrawInverted(g);
                return;
            }

            float lLastX = 0, lLast = 0;
            float lXAxis;
            float i;
            string lNumtxt;
            SizeF lSize;
            // The interval count is kept fractional. Example: range 0..105 with spacing 10 gives
            // 10.5. A zero mSpacing would make it infinite, so spacing must be non-zero.
            float lInterval = (mMax - mMin) / mSpacing;
            SizeF lUnitSize;

                switch (mOrientation)
                {
                    case Orientation.North:
                        // Pixel distance between ticks. Dividing by the fractional count means the
                        // last whole tick lands short of the far edge whenever the range is not a
                        // multiple of the spacing.
                        lXAxis = WindowSize.Width / lInterval;

                        // Math.Ceiling sets the tick count. With defaults 11 gives i = 0..10; with
                        // 10.5 it also gives 0..10, the last at Width * 10 / 10.5. The closing
                        // tick at the far edge is drawn after the loop.
                        for (i = 0; i < Math.Ceiling(lInterval); i++)
                        {
                            // Each use of the shared pen and text pen is wrapped in a lock on that
                            // object, so drawing here waits for any other code holding the same
                            // lock.
                            lock(mPen)
                                g.DrawLine(mPen, new Point((int)(lXAxis * i) + mLocation.X, WindowSize.Height + mLocation.Y), new Point((int)(lXAxis * i) + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y));

                            // Tick i is labelled mMin + i * mSpacing. Example: defaults give 0,
                            // 10, ..., 100. mMax is labelled separately after the loop.
                            lNumtxt = (i * mSpacing + mMin).ToString(mFormat);
                            lSize = g.MeasureString(lNumtxt, mFont);

                            // The first label is left-aligned with the axis start instead of
                            // centred on its tick, so it does not spill left of the axis. lLast
                            // records its right edge. When mShowFirstNumber is false, lLast stays
                            // 0.
                            if (i == 0)
                            {
                                if (mShowFirstNumber)
                                {
                                    lLastX = mLocation.X;
                                    lLast = lLastX + lSize.Width;
                                    lock (mTextPen)
                                        g.DrawString(lNumtxt, mFont, mTextPen.Brush, lLastX, WindowSize.Height - (mLineLength + 2 + lSize.Height) + mLocation.Y);
                                }
                            }
                            else
                            {
                                // Later labels are centred on their tick: the left edge is the
                                // tick x minus half the text width.
                                lLastX = mLocation.X + lXAxis * i - (lSize.Width / 2);

                                // A label is drawn only if its left edge does not start before the
                                // right edge of the last label drawn, so crowded ticks lose their
                                // labels instead of overlapping.
                                if (lLastX >= lLast)
                                {
                                    lLast = lLastX + lSize.Width;
                                    lUnitSize = g.MeasureString(mUnits, mFont);

                                    // The width of the units text is kept free at the right end of
                                    // the axis, where the last number and units go. A label
                                    // reaching into that space is skipped but still advances
                                    // lLast.
                                    if (!(lLast > mLocation.X + WindowSize.Width - lUnitSize.Width) && mShowNumbers)
                                        lock (mTextPen)
                                            g.DrawString(lNumtxt, mFont, mTextPen.Brush, lLastX, WindowSize.Height - (mLineLength + 2 + lSize.Height) + mLocation.Y);
                                }
                            }
                        }

                        // Closing tick at the far right end of the axis, the position of mMax.
                        lock(mPen)
                            g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, WindowSize.Height + mLocation.Y), new Point(WindowSize.Width + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y));

                        // Reset to zero so the units placement below still works when the last
                        // number is hidden.
                        lUnitSize = new SizeF(0, 0);
                        if (mShowLastNumber)
                        {
                            // mMax is right-aligned with the end of the axis and sits at the same
                            // height as the other labels.
                            lNumtxt = mMax.ToString(mFormat);
                            lUnitSize = g.MeasureString(lNumtxt, mFont);

                            lock(mTextPen)
                                g.DrawString(lNumtxt, mFont, mTextPen.Brush, (WindowSize.Width + mLocation.X) - lUnitSize.Width, WindowSize.Height - (mLineLength + 2 + lUnitSize.Height) + mLocation.Y);
                        }

                        if (mUnitsEnabled)
                        {
                            lSize = g.MeasureString(mUnits, mFont);
                            // Adding the last number's height lifts the units text one text row
                            // above the mMax label. With the last number hidden the added height
                            // is zero and units sit on the label row.
                            lSize.Height += lUnitSize.Height;

                            lock(mTextPen)
                                g.DrawString(mUnits, mFont, mTextPen.Brush, (WindowSize.Width + mLocation.X) - lSize.Width, WindowSize.Height - (mLineLength + 2 + lSize.Height) + mLocation.Y);
                        }
                        break;
                    // South mirrors North below the axis. Ticks hang down from the top edge at
                    // mLocation.Y, and labels sit mLineLength + 2 pixels below it.
                    case Orientation.South:
                        lXAxis = WindowSize.Width / lInterval;

                        for (i = 0; i < Math.Ceiling(lInterval); i++)
                        {
                            lock(mPen)
                                g.DrawLine(mPen, new Point((int)(lXAxis * i + mLocation.X), mLocation.Y), new Point((int)(lXAxis * i) + mLocation.X, mLineLength + mLocation.Y));

                            lNumtxt = (i * mSpacing + mMin).ToString(mFormat);
                            lSize = g.MeasureString(lNumtxt, mFont);

                            if (i == 0)
                            {
                                if (mShowFirstNumber)
                                {
                                    lLastX = mLocation.X;
                                    lLast = lLastX + lSize.Width;

                                    lock (mTextPen)
                                        g.DrawString(lNumtxt, mFont, mTextPen.Brush, lLastX, mLineLength + 2 + mLocation.Y);
                                }
                            }
                            else
                            {
                                // Labels are centred on their tick and skipped on overlap, just as
                                // on North.
                                lLastX = mLocation.X + lXAxis * i - (lSize.Width / 2);

                                if (lLastX >= lLast)
                                {
                                    lLast = lLastX + lSize.Width;
                                    lUnitSize = g.MeasureString(mUnits, mFont);

                                    // The same units-width reservation at the right end as on
                                    // North.
                                    if (!(lLast > mLocation.X + WindowSize.Width - lUnitSize.Width) && mShowNumbers)
                                        lock (mTextPen)
                                            g.DrawString(lNumtxt, mFont, mTextPen.Brush, lLastX, mLineLength + 2 + mLocation.Y);
                                }
                            }
                        }

                        lock(mPen)
                            g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, mLocation.Y), new Point(WindowSize.Width + mLocation.X, mLineLength + mLocation.Y));

                        // Zero height keeps the units text directly under the label row when the
                        // last number is hidden.
                        lUnitSize = new SizeF(0, 0);
                        if (mShowLastNumber)
                        {
                            lNumtxt = mMax.ToString(mFormat);
                            lUnitSize = g.MeasureString(lNumtxt, mFont);

                            lock(mTextPen)
                                g.DrawString(lNumtxt, mFont, mTextPen.Brush, (WindowSize.Width + mLocation.X) - lUnitSize.Width, mLineLength + 2 + mLocation.Y);
                        }

                        if (mUnitsEnabled)
                        {
                            lSize = g.MeasureString(mUnits, mFont);

                            lock(mTextPen)
                                g.DrawString(mUnits, mFont, mTextPen.Brush, (WindowSize.Width + mLocation.X) - lSize.Width, mLineLength + 2 + mLocation.Y + lUnitSize.Height);
                        }
                        break;
                    case Orientation.West:
                        // Vertical spacing between ticks. lLast here tracks the top edge of the
                        // last drawn label, starting at the bottom of the axis, because labels are
                        // placed bottom to top.
                        lXAxis = WindowSize.Height / lInterval;
                        lLast = WindowSize.Height + mLocation.Y;

                        Font lTextFont;

                        for (i = 0; i < Math.Ceiling(lInterval); i++)
                        {
                            // West ticks sit on the right edge of the area and point left by
                            // mLineLength, with tick i at Height - i * step measured from the
                            // bottom.
                            lock(mPen)
                                g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, WindowSize.Height - (int)(lXAxis * i) + mLocation.Y), new Point(WindowSize.Width - mLineLength + mLocation.X, WindowSize.Height - (int)(lXAxis * i) + mLocation.Y));

                            lNumtxt = (i * mSpacing + mMin).ToString(mFormat);
                            lSize = g.MeasureString(lNumtxt, mFont);

                            lTextFont = mFont;
                            // Shrinks the font in 0.1 steps until the label fits the width left of
                            // the tick with a quarter tick length to spare. Example: Width 30 and
                            // mLineLength 4 allow 25 pixels. The font size must stay above zero
                            // for the loop to end.
                            while (lSize.Width > WindowSize.Width - (mLineLength * 1.25f))
                            {
                                lTextFont = new Font(lTextFont.FontFamily, lTextFont.Size - 0.1f, lTextFont.Style, lTextFont.Unit, lTextFont.GdiCharSet, lTextFont.GdiVerticalFont);
                                lSize = g.MeasureString(lNumtxt, lTextFont);
                            }

                            if (i == 0)
                            {
                                if (mShowFirstNumber)
                                {
                                    // The first label is bottom-aligned with the axis bottom
                                    // instead of centred, so it does not hang below it. lLast
                                    // becomes its top edge.
                                    lLast = WindowSize.Height - lSize.Height + mLocation.Y;

                                    lLastX = lLast;

                                    lock (mTextPen)
                                        g.DrawString(lNumtxt, lTextFont, mTextPen.Brush, WindowSize.Width - (mLineLength + lSize.Width) + mLocation.X, lLast);
                                }
                            }
                            else if (i == lInterval - 1 && UseHeader)
                            {
                                // On the last loop step, when UseHeader is set, this step draws a
                                // header instead of applying the overlap rule. The i == lInterval
                                // - 1 test compares with the fractional count, so it can only
                                // match when the range divides evenly by the spacing.
                                SizeF lHeaderSize = g.MeasureString(Header, lTextFont);
                                lock (mTextPen)
                                    g.DrawString(Header, lTextFont, mTextPen.Brush, WindowSize.Width - (lHeaderSize.Width + (WindowSize.Width - lHeaderSize.Width) / 2) + mLocation.X, WindowSize.Height - (lXAxis * (i + 0.7f)) - (lHeaderSize.Height / 2) + mLocation.Y);

                                // A full-width separator is drawn half a step above tick i,
                                // between the tick's label and the header.
                                lock(mPen)
                                    g.DrawLine(mPen, new Point(mLocation.X, WindowSize.Height - (int)(lXAxis * (i + 0.5f))), new Point(WindowSize.Width + mLocation.X, WindowSize.Height - (int)(lXAxis * (i + 0.5f))));

                                // In the header step the tick's own label is vertically centred on
                                // the tick and is drawn without the overlap check.
                                lock (mTextPen)
                                    g.DrawString(lNumtxt, lTextFont, mTextPen.Brush, WindowSize.Width - (mLineLength + lSize.Width) + mLocation.X, WindowSize.Height - (lXAxis * i) - (lSize.Height / 2) + mLocation.Y);
                            }
                            else
                            {
                                // Top edge of a label vertically centred on tick i.
                                lLastX = mLocation.Y + WindowSize.Height - lXAxis * i - (lSize.Height / 2);

                                // The label is drawn only if its bottom edge is at or above the
                                // top of the last drawn label, the vertical counterpart of the
                                // horizontal overlap rule.
                                if (lLastX + lSize.Height <= lLast)
                                {
                                    lLast = lLastX;
                                    lUnitSize = g.MeasureString(mUnits, mFont);

                                    // Labels whose top would enter the units-height strip at the
                                    // top of the axis are skipped, leaving room for the mMax label
                                    // and units. lLast still advances.
                                    if (!(lLast < mLocation.Y + lUnitSize.Height) && mShowNumbers)
                                    {
                                        lock(mTextPen)
                                            g.DrawString(lNumtxt, lTextFont, mTextPen.Brush, WindowSize.Width - (mLineLength + 2 + lSize.Width) + mLocation.X, lLastX);
                                    }
                                }
                            }
                        }

                        // Closing tick at the top edge, the position of mMax.
                        lock(mPen)
                            g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, mLocation.Y), new Point(WindowSize.Width - mLineLength + mLocation.X, mLocation.Y));

                        lUnitSize = new SizeF(0, 0);
                        if (mShowLastNumber)
                        {
                            lNumtxt = mMax.ToString(mFormat);
                            lUnitSize = g.MeasureString(lNumtxt, mFont);

                            // mMax is drawn at the top, right-aligned against the ticks, in the
                            // unshrunk mFont.
                            lock(mTextPen)
                                g.DrawString(lNumtxt, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - (mLineLength + 2 + lUnitSize.Width), mLocation.Y);
                        }

                        if (mUnitsEnabled)
                        {
                            lSize = g.MeasureString(mUnits, mFont);
                            // The units text goes immediately left of the mMax label on the same
                            // row: widening by the number's width shifts the units text's start
                            // left.
                            lSize.Width += lUnitSize.Width;

                            lock(mTextPen)
                                g.DrawString(mUnits, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - (mLineLength + 2 + lSize.Width), mLocation.Y);
                        }
                        break;
                    case Orientation.East:
                        // East mirrors West on the left edge. Ticks point right from mLocation.X
                        // and labels start mLineLength + 2 pixels to the right. There is no font
                        // shrinking or header here.
                        lXAxis = WindowSize.Height / lInterval;
                        lLast = WindowSize.Height + mLocation.Y;

                        for (i = 0; i < Math.Ceiling(lInterval); i++)
                        {
                            lock(mPen)
                                g.DrawLine(mPen, new Point(mLocation.X, WindowSize.Height - (int)(lXAxis * i) + mLocation.Y), new Point(mLineLength + mLocation.X, WindowSize.Height - (int)(lXAxis * i) + mLocation.Y));

                            lNumtxt = (i * mSpacing + mMin).ToString(mFormat);
                            lSize = g.MeasureString(lNumtxt, mFont);

                            if (i == 0)
                            {
                                if (mShowFirstNumber)
                                {
                                    // The first label is bottom-aligned with the axis bottom and
                                    // lLast becomes its top edge, as on West.
                                    lLast = WindowSize.Height - lSize.Height + mLocation.Y;

                                    lLastX = lLast;

                                    lock (mTextPen)
                                        g.DrawString(lNumtxt, mFont, mTextPen.Brush, mLineLength + 2 + mLocation.X, lLast);
                                }
                            }
                            else
                            {
                                // The same centring and bottom-up overlap tracking as West.
                                lLastX = mLocation.Y + WindowSize.Height - lXAxis * i - (lSize.Height / 2);

                                if (lLastX + lSize.Height <= lLast)
                                {
                                    lLast = lLastX;
                                    lUnitSize = g.MeasureString(mUnits, mFont);

                                    // The same top reservation as West, sized by the height of the
                                    // units text.
                                    if (!(lLast < mLocation.Y + lUnitSize.Height) && mShowNumbers)
                                        lock (mTextPen)
                                            g.DrawString(lNumtxt, mFont, mTextPen.Brush, mLineLength + 2 + mLocation.X, lLastX);
                                }
                            }
                        }

                        // Closing tick at the top-left corner, the position of mMax.
                        lock(mPen)
                            g.DrawLine(mPen, new Point(mLocation.X, mLocation.Y), new Point(mLineLength + mLocation.X, mLocation.Y));

                        lUnitSize = new SizeF(0, 0);
                        if (mShowLastNumber)
                        {
                            lNumtxt = mMax.ToString(mFormat);
                            lUnitSize = g.MeasureString(lNumtxt, mFont);

                            // mMax is drawn at the top, just right of the tick.
                            lock(mTextPen)
                                g.DrawString(lNumtxt, mFont, mTextPen.Brush, mLineLength + mLocation.X + 2, mLocation.Y);
                        }

                        if (mUnitsEnabled)
                        {
                            lock(mTextPen)
                                g.DrawString(mUnits, mFont, mTextPen.Brush, mLocation.X + mLineLength + 2 + lUnitSize.Width, mLocation.Y);
                        }
                        break;
                }

            // Base drawing runs after all ticks and labels, so anything it paints lands on top of
            // them.
            base.Draw(g);
        }

        /// <summary>
        /// Draws the base axis graphic
        /// </summary>
        /// <remarks>Calls the base class Draw</remarks>
        /// <param name="g">Graphics</param>
        protected void BaseDraw(Graphics g) { base.Draw(g); }

        /// <summary>
        /// Draws inverted graphic
        /// </summary>
        /// <param name="g">Graphics</param>
        protected void DrawInverted(Graphics g)
        {
            float lLastX = 0, lLast = 0;
            float lXAxis;
            int i;
            string lNumtxt;
            SizeF lSize;
            // Unlike Draw, the interval count is rounded to the nearest integer. Example: 110 / 10
            // + 0.5 = 11.5 truncates to 11, and 105 / 10 + 0.5 = 11 as well. mSpacing must be
            // non-zero, and lInterval must be non-zero for the step division below.
            int lInterval = (int)((mMax - mMin) / mSpacing + 0.5);

            switch (mOrientation)
            {
                case Orientation.North:
                    // The step uses the whole-number count, so ticks always divide the width
                    // evenly.
                    lXAxis = (float)WindowSize.Width / (float)lInterval;

                    // Interior ticks only, i from lInterval - 1 down to 1. Both ends are handled
                    // after the loop.
                    for (i = lInterval - 1; i > 0; i--)
                    {
                        lock(mPen)
                            g.DrawLine(mPen, new Point((int)(lXAxis * i) + mLocation.X, WindowSize.Height + mLocation.Y), new Point((int)(lXAxis * i) + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y));

                        lNumtxt = (i * mSpacing + mMin).ToString(mFormat);
                        lSize = g.MeasureString(lNumtxt, mFont);

                        // Value mMin + i * mSpacing is centred at the mirrored position (lInterval
                        // - i) * step, so values grow from right to left. Example with 11
                        // intervals: i = 10 lands one step from the left. Because i counts down,
                        // positions advance left to right, which keeps the lLast overlap rule
                        // valid.
                        lLastX = (lXAxis * (lInterval - (float)i) - lSize.Width / 2 ) + mLocation.X;

                        // The same overlap rule as Draw. lLast starts at 0, so the first label is
                        // drawn unless its centred left edge falls left of x = 0.
                        if (lLastX >= lLast)
                        {
                            lLast = lLastX + lSize.Width;
                            SizeF lUnitSize = g.MeasureString(mUnits, mFont);

                            // The same units-width reservation as Draw. The check uses absolute x,
                            // so it keeps the right end of the axis clear.
                            if (!(lLast > mLocation.X + WindowSize.Width - lUnitSize.Width))
                                lock (mTextPen)
                                    g.DrawString(lNumtxt, mFont, mTextPen.Brush, lLastX, WindowSize.Height - (mLineLength + 2 + lSize.Height) + mLocation.Y);
                        }
                    }

                    // On an inverted horizontal axis mMin belongs at the right end. It is drawn
                    // there only when units are off, since units take that spot.
                    if(mShowFirstNumber && !mUnitsEnabled)
                    {
                        lNumtxt = mMin.ToString(mFormat);
                        SizeF lMinSize = g.MeasureString(lNumtxt, mFont);

                        SizeF lUnitSize = g.MeasureString(mUnits, mFont);

                        lock (mTextPen)
                            g.DrawString(lNumtxt, mFont, mTextPen.Brush,
                                (WindowSize.Width + mLocation.X) - lMinSize.Width - lUnitSize.Width,
                                WindowSize.Height - (mLineLength + 2 + lMinSize.Height) + mLocation.Y);
                    }

                    lock(mPen)
                        g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, WindowSize.Height + mLocation.Y), new Point(WindowSize.Width + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y));

                    // Zero size lets the units placement below work when the last number is
                    // hidden.
                    lSize = new SizeF(0, 0);
                    if (mShowLastNumber)
                    {
                        float lastNum = mMax;
                        lNumtxt = lastNum.ToString(mFormat);
                        lSize = g.MeasureString(lNumtxt, mFont);

                        // mMax is drawn right-aligned to the axis start, so it ends at mLocation.X
                        // and lies left of the axis.
                        lock(mTextPen)
                            g.DrawString(lNumtxt, mFont, mTextPen.Brush, mLocation.X - lSize.Width , WindowSize.Height - (mLineLength + 2 + lSize.Height) + mLocation.Y);
                    }

                    if (mUnitsEnabled)
                    {
                        SizeF lUnitSize = g.MeasureString(mUnits, mFont);
                        // Stacks the units text one row above the label row at the right end, as
                        // in the non-inverted North axis.
                        lUnitSize.Height += lSize.Height;

                        lock(mTextPen)
                            g.DrawString(mUnits, mFont, mTextPen.Brush, (WindowSize.Width + mLocation.X) - lUnitSize.Width, WindowSize.Height - (mLineLength + 2 + lUnitSize.Height) + mLocation.Y);
                    }
                    break;
                case Orientation.South:
                    // South inverted: the same mirrored layout as North, with ticks hanging down
                    // and labels below them.
                    lXAxis = (float)WindowSize.Width / (float)lInterval;

                    for (i = lInterval - 1; i > 0; i--)
                    {
                        lock(mPen)
                            g.DrawLine(mPen, new Point((int)(lXAxis * i + mLocation.X), mLocation.Y), new Point((int)(lXAxis * i) + mLocation.X, mLineLength + mLocation.Y));

                        lNumtxt = (i * mSpacing + mMin).ToString(mFormat);
                        lSize = g.MeasureString(lNumtxt, mFont);

                        // The mirrored centre position, as on North, so values grow from right to
                        // left.
                        lLastX = (lXAxis * (lInterval - (float)i) - lSize.Width / 2) + mLocation.X;

                        if (lLastX >= lLast)
                        {
                            lLast = lLastX + lSize.Width;
                            SizeF lUnitSize = g.MeasureString(mUnits, mFont);

                            if (!(lLast > mLocation.X + WindowSize.Width - lUnitSize.Width))
                                lock (mTextPen)
                                    g.DrawString(lNumtxt, mFont, mTextPen.Brush, lLastX, mLineLength + 2 + mLocation.Y);
                        }
                    }

                    // mMin is drawn at the right end only when units are disabled, matching North.
                    if (mShowFirstNumber && !mUnitsEnabled)
                    {
                        lNumtxt = mMin.ToString(mFormat);
                        SizeF lMinSize = g.MeasureString(lNumtxt, mFont);

                        SizeF lUnitSize = g.MeasureString(mUnits, mFont);

                        lock (mTextPen)
                            g.DrawString(lNumtxt, mFont, mTextPen.Brush,
                                (WindowSize.Width + mLocation.X) - lMinSize.Width - lUnitSize.Width,
                                mLineLength + 2 + mLocation.Y);
                    }

                    lock(mPen)
                        g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, mLocation.Y), new Point(WindowSize.Width + mLocation.X, mLineLength + mLocation.Y));

                    lSize = new SizeF(0, 0);
                    if (mShowLastNumber)
                    {
                        lNumtxt = mMax.ToString(mFormat);
                        lSize = g.MeasureString(lNumtxt, mFont);

                        // This places the mMax label using its own width as the x offset from
                        // mLocation.X.
                        lock(mTextPen)
                            g.DrawString(lNumtxt, mFont, mTextPen.Brush, mLocation.X + lSize.Width, mLineLength + 2 + mLocation.Y);
                    }

                    if (mUnitsEnabled)
                    {
                        SizeF lUnitSize = g.MeasureString(mUnits, mFont);

                        lock(mTextPen)
                            g.DrawString(mUnits, mFont, mTextPen.Brush, (WindowSize.Width + mLocation.X) - lUnitSize.Width, mLineLength + 2 + mLocation.Y + lSize.Height);
                    }
                    break;
                case Orientation.West:
                    // Vertical inverted axes use the integer count but keep the same bottom-to-top
                    // layout as Draw. Only the tick spacing and count differ.
                    lXAxis = (float)WindowSize.Height / (float)lInterval;
                    lLast = WindowSize.Height + mLocation.Y;

                    Font lTextFont;

                    // Here the loop includes i = 0 and stops before lInterval, since the tick at
                    // mMax is drawn after the loop.
                    for (i = 0; i < lInterval; i++)
                    {
                        lock(mPen)
                            g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, WindowSize.Height - (int)(lXAxis * i) + mLocation.Y), new Point(WindowSize.Width - mLineLength + mLocation.X, WindowSize.Height - (int)(lXAxis * i) + mLocation.Y));

                        lNumtxt = (i * mSpacing + mMin).ToString(mFormat);
                        lSize = g.MeasureString(lNumtxt, mFont);

                        lTextFont = mFont;
                        // The same font-shrinking loop as in Draw, fitting labels into Width -
                        // 1.25 * mLineLength.
                        while (lSize.Width > WindowSize.Width - (mLineLength * 1.25f))
                        {
                            lTextFont = new Font(lTextFont.FontFamily, lTextFont.Size - 0.1f, lTextFont.Style, lTextFont.Unit, lTextFont.GdiCharSet, lTextFont.GdiVerticalFont);
                            lSize = g.MeasureString(lNumtxt, lTextFont);
                        }

                        if (i == 0)
                        {
                            if (mShowFirstNumber)
                            {
                                lLast = WindowSize.Height - lSize.Height + mLocation.Y;

                                lLastX = lLast;

                                lock (mTextPen)
                                    g.DrawString(lNumtxt, lTextFont, mTextPen.Brush, WindowSize.Width - (mLineLength + lSize.Width) + mLocation.X, lLast);
                            }
                        }
                        else  if (i == lInterval - 1 && UseHeader)
                        {
                            // The header is drawn horizontally centred, 0.7 step above the last
                            // interior tick, with a separator half a step above it, as in Draw.
                            SizeF lHeaderSize = g.MeasureString(Header, lTextFont);
                            lock (mTextPen)
                                g.DrawString(Header, lTextFont, mTextPen.Brush, WindowSize.Width - (lHeaderSize.Width + (WindowSize.Width - lHeaderSize.Width) / 2) + mLocation.X, WindowSize.Height - (lXAxis * (i + 0.7f)) - (lHeaderSize.Height / 2) + mLocation.Y);

                            lock(mPen)
                                g.DrawLine(mPen, new Point(mLocation.X, WindowSize.Height - (int)(lXAxis * (i + 0.5f))), new Point(WindowSize.Width + mLocation.X, WindowSize.Height - (int)(lXAxis * (i + 0.5f))));

                            lock (mTextPen)
                                g.DrawString(lNumtxt, lTextFont, mTextPen.Brush, WindowSize.Width - (mLineLength + lSize.Width) + mLocation.X, WindowSize.Height - (lXAxis * i) - (lSize.Height / 2) + mLocation.Y);
                        }
                        else
                        {
                            // Labels are vertically centred on ticks and skipped when they would
                            // overlap the previous label or enter the top strip kept for the mMax
                            // and units text.
                            lLastX = mLocation.Y + WindowSize.Height - lXAxis * i - (lSize.Height / 2);

                            if (lLastX + lSize.Height <= lLast)
                            {
                                lLast = lLastX;
                                SizeF lUnitSize = g.MeasureString(mUnits, mFont);

                                if(!(lLast < mLocation.Y + lUnitSize.Height))
                                    lock (mTextPen)
                                        g.DrawString(lNumtxt, lTextFont, mTextPen.Brush, WindowSize.Width - (mLineLength + 2 + lSize.Width) + mLocation.X, lLastX);
                            }
                        }
                    }

                    lock(mPen)
                        g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, mLocation.Y), new Point(WindowSize.Width - mLineLength + mLocation.X, mLocation.Y));

                    // Zero size keeps the units text right-aligned against the ticks when the last
                    // number is hidden.
                    lSize = new SizeF(0, 0);
                    if (mShowLastNumber)
                    {
                        lNumtxt = mMax.ToString(mFormat);
                        lSize = g.MeasureString(lNumtxt, mFont);

                        lock(mTextPen)
                            g.DrawString(lNumtxt, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - (mLineLength + 2 + lSize.Width), mLocation.Y);
                    }

                    if (mUnitsEnabled)
                    {
                        SizeF lUnitSize = g.MeasureString(mUnits, mFont);
                        // The units text is placed left of the mMax label by adding that label's
                        // width before right-aligning.
                        lUnitSize.Width += lSize.Width;

                        lock(mTextPen)
                            g.DrawString(mUnits, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - (mLineLength + 2 + lUnitSize.Width), mLocation.Y);
                    }
                    break;
                case Orientation.East:
                    // East inverted matches the non-inverted East layout, using the integer tick
                    // count.
                    lXAxis = (float)WindowSize.Height / (float)lInterval;
                    lLast = WindowSize.Height + mLocation.Y;

                    // Ticks and labels run from i = 0 at the bottom to lInterval - 1, with the top
                    // tick drawn after the loop.
                    for (i = 0; i < lInterval; i++)
                    {
                        lock(mPen)
                            g.DrawLine(mPen, new Point(mLocation.X, WindowSize.Height - (int)(lXAxis * i) + mLocation.Y), new Point(mLineLength + mLocation.X, WindowSize.Height - (int)(lXAxis * i) + mLocation.Y));

                        lNumtxt = (i * mSpacing + mMin).ToString(mFormat);
                        lSize = g.MeasureString(lNumtxt, mFont);

                        if (i == 0)
                        {
                            if (mShowFirstNumber)
                            {
                                // The first label is bottom-aligned and seeds lLast with its top
                                // edge for the overlap test.
                                lLast = WindowSize.Height - lSize.Height + mLocation.Y;

                                lLastX = lLast;

                                lock (mTextPen)
                                    g.DrawString(lNumtxt, mFont, mTextPen.Brush, mLineLength + 2 + mLocation.X, lLast);
                            }
                        }
                        else
                        {
                            lLastX = mLocation.Y + WindowSize.Height - lXAxis * i - (lSize.Height / 2);

                            // A label is drawn only if it clears the previous label and the
                            // reserved top strip.
                            if (lLastX + lSize.Height <= lLast)
                            {
                                lLast = lLastX;
                                SizeF lUnitSize = g.MeasureString(mUnits, mFont);

                                if (!(lLast < mLocation.Y + lUnitSize.Height))
                                    lock (mTextPen)
                                        g.DrawString(lNumtxt, mFont, mTextPen.Brush, mLineLength + 2 + mLocation.X, lLastX);
                            }
                        }
                    }

                    lock(mPen)
                        g.DrawLine(mPen, new Point(mLocation.X, mLocation.Y), new Point(mLineLength + mLocation.X, mLocation.Y));

                    lSize = new SizeF(0, 0);
                    if (mShowLastNumber)
                    {
                        lNumtxt = mMax.ToString(mFormat);
                        lSize = g.MeasureString(lNumtxt, mFont);

                        lock(mTextPen)
                            g.DrawString(lNumtxt, mFont, mTextPen.Brush, mLineLength + mLocation.X + 2, mLocation.Y);
                    }

                    // The units text follows the mMax label on the top row. When the last number
                    // is hidden, lSize is zero and units start at the label column.
                    if (mUnitsEnabled)
                        lock(mTextPen)
                            g.DrawString(mUnits, mFont, mTextPen.Brush, mLocation.X + mLineLength + 2 + lSize.Width, mLocation.Y);
                    break;
            }

            // As in Draw, the base axis is painted last, over the ticks and labels drawn here.
            base.Draw(g);
        }
    }
}
