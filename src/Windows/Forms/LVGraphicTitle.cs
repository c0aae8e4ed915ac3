namespace RaltaLia.Windows.Forms
{
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Graphical class used to display text in a form
    /// </summary>
    /// <seealso cref="RaltaLia.Windows.Forms.LVGraphicDrawable"/>
    internal class LVGraphicTitle : LVGraphicDrawable
    {
        private Point textLocation;
        /// <summary>
        /// Angle in degrees, as RotateTransform takes it. Any non-zero value turns off centring, so
        /// TextLocation.X is then used as given.
        /// </summary>
        private float textOrientation;
        private Font textFont;
        /// <summary>
        /// Draw uses this pen's Brush, and TextColor reads and writes this pen's colour. Assigning
        /// a different Pen through TextPen therefore also changes TextColor.
        /// </summary>
        private Pen textPen;

        /// <summary>
        /// Initializes a new instance of the <see cref="LVGraphicTitle"/> class.
        /// </summary>
        public LVGraphicTitle()
        {
            this.text = "";
            // Centring is on by default, so a new title ignores TextLocation.X until Centered is
            // cleared or an orientation is set.
            this.centered = true;

            this.text = "Title";
            this.textLocation = new Point(0, 0);
            this.textOrientation = (float)0;
            this.textFont = new Font(FontFamily.GenericSerif, (float)14);
            this.textPen = new Pen(Color.Black, (float)1);
        }

        private string text;
        private bool centered;

        /// <summary>
        ///  Action to draw the text itself
        /// </summary>
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            g.MeasureString(text, textFont);
            // Centring needs an orientation of exactly 0. Any rotation, however small, uses the
            // free placement branch below.
            if (centered && textOrientation == 0) // if the display must be in the middle and without orientation
            {
                // get Control size
                Size controlSize = WindowSize;
                // Width / 2 is integer division, so a width of 401 gives 200.
                float halfControlSize = controlSize.Width / 2;

                // get Text size and initialize it's final position
                SizeF txtSize = TextSize();
                // Example: control width 400, text width 120 gives 200 - 60 = 140. With no
                // ParentGraphics, TextSize is 0 x 0 and the text starts at the midpoint.
                int txtx = (int)(halfControlSize - (txtSize.Width / 2));
                int txty = textLocation.Y;

                // The rotation turns the whole Graphics about its origin, not about the text. It
                // is undone after drawing so later drawing on the same Graphics is not rotated.
                g.RotateTransform(textOrientation);
                // The lock is held only while drawing. Code that locks the same Pen cannot run
                // inside that lock while the text is drawn.
                lock (textPen)
                {
                    g.DrawString(text, textFont, textPen.Brush, txtx, txty);
                }
                g.RotateTransform((float)(-textOrientation));
            }
            else // it can be put anywhere
            {
                int txtx = textLocation.X;
                int txty = textLocation.Y;
                // TextLocation is read in the rotated coordinate system, so a rotated title moves
                // around the Graphics origin.
                g.RotateTransform(textOrientation);
                lock (textPen)
                {
                    g.DrawString(text, textFont, textPen.Brush, txtx, txty);
                }
                g.RotateTransform((float)(-textOrientation));
            }
        }

        /// <summary>
        /// gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [ComVisible(true)]
        public string Text { [ComVisible(true)]get { return text; } [ComVisible(true)]set { text = value; } }

        /// <summary>
        /// gets or sets the text location.
        /// </summary>
        /// <value>
        /// The text location.
        /// </value>
        [ComVisible(true)]
        public Point TextLocation { [ComVisible(true)]get { return this.textLocation; } [ComVisible(true)]set { this.textLocation = value; } }

        /// <summary>
        /// gets or sets the text orientation.
        /// </summary>
        /// <value>
        /// The text orientation.
        /// </value>
        [ComVisible(true)]
        public float TextOrientation { [ComVisible(true)]get { return this.textOrientation; } [ComVisible(true)]set { this.textOrientation = value; } }

        /// <summary>
        /// gets or set the text's font.
        /// </summary>
        /// <value>
        /// The text font.
        /// </value>
        [ComVisible(true)]
        public Font TextFont { [ComVisible(true)]get { return this.textFont; } [ComVisible(true)]set { this.textFont = value; } }

        /// <summary>
        /// gets or sets the text's pen.
        /// </summary>
        /// <value>
        /// The text pen.
        /// </value>
        [ComVisible(true)]
        public Pen TextPen { [ComVisible(true)]get { return this.textPen; } [ComVisible(true)]set { this.textPen = value; } }

        /// <summary>
        /// calculate the text size.
        /// </summary>
        [ComVisible(true)]
        public SizeF TextSize()
        {
            // Without parent graphics there is nothing to measure with, and the size is reported
            // as 0 x 0.
            if (ParentGraphics != null)
            {
                return (ParentGraphics.MeasureString(text, textFont));
            }
            return new SizeF(0, 0);
        }

        /// <summary>
        /// gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text.
        /// </value>
        [ComVisible(true)]
        public Color TextColor { [ComVisible(true)]get { return textPen.Color; } [ComVisible(true)]set { textPen.Color = value; } }

        /// <summary>
        /// gets or sets a value indicating whether [centered].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [centered]; otherwise, <c>false</c>.
        /// </value>
        [ComVisible(true)]
        public bool Centered { [ComVisible(true)]get { return this.centered; } [ComVisible(true)]set { this.centered = value; } }
    }
}
