using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// This user control is used to display a level bar. The background color can change 
    /// according to the current level by calculating dimensions
    /// </summary>
    [DefaultProperty("ColorProportions")]
    internal class LVGaugeControl : System.Windows.Forms.UserControl
    {
        private ArrayList m_colorProportion;
        private LinearGradientBrush GradiantBrush;
        private System.ComponentModel.IContainer components;

        /// <summary>
	    /// Constructor
	    /// </summary>
        /// 
        public LVGaugeControl()
        {
            // The gauge starts full (level equals maxLevel, which is 10), with a one-pixel border
            // and blending on.
            this.maxLevel = 10;
            this.level = 10;
            this.widthBorder = 1;
            this.isDegradable = true;

            this.m_colorProportion = new ArrayList();

            // Initial level of the gauge
            this.maxLevel = 10;
            // Is the LevelBar degradable ?
            this.isDegradable = true;


            // Required method for Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Storage for the maxLevel level of this gauge
        /// </summary>
        private int maxLevel;

        /// <summary>
        /// Storage for the level value of this gauge
        /// </summary>
        private int level;

        /// <summary>
        /// Storage for the border width
        /// </summary>
        private int widthBorder;

        /// <summary>
        /// Storage for the two-color gradiant
        /// </summary>
        private bool isDegradable;

        /// <summary>
        /// Used to marshal RefreshThreadSafe onto the UI thread.
        /// </summary>
        delegate void RefreshDelegate();

        /// <summary>
        /// Used to define the proportion for each color
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Category("Behavior"),
        Editor(typeof(ColorProportionCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("The contacts collection")]
        public ArrayList ColorProportions
        {
            get { return m_colorProportion; }
            set
            {
                Console.WriteLine("passage dans le set de la proprietes");
                // The sum is checked before the list is assigned, so a rejected list leaves the
                // previous list and display in place.
                ValidateCountProportion(value); 
                m_colorProportion = value;
                RefreshThreadSafe();
            }
        }

        /// <summary>
        /// Is the gauge degradable or does it have solid colours
        /// </summary>
        public bool Degradable
        {
            get
            {
                return isDegradable;
            }
            set
            {
                isDegradable = value;
                RefreshThreadSafe();
            }
        }

        /// <summary>
        /// Get/Set the maxlevel level of the gauge.
        /// The 0 level is reserved if MaxLevel=4, Value should be 0,1,2,3 or 4.
        /// </summary>
        public int MaxLevel
        {
            get
            {
                return this.maxLevel;
            }
            set
            {
                if (value < 1)
                {
                    throw new IndexOutOfRangeException("the MaxLevel parameter must be upper or equal than 1");
                }
                this.maxLevel = value;

                // Lowering MaxLevel pulls the level down, which keeps Level at or below MaxLevel.
                if (level > maxLevel)
                {
                    level = maxLevel;
                }
                RefreshThreadSafe();
            }
        }


        /// <summary>
        /// Get/Set the level of the gauge.
        /// The 0 level is reserved if MaxLevel=4, Value should be 0,1,2,3 or 4.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Category("Configuration"),
        Description("Le niveau actuel de la jauge (par rapport au niveau max défini dans le constructeur")]
        public int Level
        {
            get
            {
                return this.level;
            }
            set
            {
                // Only the upper bound is checked here.
                if (value > maxLevel)
                {
                    throw new ArgumentOutOfRangeException("the level must be lower or equal than MaxLevel value");
                }

                this.level = value;
                RefreshThreadSafe();
            }
        }

        
        /// <summary>
        /// Get/Set the withd of the gauge border.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Category("Configuration"),
        Description("L'épaisseur de la bordure"),
        Browsable(true)]
        public int WidthBorder
        {
            get
            {
                return this.widthBorder;
            }
            set
            {
                // A width below 1 is rejected before it is stored, so the old width is kept.
                if (value < 1)
                {
                    throw new Exception("the WithBorder parameter must be upper or equal than 1");
                }
                this.widthBorder = value;
                this.Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Drawing
            DrawBar(g);
            // The bar is drawn first and the border on top of it. base.OnPaint then raises Paint,
            // so subscribers draw over the gauge.
            DrawBorder(g);

            base.OnPaint(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Invalidate forces a full repaint after a resize.
            this.Invalidate();
        }

        /// <summary>
        /// Draw the border of the gauge
        /// </summary>
        /// <param name="dc">Graphics context used to draw</param>
        private void DrawBorder(Graphics dc)
        {
            Color DarkColor = ControlPaint.Dark(this.BackColor);
            Color LightColor = ControlPaint.Dark(this.BackColor);

            // The border width applies to the top and left edges; the bottom and right edges use a
            // one-pixel pen.
            Pen level = new Pen(DarkColor, this.widthBorder); //Background color used to draw the 3D border

            dc.DrawLine(level, this.Width, 0, 0, 0);
            dc.DrawLine(level, 0, 0, 0, this.Height);

            level = new Pen(LightColor, 1); //Second color used to draw the 3D border

            dc.DrawLine(level, 0, this.Height, this.Width, this.Height);
            dc.DrawLine(level, this.Width, this.Height, this.Width, 0);
        }

        /// <summary>
        /// Draw the gauge using the current level
        /// </summary>
        /// <param name="dc">Graphics context used to draw</param>
        private void DrawBar(Graphics dc)
        {
            int xBorder, yBorder;

            // Drawing is skipped only when the control is at most 4 wide and 2 high. yBorder is
            // the bottom row, where the bands start stacking.
            if (this.Width > 4 || this.Height > 2)
            {
                xBorder = 1;
                yBorder = this.Height - 1;
            }
            else
                return;

            DrawColorBar(dc, xBorder, yBorder, this.Width, this.Height);

        }

        /// <summary>
        /// Draw color section of the gauge
        /// </summary>
        /// <param name="dc">Graphics context used to draw</param>
        /// <param name="xBorder">size of the bottom or top left border</param>
        /// <param name="yBorder">size of the width or height border</param>
        /// <param name="width">Width to use</param>
        /// <param name="height">Height to use</param>
        private void DrawColorBar(Graphics dc, int xBorder, int yBorder, int width, int height)
        {
            float cyBlock = 0;
            // Bands stack upwards from the bottom row, so cyOffset decreases with each band.
            float cyOffset = yBorder;  // starting point
            bool bDrawComplete = false;
            // This is the height of the unfilled top part, in pixels from the top. For example,
            // max 10, level 7 and height 200 give round(3/10*200)=60, so the bands stop at y=60.
            int iEmptyBottom = (int)Math.Round((double)(this.maxLevel - this.Level) / this.maxLevel * this.Height);

            if (m_colorProportion != null)
            {
                RectangleF[] rects = new RectangleF[m_colorProportion.Count];
                int index = 0;
                foreach (ColorProportion colorAndProp in m_colorProportion)
                {
                    // A band's height is its percentage of the control height: 30% of 200 is 60
                    // pixels.
                    cyBlock = height * (float)(colorAndProp.Proportion / 100.0);
                    cyOffset -= cyBlock;

                    //if this block of color will draw outside the boundaries of border -> draw only first part of block
                    if (cyOffset < iEmptyBottom)
                    {
                        // The band that crosses the level line is trimmed to end at iEmptyBottom,
                        // and no later band is drawn.
                        cyBlock -= (iEmptyBottom - cyOffset);
                        cyOffset = iEmptyBottom;
                        bDrawComplete = true;
                    }

                    rects[index] = new RectangleF(xBorder, cyOffset, width, cyBlock);
                    // rects entries after the break keep their default value, an empty rectangle
                    // at (0,0).
                    dc.FillRectangle(new SolidBrush(colorAndProp.Color), rects[index++]);

                    if (bDrawComplete)
                        break;
                }
                // Blending covers each boundary between adjacent bands with a vertical gradient
                // from the upper band's colour to the lower one's.
                if (isDegradable)
                {
                    ColorProportion[] colorAndProps = new ColorProportion[m_colorProportion.Count];
                    index = 0;
                    foreach (ColorProportion colorAndProp in m_colorProportion)
                    {
                        colorAndProps[index++] = colorAndProp;
                    }
                    bDrawComplete = false;
                    for (index = 0; index < colorAndProps.Length - 1; ++index)
                    {
                        // The overlap is two thirds of the smaller band's height, centred on the
                        // boundary at rects[index].Y. For example, bands of 60 and 30 give 20
                        // pixels, starting 10 above the boundary.
                        cyBlock = 2f * (float)(Math.Min(1 / 3.0 * rects[index].Height, 1 / 3.0 * rects[index + 1].Height));
                        cyOffset = rects[index].Y - cyBlock / 2;
                        //if block begin to draw outside the boundaries of border -> draw only first part of block
                        if (cyOffset < iEmptyBottom)
                        {
                            // A boundary above the level line is clipped to iEmptyBottom, and no
                            // further boundaries are blended.
                            cyOffset = iEmptyBottom;
                            bDrawComplete = true;
                        }
                        // The brush rectangle starts one pixel higher and is one pixel taller than
                        // the filled area. The filled rows then lie inside it, and its +1 height
                        // keeps it non-empty when the overlap is zero.
                        RectangleF rectGradiant = new RectangleF(xBorder, cyOffset - 1, width, cyBlock + 1);
                        // The previous brush is disposed before it is replaced; the last one stays
                        // in the field until the next paint.
                        if (this.GradiantBrush != null)
                            this.GradiantBrush.Dispose();
                        GradiantBrush = new LinearGradientBrush(rectGradiant, colorAndProps[index + 1].Color, colorAndProps[index].Color, LinearGradientMode.Vertical);
                        dc.FillRectangle(this.GradiantBrush, xBorder, cyOffset, width, cyBlock);
                        if (bDrawComplete)
                            return;
                    }
                }
            }
        }


       /// <summary>
       /// Make sure the sum of proportion is equal to 100 else throw an exception
       /// </summary>
       /// <param name="prop">Collection of color proportion</param>
        private void ValidateCountProportion(ArrayList prop)
        {
            // Proportions are integer percentages that must add up to exactly 100, so an empty
            // list sums to 0 and is rejected. A null list, or an item that is not a
            // ColorProportion, throws during the loop.
            int totalProportion = 0;
            foreach (ColorProportion cp in prop)
            {
                totalProportion += cp.Proportion;
            }
            if (totalProportion != 100)
            {
                throw new Exception("The sum of the proportions is not equal to 100");
            }
        }

        /// <summary>
        /// Refresh the control on the thread that owns it
        /// </summary>
        private void RefreshThreadSafe()
        {
            // We need this for thread safety as this will refresh GUI
            if (this.InvokeRequired)
            {
                // BeginInvoke posts the call to the owning thread and returns at once without
                // waiting. On that thread InvokeRequired is false, so the re-entered call
                // refreshes.
                this.BeginInvoke(new RefreshDelegate(RefreshThreadSafe));
                return;
            }

            this.Refresh();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion Component Designer generated code
    }

}
