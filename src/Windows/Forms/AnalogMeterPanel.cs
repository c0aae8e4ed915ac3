/*
 * Draws an analog gauge as a WinForms user control: an arc opening upward, nbDivision + 1 ticks,
 * either min, max and center labels or two resource bitmaps at the arc ends, a units label, and a
 * needle. Every public property setter stores its value and calls Refresh, so the whole gauge is
 * redrawn by OnPaint, which InitializeComponent hooks to the Paint event. The printed labels come
 * from Min and Max, while the needle is scaled between ScaleMin and ScaleMax, so the two ranges
 * are independent. The two pens are created once and kept in step with NeedleColor and ForeColor,
 * and OnPaint locks them while it draws.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms {
    /// <summary>
    /// Description résumée de AnalogMeterPanel.
    /// </summary>
    internal class AnalogMeterPanel : System.Windows.Forms.UserControl {
        #region Private attributes
        /// <summary>
        /// Created in the constructor and recoloured in place by the NeedleColor setter rather than
        /// replaced.
        /// </summary>
        private Pen needlePen;
        /// <summary>
        /// Used for the arc, the ticks and all text; its colour follows ForeColor.
        /// </summary>
        private Pen backPen;
        private double val;
        private double min;
        /// <summary>
        /// Lower end of the needle's range; Min only changes the printed label.
        /// </summary>
        private double scaleMin;

        private bool showCeterTag;
        private bool showSymbols;
        #endregion
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Constructors
        public AnalogMeterPanel() {
            this.unitsTag = "%";
            this.max = 100;
            this.scaleMax = 100;
            this.showMinTag = true;
            this.showMaxTag = true;
            this.showNeedle = true;
            this.needleColor = Color.Black;
            this.angle = 45;
            this.nbDivision = 10;
            this.tickLength = 3;
            this.bigTickLength = 6;


            // The pens must exist before InitializeComponent, because setting ForeColor there
            // raises OnForeColorChanged, which locks and recolours backPen.
            needlePen = new Pen(needleColor);
            backPen = new Pen(ForeColor);

            InitializeComponent();

            // ResizeRedraw is needed because every coordinate in OnPaint is derived from the
            // client width and height.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The pens are released only here; Dispose(bool) releases only components.
        /// </summary>
        ~AnalogMeterPanel() {
            needlePen.Dispose();
            backPen.Dispose();
        }
        #endregion

        #region Public Properties
        [System.ComponentModel.Category("Value")]
        public double Value {
            get {
                return val;
            }
            // Any value is accepted; values outside ScaleMin..ScaleMax push the needle past the
            // ends of the arc, since OnPaint does not clamp them.
            set {
                val = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        private string unitsTag = null;
        public string UnitsTag {
            get {
                return unitsTag;
            }
            set {
                unitsTag = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        public double Min {
            get {
                return min;
            }
            set {
                min = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        private double max = 100;
        public double Max {
            get {
                return max;
            }
            set {
                max = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        private double scaleMax = 100;
        public double ScaleMin {
            get {
                return scaleMin;
            }
            set {
                scaleMin = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        public double ScaleMax {
            get {
                return scaleMax;
            }
            set {
                scaleMax = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        public bool ShowCeterTag {
            get {
                return showCeterTag;
            }
            set {
                showCeterTag = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        private bool showMinTag = true;
        public bool ShowMinTag {
            get {
                return showMinTag;
            }
            set {
                showMinTag = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        private bool showMaxTag = true;
        public bool ShowMaxTag {
            get {
                return showMaxTag;
            }
            set {
                showMaxTag = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        private bool showNeedle = true;
        public bool ShowNeedle {
            get {
                return showNeedle;
            }
            set {
                showNeedle = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Value")]
        public bool ShowSymbols {
            get {
                return showSymbols;
            }
            set {
                showSymbols = value;
                Refresh();
            }
        }
        [System.ComponentModel.Category("Display")]
        private Color needleColor = Color.Black;
        /// <summary>
        /// The pen is locked while its colour changes so that a paint in progress, which locks the
        /// same pen, never sees a half-applied change.
        /// </summary>
        public Color NeedleColor {
            get {
                return needleColor;
            }
            set {
                needleColor = value;
                lock (needlePen) {
                    needlePen.Color = needleColor;
                }
                Refresh();
            }
        }

        /// <summary>
        /// Half of the gauge's opening, in degrees; the ticks span 2 * angle centred on straight
        /// up.
        /// </summary>
        private double angle = 45.0;
        private int nbDivision = 10, tickLength = 3, bigTickLength = 6;


        /// <summary>
        /// Keeps backPen in step with ForeColor, so the arc, ticks and labels change colour
        /// together.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e) {
            base.OnForeColorChanged(e);

            lock (backPen) {
                backPen.Color = this.ForeColor;
            }
            Refresh();
        }

        #endregion
        #region Private Methods
        private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e) {
            // Chosen so that radius * cos(90° - angle) equals 2/5 of the width, making the arc's
            // end points sit 40% of the width either side of centre. Example with angle 45 and
            // width 200: cos 45° ≈ 0.7071, radius ≈ 400 / 3.536 ≈ 113.1.
            double radius = 2.0 * ClientRectangle.Width / (5.0 * Math.Cos((Math.PI / 2.0) - Math.PI * angle / 180.0));
            int x = (int)((ClientRectangle.Width / 2.0) - radius);
            // The bounding square starts 13/40 of the height down. With height 92, y = 29 and x =
            // (int)(100 - 113.1) = -13, so the centre is (100, 142), below the control, and only
            // the top of the circle is visible.
            int y = (int)((13.0 * ClientRectangle.Height / 40.0));

            Point center = new Point((int)Math.Round((double)(x + radius)), (int)Math.Round((double)(y + radius)));

            // On commence à 270°-angle.
            double start = Math.PI * (270.0 - angle) / 180.0;
            // Angle between neighbouring ticks, in radians: 2 * 45 / 10 = 9° by default, so ticks
            // fall at 225°, 234°, … 315° in GDI+'s clockwise-from-right angles.
            double division = Math.PI * (2.0 * angle / nbDivision) / 180.0;

            lock (backPen) {
                // The arc uses a fixed 225° start and 90° sweep, which lines up with the ticks
                // only when angle is 45.
                e.Graphics.DrawArc(backPen, new Rectangle(x, y, (int)(2.0 * radius), (int)(2.0 * radius)), 225, 90);

                for (int i = 0; i <= nbDivision; i++) {
                    int l;
                    // On dessine une graduation sur deux de plus grande taille.
                    if (i == 0 || i == nbDivision)
                        l = bigTickLength;
                    else if ((nbDivision / 2 == i) && (nbDivision % 2 == 0))
                        l = bigTickLength;
                    else
                        l = tickLength;

                    // Each tick starts on the circle and extends outward by l pixels along the
                    // same radius.
                    e.Graphics.DrawLine(
                       backPen,
                       new Point((int)Math.Round(radius * Math.Cos(start + i * division)) + center.X,
                       (int)Math.Round(radius * Math.Sin(start + i * division)) + center.Y),
                       new Point((int)Math.Round((radius + l) * Math.Cos(start + i * division)) + center.X,
                       (int)Math.Round((radius + l) * Math.Sin(start + i * division)) + center.Y));
                }

                // The bitmaps are loaded from the assembly's resources on every paint and disposed
                // right after drawing.
                if (showSymbols) {

                    ResourceManager rm = new ResourceManager("RaltaLia.Windows.Forms.Bitmaps", this.GetType().Assembly);
                    Bitmap inductance = (Bitmap)rm.GetObject("inductance");
                    Bitmap capacitance = (Bitmap)rm.GetObject("capacitance");

                    e.Graphics.DrawImage(inductance, new Point((int)Math.Round(radius * Math.Cos(start)) + center.X - inductance.Width / 2, (int)Math.Round(radius * Math.Sin(start)) + center.Y + 6));
                    e.Graphics.DrawImage(capacitance, new Point((int)Math.Round(radius * Math.Cos(start + 2.0 * (Math.PI * angle / 180.0))) + center.X - capacitance.Width / 2, (int)Math.Round(radius * Math.Sin(start + 2.0 * (Math.PI * angle / 180.0))) + center.Y + 4));
                    inductance.Dispose();
                    capacitance.Dispose();
                }
                else {
                    // Labels are centred horizontally under each end tick by subtracting half
                    // their measured width, 2 pixels below the arc.
                    if(showMinTag) {
                        string strMin = min.ToString();
                        e.Graphics.DrawString(strMin, Font, backPen.Brush, new PointF(
                        (int)Math.Round(radius * Math.Cos(start)) + center.X - (int)(e.Graphics.MeasureString(strMin, Font).Width / 2),
                            (int)Math.Round(radius * Math.Sin(start)) + center.Y + 2
                            ));
                    }

                    if(showMaxTag) {
                        string strMax = max.ToString();
                        e.Graphics.DrawString(strMax, Font, backPen.Brush, new PointF(
                            (int)Math.Round(radius * Math.Cos(start+2.0 * (Math.PI * angle / 180.0))) + center.X-(int)(e.Graphics.MeasureString(strMax, Font).Width/2),
                            (int)Math.Round(radius * Math.Sin(start+2.0 * (Math.PI * angle / 180.0))) + center.Y + 2
                            ));
                    }
                }
                // The centre value is the midpoint of Min and Max rounded to an integer, e.g. Min
                // 0 and Max 100 give "50"; in symbol mode it is always "100".
                if (showCeterTag) {
                    String strCeterValue = "";
                    if (!showSymbols) {
                        strCeterValue = ((int)Math.Round(((max - min) / 2) + min)).ToString();
                    } else {
                        strCeterValue = "100";
                    }
                    e.Graphics.DrawString(strCeterValue, Font, backPen.Brush, new PointF(
                        (int)Math.Round(radius * Math.Cos(start + Math.PI * angle / 180.0)) + center.X - (int)(e.Graphics.MeasureString(strCeterValue, Font).Width / 2),
                        (int)Math.Round(radius * Math.Sin(start + Math.PI * angle / 180.0)) + center.Y - (int)e.Graphics.MeasureString(strCeterValue, Font).Height - bigTickLength - 2
                        ));
                }
                // Drawn just below the top of the arc, under the centre tick.
                if (unitsTag != "") {
                    e.Graphics.DrawString(unitsTag, Font, backPen.Brush, new PointF(
                        (int)Math.Round(radius * Math.Cos(start + Math.PI * angle / 180.0)) + center.X - (int)(e.Graphics.MeasureString(unitsTag, Font).Width / 2),
                        (int)Math.Round(radius * Math.Sin(start + Math.PI * angle / 180.0)) + center.Y + 4
                        ));
                }

                // A zero needle range would divide by zero, so the needle is skipped in that case.
                if (showNeedle && (scaleMax - scaleMin) != 0) {
                    // Fraction of the needle range times the 2 * angle span, in radians. Example:
                    // ScaleMin 0, ScaleMax 100, Value 25, angle 45 gives 0.25 * 90° = 22.5°,
                    // pointing the needle at 247.5°.
                    double teta2 = Math.PI * ((val - scaleMin) / (scaleMax - scaleMin)) * ((2.0 * angle) / 180.0);

                    lock (needlePen) {
                        // The needle runs from the centre to the outer end of the long ticks.
                        e.Graphics.DrawLine(
                            needlePen,
                            center,
                            new Point((int)Math.Round((double)(radius + bigTickLength) * Math.Cos(start + teta2)) + center.X,
                            (int)Math.Round((double)(radius + bigTickLength) * Math.Sin(start + teta2)) + center.Y));
                    }
                }
            }
        }

        private void OnClick(object sender, System.EventArgs e) {
        }

        private void OnResize(object sender, System.EventArgs e) {
        }
        #endregion
        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants
        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // AnalogMeterPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.ForeColor = System.Drawing.Color.Gray;
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Name = "AnalogMeterPanel";
            this.Size = new System.Drawing.Size(200, 92);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.Click += new System.EventHandler(this.OnClick);
            this.Resize += new System.EventHandler(this.OnResize);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
