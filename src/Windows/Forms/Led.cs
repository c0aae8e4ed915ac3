/*
 * Draws a round indicator light in a user control, with a text label to its right. The circle's
 * diameter is the client height, so the height sets the light's size and the label sits past the
 * circle. Setting the color, the lit state or the text calls Refresh to repaint at once, and
 * setting the text also resets the control's width to fit the label. OnPaint fills the circle with
 * a path gradient whose colors depend on whether the light is on.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Restitution des éléments graphiques de visualisation
    /// </summary>
    internal class Led : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Création d'une instance d'un objet LED
        /// </summary>
        public Led() : base()
        {
            ledColor = Color.Green;

            this.pen = new Pen(Color.Black);

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // These styles send all painting through OnPaint with double buffering, and
            // ResizeRedraw repaints the whole control on resize, which matters because the
            // circle's size follows the height.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // This must come after InitializeComponent, which creates textLabel. The label starts
            // TEXT_OFFSET pixels right of the circle and about half the height down; a 20 pixel
            // client height puts it at (30, 5).
            this.textLabel.Location = new Point(this.ClientRectangle.Height + TEXT_OFFSET, this.ClientRectangle.Height / 2 - 5);
        }

        //Private constants
        private const int TEXT_OFFSET = 10;

        private Color ledColor;
        /// <summary>
        /// False until set, so a new LED draws in its off colors.
        /// </summary>
        private bool lightedLED;
        private Pen pen;

        #region Components
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label textLabel;
        #endregion
        #region Public members
        /// <summary>
        /// Définition de la couleur de la LED.
        /// </summary>
        public System.Drawing.Color LedColor
        {
            get
            {
                return this.ledColor;
            }
            set
            {
                this.ledColor = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Chooses between the lit and the off gradient in OnPaint.
        /// </summary>
        public bool LightedLED
        {
            get
            {
                return this.lightedLED;
            }
            set
            {
                this.lightedLED = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Définition du texte utilisé pour la LED
        /// </summary>
        public string TextLED
        {
            get
            {
                return this.textLabel.Text;
            }
            set
            {
                this.textLabel.Text = value;

                // Keeps the height and sets the width to circle plus gap plus label width, so the
                // text stays inside the control.
                this.ClientSize = new Size(this.ClientRectangle.Height + TEXT_OFFSET + this.textLabel.Width, this.ClientRectangle.Height);

                this.Refresh();
            }
        }
        #endregion Public members
        #region MembersMethods
        /// <summary>
        /// Dessin de la LED
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Classe parente appelée avant tout dessin
            base.OnPaint(e);
            try
            {
                // Dessin de l'item

                Color backgroundColor = Color.White;
                // The off state darkens the LED color: the center keeps 55% of each channel and
                // the edge 25%, so green (0,128,0) gives a (0,70,0) center and a (0,32,0) edge.
                Color backgroundColorOff = Color.FromArgb((int)(ledColor.R * 0.55), (int)(ledColor.G * 0.55), (int)(ledColor.B * 0.55));
                Color surroundColorOff = Color.FromArgb((int)(ledColor.R * 0.25), (int)(ledColor.G * 0.25), (int)(ledColor.B * 0.25));

                Rectangle rect = this.ClientRectangle;

                int diameter = rect.Height;

                Rectangle gradientRectangle = new Rectangle(0, 0, diameter, diameter);

                GraphicsPath gradientPath = new GraphicsPath();
                gradientPath.AddEllipse(gradientRectangle);

                Brush gradientBrush = (Brush)(new PathGradientBrush(gradientPath));

                // The integer half-width times 0.75 moves the bright spot up and left of the true
                // center; a 20 pixel diameter puts it at (7.5, 7.5) instead of (10, 10).
                float centerX = (gradientRectangle.Right - gradientRectangle.Left) / 2 * 0.75f + gradientRectangle.Left;
                float centerY = (gradientRectangle.Bottom - gradientRectangle.Top) / 2 * 0.75f + gradientRectangle.Top;
                ((PathGradientBrush)gradientBrush).CenterPoint = new PointF(centerX, centerY);

                if (this.LightedLED)
                {
                    ((PathGradientBrush)gradientBrush).CenterColor = backgroundColor;
                    ((PathGradientBrush)gradientBrush).SurroundColors = new Color[] { ledColor };
                }
                else
                {
                    ((PathGradientBrush)gradientBrush).CenterColor = backgroundColorOff;
                    ((PathGradientBrush)gradientBrush).SurroundColors = new Color[] { surroundColorOff };
                }

                // A width and height of diameter - 1 keep the filled circle and its outline within
                // the diameter-by-diameter square at the control's left edge.
                e.Graphics.FillEllipse(gradientBrush, 0, 0, diameter - 1, diameter - 1);
                e.Graphics.DrawEllipse(this.pen, 0, 0, diameter - 1, diameter - 1);

                gradientBrush.Dispose();
            }
            catch { }
        }
        #endregion MembersMethods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only when Dispose is called explicitly, not from the
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Led));
            this.textLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textLabel
            // 
            resources.ApplyResources(this.textLabel, "textLabel");
            this.textLabel.Name = "textLabel";
            // 
            // Led
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textLabel);
            this.Name = "Led";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Component Designer generated code
    }
}
