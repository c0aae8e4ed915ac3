/*
 * Draws a list of 16-bit values as a bus timing diagram. Each value takes bitWidth units of the
 * horizontal axis and is drawn as two rails that spread apart after a transition and close in
 * before the next, with the value written in hexadecimal between them. AddData appends values and,
 * like the MaxDataNumber setter, trims the oldest entries once the count passes the limit, where
 * -1 means no limit. Draw maps everything through the horizontal and vertical axes, which must be
 * set first. It holds the data lock for the whole pass, so additions from other threads wait until
 * the frame is done.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// "A symbol is a character that, by agreement, represents, replaces, or indicates an idea, 
    /// object, action, state, or some other concept"
    /// </summary>

	[ComVisible(false)]
    internal class LVGraphicSymbol : LVGraphicDrawable
    {
        /// <summary>
        /// Converts data positions to pixels; Draw places each value's slot along this axis.
        /// </summary>
        private LVGraphicAxis horizontalAxis;
        /// <summary>
        /// Provides the pixel heights for levels 0.2, 0.4, 0.8 and 1 used by the rails.
        /// </summary>
        private LVGraphicAxis verticalAxis;
        /// <summary>
        /// Values added through AddData as boxed shorts; Draw unboxes each element as short, so any
        /// other element type makes Draw throw.
        /// </summary>
        private ArrayList data;
        private string id;
        private Font font;
        /// <summary>
        /// Limit on stored values; -1 disables trimming.
        /// </summary>
        private int maxDataNumber;
        /// <summary>
        /// Horizontal axis units per value, 1 by default.
        /// </summary>
        private int bitWidth;

        /// <summary>
        /// creates a new symbol
        /// </summary>
        public LVGraphicSymbol() : base()
        {
            this.maxDataNumber = -1;
            this.bitWidth = 1;
            // Replaced on every Draw by an 8- or 11-point font.
            this.font = new Font(FontFamily.GenericSerif, 12, FontStyle.Bold);
            this.data = new ArrayList();

        }

        /// <summary>
        /// id accessor
        /// </summary>
        [ComVisible(true)]
        public string Id
        {
            [ComVisible(true)]
            get { return id; }
            [ComVisible(true)]
            set { id = value; }
        }
        /// <summary>
        /// data accessor
        /// </summary>
        [ComVisible(true)]
        public ArrayList Data
        {
            [ComVisible(true)]
            get { lock (data) { return this.data; } }
            [ComVisible(true)]
            set { lock (data) { data = value; } }
        }
        /// <summary>
        /// horizontalAxis accessor
        /// </summary>
        [ComVisible(true)]
        public LVGraphicAxis HorizontalAxis
        {
            [ComVisible(true)]
            get { return horizontalAxis; }
            [ComVisible(true)]
            set { horizontalAxis = value; }
        }
        /// <summary>
        /// maximum number of data
        /// </summary>
        [ComVisible(true)]
        public int MaxDataNumber
        {
            [ComVisible(true)]
            get { return maxDataNumber; }
            [ComVisible(true)]
            set
            {
                maxDataNumber = value;
                lock (data)
                {
                    // Keeps the newest maxDataNumber values by removing from the front: 10 values
                    // with limit 4 lose the first 6. A limit of 0 empties the list, and a value
                    // below -1 makes RemoveRange throw.
                    if (data.Count > maxDataNumber && maxDataNumber != -1)
                        data.RemoveRange(0, data.Count - maxDataNumber);
                }
            }
        }
        /// <summary>
        /// bit with accessor
        /// </summary>
        [ComVisible(true)]
        public int BitWidth
        {
            [ComVisible(true)]
            get { return bitWidth; }
            [ComVisible(true)]
            set { bitWidth = value; }
        }
        /// <summary>
        /// vertical axis accessor
        /// </summary>
        [ComVisible(true)]
        public LVGraphicAxis VerticalAxis
        {
            [ComVisible(true)]
            get { return verticalAxis; }
            [ComVisible(true)]
            set { verticalAxis = value; }
        }

        /// <summary>
        /// clears the data
        /// </summary>
        [ComVisible(true)]
        public virtual void ClearData()
        {
            lock (data)
            {
                data.Clear();
            }
        }

        /// <summary>
        /// draws the symbol
        /// </summary>
        /// <param name="g">the graphic to be drawn on</param>
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            lock (data)
            {
                // The diagram starts at horizontal 0, with the hi point at level 0.8 and the lo
                // point at 0.4 joined by a vertical line.
                Point lastPtHi = new Point(horizontalAxis.GetImgDataFromAxisData(0.0f),
							(verticalAxis.GetImgDataFromAxisData(0.8f)));
                Point lastPtLo = new Point (horizontalAxis.GetImgDataFromAxisData(0.0f),
							(verticalAxis.GetImgDataFromAxisData(0.4f)));
                g.DrawLine(mPen, lastPtHi, lastPtLo);
                // Marks where the current run of equal values began; used to center its label.
                Point startFlanc = lastPtHi;

                // Picks an 8-point font when the pixel gap from level 0.8 down to 0.4 is under 15,
                // otherwise 11-point.
                if ((lastPtLo.Y - lastPtHi.Y) < 15)
                {
                    this.font = new Font(FontFamily.GenericSerif, 8, FontStyle.Bold);
                }
                else
                {
                    this.font = new Font(FontFamily.GenericSerif, 11, FontStyle.Bold);
                }

                for (int i = 0; i < data.Count; i++)
                {
                    // The pen lock is held while this slot's strokes use mPen.
                    lock (mPen)
                    {
                        bool longPalier = false;
                        // Transition points sit at a quarter and three quarters of the slot, at
                        // levels 1 and 0.2. The offsets use integer division: bitWidth 4 puts slot
                        // 2 at 9 and 11, ending at 12, while bitWidth 1 puts both at i.
                        Point ptFlancDownHi = new Point(horizontalAxis.GetImgDataFromAxisData(
                            (i) * bitWidth + bitWidth / 4), verticalAxis.GetImgDataFromAxisData(1));
                        Point ptFlancDownLo = new Point(horizontalAxis.GetImgDataFromAxisData(
                            (i) * bitWidth + bitWidth / 4), verticalAxis.GetImgDataFromAxisData(0.2f));
                        Point ptFlancUpHi = new Point(horizontalAxis.GetImgDataFromAxisData(
                            (i) * bitWidth + 3 * bitWidth / 4), verticalAxis.GetImgDataFromAxisData(1));
                        Point ptFlancUpLo = new Point(horizontalAxis.GetImgDataFromAxisData(
                            (i) * bitWidth + 3 * bitWidth / 4), verticalAxis.GetImgDataFromAxisData(0.2f));
                        // The rails spread from the previous closing points out to the outer
                        // levels.
                        g.DrawLine(mPen, lastPtHi, ptFlancDownHi);
                        g.DrawLine(mPen, lastPtLo, ptFlancDownLo);
                        // When the next value is equal, the rails stay open across the slot
                        // boundary, so a run of equal values reads as one long segment.
                        if ((i + 1 < data.Count) && ((short)data[i] == (short)data[i + 1]))
                        {
                            longPalier = true;
                        }

                        Point ptFlancUpHi2, ptFlancUpLo2;
                        if (longPalier)
                        {
                            // Open slot: the rails continue flat at levels 1 and 0.2 to the slot
                            // end, and the next slot starts from there.
                            ptFlancUpHi2 = new Point(horizontalAxis.GetImgDataFromAxisData((i) * bitWidth + bitWidth),
                                verticalAxis.GetImgDataFromAxisData(1));
                            ptFlancUpLo2 = new Point(horizontalAxis.GetImgDataFromAxisData((i) * bitWidth + bitWidth),
                                verticalAxis.GetImgDataFromAxisData(0.2f));
                            g.DrawLine(mPen, ptFlancDownHi, ptFlancUpHi2);
                            g.DrawLine(mPen, ptFlancDownLo, ptFlancUpLo2);
                        }
                        else
                        {
                            // Closing slot: the rails run flat to three quarters, then converge to
                            // 0.8 and 0.4 at the slot end, where a vertical line closes the shape.
                            ptFlancUpHi2 = new Point(horizontalAxis.GetImgDataFromAxisData((i) * bitWidth + bitWidth),
                                verticalAxis.GetImgDataFromAxisData(0.8f));
                            ptFlancUpLo2 = new Point(horizontalAxis.GetImgDataFromAxisData((i) * bitWidth + bitWidth),
                                verticalAxis.GetImgDataFromAxisData(0.4f));
                            g.DrawLine(mPen, ptFlancDownHi, ptFlancUpHi);
                            g.DrawLine(mPen, ptFlancUpHi, ptFlancUpHi2);
                            g.DrawLine(mPen, ptFlancDownLo, ptFlancUpLo);
                            g.DrawLine(mPen, ptFlancUpLo, ptFlancUpLo2);
                            g.DrawLine(mPen, ptFlancUpHi2, ptFlancUpLo2);
                        }

                        lastPtHi = ptFlancUpHi2;
                        lastPtLo = ptFlancUpLo2;

                        // The run start and the current slot end, converted back to axis units,
                        // decide where the label goes relative to the visible range Min to Max.
                        float startFlancMesure = horizontalAxis.GetAxisDataFromImgData(startFlanc.X);
                        float endFlancMesure = horizontalAxis.GetAxisDataFromImgData(lastPtHi.X);
                        // A run extending past both ends gets its label centered in the visible
                        // range.
                        if ((startFlancMesure < horizontalAxis.Min) && (endFlancMesure > horizontalAxis.Max))
                        {
                            int minVal = horizontalAxis.GetImgDataFromAxisData(horizontalAxis.Min);
                            int maxVal = horizontalAxis.GetImgDataFromAxisData(horizontalAxis.Max);
                            // {0:X} on a short prints hexadecimal: 255 gives FF and -1 gives FFFF.
                            String hexValue = String.Format("{0:X}", (short)data[i]);
                            g.DrawString(hexValue, this.font, mPen.Brush, (float)(minVal + ((maxVal - minVal) / 2) - this.font.Height / 2),
                                (float)(ptFlancUpHi.Y + (ptFlancUpLo.Y - ptFlancUpHi.Y) / 2 - this.font.Height / 2));
                        }
                        else if ((startFlancMesure >= horizontalAxis.Min) && (endFlancMesure <= horizontalAxis.Max))
                        {
                            // A fully visible run is labelled only at its last slot, centered
                            // between the run start and end.
                            if (!longPalier)
                            {
                                String hexValue = String.Format("{0:X}", (short)data[i]);
                                g.DrawString(hexValue, this.font, mPen.Brush, (float)(startFlanc.X + (lastPtHi.X - startFlanc.X) / 2 - this.font.Height / 2),
                                    (float)(ptFlancUpHi.Y + (ptFlancUpLo.Y - ptFlancUpHi.Y) / 2 - this.font.Height / 2));
                            }
                        }
                        else if ((startFlancMesure < horizontalAxis.Min) && (endFlancMesure > horizontalAxis.Min))
                        {
                            // A run starting left of Min is labelled at its last slot, centered
                            // between Min and the run end.
                            if (!longPalier)
                            {
                                int minVal = horizontalAxis.GetImgDataFromAxisData(horizontalAxis.Min);
                                String hexValue = String.Format("{0:X}", (short)data[i]);
                                g.DrawString(hexValue, this.font, mPen.Brush, (float)(minVal + (lastPtHi.X - minVal) / 2 - this.font.Height / 2),
                                    (float)(ptFlancUpHi.Y + (ptFlancUpLo.Y - ptFlancUpHi.Y) / 2 - this.font.Height / 2));
                            }
                        }
                        else if ((startFlancMesure < horizontalAxis.Max) && (endFlancMesure > horizontalAxis.Max))
                        {
                            // A run ending past Max is labelled centered between the run start and
                            // Max, with no longPalier check.
                            int maxVal = horizontalAxis.GetImgDataFromAxisData(horizontalAxis.Max);
                            String hexValue = String.Format("{0:X}", (short)data[i]);
                            g.DrawString(hexValue, this.font, mPen.Brush, (float)(startFlanc.X + (maxVal - startFlanc.X) / 2 - this.font.Height / 2),
                                (float)(ptFlancUpHi.Y + (ptFlancUpLo.Y - ptFlancUpHi.Y) / 2 - this.font.Height / 2));
                        }


                        // After a closing slot, the next run starts at this slot's end.
                        if (!longPalier) startFlanc = lastPtHi;
                    }
                }

            }
            // Base drawing runs after the data lock is released.
            base.Draw(g);
        }

        /// <summary>
        /// adds a value to the symbol
        /// </summary>
        /// <param name="bits">the value to add</param>
        [ComVisible(true)]
        public virtual void AddData(short bits)
        {
            // Appends under the same lock Draw uses, then trims the oldest values past the limit,
            // as the MaxDataNumber setter does.
            lock (data)
            {
                data.Add(bits);
                if (data.Count > maxDataNumber && maxDataNumber != -1)
                    data.RemoveRange(0, data.Count - maxDataNumber);
            }
        }


    }
}
