/*
 * Draws a histogram axis whose range defaults to 0 to 110 in steps of 10, and converts between
 * axis values and pixel offsets inside the axis window. The conversion methods treat North and
 * South as horizontal axes scaled on WindowSize.Width and growing left to right. They treat East
 * and West as vertical axes scaled on WindowSize.Height and growing bottom to top. Draw splits the
 * range into bands of mSpacing, puts a tick at the start of each band and a closing tick at the
 * far end, and centres each label inside its band. Inherited base elements are drawn last, over
 * the axis.
 */
using System;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Class used to draw the 0-110 axis when using histograms
    /// </summary>
    class LVGraphicHistogramAxis : LVGraphicAxis
    {
        /// <summary>
        /// Draw turns this into a label step by truncating mNumberSpacing / mSpacing, so it acts as
        /// a multiple of mSpacing. With mSpacing 10, a value of 25 labels every second tick, and
        /// any value below 10 labels every tick.
        /// </summary>
        protected float mNumberSpacing;     // Spacing between numbers (usualy the second value of the axis) (pixel count)

        /// <summary>
        /// The defaults give 11 bands of 10 units across 0 to 110, one label per band and 4-pixel
        /// tick marks.
        /// </summary>
        public LVGraphicHistogramAxis()
        {
            mMin = 0;
            mMax = 110;
            mSpacing = 10;
            mNumberSpacing = 10;
            mLineLength = 4;
        }

        #region Properties set / get
        /// <summary>
        /// Number spacing (SpacingNumber) get/set
        /// </summary>
        public float NumberSpacing
        {
            get
            {
                return mNumberSpacing;
            }
            set
            {
                mNumberSpacing = value;
            }
        }
        #endregion

        /// <summary>
        /// Convert a graphic position to a position in the axis
        /// </summary>
        /// <param name="aImgData">Graphic position</param>
        /// <returns>Position within the axis</returns>
        public override float GetAxisDataFromImgData(int aImgData)
        {
            // Stays 0 when Orientation is none of the four handled directions.
            float dataPos = 0;
            // Orientation::North and Orientation::South have the same behaviour
            if (Orientation == Orientation.North || Orientation == Orientation.South)
            {
                // North and South map pixels along the width, as GetImgDataFromAxisData does.
                float ratio = (mMax - mMin) / WindowSize.Width;
                // The int cast truncates, so this branch yields a whole axis value even though the
                // return type is float. With range 110 and width 55 the ratio is 2, so pixel 20
                // gives 40.
                dataPos = (int)(ratio * aImgData + mMin);
            }
            // Orientation::East and Orientation::West have the same behaviour
            else if (Orientation == Orientation.East || Orientation == Orientation.West)
            {
                float ratio = (mMax - mMin) / WindowSize.Height;
                // Pixel rows count down from the top while axis values grow upward, so the offset
                // is measured from the bottom edge. With range 110 and height 55, pixel 0 gives
                // 110, pixel 20 gives (55 - 20) * 2 = 70, and pixel 55 gives 0.
                dataPos = (int)(ratio * (WindowSize.Height - aImgData) + mMin);
            }
            return dataPos;
        }

        /// <summary>
        /// Convert a position in the axix to a graphic position
        /// </summary>
        /// <param name="mAxisData">Position in the axis</param>
        /// <returns>Graphic position</returns>
        public override int GetImgDataFromAxisData(float mAxisData)
        {
            // Returns 0 for an orientation outside the four handled ones. Values outside
            // mMin..mMax are not clamped; they extrapolate to pixels outside the window.
            int imgData = 0;
            // Orientation::North adn Orientation::South have the same behaviour
            if (Orientation == Orientation.North || Orientation == Orientation.South)
            {
                float ratio = mMax - mMin;
                // Pixels per unit is WindowSize.Width / ratio, in float because ratio is float,
                // and the product is truncated. Width 220 and range 110 give 2 pixels per unit, so
                // value 30 lands at pixel 60.
                imgData = (int)((WindowSize.Width / ratio)*(mAxisData - mMin));
            }
            // Orientation::East and Orientation::West have the same behaviour
            else if (Orientation == Orientation.East || Orientation == Orientation.West)
            {
                float ratio = (mMax - mMin);
                // Uses the same scale on the height, subtracted from WindowSize.Height so that
                // larger values sit higher. Height 220, range 110 and value 30 give 220 - 60 =
                // 160.
                imgData = WindowSize.Height - (int)((WindowSize.Height / ratio) * (mAxisData - mMin));
            }

            return imgData;
        }

        /// <summary>
        /// Convert a position in the axix to a graphic position
        /// </summary>
        /// <param name="mAxisData">Position in the axis</param>
        /// <param name="aOutOfBoundCheck">Ignored in this derived implementation</param>
        /// <returns>Graphic position</returns>
        public override int GetImgDataFromAxisData(float mAxisData, bool aOutOfBoundCheck)
        {
            // Delegates so that both overloads share one linear mapping.
            return GetImgDataFromAxisData(mAxisData);
        }

        /// <summary>
        /// Draw the axis
        /// </summary>
        /// <param name="g">Graphic object used to draw the axis</param>
        public override void Draw(Graphics g)
        {
            Orientation orient = mOrientation;

            // The four cases use the same band layout and differ only in which edge carries the
            // ticks and where labels are placed.
            switch (orient)
            {
                case Orientation.North:
                    {
                        // Band count as a float; the defaults give 110 / 10 = 11. If the range is
                        // not a multiple of mSpacing the loop still runs up to the next whole
                        // band: 105 / 10 = 10.5 runs i = 0 through 10.
                        float nbTickMark = (mMax - mMin) / mSpacing;
                        // Pixel width of one band. 220 pixels over 11 bands gives 20, so ticks
                        // land at x = 0, 20, ..., 200, and the tick at 220 is drawn after the
                        // loop.
                        float sizeOfMark = WindowSize.Width / nbTickMark;
                        int skipRatio;

                        // Label step in ticks: 1 when labels are asked for more often than ticks,
                        // otherwise the truncated quotient. NumberSpacing 30 over spacing 10
                        // labels ticks 0, 3, 6 and 9.
                        if (mNumberSpacing < mSpacing)
                            skipRatio = 1;
                        else
                            skipRatio = (int) (mNumberSpacing / mSpacing);

                        for (int i = 0; i < nbTickMark; i++)
                        {
                            // Draw the line representing the data values on the axis
                            lock (mPen)
                            {
                                // North ticks rise mLineLength pixels from the bottom edge of the
                                // window, at WindowSize.Height + mLocation.Y.
                                g.DrawLine(mPen,
                                    new Point(
                                        (int)(sizeOfMark * i) + mLocation.X, 
                                        WindowSize.Height + mLocation.Y),
                                    new Point(
                                        (int)(sizeOfMark * i) + mLocation.X, 
                                        WindowSize.Height  - mLineLength + mLocation.Y));
                            }

                            string output;
                            // The first label can be replaced by the fixed FirstNumberFormat text.
                            // Every other label is the band's start value, i * mSpacing + mMin,
                            // formatted with mFormat, so the value mMax itself never gets a label.
                            if (!FirstNumberUsingStandardFormat && i == 0)
                                output = FirstNumberFormat;
                            else
                                output = (i * mSpacing + mMin).ToString(mFormat);

                            // The measured size is used to centre the label in its band.
                            SizeF textSize = g.MeasureString(output, mFont);

                            if (i % skipRatio == 0)
                            {
                                lock (mTextPen)
                                {
                                    // x is band start plus half a band minus half the text width.
                                    // For band 1 of width 20 with 14-pixel text that is 20 + 10 -
                                    // 7 = 23. y places the text 2 pixels above the tick tops.
                                    g.DrawString(output, mFont, mTextPen.Brush,
                                        sizeOfMark * i + mLocation.X + sizeOfMark / 2 - (int)(textSize.Width / 2),
                                        WindowSize.Height - (mLineLength + 2 + textSize.Height) + mLocation.Y);
                                }
                            }
                        }

                        // Draw the line on the right edge of the axis
                        lock (mPen)
                        {
                            // Closing tick at the right edge, since the loop only marks band
                            // starts.
                            g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, WindowSize.Height + mLocation.Y), new Point(WindowSize.Width + mLocation.X, WindowSize.Height - mLineLength + mLocation.Y));
                        }
                        break;
                    }
                case Orientation.South:
                    {
                        float nbTickMark = (mMax - mMin) / mSpacing;
                        float sizeOfMark = WindowSize.Width / nbTickMark;
                        int skipRatio;

                        if (mNumberSpacing < mSpacing)
                            skipRatio = 1;
                        else
                            skipRatio = (int) (mNumberSpacing / mSpacing);

                        for (int i = 0; i < nbTickMark; i++)
                        {
                            // Draw the line representing the data values on the axis
                            lock (mPen)
                            {
                                // South mirrors North: ticks hang down from the top edge at
                                // mLocation.Y, and labels sit 2 pixels below them.
                                g.DrawLine(mPen, new Point((int)(sizeOfMark * i + mLocation.X), mLocation.Y), new Point((int)(sizeOfMark * i) + mLocation.X, mLineLength + mLocation.Y));
                            }

                            string output;
                            if (!FirstNumberUsingStandardFormat && i == 0)
                                output = FirstNumberFormat;
                            else
                                output = (i * mSpacing + mMin).ToString(mFormat);

                            SizeF textSize = g.MeasureString(output, mFont);

                            if (i % skipRatio == 0)
                            {
                                lock (mTextPen)
                                {
                                    float xmark = sizeOfMark * i + mLocation.X + sizeOfMark / 2 - (int) (textSize.Width / 2);
                                    // Clamps against absolute x 0, not against mLocation.X, so a
                                    // first label wider than its band does not start left of the
                                    // Graphics origin.
                                    if (xmark < 0)
                                        xmark = 0;
                                    g.DrawString(output, mFont, mTextPen.Brush,
                                        xmark,
                                        mLineLength + 2 + mLocation.Y);
                                }

                            }

                        }

                        lock (mPen)
                        {
                            g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, mLocation.Y), new Point(WindowSize.Width + mLocation.X, mLineLength + mLocation.Y));
                        }
                        break;
                    }
                case Orientation.West:
                    {
                        float nbTickMark = (mMax - mMin) / mSpacing;
                        // Vertical axes lay the bands out along WindowSize.Height, counting up
                        // from the bottom edge.
                        float sizeOfMark = WindowSize.Height / nbTickMark;
                        int skipRatio;

                        if (mNumberSpacing < mSpacing)
                            skipRatio = 1;
                        else
                            skipRatio = (int) (mNumberSpacing / mSpacing);

                        for (int i = 0; i < nbTickMark; i++)
                        {
                            // Draw the line representing the data values on the axis
                            lock (mPen)
                            {
                                // West ticks start at the window's right edge and point left, at y
                                // = Height - i * band, so band 0 is at the bottom.
                                g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, WindowSize.Height - (int)(sizeOfMark * i) + mLocation.Y), new Point(WindowSize.Width - mLineLength + mLocation.X, WindowSize.Height - (int)(sizeOfMark * i) + mLocation.Y));
                            }

                            string output;
                            if (!FirstNumberUsingStandardFormat && i == 0)
                                output = FirstNumberFormat;
                            else
                                output = (i * mSpacing + mMin).ToString(mFormat);

                            SizeF textSize = g.MeasureString(output, mFont);

                            if (i % skipRatio == 0)
                            {
                                lock (mTextPen)
                                {
                                    // The label is right-aligned against the tick tip and
                                    // vertically centred on its band: Height - i * band - band / 2
                                    // - textHeight / 2.
                                    g.DrawString(output, mFont, mTextPen.Brush,
                                        WindowSize.Width - (mLineLength + textSize.Width) + mLocation.X,
                                        WindowSize.Height - sizeOfMark * i - textSize.Height / 2 + mLocation.Y - sizeOfMark /2);
                                }

                            }

                        }

                        lock (mPen)
                        {
                            // Closing tick at the top edge, mLocation.Y, which is the mMax end of
                            // a vertical axis.
                            g.DrawLine(mPen, new Point(WindowSize.Width + mLocation.X, mLocation.Y), new Point(WindowSize.Width - mLineLength + mLocation.X, mLocation.Y));
                        }
                        break;
                    }
                case Orientation.East:
                    {
                        float nbTickMark = (mMax - mMin) / mSpacing;
                        float sizeOfMark = WindowSize.Height / nbTickMark;
                        int skipRatio;


                        if (mNumberSpacing < mSpacing)
                            skipRatio = 1;
                        else
                            skipRatio = (int) (mNumberSpacing / mSpacing);

                        for (int i = 0; i < nbTickMark; i++)
                        {
                            // Draw the line representing the data values on the axis
                            lock (mPen)
                            {
                                // East mirrors West: ticks start at the window's left edge and
                                // point right, and labels are left-aligned at the tick tip.
                                g.DrawLine(mPen, new Point(mLocation.X, WindowSize.Height - (int)(sizeOfMark * i) + mLocation.Y), new Point(mLineLength + mLocation.X, WindowSize.Height - (int)(sizeOfMark * i) + mLocation.Y));
                            }

                            string output;
                            if (!FirstNumberUsingStandardFormat && i == 0)
                                output = FirstNumberFormat;
                            else
                                output = (i * mSpacing + mMin).ToString(mFormat);

                            SizeF textSize = g.MeasureString(output, mFont);

                            if (i % skipRatio == 0)
                            {
                                lock (mTextPen)
                                {
                                    g.DrawString(output, mFont, mTextPen.Brush,
                                        mLineLength + mLocation.X,
                                        WindowSize.Height - sizeOfMark * i  - textSize.Height / 2 + mLocation.Y - sizeOfMark / 2);
                                }

                            }

                        }

                        lock (mPen)
                        {
                            // Closing tick at the top edge, matching the West case.
                            g.DrawLine(mPen, new Point(mLocation.X, mLocation.Y), new Point(mLineLength + mLocation.X, mLocation.Y));
                        }
                        break;
                    }
            }

            //Draw elementes
            base.Draw(g);
        }

    }
}
