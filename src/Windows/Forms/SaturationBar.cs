/*
 * Draws a horizontal bar for a value from 0 to 200 percent, with fixed color zones and a black
 * pointer at the current value. The constructor creates the pens and brushes, then calls
 * AdjustDrawingObject, which works out the bar rectangles and gradient brushes from the client
 * size. OnResize repeats that step, so the geometry cached in fields matches the current size
 * whenever OnPaint reads it. OnPaint only draws from those fields and from the position
 * properties, which map a percent to an x coordinate inside a 15-pixel border. Setting Value
 * clamps it and invalidates the control, so the pointer moves on the next paint.
 */
namespace RaltaLia.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    internal class SaturationBar : UserControl
    {
        private Color leftColor;
        private Color middleColor;
        private Color rightColor;
        private Pen pen;
        private SolidBrush textBrush;
        /// <summary>
        /// Bar halves and gradient spans are cached by AdjustDrawingObject; OnPaint reads them and
        /// never recomputes them.
        /// </summary>
        private Rectangle leftRectangle;
        private Rectangle rightRectangle;
        private Rectangle leftGradiantRectangle;
        private Rectangle rightGradiantRectangle;
        private SolidBrush leftBrush;
        private LinearGradientBrush leftGradiantBrush;
        private SolidBrush middleBrush;
        private LinearGradientBrush rightGradiantBrush;
        private SolidBrush rightBrush;
        private const float startLeftGradient = 30f;
        private const float endLeftGradient = 90f;
        private const float startRightGradient = 100f;
        private const float endRightGradient = 150f;
        private float value;
        /// <summary>
        /// BORDER is the margin on every side of the bar; BarWidth and BarHeight subtract it twice,
        /// which is the 30 in those properties.
        /// </summary>
        private const int BORDER = 15;
        /// <summary>
        /// The percent at the right end of the bar and the upper clamp of Value; every
        /// percent-to-pixel mapping divides by it.
        /// </summary>
        private const int MAXVALUE = 200;
        /// <summary>
        /// Half the base width of the pointer triangle drawn above the bar.
        /// </summary>
        private const int INDICATORSIZE = 5;
        private System.ComponentModel.IContainer components;

        public SaturationBar()
        {
            // Yellow for the low end, green for the middle, red for the high end; the solid and
            // gradient brushes are all built from these three colors.
            this.leftColor = Color.FromArgb(0xff, 0xff, 0x40);
            this.middleColor = Color.FromArgb(0x40, 0xff, 0x40);
            this.rightColor = Color.FromArgb(0xff, 0x40, 0x40);
            this.pen = new Pen(Color.Black, 1f);
            this.textBrush = new SolidBrush(Color.Black);
            this.leftBrush = new SolidBrush(this.leftColor);
            this.middleBrush = new SolidBrush(this.middleColor);
            this.rightBrush = new SolidBrush(this.rightColor);
            this.InitializeComponent();
            // These styles make the control paint only in OnPaint, through a double buffer, and
            // repaint the whole control on every resize, since every rectangle depends on the
            // client size.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.DoubleBuffered = true;
            // Runs after InitializeComponent has set the initial size, so the first rectangles fit
            // it; OnPaint needs the gradient brushes to exist before the first paint.
            this.AdjustDrawingObject();
        }

        private void AdjustDrawingObject()
        {
            // Example: a client area 230 pixels wide gives BarWidth 200, so the left half spans x
            // 15 to 115 and the right half x 115 to 215; when BarWidth is odd the right half takes
            // the extra pixel.
            this.leftRectangle = new Rectangle(BORDER, BORDER, this.BarWidth / 2, this.BarHeight);
            this.rightRectangle = new Rectangle(this.leftRectangle.Right, BORDER, this.BarWidth - this.leftRectangle.Width, this.BarHeight);
            // If the client area leaves no room inside the two 15-pixel borders, the gradient
            // rectangle is kept at least one pixel wide and high, because the LinearGradientBrush
            // constructor rejects an empty rectangle.
            this.leftGradiantRectangle = new Rectangle(this.StartLeftGradientPos, this.leftRectangle.Top, Math.Max(1, this.EndLeftGradientPos - this.StartLeftGradientPos), Math.Max(1, this.leftRectangle.Height));
            this.rightGradiantRectangle = new Rectangle(this.StartRightGradientPos, this.rightRectangle.Top, Math.Max(1, this.EndRightGradientPos - this.StartRightGradientPos), Math.Max(1, this.rightRectangle.Height));
            // Each gradient brush is bound to its rectangle, so every resize disposes the old pair
            // and builds a new one; the solid brushes below are reused by setting their color.
            if (this.leftGradiantBrush != null)
            {
                this.leftGradiantBrush.Dispose();
            }
            this.leftGradiantBrush = new LinearGradientBrush(this.leftGradiantRectangle, this.leftColor, this.middleColor, LinearGradientMode.Horizontal);
            if (this.rightGradiantBrush != null)
            {
                this.rightGradiantBrush.Dispose();
            }
            this.rightGradiantBrush = new LinearGradientBrush(this.rightGradiantRectangle, this.middleColor, this.rightColor, LinearGradientMode.Horizontal);
            this.leftBrush.Color = this.leftColor;
            this.middleBrush.Color = this.middleColor;
            this.rightBrush.Color = this.rightColor;
            // Refresh repaints at once instead of waiting for a later paint message.
            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Name = "SaturationBar";
            base.Size = new Size(0xb1, 0x33);
            this.ResumeLayout(false);
        }

        protected int BarHeight
        {
            get
            {
                return (this.ClientRectangle.Height - 30);
            }
        }

        protected int BarWidth
        {
            get
            {
                return (this.ClientRectangle.Width - 30);
            }
        }

        /// <summary>
        /// Gradient edges sit at fixed fractions of the bar: 15% and 45% for the left gradient, 50%
        /// and 75% for the right; with BarWidth 200 they fall at x 45, 105, 115 and 165.
        /// </summary>
        protected int EndLeftGradientPos
        {
            get
            {
                return (((int)(this.BarWidth * 0.45f)) + BORDER);
            }
        }

        protected int EndRightGradientPos
        {
            get
            {
                return (((int)(this.BarWidth * 0.75f)) + BORDER);
            }
        }

        /// <summary>
        /// Maps a percent on the 0 to 200 scale to an x coordinate, truncating toward zero; with
        /// BarWidth 200, 75 gives 75 + 15 = 90.
        /// </summary>
        protected int GetPercentPos(float percent)
        {
            return ((((int)(this.BarWidth * (percent / MAXVALUE))) + BORDER));
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public float Value
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return this.value;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                // Out-of-range input is clamped to 0..200 so the pointer stays on the bar, and the
                // bar is repainted to show it.
                this.value = value;
                if (this.value < 0f)
                {
                    this.value = 0f;
                }
                if (this.value > MAXVALUE)
                {
                    this.value = MAXVALUE;
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// The same mapping as GetPercentPos, applied to the clamped Value; 150 on a 200-pixel bar
        /// puts the pointer at x 165.
        /// </summary>
        protected int ValuePos
        {
            get
            {
                return (((int)(this.BarWidth * (this.value / MAXVALUE))) + BORDER);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string zeroLabel = 0.ToString() + "%";
            string hundredLabel = 100.ToString() + "%";
            string twoHundredLabel = MAXVALUE.ToString() + "%";
            // The gradients fill both whole halves first and repeat outside their own rectangles,
            // so the three solid fills after them must paint over the zones before, between and
            // after the gradients; with BarWidth 200 those zones cover x 15 to 45, 105 to 115 and
            // 165 to 215.
            e.Graphics.FillRectangle(this.leftGradiantBrush, this.leftRectangle);
            e.Graphics.FillRectangle(this.rightGradiantBrush, this.rightRectangle);
            e.Graphics.FillRectangle(this.leftBrush, new Rectangle(this.leftRectangle.Left, this.leftRectangle.Top, (this.leftGradiantRectangle.Left - this.leftRectangle.Left) + 1, this.leftRectangle.Height));
            e.Graphics.FillRectangle(this.middleBrush, new Rectangle(this.leftGradiantRectangle.Right, this.leftRectangle.Top, (this.rightGradiantRectangle.Left - this.leftGradiantRectangle.Right) + 1, this.leftRectangle.Height));
            e.Graphics.FillRectangle(this.rightBrush, new Rectangle(this.rightGradiantRectangle.Right, this.rightRectangle.Top, this.rightRectangle.Right - this.rightGradiantRectangle.Right, this.rightRectangle.Height));
            // The outline is drawn after the fills so it stays on top of them.
            e.Graphics.DrawRectangle(this.pen, BORDER, BORDER, this.BarWidth, this.BarHeight);
            // Tick lines mark 75% and 100% of the scale.
            e.Graphics.DrawLine(this.pen, new Point(this.GetPercentPos(75f), this.leftRectangle.Top), new Point(this.GetPercentPos(75f), this.leftRectangle.Bottom));
            e.Graphics.DrawLine(this.pen, new Point(this.GetPercentPos(100f), this.leftRectangle.Top), new Point(this.GetPercentPos(100f), this.leftRectangle.Bottom));
            // Labels sit 2 pixels under the bar: 0% starts at the left edge, 100% is centered on
            // the split between the halves, and 200% ends at the right edge, placed by the
            // measured text width.
            e.Graphics.DrawString(zeroLabel, this.Font, this.textBrush, new Point(this.leftRectangle.Left, this.leftRectangle.Bottom + 2));
            System.Drawing.SizeF siz = e.Graphics.MeasureString(hundredLabel, this.Font);
            e.Graphics.DrawString(hundredLabel, this.Font, this.textBrush, new Point(this.rightRectangle.Left - ((int)(siz.Width / 2f)), this.rightRectangle.Bottom + 2));
            siz = e.Graphics.MeasureString(twoHundredLabel, this.Font);
            e.Graphics.DrawString(twoHundredLabel, this.Font, this.textBrush, new Point(this.rightRectangle.Right - ((int)siz.Width), this.rightRectangle.Bottom + 2));
            // The pointer is drawn last so it lies over every fill: a line across the bar, then a
            // triangle whose tip touches the top edge and whose 10-pixel base sits 10 pixels above
            // it, inside the top border.
            e.Graphics.DrawLine(this.pen, new Point(this.ValuePos, this.leftRectangle.Top), new Point(this.ValuePos, this.leftRectangle.Bottom));
            Point[] points = new Point[] { new Point(this.ValuePos, this.leftRectangle.Top), new Point(this.ValuePos - INDICATORSIZE, this.leftRectangle.Top - 10), new Point(this.ValuePos + INDICATORSIZE, this.leftRectangle.Top - 10) };
            e.Graphics.FillPolygon(this.textBrush, points);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Rebuilds rectangles and brushes for the new size; ResizeRedraw then repaints the
            // whole control.
            this.AdjustDrawingObject();
        }

        protected int StartLeftGradientPos
        {
            get
            {
                return ((((int)(this.BarWidth * 0.15f)) + BORDER));
            }
        }

        protected int StartRightGradientPos
        {
            get
            {
                return (((int)(this.BarWidth * 0.5f)) + BORDER);
            }
        }
    }
}
