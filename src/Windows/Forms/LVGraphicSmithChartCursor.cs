/*
 * Draws a cursor as a line, by default 3 pixels wide and black, from the centre of its Smith chart
 * axis to that axis's outer circle at Angle degrees. Angles count counterclockwise from the
 * positive x direction, because the sine term is subtracted from a y that grows downward. The
 * default of 180 points straight left, and 90 points up. Any exception while drawing, for example
 * when no axis is set, is caught and the cursor is simply not drawn.
 */
namespace RaltaLia.Windows.Forms
{
    using System;
    using System.Drawing;
    internal class LVGraphicSmithChartCursor : LVGraphicDrawable
    {
        protected LVGraphicSmithChartAxis axis;
        protected float angle;

        public LVGraphicSmithChartCursor()
        {
            mPen.Width = 3f;
            mPen.Color = Color.Black;
            this.angle = 180;
        }

        /// <summary>
        /// Get or set axis
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVGraphicSmithChartAxis Axis
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return this.axis;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                this.axis = value;
            }
        }


        /// <summary>
        /// Get or set angle
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public float Angle
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return this.angle;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                this.angle = value;
            }
        }


        /// <summary>
        /// Draw this cursor
        /// </summary>
        /// <param name="g">Graphic object</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override void Draw(Graphics g)
        {
            Point internPoint = new Point();

            try
            {
                // With centre (100, 100), radius 50 and angle 90, cos gives 0 and sin gives 1, so
                // the end point is (100, 50).
                internPoint.X = (int)(axis.Center.X + Math.Cos(this.angle * Math.PI / (double)180) * axis.ExternalRadius);
                internPoint.Y = (int)(axis.Center.Y - Math.Sin(this.angle * Math.PI / (double)180) * axis.ExternalRadius);

                g.DrawLine(
                    mPen,
                    axis.Center.X,
                    axis.Center.Y,
                    internPoint.X,
                    internPoint.Y);
            }
            catch (Exception)
            {
            }
        }
    }
}
