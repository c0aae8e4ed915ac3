/*
 * Renders a round dial with a needle, a ring of tick marks, degree labels every 15 degrees, two
 * curved arrows, and a surrounding frame with four small terminal circles labelled A to D. A
 * numeric Value is mapped linearly from the MinValue..MaxValue range onto the MinAngle..MaxAngle
 * arc, stored as a clamped needle angle, and read back through the inverse mapping. Resizing
 * recomputes the radius, frame size and dial center. Every change of center, radius, angle range
 * or tick spacing rebuilds the cached tick endpoints before repainting. OnPaint locks each pen or
 * brush while drawing with it, and the color setters lock the same objects, so a color cannot
 * change mid-stroke.
 */
using System;
using System.Drawing;
using System.Resources;

using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace RaltaLia.Windows.Forms
{
   /// <summary>
   /// The geometry fields feed one another: middleRadius comes from radius, and tickPoints from
   /// knobMiddle, middleRadius and the angle range. Any change to one of these inputs must
   /// therefore be followed by UpdateTick, either directly or through CalculMiddle.
   /// </summary>
   internal class LVSynchroMeter : UserControl
    {
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// frameWidth and frameHeight stay 0 until OnResize first runs, so until then the frame
        /// rectangle has no size.
        /// </summary>
        private float minValue = 0, frameWidth, frameHeight;
        private Pen blackPen;
        private Pen arrowPen;
        private SolidBrush middleBrush, indicatorBrush;
        private Pen indicatorPen;
        /// <summary>
        /// Dial center in client pixels; ticks, labels, arrows, needle, hub and frame are all
        /// placed relative to it.
        /// </summary>
        private Point knobMiddle;
        /// <summary>
        /// Needle angle in degrees, kept within minAngle..maxAngle by the CurrentPos setter and by
        /// the MinAngle and MaxAngle setters.
        /// </summary>
        private float currentPos;
        /// <summary>
        /// middleRadius is radius minus graduationLenght and graduationDistance, so the outer end
        /// of each tick lands exactly on radius; with the default radius of 150 it is 144.
        /// </summary>
        private float middleRadius, indicatorLength, graduationLenght, graduationDistance;
        /// <summary>
        /// Pairs of points: each even index is the outer end of a tick, and the following odd index
        /// is its inner end.
        /// </summary>
        private Point[] tickPoints;

        public LVSynchroMeter()
        {
            minAngle = -180;
            maxAngle = 180;
            maxValue = 360;
            tickMarkVisible = true;
            tickMarkDegre = 15;
            radius = 150;
            slowText = "Slow";
            fastText = "Fast";
            genText = "Gen.";
            netText = "Net.";
            textFont = new Font("Arial", 12f);
            angleFont = new Font("Arial", 8f);
            circleD = 8;
            float f = 0;

            // InitializeComponent sets the size before attaching the Resize handler, so OnResize
            // does not run here and the radius stays at 150 until the control is resized.
            InitializeComponent();

            // ResizeRedraw repaints the whole control on resize, while DoubleBuffer together with
            // AllPaintingInWmPaint draws each frame off screen to avoid flicker.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            blackPen = new Pen(Color.Black, 1);
            graduationLenght = 6;
            graduationDistance = 0;
            middleBrush = new SolidBrush(Color.FromArgb(230, 230, 230));
            middleRadius = radius - graduationLenght - graduationDistance;
            arrowPen = new Pen(Color.Black, 3);

            indicatorPen = new Pen(Color.Black, 3);
            indicatorBrush = new SolidBrush(Color.Black);
            indicatorLength = middleRadius / 2;
            // With f at 0 this is half the current client height, the same center that
            // CalculMiddle computes.
            f = (this.ClientSize.Height - f) / 2;
            knobMiddle = new Point(this.ClientSize.Width / 2, (int)f);
            // The needle starts at the low end of the arc, which corresponds to Value equal to
            // MinValue.
            currentPos = minAngle;
            UpdateTick();
        }

        ~LVSynchroMeter()
        {
            blackPen.Dispose();
            middleBrush.Dispose();
            indicatorPen.Dispose();
            indicatorBrush.Dispose();
        }

        #region Properties
        /// <summary>
        /// Middle color
        /// </summary>
        [ComVisibleAttribute(true)]
        public Color MiddleColor
        {
            [ComVisibleAttribute(true)]
            set {
                // OnPaint fills the middle disk while holding this same lock, so the color never
                // changes partway through a fill; Refresh then repaints at once so the new color
                // shows.
                lock (middleBrush) 
                { 
                    middleBrush.Color = value; 
                }
                
                Refresh(); 
            }
        }

        /// <summary>
        /// Indicator color
        /// </summary>
        [ComVisibleAttribute(true)]
        public Color IndicatorColor
        {
            [ComVisibleAttribute(true)]
            set { 
                // The pen and the brush are locked separately, matching OnPaint; the needle line
                // and the hub disk both take this color.
                lock (indicatorPen) 
                {
                    indicatorPen.Color = value;
                }

                lock (indicatorBrush)
                {
                    indicatorBrush.Color = value;
                }

                Refresh();
            }
        }

        private float minAngle;

        /// <summary>
        /// Minimum angle on the scale
        /// </summary>
        [ComVisibleAttribute(true)]
        public float MinAngle
        {
            [ComVisibleAttribute(true)]
            get {return minAngle;}
            [ComVisibleAttribute(true)]
            set {
                // Only the lower bound is enforced here, so a needle already above the new minimum
                // keeps its angle, and what Value reports shifts accordingly.
                minAngle = value;
                if (currentPos < minAngle)
                {
                    currentPos = minAngle;
                }
                UpdateTick();
            }
        }

        private float maxAngle;

        /// <summary>
        /// Maximum angle on the scale
        /// </summary>
        [ComVisibleAttribute(true)]
        public float MaxAngle
        {
            [ComVisibleAttribute(true)]
            get {return maxAngle;}
            [ComVisibleAttribute(true)]
            set {
                // Only the upper bound is enforced here, so a needle already below the new maximum
                // keeps its angle.
                maxAngle = value;
                if (currentPos > maxAngle)
                {
                    currentPos = maxAngle;
                }
                UpdateTick();
            }
        }

        /// <summary>
        /// Minimum value read on the scale
        /// </summary>
        [ComVisibleAttribute(true)]
        public float MinValue
        {
            [ComVisibleAttribute(true)]
            get{return minValue;}
            // Changing MinValue or MaxValue neither moves the needle nor repaints. Only what Value
            // reads back changes, because the getter maps the stored angle through the current
            // value range.
            [ComVisibleAttribute(true)]
            set{minValue=value;}
        }

        private float maxValue;

        /// <summary>
        /// Maximum value read on the scale
        /// </summary>
        [ComVisibleAttribute(true)]
        public float MaxValue
        {
            [ComVisibleAttribute(true)]
            get {return maxValue;}
            [ComVisibleAttribute(true)]
            set {
                maxValue = value; 
            }
        }

        /// <summary>
        /// Value read on the scale
        /// </summary>
        [ComVisibleAttribute(true)]
        public float Value
        {
            [ComVisibleAttribute(true)]
            get { return (currentPos - minAngle) * (maxValue - minValue) / (maxAngle - minAngle) + minValue; }
            [ComVisibleAttribute(true)]
            set {
                // Input at or beyond either end snaps the needle to that end of the arc, so
                // out-of-range values pin the needle rather than wrapping around.
                if (value <= minValue)
                {
                    CurrentPos = minAngle;
                }
                else if (value >= maxValue)
                {
                    CurrentPos = maxAngle;
                }
                else
                {
                    // Linear map from value to angle; with the defaults, Value 90 gives 90 * 360 /
                    // 360 - 180 = -90 degrees.
                    CurrentPos = (value - minValue) * (maxAngle - minAngle) / (maxValue - minValue) + minAngle;
                }
                LVThreadSafe.Refresh(this);

            }
        }

        private bool tickMarkVisible;

        /// <summary>
        /// Tick visibility property.
        /// </summary>
        [ComVisibleAttribute(true)]
        public bool TickMarkVisible
        {
            [ComVisibleAttribute(true)]
            get {return tickMarkVisible;}
            [ComVisibleAttribute(true)]
            set {
                // Toggling visibility still rebuilds the tick points, but OnPaint uses them only
                // while this flag is true.
                tickMarkVisible = value;
                UpdateTick();
            }
        }

        private float tickMarkDegre;

        /// <summary>
        /// Tick angle between two ticks
        /// </summary>
        [ComVisibleAttribute(true)]
        public float TickMarkDegre
        {
            [ComVisibleAttribute(true)]
            get {return tickMarkDegre;}
            [ComVisibleAttribute(true)]
            set {
                // Spacing is in degrees, so a smaller value gives more ticks; 10 over a 360-degree
                // arc gives 36 + 1 = 37 tick lines.
                tickMarkDegre = value;
                UpdateTick();
            }
        }

        private float radius;

        /// <summary>
        /// Indicator radius property
        /// </summary>
        [ComVisibleAttribute(true)]
        public float Radius
        {
            [ComVisibleAttribute(true)]
            get {return radius;}
            [ComVisibleAttribute(true)]
            set 
            {
                radius = value;
                // Keeping middleRadius in step is what makes the ticks sit on the edge of the
                // disk, and UpdateTick must follow because it caches points computed from
                // middleRadius.
                middleRadius = radius - graduationLenght - graduationDistance;
                indicatorLength = middleRadius / 2;
                UpdateTick();
            }
        }

        private string slowText;

        private string fastText;
        private string genText;
        private string netText;
        private Font textFont;
        private Font angleFont;
        private float circleD;

        /// <summary>
        /// Scale's font style
        /// </summary>
        [ComVisibleAttribute(true)]
        public Font TextFont
        {
            [ComVisibleAttribute(true)]
            get { return textFont; }
            [ComVisibleAttribute(true)]
            set { textFont = value; CalculMiddle(); }
        }

        /// <summary>
        /// Minimum value label text
        /// </summary>
        [ComVisibleAttribute(true)]
        public string MinText
        {
            [ComVisibleAttribute(true)]
            get {return slowText;}
            // Sets the label that OnPaint draws to the left, a quarter radius from center and half
            // a radius above it; MaxText sets the matching label on the right.
            [ComVisibleAttribute(true)]
            set {slowText=value;this.Refresh();}
        }

        /// <summary>
        /// Maximum value label text
        /// </summary>
        [ComVisibleAttribute(true)]
        public string MaxText
        {
            [ComVisibleAttribute(true)]
            get {return fastText;}
            [ComVisibleAttribute(true)]
            set {fastText=value;this.Refresh();}
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tick count is the arc span divided by the spacing, truncated, plus one for the
        /// starting tick, and spans over 360 degrees are capped at one full turn. With the defaults
        /// (span 360, spacing 15) that is 24 + 1 = 25 ticks, or 50 points.
        /// </summary>
        private void UpdateTick()
        {
            int numberTicks;
            if (maxAngle - minAngle > 360)
            {
                numberTicks = (int)(360 / tickMarkDegre);
            }
            else
            {
                numberTicks = (int)((maxAngle - minAngle) / tickMarkDegre);
            }
            tickPoints = new Point[(numberTicks + 1) * 2];
            for (int i = 0; i < numberTicks + 1; i++)
            {
                // Angles start at minAngle, step by tickMarkDegre and get 90 degrees added.
                // Because screen Y grows downward, an angle of 0 points straight down, so the
                // default minAngle of -180 puts the first tick straight up.
                tickPoints[i * 2] = new Point((int)(knobMiddle.X + (middleRadius + graduationLenght + graduationDistance) * Math.Cos(tickMarkDegre * i * (Math.PI / 180) + minAngle * (Math.PI / 180) + Math.PI / 2)), (int)(knobMiddle.Y + (middleRadius + graduationLenght + graduationDistance) * Math.Sin(tickMarkDegre * i * (Math.PI / 180) + minAngle * (Math.PI / 180) + Math.PI / 2)));
                // The inner end sits at middleRadius + graduationDistance, which makes each tick
                // graduationLenght (6 pixels) long.
                tickPoints[i * 2 + 1] = new Point((int)(knobMiddle.X + (middleRadius + graduationDistance) * Math.Cos(tickMarkDegre * i * (Math.PI / 180) + minAngle * (Math.PI / 180) + Math.PI / 2)), (int)(knobMiddle.Y + (middleRadius + graduationDistance) * Math.Sin(tickMarkDegre * i * (Math.PI / 180) + minAngle * (Math.PI / 180) + Math.PI / 2)));
            }
            LVThreadSafe.Refresh(this);
        }

        /// <summary>
        /// The setter clamps into minAngle..maxAngle and does nothing when the value is unchanged;
        /// it does not repaint, because the Value setter does that.
        /// </summary>
        private float CurrentPos
        {
            get { return currentPos; }
            set
            {
                if (currentPos != value)
                {
                    currentPos = value;
                    if (currentPos > maxAngle)
                    {
                        currentPos = maxAngle;
                    }
                    if (currentPos < minAngle)
                    {
                        currentPos = minAngle;
                    }
                }
            }
        }

        private void CalculMiddle()
        {
            float f = 0;
            f = this.ClientSize.Height;
            // (H - middleRadius) / 2 + middleRadius / 2 reduces to H / 2, so the center is the
            // middle of the client area whatever the radius.
            f = (f - middleRadius) / 2 + middleRadius / 2;

            knobMiddle = new Point(this.ClientSize.Width / 2, (int)(f));
            UpdateTick();
        }

        /// <summary>
        /// Size is assigned before Resize is subscribed, so this initial size change does not call
        /// OnResize.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "LVSynchroMeter";
            this.Size = new System.Drawing.Size(112, 152);

            this.Resize += new EventHandler(OnResize);
            this.Paint += new PaintEventHandler(OnPaint);
        }

        /// <summary>
        /// The radius fits the smaller of the height and the width less 80 pixels, which leaves
        /// width for the terminal circles and letters near each side edge, and then subtracts a
        /// 35-pixel margin. A 400 x 300 client gives 300 &lt; 320, so Radius = 150 - 35 = 115 with
        /// a 280-pixel frame; 300 x 300 gives 220 / 2 - 35 = 75.
        /// </summary>
        void OnResize(object sender, EventArgs e)
        {
            if (this.ClientSize.Height < (this.ClientSize.Width - 80))
            {
                Radius = (this.ClientSize.Height / 2f) - 35;
            }
            else
            {
                Radius = ((this.ClientSize.Width - 80) / 2f) - 35;
            }
            frameHeight = radius * 2 + 50;
            frameWidth = radius * 2 + 50;
            // This runs after the radius and frame are set. It rebuilds the ticks around the new
            // center, replacing the set the Radius setter built around the old one.
            CalculMiddle();
        }

        /// <summary>
        /// Drawing order is frame and terminals, filled disk, disk outline, text, arrows, needle,
        /// hub, then ticks, and later items cover earlier ones. Any exception is swallowed by the
        /// empty catch, so the rest of that frame is simply not drawn.
        /// </summary>
        void OnPaint(object sender, PaintEventArgs e)
        {
            try
            {
                lock (blackPen)
                {
                    // The measured size of netText is reused to center every side label vertically
                    // and to right-align netText itself against the right edge.
                    SizeF stringSize;


                    //middle draw
                    stringSize = e.Graphics.MeasureString(netText, textFont);
                    e.Graphics.DrawRectangle(blackPen, knobMiddle.X - (int)frameWidth / 2, knobMiddle.Y - (int)frameHeight / 2, (int)frameWidth, (int)frameHeight);
                    // Terminal circles of diameter circleD sit 20 pixels in from each side, a
                    // quarter of the frame height above and below center; the lines that follow
                    // join each one to the nearest frame edge.
                    e.Graphics.DrawEllipse(blackPen, 20, knobMiddle.Y - (int)(frameHeight / 4) - (circleD / 2), circleD, circleD);
                    e.Graphics.DrawEllipse(blackPen, 20, knobMiddle.Y + (int)(frameHeight / 4) - (circleD / 2), circleD, circleD);
                    e.Graphics.DrawEllipse(blackPen, this.ClientSize.Width - 20 - circleD, knobMiddle.Y - (int)(frameHeight / 4) - (circleD / 2), circleD, circleD);
                    e.Graphics.DrawEllipse(blackPen, this.ClientSize.Width - 20 - circleD, knobMiddle.Y + (int)(frameHeight / 4) - (circleD / 2), circleD, circleD);
                    e.Graphics.DrawLine(blackPen, 20 + circleD, knobMiddle.Y - (int)(frameHeight / 4), knobMiddle.X - (int)frameWidth / 2, knobMiddle.Y - (int)(frameHeight / 4));
                    e.Graphics.DrawLine(blackPen, 20 + circleD, knobMiddle.Y + (int)(frameHeight / 4), knobMiddle.X - (int)frameWidth / 2, knobMiddle.Y + (int)(frameHeight / 4));
                    e.Graphics.DrawLine(blackPen, this.ClientSize.Width - 20 - circleD, knobMiddle.Y - (int)(frameHeight / 4), knobMiddle.X + (int)frameWidth / 2, knobMiddle.Y - (int)(frameHeight / 4));
                    e.Graphics.DrawLine(blackPen, this.ClientSize.Width - 20 - circleD, knobMiddle.Y + (int)(frameHeight / 4), knobMiddle.X + (int)frameWidth / 2, knobMiddle.Y + (int)(frameHeight / 4));
                    // Letters A and B go at the left edge beside the left circles, and C and D go
                    // 20 pixels in from the right edge.
                    e.Graphics.DrawString("A", textFont, blackPen.Brush, 0, knobMiddle.Y - (int)(frameHeight / 4) - stringSize.Height / 2);
                    e.Graphics.DrawString("B", textFont, blackPen.Brush, 0, knobMiddle.Y + (int)(frameHeight / 4) - stringSize.Height / 2);
                    e.Graphics.DrawString("C", textFont, blackPen.Brush, this.ClientSize.Width - 20, knobMiddle.Y - (int)(frameHeight / 4) - stringSize.Height / 2);
                    e.Graphics.DrawString("D", textFont, blackPen.Brush, this.ClientSize.Width - 20, knobMiddle.Y + (int)(frameHeight / 4) - stringSize.Height / 2);
                    e.Graphics.DrawString(genText, textFont, blackPen.Brush, 0, knobMiddle.Y - stringSize.Height / 2);
                    e.Graphics.DrawString(netText, textFont, blackPen.Brush, this.ClientSize.Width - stringSize.Width, knobMiddle.Y - stringSize.Height / 2);
                }

                lock (middleBrush)
                {
                    // The disk is filled before its outline is drawn so that the fill does not
                    // cover the outline.
                    e.Graphics.FillEllipse(middleBrush, knobMiddle.X - (int)middleRadius, knobMiddle.Y - (int)middleRadius, middleRadius * 2, middleRadius * 2);
                }


                lock (blackPen)
                {
                    e.Graphics.DrawEllipse(blackPen, knobMiddle.X - (int)middleRadius, knobMiddle.Y - (int)middleRadius, middleRadius * 2, middleRadius * 2);
                }

                lock (blackPen)
                {
                    //min-max values
                    SizeF stringSize = e.Graphics.MeasureString(slowText, textFont);
                    // Each label is centered horizontally on its point by subtracting half its
                    // measured width.
                    Point point = new Point(knobMiddle.X- (int)(middleRadius/4), knobMiddle.Y - (int)(middleRadius /2));
                    e.Graphics.DrawString(slowText, textFont, blackPen.Brush, point.X - stringSize.Width / 2, point.Y);

                    stringSize = e.Graphics.MeasureString(fastText, textFont);
                    point = new Point(knobMiddle.X + (int)(middleRadius/4), knobMiddle.Y - (int)(middleRadius /2));
                    e.Graphics.DrawString(fastText, textFont, blackPen.Brush, point.X - stringSize.Width / 2, point.Y);

                    //angles value
                    for (int degrees = -180; degrees < 180; degrees += 15)
                    {
                        // Labels run every 15 degrees from -180 up to 165; 180 is left out because
                        // it lands on the same spot as -180. Absolute values give both halves
                        // positive numbers. Each label sits middleRadius + 20 out and 5 pixels
                        // higher, with 90 degrees subtracted, so degree 0 is straight up.
                        int absDegrees = Math.Abs(degrees);
                        string text = absDegrees.ToString();
                        stringSize = e.Graphics.MeasureString(text + "°", angleFont);
                        int cx = (int)(knobMiddle.X + (middleRadius + 20) * Math.Cos((degrees * (Math.PI / 180)) - (Math.PI / 2)));
                        int cy = (int)(knobMiddle.Y-5 + (middleRadius + 20) * Math.Sin((degrees * (Math.PI / 180)) - (Math.PI / 2)));
                        point = new Point(cx, cy);
                        e.Graphics.DrawString(text + "°", angleFont, blackPen.Brush, point.X - stringSize.Width / 2, point.Y);
                    }

                }


                lock (arrowPen)
                {
                    // Both arcs have radius three quarters of middleRadius. GDI+ measures start
                    // and sweep angles in degrees clockwise from the positive X axis, so this arc
                    // starts at 210 and sweeps 30. Its arrowhead is two strokes from a point at
                    // that radius to points at 0.8 and 0.7 of middleRadius at a fixed angle given
                    // in radians.
                    e.Graphics.DrawArc(arrowPen, (int)(knobMiddle.X - middleRadius * (3.0 / 4.0)), (int)(knobMiddle.Y - middleRadius * (3.0 / 4.0)), middleRadius * (3.0f / 2.0f), middleRadius * (3.0f / 2.0f), 210, 30);

                    int pt1x = (int)(knobMiddle.X + middleRadius * 3 / 4 * Math.Cos(5.7595865315812871));
                    int pt1y = (int)(knobMiddle.Y + middleRadius * 3 / 4 * Math.Sin(5.7595865315812871));

                    int pt2x = (int)(knobMiddle.X + middleRadius * 0.8f * Math.Cos(5.58505360638185));
                    int pt2y = (int)(knobMiddle.Y + middleRadius * 0.8f * Math.Sin(5.58505360638185));

                    int pt3x = (int)(knobMiddle.X + middleRadius * 0.7f * Math.Cos(5.58505360638185));
                    int pt3y = (int)(knobMiddle.Y + middleRadius * 0.7f * Math.Sin(5.58505360638185));


                    e.Graphics.DrawLine(arrowPen, new Point(pt1x, pt1y), new Point(pt2x, pt2y));
                    e.Graphics.DrawLine(arrowPen, new Point(pt1x, pt1y), new Point(pt3x, pt3y));


                    e.Graphics.DrawArc(arrowPen, (int)(knobMiddle.X - middleRadius * (3.0 / 4.0)), (int)(knobMiddle.Y - middleRadius * (3.0 / 4.0)), middleRadius * (3.0f / 2.0f), middleRadius * (3.0f / 2.0f), 300, 30);


                    // Subtracting the offsets from the center places each point diametrically
                    // opposite its angle, which puts the second arrowhead on the other side of the
                    // dial.
                    pt1x = (int)(knobMiddle.X - middleRadius * 3 / 4 * Math.Cos(6.8067840827778847));
                    pt1y = (int)(knobMiddle.Y - middleRadius * 3 / 4 * Math.Sin(6.8067840827778847));
                    pt2x = (int)(knobMiddle.X - middleRadius * 0.8f * Math.Cos(6.9813170079773181));
                    pt2y = (int)(knobMiddle.Y - middleRadius * 0.8f * Math.Sin(6.9813170079773181));
                    pt3x = (int)(knobMiddle.X - middleRadius * 0.7f * Math.Cos(6.9813170079773181));
                    pt3y = (int)(knobMiddle.Y - middleRadius * 0.7f * Math.Sin(6.9813170079773181));


                    e.Graphics.DrawLine(arrowPen, new Point(pt1x, pt1y), new Point(pt2x, pt2y));
                    e.Graphics.DrawLine(arrowPen, new Point(pt1x, pt1y), new Point(pt3x, pt3y));
                
                }


                lock (indicatorPen)
                {
                   
                    // The needle tip sits at 95% of middleRadius and uses the same +90-degree
                    // offset as the ticks. With the default ranges, Value 0 points the needle at
                    // the top label "0", and Value 90 points it right at the label "90".
                    int x   = knobMiddle.X + (int)(middleRadius * 0.95 * Math.Cos(((((double)currentPos)) * (Math.PI / 180)) + (Math.PI / 2)));
                    int y   = knobMiddle.Y + (int)(middleRadius * 0.95 * Math.Sin(((((double)currentPos)) * (Math.PI / 180)) + (Math.PI / 2)));
                    int wx  = (int)(knobMiddle.X);
                    int wy  = (int)(knobMiddle.Y);
                   
                    e.Graphics.DrawLine(indicatorPen, new Point(x, y), new Point(wx, wy));
                }

                lock (indicatorBrush)
                {
                    // The hub disk has radius middleRadius / 15 and is drawn after the needle, so
                    // it covers the needle's base.
                    e.Graphics.FillEllipse(indicatorBrush,
                                    knobMiddle.X - middleRadius / 15.0f,
                                    knobMiddle.Y - middleRadius / 15.0f,
                                    middleRadius / 15.0f * 2,
                                    middleRadius / 15.0f * 2);
                }

                if (tickMarkVisible)
                {
                    // Steps by two through the pairs built by UpdateTick; the ticks are drawn last
                    // so they sit over the edge of the disk.
                    for (int i = 0; i < tickPoints.Length; i += 2)
                    {
                        lock (blackPen)
                        {
                            e.Graphics.DrawLine(blackPen, tickPoints[i], tickPoints[i + 1]);
                        }
                    }

                }
            }
            catch
            {
            }
        }
    }
}
