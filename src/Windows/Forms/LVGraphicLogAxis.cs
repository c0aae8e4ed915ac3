using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Logarithmic LVGraphicAxis. Major ticks are placed at powers of Base, with SubSpacing smaller ticks between them.
    /// </summary>
    internal class LVGraphicLogAxis : LVGraphicAxis
    {
        protected int mSubSpacing;
        protected float mBase;

        /// <summary>
        /// Min and Max are exponents of Base, not axis values. The defaults 0..110 with Spacing 10
        /// give 11 major steps, from Base^0 up to Base^110.
        /// </summary>
        public LVGraphicLogAxis() :
            base()
        {
            mMin = 0;
            mMax = 110;
            mSpacing = 10;
            mSubSpacing = 10;
            mBase = 10;
            mLineLength = 4;
        }

        /// <summary>
        /// The log base of LVGraphicLogAxis
        /// </summary>
        [ComVisible(true)]
        public float Base
        {
            [ComVisible(true)]
            get { return mBase; }
            [ComVisible(true)]
            set { mBase = value; }
        }

        /// <summary>
        /// The number of smaller steps between Min to Max.
        /// </summary>
        [ComVisible(true)]
        public int SubSpacing
        {
            [ComVisible(true)]
            get { return mSubSpacing; }
            [ComVisible(true)]
            set { mSubSpacing = value; }
        }
        /// <summary>
        /// Transforms a window location into a AxisData using Orientation.
        /// </summary>
        [ComVisible(true)]
        public override float GetAxisDataFromImgData(int aImgData)
        {
            float tmpDeltaAxis;
            float tmpTemp;
            if (Orientation == Orientation.North || Orientation == Orientation.South)
            {
                // Maps a pixel linearly onto the exponent range, then raises Base to it. Example:
                // Width 440, Min 0, Max 110, pixel 220 gives exponent 110 / 440 * 220 = 55, so the
                // result is 10^55.
                tmpDeltaAxis = mMax - mMin;
                if (Invert)
                {
                    // Inverted horizontal axes count the exponent down from mMax, the inverse of
                    // GetImgDataFromAxisData.
                    tmpTemp = (float)Math.Pow(mBase, mMax - (tmpDeltaAxis / WindowSize.Width) * aImgData);
                }
                else
                {
                    tmpTemp = (float)Math.Pow(mBase, ((tmpDeltaAxis / WindowSize.Width) * aImgData + mMin));
                }
            }
            else if (Orientation == Orientation.East || Orientation == Orientation.West)
            {
                tmpDeltaAxis = mMax - mMin;
                // Vertical axes measure the pixel up from the bottom edge, as
                // GetImgDataFromAxisData does. Only horizontal axes look at Invert.
                tmpTemp = (float)Math.Pow(mBase, ((tmpDeltaAxis / WindowSize.Height) * (WindowSize.Height - aImgData) + mMin));
            }
            else
            {
                // Any orientation other than the four sides maps to 0.
                tmpTemp = 0;
            }

            return tmpTemp;
        }
        /// <summary>
        /// Transforms a AxisData using minb,max and orientation into a Line Location usable with Pens and Image WindowSize.
        /// Same as GetImgDataFromAxisData(float mAxisData,true)
        /// </summary>
        [ComVisible(true)]
        public override int GetImgDataFromAxisData(float mAxisData)
        {
            return GetImgDataFromAxisData(mAxisData, true);
        }

        /// <summary>
        /// Transforms a AxisData using minb,max and orientation into a Line Location usable with Pens and Image WindowSize.
        /// aOutOfBoundCheck makes it generate OutOfBoundHandler Event to alert the user. Using check will slow down the Transformation.
        /// </summary>
        [ComVisible(true)]
        public override int GetImgDataFromAxisData(float mAxisData, bool aOutOfBoundCheck)
        {
            // The log of zero is negative infinity, so zero is taken at the Min edge: pixel 0 on
            // a horizontal axis, Width when inverted, and Height, below the bottom with its
            // out-of-bound event, on a vertical one.
            if (mAxisData == 0)
            {
                mAxisData = (float)Math.Pow(mBase, mMin);
            }

            float tmpDeltaAxis;
            int tmpTemp;
            if (Orientation == Orientation.North || Orientation == Orientation.South)
            {
                tmpDeltaAxis = mMax - mMin;
                if (Invert)
                {
                    // Takes the exponent of the value, shifts it by Min and scales it to pixels.
                    // Example: Width 440, Min 0, Max 110, value 100 gives log10(100) = 2, and 2 *
                    // 440 / 110 = 8 px. Inverted, that becomes 440 - 8 = 432.
                    tmpTemp = (int)(WindowSize.Width - ((float)Math.Log(mAxisData, mBase) - mMin) * (((float)WindowSize.Width) / tmpDeltaAxis));
                }
                else
                {
                    // The int cast truncates toward zero, so a result between -1 and 0 becomes 0
                    // and is not reported as out of bounds.
                    tmpTemp = (int)(((float)Math.Log(mAxisData, mBase) - mMin) * (((float)WindowSize.Width) / tmpDeltaAxis));
                }
                if (aOutOfBoundCheck)
                {

                    //If the Location is too big, and make it generate OutOfBoundHandler Event if it needs assitance.
                    if (tmpTemp >= WindowSize.Width)
                    {
                        // Event arguments are the computed position, the limit it crossed, and
                        // which dimension it crossed.
                        OutOfBoundEvent(tmpTemp, WindowSize.Width, Windows.Forms.OutOfBoundOrientation.Width);

                    }
                    if (tmpTemp < 0)
                    {
                        OutOfBoundEvent(tmpTemp, 0, Windows.Forms.OutOfBoundOrientation.Width);

                    }
                }
            }
            else if (Orientation == Orientation.East || Orientation == Orientation.West)
            {
                tmpDeltaAxis = mMax - mMin;
                // Screen Y grows downward, so the result is measured up from the bottom edge to
                // put Min at the bottom. Invert is ignored on vertical axes here.
                tmpTemp = WindowSize.Height - (int)(((float)Math.Log(mAxisData, mBase) - mMin) * (((float)WindowSize.Height) / tmpDeltaAxis));
                if (aOutOfBoundCheck)
                {

                    //If the Location is too big, and make it generate OutOfBoundHandler Event if it needs assitance.
                    if (tmpTemp >= WindowSize.Height)
                    {
                        OutOfBoundEvent(tmpTemp, WindowSize.Height, Windows.Forms.OutOfBoundOrientation.Height);

                    }
                    if (tmpTemp < 0)
                    {
                        OutOfBoundEvent(tmpTemp, 0, Windows.Forms.OutOfBoundOrientation.Height);

                    }
                }
            }
            else
            {
                // Any orientation other than the four sides maps to 0, and no bound check is done.
                tmpTemp = 0;
            }

            return tmpTemp;
        }

        /// <summary>
        /// Called by LVGraphicCache to draw itself if VisibleAxis is set to true. Draw or simulate drawing without using GDI+ or Bitmap.
        /// Use WindowSize and Orientation to determine Size and Location of the LVGraphicAxis.
        /// </summary>
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            float VisualTextStart = 0;
            float VisualTextEnd = 0;
            // Inverted drawing is handled completely by DrawInverted, which also calls base.Draw.
            // Returning here keeps base.Draw from running twice.
            if (Invert)
            {
                DrawInverted(g);
                return;
            }
            // Major step count is the exponent range divided by Spacing, rounded to the nearest
            // integer. Example: (110 - 0) / 10 + 0.5 = 11.5, which truncates to 11. A fractional
            // remainder of the range is stretched across the whole axis.
            int tmpIterations = (int)(((mMax - mMin) / mSpacing) + 0.5);
            switch (mOrientation)
            {
                case Orientation.North:
                    // Pixel distance between major ticks. The loop draws ticks 0..n-1, and the
                    // tick at the far end is drawn after the loop.
                    float tmpSpacing = (float)WindowSize.Width / (float)tmpIterations; //WindowSize.Width = WindowSize.Height for a perfect square Graph. Used for Calculations.
                    for (int i = 0; i < tmpIterations; i++)
                    {
                        lock (mPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawLine(mPen, (int)(tmpSpacing * i) + mLocation.X, WindowSize.Height + mLocation.Y, (int)(tmpSpacing * i) + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y); //Draw lines.
                        }
                        // Each major label is Base raised to the tick's exponent, e.g. i = 2,
                        // Spacing 10, Min 0 gives 10^20.
                        double tmpAxisData = Math.Pow(mBase, (i * mSpacing) + mMin);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        SizeF tmpTextSize = g.MeasureString(tmpString, mFont);
                        //Draw subticks
                        for (int j = 1; j < mSubSpacing; j++)
                        {
                            // The sub tick offset inside one major step is log_Base(1 + (Base - 1)
                            // * j / SubSpacing) times the step width. Example: Base 10, SubSpacing
                            // 10, j = 1 gives log10(1.9) ≈ 0.279 of the step. j = 9 gives
                            // log10(9.1) ≈ 0.959.
                            float tmpSubDelta = (float)Math.Log((((mBase - 1) / (float)mSubSpacing) * j) + 1, mBase) * tmpSpacing;
                            lock (mPen) //Lock Pen from access before reading the value.
                            {
                                // Sub ticks use half the major tick length.
                                g.DrawLine(mPen, (int)(tmpSpacing * i + tmpSubDelta) + mLocation.X, WindowSize.Height + mLocation.Y, (int)(tmpSpacing * i + tmpSubDelta) + mLocation.X, WindowSize.Height - mLineLength / 2 + mLocation.Y); //Draw lines.
                            }
                        }
                        // The first label is left-aligned to the axis start rather than centered
                        // on its tick, so it cannot hang past the left edge.
                        if (i == 0) //The first will not be checked, since it will always take the occasion.
                        {
                            VisualTextStart = mLocation.X;
                            // VisualTextEnd holds the right edge of the last drawn label. Later
                            // labels are compared against it to avoid overlap.
                            VisualTextEnd = VisualTextStart + tmpTextSize.Width;
                            lock (mTextPen) //Lock Pen from access before reading the value.
                            {
                                g.DrawString(tmpString, mFont, mTextPen.Brush, VisualTextStart, WindowSize.Height - (mLineLength + 2 + tmpTextSize.Height) + mLocation.Y);
                            }
                        }
                        else
                        {
                            // Every later label is centered on its tick.
                            VisualTextStart = mLocation.X + tmpSpacing * i - tmpTextSize.Width / 2;
                            // A label that would start before the previous label ends is skipped.
                            // Its tick is still drawn.
                            if (VisualTextStart >= VisualTextEnd) //If there is no overlapping.
                            {

                                // The end is moved forward before the limit test, so a label
                                // dropped for passing the right edge still blocks the labels after
                                // it.
                                VisualTextEnd = VisualTextStart + tmpTextSize.Width;
                                // Labels that would run past the right edge of the axis are not
                                // drawn.
                                if (VisualTextEnd <= mLocation.X + WindowSize.Width) //Not passing limit.
                                {
                                    lock (mTextPen) //Lock Pen from access before reading the value.
                                    {
                                        g.DrawString(tmpString, mFont, mTextPen.Brush, VisualTextStart, WindowSize.Height - (mLineLength + 2 + tmpTextSize.Height) + mLocation.Y);
                                    }
                                }
                            }
                        }
                    }
                    //Draw the last lines out of the loop for spacing support.
                    lock (mPen) //Lock Pen from access before reading the value.
                    {
                        // The closing tick sits exactly at Width. The loop stops one step short of
                        // it.
                        g.DrawLine(mPen, WindowSize.Width + mLocation.X, WindowSize.Height + mLocation.Y, WindowSize.Width + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y); //Draw lines.
                    }

                    //Show Last ShowLast number
                    SizeF tmpShowLastNumSize = new SizeF(0, 0);
                    // The Max label is right-aligned to the axis end. It is not checked against
                    // VisualTextEnd, so it can overlap the last loop label.
                    if (mShowLastNumber) //It will merge with last number.
                    {
                        double tmpAxisData = Math.Pow(mBase, mMax);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        tmpShowLastNumSize = g.MeasureString(tmpString, mFont);
                        lock (mTextPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawString(tmpString, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - tmpShowLastNumSize.Width, WindowSize.Height - (mLineLength + 2 + tmpShowLastNumSize.Height) + mLocation.Y);
                        }
                    }
                    break;

                case Orientation.South:
                    // Mirror of the North case with ticks hanging down from the top edge, and
                    // labels drawn below the ticks.
                    tmpSpacing = (float)WindowSize.Width / (float)tmpIterations; //WindowSize.Width = WindowSize.Height for a perfect square Graph. Used for Calculations.
                    for (int i = 0; i < tmpIterations; i++)
                    {
                        lock (mPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawLine(mPen, (int)(tmpSpacing * i) + mLocation.X, 0 + mLocation.Y, (int)(tmpSpacing * i) + mLocation.X, mLineLength + mLocation.Y);
                        }
                        double tmpAxisData = Math.Pow(mBase, (i * mSpacing) + mMin);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        SizeF tmpTextSize = g.MeasureString(tmpString, mFont);
                        for (int j = 1; j < mSubSpacing; j++)
                        {
                            float tmpSubDelta = (float)Math.Log((((mBase - 1) / (float)mSubSpacing) * j) + 1, mBase) * tmpSpacing;
                            lock (mPen) //Lock Pen from access before reading the value.
                            {
                                g.DrawLine(mPen, (int)(tmpSpacing * i + tmpSubDelta) + mLocation.X, mLocation.Y, (int)(tmpSpacing * i + tmpSubDelta) + mLocation.X, mLineLength / 2 + mLocation.Y);
                            }
                        }

                        if (i == 0) //The first will not be checked, since it will always take the occasion.
                        {
                            VisualTextStart = mLocation.X;
                            VisualTextEnd = VisualTextStart + tmpTextSize.Width;
                            lock (mTextPen) //Lock Pen from access before reading the value.
                            {
                                // First label left-aligned at the axis start, as in North.
                                g.DrawString(tmpString, mFont, mTextPen.Brush, VisualTextStart, mLineLength + 2 + mLocation.Y);
                            }
                        }
                        else
                        {
                            VisualTextStart = mLocation.X + tmpSpacing * i - tmpTextSize.Width / 2;
                            // Skips labels that would overlap the previous one, as in North.
                            if (VisualTextStart >= VisualTextEnd) //If there is no overlapping.
                            {

                                VisualTextEnd = VisualTextStart + tmpTextSize.Width;
                                if (VisualTextEnd <= mLocation.X + WindowSize.Width)//Not passing limit.
                                {
                                    lock (mTextPen) //Lock Pen from access before reading the value.
                                    {
                                        g.DrawString(tmpString, mFont, mTextPen.Brush, VisualTextStart, mLineLength + 2 + mLocation.Y);
                                    }
                                }
                            }
                        }
                    }
                    lock (mPen) //Lock Pen from access before reading the value.
                    {
                        g.DrawLine(mPen, WindowSize.Width + mLocation.X, 0 + mLocation.Y, WindowSize.Width + mLocation.X, mLineLength + mLocation.Y);
                    }

                    tmpShowLastNumSize = new SizeF(0, 0);
                    if (mShowLastNumber) //It will merge with last number.
                    {
                        double tmpAxisData = Math.Pow(mBase, mMax);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        tmpShowLastNumSize = g.MeasureString(tmpString, mFont);
                        lock (mTextPen) //Lock Pen from access before reading the value.
                        {
                            // Max label right-aligned at the axis end, below the ticks.
                            g.DrawString(tmpString, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - tmpShowLastNumSize.Width, mLineLength + 2 + mLocation.Y);
                        }
                    }
                    break;

                case Orientation.West:
                    // Vertical axes divide Height instead of Width. Tick i is placed up from the
                    // bottom edge.
                    tmpSpacing = (float)WindowSize.Height / (float)tmpIterations; //WindowSize.Width = WindowSize.Height for a perfect square Graph. Used for Calculations.
                    // For vertical axes VisualTextEnd holds the top edge of the last drawn label.
                    // Labels are placed bottom to top, so it moves upward.
                    VisualTextEnd = WindowSize.Height + mLocation.Y;
                    for (int i = 0; i < tmpIterations; i++)
                    {
                        lock (mPen) //Lock Pen from access before reading the value.
                        {
                            // Ticks grow leftward from the right edge of the axis area, toward the
                            // chart.
                            g.DrawLine(mPen, WindowSize.Width + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i) + mLocation.Y, WindowSize.Width - mLineLength + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i) + mLocation.Y);
                        }
                        double tmpAxisData = Math.Pow(mBase, (i * mSpacing) + mMin);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        SizeF tmpTextSize = g.MeasureString(tmpString, mFont);
                        for (int j = 1; j < mSubSpacing; j++)
                        {
                            float tmpSubDelta = (float)Math.Log((((mBase - 1) / (float)mSubSpacing) * j) + 1, mBase) * tmpSpacing;
                            lock (mPen) //Lock Pen from access before reading the value.
                            {
                                // Sub ticks are measured upward from each major tick.
                                g.DrawLine(mPen, WindowSize.Width + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i + tmpSubDelta) + mLocation.Y, WindowSize.Width - mLineLength / 2 + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i + tmpSubDelta) + mLocation.Y);
                            }
                        }

                        if (i == 0) //The first will not be checked, since it will always take the occasion.
                        {
                            // The first label's bottom is aligned with the axis bottom instead of
                            // being centered, so it does not drop below the axis.
                            VisualTextStart = WindowSize.Height - tmpTextSize.Height + mLocation.Y;
                            VisualTextEnd = VisualTextStart;
                            lock (mTextPen) //Lock Pen from access before reading the value.
                            {
                                // Labels are right-aligned against the ticks.
                                g.DrawString(tmpString, mFont, mTextPen.Brush, WindowSize.Width - (mLineLength + tmpTextSize.Width) + mLocation.X, VisualTextStart);
                            }
                        }
                        else
                        {
                            // Later labels are centered vertically on their tick.
                            VisualTextStart = mLocation.Y + WindowSize.Height - tmpSpacing * i - tmpTextSize.Height / 2;
                            // A label is drawn only if its bottom is at or above the top of the
                            // previous drawn label.
                            if (VisualTextStart + tmpTextSize.Height <= VisualTextEnd) //If there is no overlapping.
                            {

                                VisualTextEnd = VisualTextStart;
                                // Labels whose top would rise above the axis area are not drawn.
                                // As in North, the top is still recorded.
                                if (VisualTextEnd >= mLocation.Y) //Not passing limit.
                                {
                                    lock (mTextPen) //Lock Pen from access before reading the value.
                                    {
                                        g.DrawString(tmpString, mFont, mTextPen.Brush, WindowSize.Width - (mLineLength + tmpTextSize.Width) + mLocation.X, VisualTextStart);
                                    }
                                }
                            }
                        }
                    }
                    lock (mPen) //Lock Pen from access before reading the value.
                    {
                        g.DrawLine(mPen, WindowSize.Width + mLocation.X, mLocation.Y, WindowSize.Width - mLineLength + mLocation.X, mLocation.Y);
                    }

                    tmpShowLastNumSize = new SizeF(0, 0);
                    if (mShowLastNumber) //It will merge with last number.
                    {
                        double tmpAxisData = Math.Pow(mBase, mMax);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        tmpShowLastNumSize = g.MeasureString(tmpString, mFont);
                        lock (mTextPen) //Lock Pen from access before reading the value.
                        {
                            // The Max label sits at the axis top, pushed left of the ticks by
                            // LineLength plus a 2 px gap.
                            g.DrawString(tmpString, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - (mLineLength + 2 + tmpShowLastNumSize.Width), mLocation.Y);
                        }
                    }
                    break;

                case Orientation.East:
                    // Same layout as West, but ticks grow rightward from the left edge and labels
                    // sit to the right of them.
                    tmpSpacing = (float)WindowSize.Height / (float)tmpIterations; //WindowSize.Width = WindowSize.Height for a perfect square Graph. Used for Calculations.
                    VisualTextEnd = WindowSize.Height + mLocation.Y;
                    for (int i = 0; i < tmpIterations; i++)
                    {
                        lock (mPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawLine(mPen, mLocation.X, WindowSize.Height - (int)(tmpSpacing * i) + mLocation.Y, mLineLength + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i) + mLocation.Y);
                        }
                        double tmpAxisData = Math.Pow(mBase, (i * mSpacing) + mMin);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        SizeF tmpTextSize = g.MeasureString(tmpString, mFont);
                        for (int j = 1; j < mSubSpacing; j++)
                        {
                            float tmpSubDelta = (float)Math.Log((((mBase - 1) / (float)mSubSpacing) * j) + 1, mBase) * tmpSpacing;
                            lock (mPen) //Lock Pen from access before reading the value.
                            {
                                g.DrawLine(mPen, mLocation.X, WindowSize.Height - (int)(tmpSpacing * i + tmpSubDelta) + mLocation.Y, mLineLength / 2 + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i + tmpSubDelta) + mLocation.Y);
                            }
                        }
                        if (i == 0) //The first will not be checked, since it will always take the occasion.
                        {
                            VisualTextStart = WindowSize.Height - tmpTextSize.Height + mLocation.Y;
                            VisualTextEnd = VisualTextStart;
                            lock (mTextPen) //Lock Pen from access before reading the value.
                            {
                                // Labels start just right of the tick length.
                                g.DrawString(tmpString, mFont, mTextPen.Brush, mLineLength + mLocation.X, VisualTextStart);
                            }
                        }
                        else
                        {
                            VisualTextStart = mLocation.Y + WindowSize.Height - tmpSpacing * i - tmpTextSize.Height / 2;
                            if (VisualTextStart + tmpTextSize.Height <= VisualTextEnd) //If there is no overlapping.
                            {

                                VisualTextEnd = VisualTextStart;
                                if (VisualTextEnd >= mLocation.Y) //Not passing limit.
                                {
                                    lock (mTextPen) //Lock Pen from access before reading the value.
                                    {
                                        g.DrawString(tmpString, mFont, mTextPen.Brush, mLineLength + mLocation.X, VisualTextStart);
                                    }
                                }
                            }
                        }
                    }
                    lock (mPen) //Lock Pen from access before reading the value.
                    {
                        g.DrawLine(mPen, mLocation.X, mLocation.Y, mLineLength + mLocation.X, mLocation.Y);
                    }

                    tmpShowLastNumSize = new SizeF(0, 0);
                    if (mShowLastNumber) //It will merge with last number.
                    {
                        double tmpAxisData = Math.Pow(mBase, mMax);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        tmpShowLastNumSize = g.MeasureString(tmpString, mFont);
                        lock (mTextPen) //Lock Pen from access before reading the value.
                        {
                            // Max label at the axis top, right of the ticks with a 2 px gap.
                            g.DrawString(tmpString, mFont, mTextPen.Brush, mLineLength + mLocation.X + 2, mLocation.Y);
                        }
                    }
                    break;
            }
            // Base axis drawing runs after the ticks and labels, so it paints over them.
            base.Draw(g);
        }

        /// <summary>
        /// An inverted axis, only visible if Invert is on.
        /// </summary>
        [ComVisible(true)]
        public void DrawInverted(Graphics g)
        {
            float VisualTextStart = 0;
            float VisualTextEnd = 0;

            // Same major step count as Draw, e.g. 11 for 0..110 with Spacing 10.
            int tmpIterations = (int)(((mMax - mMin) / mSpacing) + 0.5);
            switch (mOrientation)
            {
                case Orientation.North:
                    float tmpSpacing = (float)WindowSize.Width / (float)tmpIterations; //WindowSize.Width = WindowSize.Height for a perfect square Graph. Used for Calculations.
                    // Iterates from the highest index down, because label i sits at Width - i *
                    // spacing. This walks the labels left to right, which the overlap check relies
                    // on.
                    for (int i = tmpIterations - 1; i >= 0; i--)
                    {
                        lock (mPen) //Lock Pen from access before reading the value.
                        {
                            // Major ticks are placed at i * spacing. Together with the closing
                            // tick at Width, this covers the same mirrored positions Width - i *
                            // spacing.
                            g.DrawLine(mPen, (int)(tmpSpacing * i) + mLocation.X, WindowSize.Height + mLocation.Y, (int)(tmpSpacing * i) + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y); //Draw lines.
                        }
                        double tmpAxisData = Math.Pow(mBase, (i * mSpacing) + mMin);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        SizeF tmpTextSize = g.MeasureString(tmpString, mFont);
                        for (int j = 1; j < mSubSpacing; j++)
                        {
                            float tmpSubDelta = (float)Math.Log((((mBase - 1) / (float)mSubSpacing) * j) + 1, mBase) * tmpSpacing;
                            lock (mPen) //Lock Pen from access before reading the value.
                            {
                                // Sub ticks are mirrored from the right edge, so they crowd toward
                                // the lower value on the right.
                                g.DrawLine(mPen, (int)(WindowSize.Width - (tmpSpacing * i + tmpSubDelta)) + mLocation.X, WindowSize.Height + mLocation.Y, (int)(WindowSize.Width - (tmpSpacing * i + tmpSubDelta)) + mLocation.X, WindowSize.Height - mLineLength / 2 + mLocation.Y); //Draw lines.
                            }
                        }

                        // Each label is centered on its mirrored tick, with i = 0 (Min) at the
                        // right edge. Edge labels can extend outside the axis area, since there is
                        // no limit check here.
                        VisualTextStart = mLocation.X + WindowSize.Width - tmpSpacing * i - tmpTextSize.Width / 2;
                        // VisualTextEnd starts at 0, so the leftmost label passes whenever its
                        // start is non-negative in window coordinates.
                        if (VisualTextStart >= VisualTextEnd) //If there is no overlapping.
                        {
                            VisualTextEnd = VisualTextStart + tmpTextSize.Width;
                            // Both branches draw the same label. The first label gets no special
                            // alignment here.
                            if (i == 0)
                            {
                                lock (mTextPen) //Lock Pen from access before reading the value.
                                {
                                    g.DrawString(tmpString, mFont, mTextPen.Brush, VisualTextStart, WindowSize.Height - (mLineLength + 2 + tmpTextSize.Height) + mLocation.Y);
                                }
                            }
                            else
                            {
                                lock (mTextPen) //Lock Pen from access before reading the value.
                                {
                                    g.DrawString(tmpString, mFont, mTextPen.Brush, VisualTextStart, WindowSize.Height - (mLineLength + 2 + tmpTextSize.Height) + mLocation.Y);
                                }
                            }
                        }
                    }
                    lock (mPen) //Lock Pen from access before reading the value.
                    {
                        g.DrawLine(mPen, WindowSize.Width + mLocation.X, WindowSize.Height + mLocation.Y, WindowSize.Width + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y); //Draw lines.
                    }


                    SizeF tmpShowLastNumSize = new SizeF(0, 0);
                    if (mShowLastNumber) //It will merge with last number.
                    {
                        double tmpAxisData = Math.Pow(mBase, mMax);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        tmpShowLastNumSize = g.MeasureString(tmpString, mFont);

                        lock (mTextPen) //Lock Pen from access before reading the value.
                        {
                            // In inverted mode the Max label is left-aligned at the axis start.
                            g.DrawString(tmpString, mFont, mTextPen.Brush, mLocation.X, WindowSize.Height - (mLineLength + 2 + tmpShowLastNumSize.Height) + mLocation.Y);
                        }
                    }
                    break;

                case Orientation.South:
                    tmpSpacing = (float)WindowSize.Width / (float)tmpIterations; //WindowSize.Width = WindowSize.Height for a perfect square Graph. Used for Calculations.
                    // The overlap tracker starts at the left, at 0, as in North.
                    VisualTextEnd = 0;
                    for (int i = tmpIterations - 1; i >= 0; i--)
                    {
                        lock (mPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawLine(mPen, (int)(tmpSpacing * i) + mLocation.X, mLocation.Y, (int)(tmpSpacing * i) + mLocation.X, mLineLength + mLocation.Y);
                        }
                        double tmpAxisData = Math.Pow(mBase, (i * mSpacing) + mMin);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        SizeF tmpTextSize = g.MeasureString(tmpString, mFont);
                        for (int j = 1; j < mSubSpacing; j++)
                        {
                            float tmpSubDelta = (float)Math.Log((((mBase - 1) / (float)mSubSpacing) * j) + 1, mBase) * tmpSpacing;
                            lock (mPen) //Lock Pen from access before reading the value.
                            {
                                // Sub ticks are mirrored from the right edge, hanging down from
                                // the top edge.
                                g.DrawLine(mPen, (int)(WindowSize.Width - (tmpSpacing * i + tmpSubDelta)) + mLocation.X, mLocation.Y, (int)(WindowSize.Width - (tmpSpacing * i + tmpSubDelta)) + mLocation.X, mLineLength / 2 + mLocation.Y);
                            }
                        }

                        // Label centered on its mirrored tick, with Min at the right end.
                        VisualTextStart = mLocation.X + WindowSize.Width - tmpSpacing * i - tmpTextSize.Width / 2;
                        if (VisualTextStart >= VisualTextEnd) //If there is no overlapping.
                        {
                            VisualTextEnd = VisualTextStart + tmpTextSize.Width;
                            if (i == 0)
                            {
                                lock (mTextPen) //Lock Pen from access before reading the value.
                                {
                                    g.DrawString(tmpString, mFont, mTextPen.Brush, VisualTextStart, mLineLength + 2 + mLocation.Y);
                                }
                            }
                            else
                            {
                                lock (mTextPen) //Lock Pen from access before reading the value.
                                {
                                    g.DrawString(tmpString, mFont, mTextPen.Brush, VisualTextStart, mLineLength + 2 + mLocation.Y);
                                }
                            }
                        }
                    }
                    lock (mPen) //Lock Pen from access before reading the value.
                    {
                        g.DrawLine(mPen, WindowSize.Width + mLocation.X, mLocation.Y, WindowSize.Width + mLocation.X, mLineLength + mLocation.Y); //Draw lines.
                    }
                    tmpShowLastNumSize = new SizeF(0, 0);
                    if (mShowLastNumber) //It will merge with last number.
                    {
                        double tmpAxisData = Math.Pow(mBase, mMax);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        tmpShowLastNumSize = g.MeasureString(tmpString, mFont);
                        lock (mTextPen) //Lock Pen from access before reading the value.
                        {
                            // Max label left-aligned at the axis start, below the ticks.
                            g.DrawString(tmpString, mFont, mTextPen.Brush, mLocation.X, mLineLength + 2 + mLocation.Y);
                        }
                    }
                    break;

                case Orientation.West:
                    // Vertical axes are not mirrored. This case draws exactly as Draw's West case.
                    tmpSpacing = (float)WindowSize.Height / (float)tmpIterations; //WindowSize.Width = WindowSize.Height for a perfect square Graph. Used for Calculations.
                    VisualTextEnd = WindowSize.Height + mLocation.Y;
                    for (int i = 0; i < tmpIterations; i++)
                    {
                        lock (mPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawLine(mPen, WindowSize.Width + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i) + mLocation.Y, WindowSize.Width - mLineLength + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i) + mLocation.Y);
                        }
                        double tmpAxisData = Math.Pow(mBase, (i * mSpacing) + mMin);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        SizeF tmpTextSize = g.MeasureString(tmpString, mFont);
                        for (int j = 1; j < mSubSpacing; j++)
                        {
                            float tmpSubDelta = (float)Math.Log((((mBase - 1) / (float)mSubSpacing) * j) + 1, mBase) * tmpSpacing;
                            lock (mPen) //Lock Pen from access before reading the value.
                            {
                                g.DrawLine(mPen, WindowSize.Width + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i + tmpSubDelta) + mLocation.Y, WindowSize.Width - mLineLength / 2 + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i + tmpSubDelta) + mLocation.Y);
                            }
                        }
                        if (i == 0) //The first will not be checked, since it will always take the occasion.
                        {
                            VisualTextStart = WindowSize.Height - tmpTextSize.Height + mLocation.Y;
                            VisualTextEnd = VisualTextStart;
                            lock (mTextPen) //Lock Pen from access before reading the value.
                            {
                                g.DrawString(tmpString, mFont, mTextPen.Brush, WindowSize.Width - (mLineLength + tmpTextSize.Width) + mLocation.X, VisualTextStart);
                            }
                        }
                        else
                        {
                            VisualTextStart = mLocation.Y + WindowSize.Height - tmpSpacing * i - tmpTextSize.Height / 2;
                            if (VisualTextStart + tmpTextSize.Height <= VisualTextEnd) //If there is no overlapping.
                            {

                                VisualTextEnd = VisualTextStart;
                                if (VisualTextEnd >= mLocation.Y) //Not passing limit.
                                {
                                    lock (mTextPen) //Lock Pen from access before reading the value.
                                    {
                                        g.DrawString(tmpString, mFont, mTextPen.Brush, WindowSize.Width - (mLineLength + tmpTextSize.Width) + mLocation.X, VisualTextStart);
                                    }
                                }
                            }
                        }
                    }
                    lock (mPen) //Lock Pen from access before reading the value.
                    {
                        g.DrawLine(mPen, WindowSize.Width + mLocation.X, mLocation.Y, WindowSize.Width - mLineLength + mLocation.X, mLocation.Y);
                    }
                    tmpShowLastNumSize = new SizeF(0, 0);
                    if (mShowLastNumber) //It will merge with last number.
                    {
                        double tmpAxisData = Math.Pow(mBase, mMax);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        tmpShowLastNumSize = g.MeasureString(tmpString, mFont);

                        lock (mTextPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawString(tmpString, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - (mLineLength + 2 + tmpShowLastNumSize.Width), mLocation.Y);
                        }
                    }
                    break;

                case Orientation.East:
                    // Vertical axes are not mirrored. This case draws exactly as Draw's East case.
                    tmpSpacing = (float)WindowSize.Height / (float)tmpIterations; //WindowSize.Width = WindowSize.Height for a perfect square Graph. Used for Calculations.
                    VisualTextEnd = WindowSize.Height + mLocation.Y;
                    for (int i = 0; i < tmpIterations; i++)
                    {
                        lock (mPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawLine(mPen, mLocation.X, WindowSize.Height - (int)(tmpSpacing * i) + mLocation.Y, mLineLength + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i) + mLocation.Y);
                        }
                        double tmpAxisData = Math.Pow(mBase, (i * mSpacing) + mMin);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        SizeF tmpTextSize = g.MeasureString(tmpString, mFont);
                        for (int j = 1; j < mSubSpacing; j++)
                        {
                            float tmpSubDelta = (float)Math.Log((((mBase - 1) / (float)mSubSpacing) * j) + 1, mBase) * tmpSpacing;
                            lock (mPen) //Lock Pen from access before reading the value.
                            {
                                g.DrawLine(mPen, mLocation.X, WindowSize.Height - (int)(tmpSpacing * i + tmpSubDelta) + mLocation.Y, mLineLength / 2 + mLocation.X, WindowSize.Height - (int)(tmpSpacing * i + tmpSubDelta) + mLocation.Y);
                            }
                        }
                        if (i == 0) //The first will not be checked, since it will always take the occasion.
                        {
                            VisualTextStart = WindowSize.Height - tmpTextSize.Height + mLocation.Y;
                            VisualTextEnd = VisualTextStart;
                            lock (mTextPen) //Lock Pen from access before reading the value.
                            {
                                g.DrawString(tmpString, mFont, mTextPen.Brush, mLineLength + mLocation.X, VisualTextStart);
                            }
                        }
                        else
                        {
                            VisualTextStart = mLocation.Y + WindowSize.Height - tmpSpacing * i - tmpTextSize.Height / 2;
                            if (VisualTextStart + tmpTextSize.Height <= VisualTextEnd) //If there is no overlapping.
                            {

                                VisualTextEnd = VisualTextStart;
                                if (VisualTextEnd >= mLocation.Y) //Not passing limit.
                                {
                                    lock (mTextPen) //Lock Pen from access before reading the value.
                                    {
                                        g.DrawString(tmpString, mFont, mTextPen.Brush, mLineLength + mLocation.X, VisualTextStart);
                                    }
                                }
                            }
                        }
                    }
                    lock (mPen) //Lock Pen from access before reading the value.
                    {
                        g.DrawLine(mPen, mLocation.X, mLocation.Y, mLineLength + mLocation.X, mLocation.Y);
                    }
                    tmpShowLastNumSize = new SizeF(0, 0);
                    if (mShowLastNumber) //It will merge with last number.
                    {
                        double tmpAxisData = Math.Pow(mBase, mMax);
                        String tmpString = tmpAxisData.ToString(mFormat);
                        tmpShowLastNumSize = g.MeasureString(tmpString, mFont);
                        lock (mTextPen) //Lock Pen from access before reading the value.
                        {
                            g.DrawString(tmpString, mFont, mTextPen.Brush, mLineLength + mLocation.X + 2, mLocation.Y);
                        }
                    }
                    break;

            }
            // Base axis drawing runs last here too, since Draw returns right after calling this
            // method.
            base.Draw(g);
        }
    }
}
