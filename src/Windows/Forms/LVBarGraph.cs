using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Graphique à barres divisé en sections colorées avec un curseur
    /// </summary>
    internal class LVBarGraph : LVGraphicDrawable
    {
        /// <summary>
        /// Constructeur du graphique à barres
        /// </summary>
        public LVBarGraph(int nbDivision, Size sizeDivision)
            : base()
        {
            // The scale defaults to 0 to 100 (minScaleValue stays 0), with the cursor at 75 and
            // whole-number labels with no unit.
            this.font = new Font("Arial", 7.5f);

            this.maxScaleValue = 100;
            this.cursorPosition = 75;

            this.precision = "N0";
            this.units = "";

            // These margins surround the bar: half of each lies before it. With the defaults, the
            // bar starts 20 pixels in and 15 pixels down.
            this.offsetWidth = 40;
            this.offsetHeight = 30;

            nbDivisions = nbDivision;
            sizeDivisions = sizeDivision;

            // There is one colour per division, all light green at first. DivisionColor returns
            // this same array, so callers change colours in place, and its length stays
            // nbDivisions.
            this.divisionColor = new Color[this.nbDivisions];
            for (int i = 0; i < this.divisionColor.Length; ++i)
                this.divisionColor[i] = Color.LightGreen;
        }

        /// <summary>
        /// Police utilisée pour définir les valeurs des divisions de l'axe
        /// </summary>
        private Font font;
        private float maxScaleValue;
        private float minScaleValue;
        private float cursorPosition;

        private int nbDivisions;
        private Size sizeDivisions;

        private string precision, units;

        private int offsetWidth;
        private int offsetHeight;

        private Color[] divisionColor;

        /// <summary>
        /// Accesseurs aux couleurs des divisions d'axe de la barre
        /// </summary>
        public Color[] DivisionColor
        {
            get
            {
                return this.divisionColor;
            }
        }

        /// <summary>
        /// Accesseur à la position du curseur sur la barre
        /// </summary>
        public float CursorPosition
        {
            set
            {
                // Values above maxScaleValue are clamped to it; values below minScaleValue are
                // stored as given.
                if (value > this.maxScaleValue)
                    this.cursorPosition = this.maxScaleValue;
                else
                    this.cursorPosition = value;
            }
            get
            {
                return this.cursorPosition;
            }
        }

        /// <summary>
        /// Accesseur à la valeur maximale de l'échelle
        /// </summary>
        public float MaxScaleValue
        {
            set
            {
                this.maxScaleValue = value;

                if (this.cursorPosition > this.maxScaleValue)
                    this.cursorPosition = this.maxScaleValue;
            }
            get
            {
                return this.maxScaleValue;
            }
        }

        /// <summary>
        /// Accesseur à la valeur minimale de l'échelle
        /// </summary>
        public float MinScaleValue
        {
            set
            {
                this.minScaleValue = value;

                if (this.cursorPosition < this.minScaleValue)
                    this.cursorPosition = this.minScaleValue;
            }
            get
            {
                return this.minScaleValue;
            }
        }


         /// <summary>
        /// Accesseur en écriture à la police
        /// </summary>
        public Font Font
        {
            set
            {
                this.font = value;
            }
        }


        /// <summary>
        /// Accesseur au format des valeurs de graduation
        /// </summary>
        public string Precision
        {
            get
            {
                return this.precision;
            }
            set
            {
                this.precision = value;
            }
        }

        /// <summary>
        /// Accesseur aux unités des valeurs de graduation
        /// </summary>
        public string Units
        {
            get
            {
                return this.units;
            }
            set
            {
                this.units = value;
            }
        }

        /// <summary>
        /// Dessin du graphique à barres
        /// </summary>
        public override void Draw(Graphics g)
        {
            base.Draw(g);

            Rectangle[] divisionRectangle = new Rectangle[nbDivisions];
            Pen scaleLines = new Pen(Color.Black);
            

            //Dessin des divisions
            for (int i = 0; i < nbDivisions; ++i)
            {
                SolidBrush divisionBrushColor = new SolidBrush(this.divisionColor[i]);
                
                // Divisions sit side by side from the visible window origin, shifted by half of
                // each margin. For example, a width of 30, i=2 and origin (0,0) give a division at
                // (80, 15).
                divisionRectangle[i] = new Rectangle(new Point(this.VisibleWindowLocation.X + this.sizeDivisions.Width * i + offsetWidth/2, this.VisibleWindowLocation.Y + this.offsetHeight/2), this.sizeDivisions);
                g.FillRectangle(divisionBrushColor, divisionRectangle[i]);
            }
            // Outlines are drawn after all the fills, so the borders stay on top.
            g.DrawRectangles(scaleLines, divisionRectangle);

            // The cursor is placed at (cursorPosition-minScaleValue)/(maxScaleValue-minScaleValue)
            // of the total bar width, measured from the left edge. For example, 10 divisions of 30
            // pixels, min 0, max 100 and cursor 75 give 20 + 75*300/100 = 245. Equal min and max
            // give an infinite or NaN position.
            float cursorPixel = (float) (offsetWidth / 2 + ((this.cursorPosition - this.minScaleValue) * sizeDivisions.Width * (float)nbDivisions) / (this.maxScaleValue - this.minScaleValue));

            // The cursor line overhangs the bar by a quarter of offsetHeight above and below. With
            // the defaults, it runs from y+7.5 to y+22.5+height.
            g.DrawLine(scaleLines,
                new PointF((float)this.VisibleWindowLocation.X + cursorPixel,
                (float)this.VisibleWindowLocation.Y + this.offsetHeight * 0.25f),
                new PointF((float)this.VisibleWindowLocation.X + cursorPixel,
                (float)this.VisibleWindowLocation.Y + this.offsetHeight * 0.75f + (float)this.sizeDivisions.Height));

            //Dessin des caractères
            SolidBrush fontColor = new SolidBrush(Color.Black);

            // There are nbDivisions+1 labels, one per boundary. For example, 0 to 100 with 4
            // divisions gives 0, 25, 50, 75 and 100.
            for (int i = 0; i <= nbDivisions; ++i)
            {
                float graduationValue = this.minScaleValue + i * (this.maxScaleValue - this.minScaleValue) / this.nbDivisions;

                string graduationString = graduationValue.ToString(this.precision) + this.units;

                // The label is centred roughly by shifting it left by length*size/3. For example,
                // "100%" at 7.5 points shifts by 10.
                float originX = graduationString.Length * this.font.SizeInPoints / 3.0f;

                // Labels are placed from the visible window origin, as the bar is, one font size
                // below the bar.
                PointF originPoint = new PointF((float)this.VisibleWindowLocation.X + (float)offsetWidth / 2 + (float)i * (float)sizeDivisions.Width - originX, (float)this.VisibleWindowLocation.Y + (float)offsetHeight / 2 + (float)sizeDivisions.Height + this.font.SizeInPoints);

                g.DrawString(graduationString, this.font, fontColor, originPoint);
            }
        }
    }
}
