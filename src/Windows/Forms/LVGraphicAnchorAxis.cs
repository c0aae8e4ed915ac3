/*
 * Draws a linear axis whose tick values are Anchor plus whole multiples of Spacing, not Min plus
 * multiples, so the scale is laid out around the anchor and then clipped to the Min..Max range.
 * Draw first works out the number of divisions from Min, Max, Spacing and Anchor, and the fraction
 * of the axis length at which the anchor lies. It then branches on the orientation to draw the
 * ticks, the spaced value labels, an end tick, the optional first and last values and the units
 * text. A spaced label is skipped when it would overlap the label before it or crowd the units
 * band. North and South run the axis along the width, with ticks on the bottom or top edge. West
 * and East run it along the height, with values rising upward and ticks on the right or left edge.
 * BaseDraw is called last, after whichever branch ran.
 */
namespace RaltaLia.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    internal class LVGraphicAnchorAxis : LVGraphicLinAxis
    {
        /// <summary>
        /// Anchor need not be a whole number of steps away from Min: with Min 0, Spacing 10 and
        /// Anchor 25 the ticks fall on 5, 15, ..., 105.
        /// </summary>
        protected float mAnchor; // The anchor is the value on the axis that will 
                                 // be at the origin (ex: 75MHz at the origin)


        /// <summary>
        /// Initiates a LVGraphicAnchorAxis object
        /// </summary>
        public LVGraphicAnchorAxis()
            : base()
        {
            // With these defaults Anchor equals Min, so the spaced ticks read 0, 10, ..., 100 and
            // the separate end tick marks 110. The first and last numbers start hidden, so only
            // the spaced labels are shown.
            mMin = 0;
            mMax = 110;
            mSpacing = 10;
            mLineLength = 4;
            mAnchor = 0;
            mShowFirstNumber = false;
            mShowLastNumber = false;
        }


        /// <summary>
        /// Anchor
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public float Anchor
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return mAnchor;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                // The value is not range-checked. An anchor outside Min..Max still gives ticks
                // inside the range, because Draw uses only its offset from Min and Max: Anchor 130
                // with Min 0, Max 110 and Spacing 10 gives F 13, B -2 and a loop from -13 to -3,
                // which draws the values 0 to 100.
                this.mAnchor = value;
            }
        }


        /// <summary>
        /// Draws this LVGraphicAnchorAxis 
        /// </summary>
        /// <param name="g">Graphic object</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override void Draw(Graphics g)
        {
            // Start and end points used to keep the numbers from overlapping
            float horizontalStart = 0;
            // In North and South this holds the right edge of the last label that passed the
            // overlap test. West and East reset it to the bottom edge, and there it holds the top
            // of the last accepted label.
            float horizontalEnd = 0;
            
            // Prepare variable for repetition
            float numberOfDivisionsA = (mMax - mMin) / mSpacing;
            // A Spacing of zero, or Max equal to Min, makes these float divisions give infinity or
            // NaN rather than throw an exception.
            float numberOfDivisionsB = (mMax - this.Anchor) / mSpacing;            
            float numberOfDivF = (numberOfDivisionsA - numberOfDivisionsB);
			// numberOfDivF reduces to (Anchor - Min) / Spacing, so percentShift is (Anchor - Min)
			// / (Max - Min), the fraction of the length at which the anchor tick sits. For Min 0,
			// Max 110, Spacing 10 and Anchor 25: A is 11, B is 8.5, F is 2.5 and the shift is
			// about 0.227.
			float percentShift = numberOfDivF / numberOfDivisionsA;            

            // Draw
            // //////////////////////////////////////////////////////
            //
            switch (mOrientation)
            {
                // North puts the axis on the bottom edge of the window. Ticks rise mLineLength
                // pixels from that edge, and labels are centred on their ticks and placed above
                // them.
                case RaltaLia.Windows.Forms.Orientation.North:

                    int i;
                    SizeF size;

                    // Pixels per Spacing step: a width of 440 over 11 divisions gives 40.
                    float divisionWidth = (float)WindowSize.Width / numberOfDivisionsA;                    

                    // i runs from the first step at or above Min to the last step strictly below
                    // Max, and each step has the value Anchor + i * Spacing. In the example, i
                    // runs from -2 to 8 (values 5 to 105), and tick x is 40 * i + 100, so 5 lands
                    // at 20 and 105 at 420. When Max - Anchor is an exact multiple of Spacing, the
                    // Max tick is left out here and drawn afterwards as the end tick.
                    for (i = -(int)Math.Floor(numberOfDivF); i < Math.Ceiling(numberOfDivisionsB); i++)
                    {                        
                        // Each use of mPen or mTextPen is wrapped in a lock on that pen, so it is
                        // not used at the same time by other code that locks the same object.
                        lock (mPen)
                        {
                            // The step offset and the shift are each truncated to int before they
                            // are added, so a tick can land about a pixel away from the float
                            // position that its label is centred on.
                            g.DrawLine(
                                mPen,
                                new Point((int)(divisionWidth * i) + mLocation.X + (int)(WindowSize.Width * percentShift), WindowSize.Height + mLocation.Y),
                                new Point((int)(divisionWidth * i) + mLocation.X + (int)(WindowSize.Width * percentShift), WindowSize.Height - mLineLength + mLocation.Y));
                        }


                        // Draw numbers
                        float drawnNumber = (i * this.mSpacing) + mAnchor;
                        string drawnValue = drawnNumber.ToString(this.mFormat);
                        size = g.MeasureString(drawnValue, mFont);
                        // Centres the label on its tick: a 20-pixel-wide label on the tick at 20
                        // starts at 10, plus the location offset.
                        horizontalStart = (WindowSize.Width * percentShift) + mLocation.X + divisionWidth * i - (size.Width / 2);

                        // Overlap test: a label is considered only if it starts at or after the
                        // end of the last accepted label. Because horizontalEnd starts at 0, a
                        // label whose centred start falls left of x 0 is skipped.
                        if (horizontalStart >= horizontalEnd)
                        {
                            // horizontalEnd is advanced before the right-edge and mShowNumbers
                            // tests, so a label refused by them still reserves its space against
                            // the labels after it.
                            horizontalEnd = horizontalStart + size.Width;
                            

                            // The units width is measured even when units are disabled, so a band
                            // of that width at the right end is kept free of spaced labels in
                            // every case, leaving room for the last number and the units.
                            SizeF unitSize = g.MeasureString(mUnits, mFont);

                            if (horizontalEnd <= mLocation.X + WindowSize.Width - unitSize.Width)
                            {
                                if (mShowNumbers == true)
                                    lock (mTextPen)
                                    {                                        
                                        // The y position puts the bottom of the text 2 pixels
                                        // above the top of the tick.
                                        g.DrawString(drawnValue, mFont, mTextPen.Brush, 
                                            horizontalStart,
                                            WindowSize.Height - (mLineLength + 2 + size.Height) + mLocation.Y);
                                    }
                            }
                        }
                    }

                    // Draw 3rd axis for last number and units                

                    // 3rd axis
                    lock (mPen)
                        g.DrawLine(
                            mPen,
                            new Point(WindowSize.Width + mLocation.X, WindowSize.Height + mLocation.Y),
                            new Point(WindowSize.Width + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y)
                        );

                    // Last number
                    size = new SizeF(0, 0);
                    // Right-aligned against the end tick at the right edge, on the same row as the
                    // spaced labels. It shows mMax itself, not an anchor-based step value.
                    if (mShowLastNumber == true)
                    {
                        string drawnValue = ((float)mMax).ToString(this.mFormat);
                        size = g.MeasureString(drawnValue, mFont);

                        lock (mTextPen)
                            g.DrawString(
                                drawnValue,
                                mFont,
                                mTextPen.Brush,
                                WindowSize.Width + mLocation.X - size.Width,
                                WindowSize.Height - (mLineLength + 2 + size.Height) + mLocation.Y);
                    }

                    // First number
                    if (mShowFirstNumber == true)
                    {
                        // Left-aligned at the start of the axis and showing Min. It is placed
                        // without the overlap test used for the spaced labels.
                        float drawnNumber = (float)mMin;
                        string drawnValue = drawnNumber.ToString(this.mFormat);
                        size = g.MeasureString(drawnValue, mFont);

                        lock (mTextPen)
                            g.DrawString(
                                drawnValue,
                                mFont,
                                mTextPen.Brush,
                                mLocation.X,
                                WindowSize.Height - (mLineLength + 2 + size.Height) + mLocation.Y);
                    }
                    // Units
                    if (mUnitsEnabled == true)
                    {
                        SizeF unitSize = g.MeasureString(mUnits, mFont);

                        // Raises the units above whichever end label was measured last: the first
                        // number if it is shown, otherwise the last number, otherwise nothing.
                        // With both end labels hidden, the units sit on the label row at the right
                        // edge.
                        unitSize.Height += size.Height;

                        lock (mTextPen)
                            g.DrawString(
                                mUnits,
                                mFont,
                                mTextPen.Brush,
                                WindowSize.Width + mLocation.X - unitSize.Width,
                                WindowSize.Height - (mLineLength + 2 + unitSize.Height) + mLocation.Y);
                    }

                    break;

                // South mirrors North with the axis on the top edge: ticks hang down mLineLength
                // pixels and the label tops start 2 pixels below them. The step range and values
                // are the same as in the North loop.
                case RaltaLia.Windows.Forms.Orientation.South:
                    int ii;
                    SizeF size2;

                    float distance = WindowSize.Width / numberOfDivisionsA;
                    for (ii = -(int)Math.Floor(numberOfDivF); ii < Math.Ceiling(numberOfDivisionsB); ii++)
                    {
                        lock (mPen)
                        {
                            g.DrawLine(
                                mPen,
                                new Point((int)(distance * ii) + mLocation.X + (int)(WindowSize.Width * percentShift), mLocation.Y),
                                new Point((int)(distance * ii) + mLocation.X + (int)(WindowSize.Width * percentShift), mLineLength + mLocation.Y));
                        }


                        // Draw numbers
                        float drawnNumber = (ii * this.mSpacing) + mAnchor;
                        string drawnValue = drawnNumber.ToString(this.mFormat);
                        size2 = g.MeasureString(drawnValue, mFont);
                        horizontalStart = mLocation.X + (WindowSize.Width * percentShift) + distance * ii - (size2.Width / 2);

                        if (horizontalStart >= horizontalEnd)
                        {
                            horizontalEnd = horizontalStart + size2.Width;


                            SizeF unitSize = g.MeasureString(mUnits, mFont);

                            if (horizontalEnd <= mLocation.X + WindowSize.Width - unitSize.Width)
                            {
                                if (mShowNumbers == true)
                                    lock (mTextPen)
                                    {
                                        // The y position is fixed for every label, 2 pixels below
                                        // the tick ends.
                                        g.DrawString(drawnValue, mFont, mTextPen.Brush, horizontalStart, mLineLength + 2 + mLocation.Y);
                                    }
                            }
                        }
                    }

                    // Draw ThirdAxis only if necessary

                    if (mShowNumbers == true)
                    {
                        // 3rd axis
                        lock (mPen)
                            g.DrawLine(
                                mPen,
                                new Point(WindowSize.Width + mLocation.X, mLocation.Y),
                                new Point(WindowSize.Width + mLocation.X, mLineLength + mLocation.Y)
                            );
                    }

                    // Last number
                    size2 = new SizeF(0, 0);
                    // Right-aligned at the right edge, on the label row below the ticks.
                    if (mShowLastNumber == true)
                    {
                        float drawnNumber = (float)mMax;
                        string drawnValue = drawnNumber.ToString(this.mFormat);
                        size2 = g.MeasureString(drawnValue, mFont);

                        lock (mTextPen)
                            g.DrawString(
                                drawnValue,
                                mFont,
                                mTextPen.Brush,
                                WindowSize.Width + mLocation.X - size2.Width,
                                mLineLength + 2 + mLocation.Y);
                    }

                    // First number
                    if (mShowFirstNumber == true)
                    {
                        float drawnNumber = (float)mMin;
                        string drawnValue = drawnNumber.ToString(this.mFormat);
                        size2 = g.MeasureString(drawnValue, mFont);

                        lock (mTextPen)
                            g.DrawString(
                                drawnValue,
                                mFont,
                                mTextPen.Brush,
                                mLocation.X,
                                mLineLength + 2 + mLocation.Y);
                    }
                    // Units
                    if (mUnitsEnabled == true)
                    {
                        // The units go below the label row, offset by the height of the end label
                        // measured last (the first number if shown, else the last number, else
                        // zero).
                        SizeF unitSize = g.MeasureString(mUnits, mFont);

                        lock (mTextPen)
                            g.DrawString(
                                mUnits,
                                mFont,
                                mTextPen.Brush,
                                WindowSize.Width + mLocation.X - unitSize.Width,
                                mLineLength + 2 + mLocation.Y + size2.Height);
                    }
                    break;

                // West is a vertical axis on the right edge: ticks point left and labels are
                // right-aligned to the left of them. Values increase upward, so step k sits at
                // Height - Height * percentShift - VDistance * k below the top.
                case RaltaLia.Windows.Forms.Orientation.West:
                    {
                        // Pixels per Spacing step along the height.
                        float VDistance = WindowSize.Height / numberOfDivisionsA;

                        // Labels are laid out from the bottom up, so horizontalEnd starts at the
                        // bottom edge.
                        horizontalEnd = WindowSize.Height + mLocation.Y;

                        int k;
                        SizeF size3;
                        Font currentFont;
                        float verticalStart;

                        for (k = -(int)Math.Floor(numberOfDivF); k < Math.Ceiling(numberOfDivisionsB); k++)
                        {

                            lock (mPen)
                            {
                                g.DrawLine(
                                    mPen,
                                    new Point(WindowSize.Width + mLocation.X, WindowSize.Height - (int)(WindowSize.Height * percentShift) -
                                    (int)(VDistance * k) + mLocation.Y),
                                    new Point(WindowSize.Width - mLineLength + mLocation.X,
                                    WindowSize.Height - (int)(WindowSize.Height * percentShift) - (int)(VDistance * k) + mLocation.Y));
                            }


                            // Draw numbers
                            float drawnNumber = (k * this.mSpacing) + mAnchor;
                            string drawnValue = drawnNumber.ToString(this.mFormat);
                            size3 = g.MeasureString(drawnValue, mFont);
                            currentFont = mFont;

                            // The header branch runs only when k equals numberOfDivisionsA - 1,
                            // which an int can match only when the division count is whole. With
                            // the defaults (11 divisions, Anchor at Min) this is k = 10, the step
                            // for value 100, one step below the top.
                            if ((k == numberOfDivisionsA - 1) && (UseHeader == true))
                            {
                                //
                                // Show header
                                //
                                SizeF headerSize = g.MeasureString(Header, currentFont);
                                lock (mTextPen)
                                {
                                    // The x position reduces to (Width - headerWidth) / 2 + X,
                                    // which centres the header horizontally. The y position
                                    // centres it about 0.7 of a step above step k, in the band
                                    // above the head line.
                                    g.DrawString(Header, currentFont, mTextPen.Brush,
                                            WindowSize.Width - (headerSize.Width + (WindowSize.Width - headerSize.Width) / 2) + mLocation.X,
                                            WindowSize.Height - (VDistance * (k + 0.7f)) - headerSize.Height / 2 + mLocation.Y);
                                }
                                // draw head line
                                lock (mPen)
                                {
                                    // Draws a full-width line half a step above step k, between
                                    // the header band and the scale below it.
                                    g.DrawLine(
                                            mPen,
                                            new Point(mLocation.X, WindowSize.Height - (int)(VDistance * (k + 0.5f))),
                                            new Point(WindowSize.Width + mLocation.X, WindowSize.Height - (int)(VDistance * (k + 0.5f)))
                                        );
                                }
                                // Draw Numbers
                                lock (mTextPen)
                                {
                                    // In this branch the value is placed at VDistance * k, without
                                    // percentShift. It is drawn regardless of mShowNumbers and
                                    // does not update horizontalEnd.
                                    g.DrawString(
                                        drawnValue,
                                        currentFont,
                                        mTextPen.Brush, WindowSize.Width - (mLineLength + size3.Width) + mLocation.X,
                                        WindowSize.Height - (VDistance * k) - size3.Height / 2 + mLocation.Y);
                                }
                            }
                            else
                            {
                                // Centres the label vertically on its tick.
                                verticalStart = WindowSize.Height - WindowSize.Height * percentShift + mLocation.Y - (VDistance * k) - size3.Height / 2;

                                // A label is taken only if its bottom is at or above the top of
                                // the last accepted label. horizontalEnd then moves up to this
                                // label's top.
                                if (verticalStart + size3.Height <= horizontalEnd)
                                {
                                    horizontalEnd = verticalStart;
                                    SizeF unitSize = g.MeasureString(mUnits, mFont);

                                    // Keeps a band at the top, as tall as the units text, free of
                                    // spaced labels; the last number and the units are drawn
                                    // there.
                                    if ((horizontalEnd >= mLocation.Y + unitSize.Height))
                                    {
                                        if (mShowNumbers == true)
                                            lock (mTextPen)
                                            {
                                                g.DrawString(
                                                    drawnValue,
                                                    currentFont,
                                                    mTextPen.Brush, WindowSize.Width - (mLineLength + 2 + size3.Width) + mLocation.X, verticalStart);
                                            }
                                    }
                                }
                            }
                        }

                        // Draw 2rd axis for first and last number and units                

                        // 3rd axis
                        lock (mPen)
                            g.DrawLine(mPen,
                                new Point(WindowSize.Width + mLocation.X, mLocation.Y),
                                new Point(WindowSize.Width - mLineLength + mLocation.X, mLocation.Y)
                            );

                        // First number
                        size3 = new SizeF(0, 0);
                        // Drawn at the bottom, right-aligned 2 pixels left of the ticks, with its
                        // bottom on the bottom edge.
                        if (mShowFirstNumber == true)
                        {
                            float drawnNumber = (float)mMin;
                            string drawnValue = drawnNumber.ToString(this.mFormat);
                            size3 = g.MeasureString(drawnValue, mFont);

                            lock (mTextPen)
                                g.DrawString(
                                    drawnValue,
                                    mFont,
                                    mTextPen.Brush,
                                    WindowSize.Width + mLocation.X - (mLineLength + 2 + size3.Width),
                                    mLocation.Y + WindowSize.Height - size3.Height);
                        }

                        // Last number
                        if (mShowLastNumber == true)
                        {
                            // Drawn at the top edge, right-aligned like the first number.
                            float drawnNumber = (float)mMax;
                            string drawnValue = drawnNumber.ToString(this.mFormat);
                            size3 = g.MeasureString(drawnValue, mFont);

                            lock (mTextPen)
                                g.DrawString(
                                    drawnValue,
                                    mFont,
                                    mTextPen.Brush,
                                    WindowSize.Width + mLocation.X - (mLineLength + 2 + size3.Width),
                                    mLocation.Y);
                        }
                        // Units
                        if (mUnitsEnabled == true)
                        {
                            SizeF unitSize = g.MeasureString(mUnits, mFont);
                            // Widens the offset by the end label measured last (the last number if
                            // shown, else the first number), so the units sit to the left of the
                            // top label on the same row.
                            unitSize.Width += size3.Width;

                            lock (mTextPen)
                                g.DrawString(
                                    mUnits,
                                    mFont,
                                    mTextPen.Brush,
                                    WindowSize.Width + mLocation.X - (mLineLength + 2 + unitSize.Width),
                                    mLocation.Y);
                        }

                    }
                    break;
                // East mirrors West on the left edge: ticks point right and labels start 2 pixels
                // right of the tick ends. This branch has no header case.
                case RaltaLia.Windows.Forms.Orientation.East:
                    {

                        float distanceV = WindowSize.Height / numberOfDivisionsA;

                        // As in West, horizontalEnd starts at the bottom edge and follows the top
                        // of each accepted label upward.
                        horizontalEnd = WindowSize.Height + mLocation.Y;

                        int k2;
                        SizeF size4;
                        float verticalStart;

                        for (k2 = -(int)Math.Floor(numberOfDivF); k2 < Math.Ceiling(numberOfDivisionsB); k2++)
                        {
                            lock (mPen)
                            {
                                g.DrawLine(
                                    mPen,
                                    new Point(mLocation.X, WindowSize.Height - (int)(WindowSize.Height * percentShift) - (int)(distanceV * k2) + mLocation.Y),
                                    new Point(mLineLength + mLocation.X, WindowSize.Height - (int)(WindowSize.Height * percentShift) - (int)(distanceV * k2) + mLocation.Y));
                            }


                            // Draw numbers
                            float drawnNumber = (k2 * this.mSpacing) + mAnchor;
                            string drawnValue = drawnNumber.ToString(this.mFormat);
                            size4 = g.MeasureString(drawnValue, mFont);
                            // Centres the label vertically on its tick, using the same
                            // percentShift offset as the tick itself.
                            verticalStart = WindowSize.Height - WindowSize.Height * percentShift + mLocation.Y - (distanceV * k2) - size4.Height / 2;

                            if (verticalStart + size4.Height <= horizontalEnd)
                            {
                                horizontalEnd = verticalStart;
                                SizeF unitSize = g.MeasureString(mUnits, mFont);

                                if ((horizontalEnd >= mLocation.Y + unitSize.Height))
                                {
                                    if (mShowNumbers == true)
                                        lock (mTextPen)
                                        {
                                            g.DrawString(
                                                drawnValue,
                                                mFont,
                                                mTextPen.Brush, mLineLength + 2 + mLocation.X, verticalStart);
                                        }
                                }
                            }
                        }

                        // Draw 2rd axis for first and last number and units                

                        // 3rd axis
                        lock (mPen)
                            g.DrawLine(mPen,
                                new Point(mLocation.X, mLocation.Y),
                                new Point(mLineLength + mLocation.X, mLocation.Y)
                            );

                        // First number
                        size4 = new SizeF(0, 0);
                        if (mShowFirstNumber == true)
                        {
                            float drawnNumber = (float)mMin;
                            string drawnValue = drawnNumber.ToString(this.mFormat);
                            size4 = g.MeasureString(drawnValue, mFont);

                            lock (mTextPen)
                                g.DrawString(
                                    drawnValue,
                                    mFont,
                                    mTextPen.Brush,
                                    mLineLength + mLocation.X + 2,
                                    WindowSize.Height - size4.Height + mLocation.Y);
                        }

                        // Last number
                        if (mShowLastNumber == true)
                        {
                            float drawnNumber = (float)mMax;
                            string drawnValue = drawnNumber.ToString(this.mFormat);
                            size4 = g.MeasureString(drawnValue, mFont);

                            lock (mTextPen)
                                g.DrawString(
                                    drawnValue,
                                    mFont,
                                    mTextPen.Brush,
                                    mLineLength + mLocation.X + 2,
                                    mLocation.Y);
                        }
                        // Units
                        if (mUnitsEnabled == true)
                        {
                            // The units sit to the right of the top label, offset by the width of
                            // the end label measured last.
                            lock (mTextPen)
                                g.DrawString(
                                    mUnits,
                                    mFont,
                                    mTextPen.Brush,
                                    mLocation.X + mLineLength + 2 + size4.Width,
                                    mLocation.Y);
                        }
                    }
                    break;
            }

            // Called after any branch. An orientation that matches no case draws nothing before
            // this call.
            this.BaseDraw(g);
        }
    }
}
