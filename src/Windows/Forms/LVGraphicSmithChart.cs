/*
 * Draws a Smith chart and places impedance points and SWR circles on it. LVGraphicSmithChartAxis
 * recomputes its geometry from WindowSize in InitGraph at the start of each Draw. It then strokes
 * the rings, reactance arcs, resistance circles and two graduated scales. Its mapping and angle
 * methods read that same geometry, so their results follow the most recent Draw; before the first
 * Draw, the radius and center are zero. LVGraphicSWRCurve holds a reactance, resistance and SWR,
 * and uses its Axis both to place its point through GetImgDataFromAxisData and to draw a circle
 * around the chart center whose radius comes from the SWR.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace RaltaLia.Windows.Forms
{ 
    /// <summary>
    /// graphic element representing a smith chart X axis where the SWR curve will be drawed
    /// </summary>
	[ComVisible(false)]
    internal class LVGraphicSmithChartAxis : LVGraphicAxis
    {
        /// <summary>
        /// Margin in pixels kept between the main circle and the window edge on its shorter side,
        /// set to 3 * borderOffset in the constructor.
        /// </summary>
        int border;
        /// <summary>
        /// Spacing in pixels between the main circle, the inner ring and the outer ring.
        /// </summary>
        int borderOffset;
        /// <summary>
        /// Each row drives one resistance circle: column 0 is the value used for its size and
        /// label, and columns 1 and 2 are the start and sweep angles in degrees given to DrawArc.
        /// </summary>
        float[,] resistances = new float[,]{ {0.1f, 57.6f, 244.8f}, {0.2f, 26.7f, 306.6f}, 
        {0.3f, 66f, 228f}, {0.4f, 31f, 298f}, {0.5f, 73.6f, 212.8f}, {0.6f, 35.2f, 289.6f},
        {0.7f, 80.5f, 199f}, {0.8f, 39.5f, 281f}, {0.9f, 87f, 186f}, {1f, 22.5f, 315f},
        {1.5f, 52.6f, 254.8f}, {2f, 16.5f, 327f}, {3f, 44f, 272f}, {4f, 27f, 306f},
        {5f, 61f, 238f}, {6f, 38f, 284f}, {7f, 77f, 206f}, {8f, 45f, 270f}, {9f, 90f, 180f},
        {10f, 55f, 250f} };

        /// <summary>
        /// Each row drives one pair of reactance arcs: column 0 sets the arc radius and the labels,
        /// columns 1 and 2 are the start and sweep angles of the upper arc, which Draw mirrors for
        /// the lower one, and column 3 is the angle in degrees where both labels go.
        /// </summary>
        float[,] reactances = new float[,]{{0.1f, 93.85f, 7.56f, 11.44f}, {0.2f, 94.6f, 18f, 22.6f}, {0.3f, 101.5f, 21.9f, 33.4f}, 
        {0.4f, 99.2f, 34.4f, 43.6f}, {0.5f, 109f, 34.1f, 53.1f}, {0.6f, 103.7f, 48.3f, 62f}, {0.7f, 116.3f, 43.8f, 70.1f}, {0.8f, 108.2f, 59.3f, 77.5f}, 
        {0.9f, 123.5f, 50.5f, 84f}, {1f, 100.5f, 79.5f, 90f}, {1.5f, 106f, 96.5f, 112.5f}, {2f, 90f, 127f, 127f}, {3f, 122f, 111f, 143f}, {4f, 90f, 152f, 152f}, 
        {5f, 140f, 108f, 158f}, {10f, 90f, 169f, 169f}, {20f, 90f, 174f, 174f}};
        
        /// <summary>
        /// Pixel center of the chart, set by InitGraph to the middle of WindowSize.
        /// </summary>
        Point mainCenter;
        /// <summary>
        /// Top-left corner of the square bounding the main circle, so the circle's left edge is
        /// mainPos.X and its right edge is mainPos.X + 2 * mainRadius.
        /// </summary>
        Point mainPos;
        /// <summary>
        /// Radius of the main circle in pixels; zero until the first InitGraph.
        /// </summary>
        int mainRadius;

        /// <summary>
        /// creates a new smith chart
        /// </summary>
        public LVGraphicSmithChartAxis()
        {
            borderOffset = 25;
            // Leaves room for the rings at +25 and +50 pixels plus their labels, so border is 75
            // pixels.
            border = 3 * borderOffset;
            mainCenter = new Point();
            mainPos = new Point();
            mFont = new Font(SystemFonts.DefaultFont.ToString(), 8, FontStyle.Bold);
        }

        /// <summary>
        /// main center accessor
        /// </summary>
        [ComVisible(true)]
        public Point Center
        {
            [ComVisible(true)]
            get { return mainCenter;}
        }
        /// <summary>
        /// maximum radius
        /// </summary>
        [ComVisible(true)]
        public int ExternalRadius
        {
            // Radius of the outer ring drawn by Draw; for example, mainRadius 75 gives 125.
            [ComVisible(true)]
            get { return mainRadius + borderOffset * 2; }
        }

        /// <summary>
        /// Draws the graphic element
        /// </summary>
        /// <param name="g">the target graphic to be drawn on</param>
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            int length;
            Point pt = new Point();
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            SolidBrush fontBrush = new SolidBrush(this.TextColor);

            // Geometry and pen color are recomputed here, so a resized window is picked up on each
            // Draw, and every step below relies on the new values.
            InitGraph(g);

            // Any exception raised while drawing is caught and discarded, so Draw returns normally
            // with whatever was painted up to that point.
            try
            {

                // A dot and a small circle mark the chart center, and the horizontal line spans
                // the main circle's diameter.
                g.DrawEllipse(mPen, mainCenter.X, mainCenter.Y, 1, 1);
                g.DrawEllipse(mPen, mainCenter.X - 3, mainCenter.Y - 3, 7, 7);
                g.DrawLine(mPen, mainPos.X, mainCenter.Y, mainPos.X + 2 * mainRadius, mainCenter.Y);
                
                //Externial circle
                g.DrawEllipse(mPen, mainPos.X - 2 * borderOffset, mainPos.Y - 2 * borderOffset, 2 * mainRadius + 4 * borderOffset, 2 * mainRadius + 4 * borderOffset);
                //Interial circle
                g.DrawEllipse(mPen, mainPos.X - borderOffset, mainPos.Y - borderOffset, 2 * mainRadius + 2 * borderOffset, 2 * mainRadius + 2 * borderOffset);
                //Main circle
                mPen.Color = Color.DarkGreen;
                // The pen stays DarkGreen for all strokes below; InitGraph sets it back to black
                // on the next Draw.
                g.DrawEllipse(mPen, mainPos.X, mainPos.Y, 2 * mainRadius, 2 * mainRadius);


                // For reactance x, the arcs are parts of circles of radius mainRadius / x centered
                // one above and one below the main circle's right edge point.
                for (int i = 0; i < reactances.GetLength(0); i++)
                {
                    // Example: mainRadius 100 and x 0.5 give 200. With x 20, any radius below 20
                    // truncates to 0, which the check below skips.
                    length = (int)(mainRadius / reactances[i, 0]);
                    if (length > 0)
                    {
                        //draw the reactance curves from [(mainPos.X - length + 2 * mainRadius), mainCenter.Y]
                        g.DrawArc(mPen, mainPos.X - length + 2 * mainRadius, mainCenter.Y - length * 2, 2 * length, 2 * length, reactances[i, 1], reactances[i, 2]);
                        // Mirror of the upper arc about the horizontal axis: the bounding box
                        // starts at the center line, and the start angle 360 - start - sweep
                        // reflects the swept range.
                        g.DrawArc(mPen, mainPos.X - length + 2 * mainRadius, mainCenter.Y, 2 * length, 2 * length, 360 - reactances[i, 1] - reactances[i, 2], reactances[i, 2]);
                    }

                    // The first label sits on a radius of mainRadius - 25 at the column-3 angle,
                    // placed by subtracting the offset from the center and rotated by 180 plus
                    // that angle.
                    pt.X = (int)(Math.Cos(reactances[i, 3] * Math.PI / 180) * (mainRadius - 25));
                    pt.Y = (int)(Math.Sin(reactances[i, 3] * Math.PI / 180) * (mainRadius - 25));
                    g.TranslateTransform(mainCenter.X - pt.X, mainCenter.Y - pt.Y);
                    g.RotateTransform(180 + reactances[i, 3]);
                    g.DrawString(reactances[i, 0].ToString("F1"), this.mFont, fontBrush, 0, 0);
                    // Each label resets the transform, so the next translation is applied from the
                    // untransformed origin instead of accumulating.
                    g.ResetTransform();

                    // The second label uses the full radius, with the vertical offset added rather
                    // than subtracted, which puts it at the mirrored position below the axis.
                    pt.X = (int)(Math.Cos(reactances[i, 3] * Math.PI / 180) * mainRadius);
                    pt.Y = (int)(Math.Sin(reactances[i, 3] * Math.PI / 180) * mainRadius);

                    g.TranslateTransform(mainCenter.X - pt.X, mainCenter.Y + pt.Y);
                    g.RotateTransform(-reactances[i, 3]);
                    g.DrawString(reactances[i, 0].ToString("F1"), this.mFont, fontBrush, 0, 0);
                    g.ResetTransform();

                }

                // For resistance r, each circle has diameter 2 * mainRadius / (r + 1) and touches
                // the main circle at its right edge.
                for (int i = 0; i < resistances.GetLength(0); i++)
                {
                    if (mainRadius > 0)
                    {
                        //Draw the resistance circles
                        length = (int)((2.0f * mainRadius) * resistances[i, 0] / (resistances[i, 0] + 1));
                        // Example: mainRadius 100 and r 1 give length 100, so the box starts 100
                        // pixels right of mainPos with a 100-pixel side, and its top at mainPos.Y
                        // + 50 centers it on the horizontal axis.
                        g.DrawArc(mPen, mainPos.X + length, mainPos.Y + length / 2, 2 * mainRadius - length, 2 * mainRadius - length, resistances[i, 1], resistances[i, 2]);
                        //draw values
                        if ((resistances[i, 0] < 6) || (resistances[i, 0] > 9))
                        {
                            // Labels are skipped for values 6 through 9; the others are written
                            // rotated 270 degrees just left of the circle's leftmost point, on the
                            // horizontal axis.
                            g.TranslateTransform(mainPos.X + length - this.mFont.Height + 3, mainPos.Y + mainRadius);
                            g.RotateTransform(270);
                            g.DrawString(resistances[i, 0].ToString("F1"), this.mFont, fontBrush, 0, 0);
                            g.ResetTransform();
                        }

                    }
                }

                //Draw the internal circumference graduations
                for (int i = 180; i > -180; i -= 5)
                {
                    //rotate the gradation pattern at 90 degrees
                    pt.X = (int)(Math.Cos(i * Math.PI / 180) * (mainRadius + borderOffset));
                    // Ticks lie on the inner ring, radius mainRadius + borderOffset, every 5
                    // degrees from 180 down to -175, 72 ticks in all.
                    pt.Y = (int)(Math.Sin(i * Math.PI / 180) * (mainRadius + borderOffset));

                    g.TranslateTransform(mainCenter.X + pt.X, mainCenter.Y + pt.Y);
                    // Rotating by i + 90 turns the local y axis toward the chart center, so each
                    // tick and its label point inward from the ring.
                    g.RotateTransform(i + 90);
                    g.DrawLine(mPen, 0, 0, 0, 5);
                    // 180 is labelled ±180. Other multiples of 10 show -i because screen y grows
                    // downward: i = -90 lies above the center and is labelled 90.
                    if ((i == 180))
                    {
                        //draw text
                        g.DrawString("±180", mFont, fontBrush, 0, 6, strFormat);
                    }
                    else if ((i % 10) == 0)
                    {
                        //draw text
                        g.DrawString((-i).ToString(), mFont, fontBrush, 0, 6, strFormat);
                    }
                    g.ResetTransform();

                }

                //Draw the external circumference graduations
                int nb_grad = 250;
                // 250 ticks on the outer ring start at 180 degrees, the left side, and step 1.44
                // degrees.
                for (int i = 0; i < nb_grad; i++)
                {
                    //rotate the gradation pattern at 90 degrees
                    float deg = i * 360.0f / nb_grad + 180;
                    pt.X = (int)(Math.Cos(deg * Math.PI / 180) * (mainRadius + 2 * borderOffset));
                    pt.Y = (int)(Math.Sin(deg * Math.PI / 180) * (mainRadius + 2 * borderOffset));
                    g.TranslateTransform(mainCenter.X + pt.X, mainCenter.Y + pt.Y);
                    g.RotateTransform(deg + 90);
                    // Every fifth tick is longer and labelled i / 500, so labels run from 0 at the
                    // left in steps of 0.01 up to 0.49.
                    if ((i % 5) == 0)
                    {
                        g.DrawLine(mPen, 0, 0, 0, 5);
                        g.DrawString((i / 500.0f).ToString(), mFont, fontBrush, 0, 6, strFormat);
                    }
                    else
                    {
                        g.DrawLine(mPen, 0, 0, 0, 3);
                    }
                    g.ResetTransform();
                }
                    //Draw texts
                mFont = new Font(SystemFonts.DefaultFont.ToString(), 12, FontStyle.Bold);

                // The φ symbol is placed just outside the inner ring at 4 degrees, and λ near the
                // outer ring at 182.5 degrees, both in a temporary 12-point font.
                pt.X = (int)(Math.Cos(4 * Math.PI / 180) * (mainRadius + borderOffset + 5));
                pt.Y = (int)(Math.Sin(4 * Math.PI / 180) * (mainRadius + borderOffset + 5));
                g.TranslateTransform(mainCenter.X + pt.X, mainCenter.Y + pt.Y);
                g.RotateTransform(94);
                g.DrawString("φ", mFont, fontBrush, 0, 6, strFormat);
                g.ResetTransform();

                pt.X = (int)(Math.Cos(182.5 * Math.PI / 180) * (mainRadius + 2.0f * (borderOffset + 3)));
                pt.Y = (int)(Math.Sin(182.5 * Math.PI / 180) * (mainRadius + 2.0f * (borderOffset + 3)));
                g.TranslateTransform(mainCenter.X + pt.X, mainCenter.Y + pt.Y);
                g.RotateTransform(360 - 87.5f);
                g.DrawString("λ", mFont, fontBrush, 0, 6, strFormat);
                g.ResetTransform();

                // Restores the 8-point font that the constructor set for the scale labels.
                mFont = new Font(SystemFonts.DefaultFont.ToString(), 8, FontStyle.Bold);

            }
            catch (System.Exception e)
            {
                //Do nothing
            }

        }

        /// <summary>
        /// inializes the graphic
        /// </summary>
        /// <param name="g"></param>
        private void InitGraph(Graphics g)
        {
            try
            {
                // Example: a 400 x 300 window gives mainRadius 150 - 75 = 75, center (200, 150)
                // and mainPos (125, 75). A shorter side under 150 pixels gives a negative radius,
                // which skips the arcs and circles in Draw.
                this.mainRadius = Math.Min(this.WindowSize.Height, this.WindowSize.Width) / 2 - this.border;
                this.mainCenter.X = this.WindowSize.Width / 2;
                this.mainCenter.Y = this.WindowSize.Height / 2;
                this.mainPos.X = this.WindowSize.Width / 2 - mainRadius;
                this.mainPos.Y = this.WindowSize.Height / 2 - mainRadius;

                mPen.Color = Color.Black;
                // Antialiasing is switched on for both lines and text on the given Graphics.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            }
            catch(Exception e)
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Always return 0
        /// </summary>
        /// <param name="aImgData"></param>
        /// <returns></returns>
        [ComVisible(true)]
        public override float GetAxisDataFromImgData(int aImgData)
        {
            // Pixel positions are not converted back to chart values; every input yields 0.
            return 0.0f;
        }

        /// <summary>
        /// @see LVGrphicAxis.GetImgDataFromAxisData
        /// </summary>
        /// <param name="mAxisData"></param>
        /// <returns></returns>
        [ComVisible(true)]
        public override int GetImgDataFromAxisData(float mAxisData)
        {
            // Delegates with out-of-bound reporting switched on.
            return GetImgDataFromAxisData(mAxisData, true);
        }

        /// <summary>
        /// @see LVGraphicAxis.GetImgDataFromAxisData
        /// </summary>
        /// <param name="mAxisData"></param>
        /// <param name="aOutOfBoundCheck"></param>
        /// <returns></returns>
        [ComVisible(true)]
        public override int GetImgDataFromAxisData(float mAxisData, Boolean aOutOfBoundCheck)
        {
            // Values below 1 map to radius 0.
            if (mAxisData < 1)
                return 0;
            // Works out to mainRadius * (s - 1) / (s + 1), truncated: with mainRadius 100 and s 3,
            // 75 becomes 25, doubled to 50, leaving 50.
            float val = (int)(mainRadius - 2*(mainRadius - (mainRadius * mAxisData / (mAxisData + 1))));
            // OutOfBoundEvent is raised only when the flag is set and the result exceeds
            // mainRadius.
            if (aOutOfBoundCheck)
                if (val > mainRadius)
                    OutOfBoundEvent((int)val, (int)mainRadius, OutOfBoundOrientation.Width);
            return (int)val;
        }

        /// <summary>
        /// returns a point as a coordinate on the chart smith representing the impedance, resistance pair smithPoint
        /// </summary>
        /// <param name="smithPoint">the point to calculate</param>
        /// <returns>the point</returns>
        [ComVisible(true)]
        public Point GetImgDataFromAxisData(LVGraphicSWRCurve smithPoint)
        {
            Point exCross = new Point(), inCross = new Point(), res = new Point();
            // Zero impedance maps to the left edge of the main circle on the horizontal axis.
            if (smithPoint.Reactance == 0 && smithPoint.Resistance == 0)
            {
                res.X = mainPos.X;
                res.Y = this.mainCenter.Y;
                return res;
            }
            // Pure resistance r lands on the horizontal axis at mainCenter.X + mainRadius * (r -
            // 1) / (r + 1): r 0 gives the left edge, r 1 the center, and r 3 with radius 100 a
            // point 50 pixels right.
            if (smithPoint.Reactance == 0)
            {
                res.X = mainCenter.X - (int)(mainRadius - 2 * (mainRadius * smithPoint.Resistance / (smithPoint.Resistance + 1)));
                res.Y = this.mainCenter.Y;
                return res;
            }

            // h is the radius of the reactance circle and d that of the resistance circle. Both
            // circles pass through the right edge point of the main circle, and sideLength is
            // their common chord from that point to the other crossing.
            float h = mainRadius / smithPoint.Reactance;
            float d = mainRadius - mainRadius * smithPoint.Resistance / (smithPoint.Resistance + 1);
            float sideLength = 2 * d * h / (float)Math.Sqrt(d * d + h * h);
            // exCross is the resistance circle's center and inCross the reactance circle's center,
            // both truncated to whole pixels.
            exCross.X = (int)(mainPos.X + 2 * mainRadius - d);
            exCross.Y = mainCenter.Y;
            inCross.X = mainPos.X + 2 * mainRadius;
            inCross.Y = (int)(mainCenter.Y - h);

            // a equals d / h, the slope perpendicular to the line of centers, which is the chord's
            // direction; negative reactance makes h and a negative, so the point falls below the
            // axis.
            float a = -(float)(inCross.X - exCross.X) / (inCross.Y - exCross.Y);

            // Splits the chord into horizontal and vertical parts and measures them back from the
            // right edge point. Example: radius 100, resistance 1, reactance 1 give h 100, d 50,
            // sideLength about 89.4, a 0.5 and offsets 80 and 40, so the point is 20 right of and
            // 40 above the center.
            res.X = (int)Math.Sqrt((sideLength * sideLength) / (1 + a * a));
            res.Y = (int)(a * res.X);

            res.X = mainCenter.X + mainRadius - res.X;
            res.Y = mainCenter.Y - res.Y;
            return res;
        }
        
        /// <summary>
        /// calculates the angle of the point smithpoint considering the XY symmetry 
        /// of the graph
        /// </summary>
        /// <param name="smithPoint">The point</param>
        /// <returns>the angle</returns>
        [ComVisible(true)]
        public float CalculateAngle(Point smithPoint)
        {
            float res;
            // The center itself returns 0.
            if (smithPoint.Equals(this.Center))
            {
                res = 0;
            }
            else
            {
                // Degrees from the center, negated because screen y grows downward, so points
                // above come out positive. Atan only covers -90 to 90, and a point straight above
                // or below divides by zero, giving ±90.
                res = (float)(-Math.Atan((double)(smithPoint.Y - Center.Y) / (smithPoint.X - Center.X)) * 180 / Math.PI);
            }
            // Zero on the left half means the point is on the axis left of the center, which is
            // 180.
            if (res == 0)
            {
                if (smithPoint.X < Center.X)
                {
                    res = 180;
                }
            }
            else if (smithPoint.X < Center.X)
            {
                // Left-half points are shifted by 180: 10 left of and 10 above the center gives
                // -45 from Atan, then 180 - 45 = 135.
                if (smithPoint.Y > Center.Y)
                {
                    res = -180 + res;
                }
                else if (smithPoint.Y < Center.Y)
                {
                    res = 180 + res;
                }
            }
            return res;
        }
        /// <summary>
        /// override method, calculates the angle defined by the impedance aReactance
        /// and the resistance aResitance
        /// </summary>
        /// <param name="aReactance">the reactance</param>
        /// <param name="aResistance">the resistance</param>
        /// <returns>the angle</returns>
        [ComVisible(true)]
        public float CalculateAngle(float aReactance, float aResistance)
        {
            // Builds a throwaway curve bound to this axis only to reuse its point mapping, so the
            // result depends on the geometry from the latest Draw.
            LVGraphicSWRCurve f = new LVGraphicSWRCurve();
            f.Axis = this;
            f.Reactance = aReactance;
            f.Resistance = aResistance;
            return CalculateAngle(f.ReactanceResistancePoint);
        }
    }

    /// <summary>
    /// graphic representing a SWR curve on the smith chart
    /// </summary>
	[ComVisible(false)]
    internal class LVGraphicSWRCurve : LVGraphicDrawable
    {

        /// <summary>
        /// Chart used for every mapping and for the center; it must be set before Draw or
        /// ReactanceResistancePoint is used.
        /// </summary>
        private LVGraphicSmithChartAxis axis;
        private float swr;
        private float reactance;
        private float resistance;

        /// <summary>
        /// creates a new graphic representing a SWR curve
        /// </summary>
        public LVGraphicSWRCurve() : base()
        {
            // Three-pixel black pen for the SWR circle.
            this.mPen.Width = 3;
            this.mPen.Color = Color.Black;
        }

        /// <summary>
        /// draws the curve
        /// </summary>
        /// <param name="g">the target graph</param>
        [ComVisible(true)]
        public override void Draw(System.Drawing.Graphics g)
        {


            // The axis converts SWR to a circle radius in pixels; values below 1 give 0, and the
            // out-of-bound event may fire.
            int swrImageValue = axis.GetImgDataFromAxisData(swr);
            float externRad = axis.ExternalRadius;

            //draw the circle of the corresponding swr on the Smith Chart axis
            Point rrPoint = this.axis.GetImgDataFromAxisData(this);
            Point swrPoint = new Point();
            // ratio is the outer ring radius divided by the SWR radius, with 1 used when that
            // radius is 0.
            float ratio = (swrImageValue == 0) ? 1 : externRad / (float)swrImageValue;

            try
            {

                // Circle of radius swrImageValue centered on the chart center.
                g.DrawEllipse(mPen, axis.Center.X - swrImageValue, axis.Center.Y - swrImageValue,
                    2 * swrImageValue, 2 * swrImageValue);

                // Scales the offset of rrPoint from the center by ratio: with ratio 2, a point 30
                // pixels right of the center moves to 60.
                swrPoint.X = (int)(rrPoint.X + (ratio - 1) * (rrPoint.X - axis.Center.X));
                swrPoint.Y = (int)(rrPoint.Y + (ratio - 1) * (rrPoint.Y - axis.Center.Y));
            }
            catch (Exception e)
            {
                //Do nothing
            }

            
        }

        /// <summary>
        /// smitChart accessor
        /// </summary>
        [ComVisible(true)]
        public LVGraphicSmithChartAxis Axis
        {
            [ComVisible(true)]
            get { return axis; }
            [ComVisible(true)]
            set { axis = value; }
        }
        /// <summary>
        /// SWR accessor
        /// </summary>
        [ComVisible(true)]
        public float SWR
        {
            [ComVisible(true)]
            get { return swr; }
            [ComVisible(true)]
            set { swr = value; }
        }
        /// <summary>
        /// reactance accessor
        /// </summary>
        [ComVisible(true)]
        public float Reactance
        {
            [ComVisible(true)]
            get { return reactance; }
            [ComVisible(true)]
            set { reactance = value; }
        }
        /// <summary>
        /// resistance accessor
        /// </summary>
        [ComVisible(true)]
        public float Resistance
        {
            [ComVisible(true)]
            get { return resistance; }
            [ComVisible(true)]
            set { resistance = value; }
        }

        /// <summary>
        /// represents the graphic position
        /// </summary>
        [ComVisible(true)]
        public Point ReactanceResistancePoint
        {
            // Recomputed on every read from the axis's current geometry.
            [ComVisible(true)]
            get { return axis.GetImgDataFromAxisData(this); }
        }
    }
}
