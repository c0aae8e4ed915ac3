/*
 * Draws a rotary knob with a notched rim, scale marks and an indicator, with two small step
 * buttons and their labels below it, and maps the knob's angle linearly onto a numeric value.
 * Left-clicks, mouse drags, the mouse wheel, the two buttons and the Value property all end in the
 * CurrentPos setter, which clamps the angle, snaps it in Step mode and raises ValueChanged;
 * SetValueNoEvent and the angle-limit setters instead write the field directly. UpdateKnob turns
 * the current angle and settings into the point arrays that OnPaint draws, so it has to run after
 * any change to geometry or position. CalculMiddle places the knob from the button and text
 * heights, then repositions the buttons and rebuilds the points. Angles are measured from the
 * bottom of the knob and grow clockwise on screen, or counter-clockwise when Invert is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Knob control with two step buttons under the scale
    /// </summary>
    class LVKnobBtn : UserControl
    {
        #region Variable Declaration

        /// <summary>
        /// Constant for mouse wheel
        /// </summary>
        protected const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Container 
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Backing delegate for ValueChanged; it is null while nobody is subscribed, and the
        /// CurrentPos setter checks for that before invoking it.
        /// </summary>
        private KnobButtonChanged ds;

        /// <summary>
        /// Buttons placed under the knob; which one raises the value depends on Invert, as the
        /// click handlers show.
        /// </summary>
        protected Button leftButton;
        protected Button rightButton;

        /// <summary>
        /// Chooses how input moves the knob: Direct jumps to the clicked angle, Mouse follows drags
        /// continuously, and Step moves in whole FineStepAngle increments.
        /// </summary>
        protected DragType dragType;
        /// <summary>
        /// Angle limits in degrees, measured from the bottom of the knob; currentPos is kept
        /// between them.
        /// </summary>
        protected float minAngle;
        protected float maxAngle;
        /// <summary>
        /// Value range mapped linearly onto the angle range by the Value property.
        /// </summary>
        protected float minValue;
        protected float maxValue;
        protected bool thickMarkVisible;
        /// <summary>
        /// Spacing of the scale marks in degrees, counted from minAngle.
        /// </summary>
        protected float thickMarkDegre;
        protected float radius;
        protected bool invert;
        /// <summary>
        /// Step size in value units, used by the buttons and the wheel and converted to degrees by
        /// FineStepAngle.
        /// </summary>
        protected float fineStep;
        /// <summary>
        /// Labels drawn under the buttons; their measured height also feeds the vertical layout.
        /// </summary>
        protected string minText;
        protected string maxText;
        protected Font textFont;

        /// <summary>
        /// Drawing resources shared by OnPaint and the color setters, which lock them while using
        /// them.
        /// </summary>
        protected Pen blackPen;
        protected SolidBrush surroundBrush;
        protected SolidBrush middleBrush;
        protected Pen indicatorPen;

        /// <summary>
        /// Middle of the knob's client area
        /// </summary>
        protected Point knobMiddle;

        /// <summary>
        /// Knob's dragging mode
        /// </summary>
        protected DragMode dragging;

        /// <summary>
        /// Last mouse angle since the last drag
        /// </summary>
        protected float lastMouseAngle;

        /// <summary>
        /// Last mouse position since the last drag
        /// </summary>
        protected Point lastMousePos;

        /// <summary>
        /// Current position on the scale
        /// </summary>
        protected float currentPos;

        /// <summary>
        /// Accumulated step, used in the step drag mode
        /// </summary>
        protected float stepMoved;

        /// <summary>
        /// Specify if the down arrow and the up arrow for the step mode are visible
        /// </summary>
        protected bool showArrows;

        /// <summary>
        /// Radii derived from radius: the notched rim runs between surroundSmallRadius and
        /// surroundBigRadius, the middle disc uses middleRadius, and the scale marks sit outside
        /// surroundBigRadius.
        /// </summary>
        private float surroundBigLenght;
        private float surroundSmallLenght;
        private float surroundBigRadius;
        private float surroundSmallRadius;
        private float middleRadius;
        private float indicatorLength;
        private float graduationLenght;
        private float graduationDistance;
        private float textButtonDistance;
        /// <summary>
        /// Number of notches on the rim; surroundPoints holds four points per notch.
        /// </summary>
        private int notchCount;
        /// <summary>
        /// Angle in degrees over which each notch edge slopes between the small and the big radius.
        /// </summary>
        private float notchOffset;

        /// <summary>
        /// Array containing the points to draw the knob
        /// </summary>
        private Point[] surroundPoints;

        /// <summary>
        /// Array containing the points of the thick marks
        /// </summary>
        private Point[] thickPoints;

        #endregion

        /// <summary>
        /// Initializing a new instance of LVKnobBtn class
        /// </summary>
        public LVKnobBtn()
            : base()
        {
            // With 30 and 330 the scale covers 300 degrees and leaves a 60-degree gap centered at
            // the bottom of the knob.
            minAngle = 30;

            maxAngle = 330;

            maxValue = 100;

            thickMarkVisible = true;

            thickMarkDegre = 15;

            radius = 50;

            fineStep = 5;

            minText = "Min";

            maxText = "Max";

            textFont = new Font("Arial", 12);

            lastMousePos = new Point(0, 0);

            showArrows = true;

            textButtonDistance = 4;

            // Accumulates the heights of the button row, the label, the gap and the knob so the
            // knob can be centered vertically.
            float height = 0;
            float downTextHeight = 0;
            float upTextHeight = 0;

            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            // Repaints on every resize, and paints only in OnPaint through an off-screen buffer so
            // redraws do not flicker.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // These pens and brushes are released in the finalizer rather than in Dispose.
            blackPen = new Pen(Color.Black, 1);
            surroundBrush = new SolidBrush(Color.FromArgb(80, 65, 65));
            middleBrush = new SolidBrush(Color.FromArgb(100, 85, 85));
            indicatorPen = new Pen(Color.FromArgb(245, 245, 245), 3);

            textButtonDistance = 4;

            notchOffset = 5;

            // The scale's graduations
            graduationLenght = 6;
            graduationDistance = 5;
            surroundBigLenght = 5;
            surroundSmallLenght = 5;

            // Number of surround notch for the scale and the middle
            notchCount = 9;
            // Nine notches times four points gives 36 points that form one closed outline.
            surroundPoints = new Point[notchCount * 4];

            // With radius 50, graduation length 6 and distance 5 this gives a rim from 34 to 39
            // pixels, a middle disc of 29 pixels and an indicator of 14.5 pixels.
            surroundBigRadius = this.radius - this.graduationLenght - this.graduationDistance;
            surroundSmallRadius = this.surroundBigRadius - this.surroundBigLenght;
            middleRadius = this.surroundSmallRadius - this.surroundSmallLenght;

            indicatorLength = this.middleRadius / 2;


            // The buttons do not exist yet, so their height is taken as 15, the height
            // CreateButtons gives them.
            if (this.showArrows)
            {
                height += 15;

                // Reading Handle creates the window handle if needed, so the labels can be
                // measured with a Graphics for this control.
                using (Graphics tempGraphic = Graphics.FromHwnd(this.Handle))
                {
                    downTextHeight = tempGraphic.MeasureString(this.minText, this.textFont).Height;
                    upTextHeight = tempGraphic.MeasureString(this.maxText, this.textFont).Height;
                }

                if (downTextHeight > upTextHeight)
                    height += downTextHeight;
                else
                    height += upTextHeight;

                height += this.textButtonDistance;
            }

            height += this.surroundBigRadius;
            // Example: a client height of 152, a text height of 19 and a big radius of 39 give a
            // total of 15 + 19 + 4 + 39 = 77 and a middle at (152 - 77) / 2 + 19.5 = 57.
            height = (this.ClientSize.Height - height) / 2 + this.surroundBigRadius / 2;

            knobMiddle = new Point(this.ClientSize.Width / 2, (int)height);

            // Starting at minAngle makes the initial Value equal to minValue.
            currentPos = minAngle;

            // The buttons are created after knobMiddle and the radii exist, because
            // PositionButtons places them relative to both.
            CreateButtons();

            // Fills surroundPoints and thickPoints so the first paint has geometry to draw.
            UpdateKnob();

            return;
        }

        /// <summary>
        /// Event that occured when the value of the knob has changed
        /// </summary>
        public event KnobButtonChanged ValueChanged
        {
            [ComVisible(true)]
            add
            {
                // Lock-free add: combine the new handler with a snapshot of the chain and store it
                // only if ds still holds that snapshot; if another thread changed ds in between,
                // retry with the fresh value.
                KnobButtonChanged handler, sort;
                handler = this.ds;
                do
                {
                    sort = handler;
                    KnobButtonChanged initial = (KnobButtonChanged)Delegate.Combine(sort, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.ds, initial, sort);
                }
                while (handler != sort);

                return;
            }
            [ComVisible(true)]
            remove
            {
                // Same compare-and-swap loop as in add, removing the handler instead of combining
                // it.
                KnobButtonChanged handler, sort;
                handler = ds;
                do
                {
                    sort = handler;
                    KnobButtonChanged remove = (KnobButtonChanged)Delegate.Remove(sort, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ds, remove, sort);
                }
                while (handler != sort);

                return;
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LVKnobBtn()
        {
            // Releases the pens and brushes created in the constructor when the object is
            // finalized.
            this.blackPen.Dispose();
            this.surroundBrush.Dispose();
            this.middleBrush.Dispose();
            this.indicatorPen.Dispose();
        }

        /// <summary>
        /// Property to specify the color of the knob's background
        /// </summary>
        [ComVisible(true)]
        public Color SurroundColor
        {
            [ComVisible(true)]
            set
            {
                // Locks the brush that OnPaint also locks around its fill, then repaints at once
                // with Refresh.
                lock (this.surroundBrush)
                {
                    this.surroundBrush.Color = value;
                }
                this.Refresh();
                return;
            }
        }

        /// <summary>
        /// Property to specify the color of the knob's middle
        /// </summary>
        [ComVisible(true)]
        public Color MiddleColor
        {
            [ComVisible(true)]
            set
            {
                lock (this.surroundBrush)
                {
                    this.middleBrush.Color = value;
                }
                // Refresh invalidates the control and its child buttons and redraws them
                // immediately.
                this.Refresh();
                return;
            }
        }

        /// <summary>
        /// Property to specify the color of the knob's indicator
        /// </summary>
        [ComVisible(true)]
        public Color indicatorColor
        {
            [ComVisible(true)]
            set
            {
                // The pen is locked as in OnPaint; its brush also fills the arrows on both
                // buttons, so they take the new color when Refresh redraws them.
                lock (this.indicatorPen)
                {
                    this.indicatorPen.Color = value;
                }
                this.Refresh();
                return;
            }
        }

        /// <summary>
        /// Property that specify the knob's drag type
        /// </summary>
        [ComVisible(true)]
        public DragType DragType
        {
            [ComVisible(true)]
            get
            {
                return this.dragType;
            }

            [ComVisible(true)]
            set
            {
                // Resets the partial step so movement gathered under the old mode does not carry
                // into the new one.
                this.dragType = value;
                stepMoved = 0;
            }
        }

        /// <summary>
        /// Property that specify the minimum angle of the knob
        /// </summary>
        [ComVisible(true)]
        public float MinAngle
        {
            [ComVisible(true)]
            get
            {
                return this.minAngle;
            }

            [ComVisible(true)]
            set
            {
                // Pulls currentPos up to the new minimum by writing the field directly, so no
                // ValueChanged is raised.
                this.minAngle = value;
                if (currentPos < this.minAngle)
                    currentPos = this.minAngle;
                UpdateKnob();
                return;
            }
        }

        /// <summary>
        /// Property that specify the maximum angle of the knob
        /// </summary>
        [ComVisible(true)]
        public float MaxAngle
        {
            [ComVisible(true)]
            get
            {
                return this.maxAngle;
            }

            [ComVisible(true)]
            set
            {
                // Same as MinAngle for the upper limit; the direct field write raises no event.
                this.maxAngle = value;
                if (currentPos > this.maxAngle)
                    currentPos = this.maxAngle;
                UpdateKnob();
                return;
            }
        }

        /// <summary>
        /// Property that specify the minimum value of the knob
        /// </summary>
        [ComVisible(true)]
        public float MinValue
        {
            [ComVisible(true)]
            get
            {
                return this.minValue;
            }

            [ComVisible(true)]
            set
            {
                // Only the field changes; the angle stays where it is, so the reported Value
                // shifts and nothing is redrawn.
                this.minValue = value;
                return;
            }
        }

        /// <summary>
        /// Property that specify the maximum value of the knob
        /// </summary>
        [ComVisible(true)]
        public float MaxValue
        {
            [ComVisible(true)]
            get
            {
                return this.maxValue;
            }

            [ComVisible(true)]
            set
            {
                // As with MinValue, the knob position is kept and no repaint happens.
                this.maxValue = value;
                return;
            }
        }

        /// <summary>
        /// Property that specify the current value
        /// </summary>
        [ComVisible(true)]
        public float Value
        {
            [ComVisible(true)]
            get
            {
                // Linear map from angle to value: with angles 30 to 330 and values 0 to 100, a
                // position of 180 gives (150 * 100 / 300) + 0 = 50; because this is float
                // division, equal angle limits give a non-finite result rather than an exception.
                return ((this.currentPos - minAngle) * (maxValue - minValue) / (this.maxAngle - this.minAngle)) + this.minValue;
            }

            [ComVisible(true)]
            set
            {
                // Values at or beyond a limit go straight to the end angle; otherwise the inverse
                // map applies, so 25 in a 0 to 100 range gives 25 * 300 / 100 + 30 = 105 degrees.
                if (value <= this.minValue)
                    this.CurrentPos = this.minAngle;
                else if (value >= this.maxValue)
                    this.CurrentPos = this.maxAngle;
                else
                    this.CurrentPos = ((value - this.minValue) * (this.maxAngle - this.minAngle) / (this.maxValue - this.minValue)) + this.minAngle;
                // Going through CurrentPos means the angle may be snapped in Step mode, and
                // ValueChanged fires before this redraw when the angle changes.
                UpdateKnob();
                return;
            }
        }

        /// <summary>
        /// Sets the vale of the knob without generating an event
        /// </summary>
        /// <param name="newValue"></param>
        [ComVisible(true)]
        public void SetValueNoEvent(float newValue)
        {
            // Same mapping as the Value setter but writes the field directly, so neither Step
            // snapping nor ValueChanged happens.
            if (newValue <= this.minValue)
                this.currentPos = this.minAngle;
            else if (newValue >= this.maxValue)
                this.currentPos = this.maxAngle;
            else
                this.currentPos = ((newValue - this.minValue) * (this.maxAngle - this.minAngle) / (this.maxValue - this.minValue)) + this.minAngle;
            UpdateKnob();
            return;
        }

        /// <summary>
        /// Property that specify if the thick are visible
        /// </summary>
        [ComVisible(true)]
        public bool ThickMarkVisible
        {
            [ComVisible(true)]
            get
            {
                return this.thickMarkVisible;
            }

            [ComVisible(true)]
            set
            {
                this.thickMarkVisible = value;
                UpdateKnob();
                return;
            }
        }

        /// <summary>
        /// Property that specify the angle between the thick marks
        /// </summary>
        [ComVisible(true)]
        public float ThickMarkDegre
        {
            [ComVisible(true)]
            get
            {
                return this.thickMarkDegre;
            }

            [ComVisible(true)]
            set
            {
                // UpdateKnob recomputes how many marks fit between minAngle and maxAngle with the
                // new spacing.
                this.thickMarkDegre = value;
                UpdateKnob();
                return;
            }
        }

        /// <summary>
        /// Property that specify the knob's radius
        /// </summary>
        [ComVisible(true)]
        public float Radius
        {
            [ComVisible(true)]
            get
            {
                return this.radius;
            }

            [ComVisible(true)]
            set
            {
                // Recomputes the derived radii and the button positions around the current
                // knobMiddle, which is not moved here.
                this.radius = value;
                UpdateVariables();
                return;
            }
        }

        /// <summary>
        /// Specify if the knob's direction has been invert
        /// </summary>
        [ComVisible(true)]
        public bool Invert
        {
            [ComVisible(true)]
            get
            {
                return this.invert;
            }

            [ComVisible(true)]
            set
            {
                // Direction affects both the point geometry and which arrow each button draws.
                this.invert = value;
                UpdateKnob();
                return;
            }
        }

        /// <summary>
        /// Specify the value of the knob's little step
        /// </summary>
        [ComVisible(true)]
        public float FineStep
        {
            [ComVisible(true)]
            get
            {
                return this.fineStep;
            }

            [ComVisible(true)]
            set
            {
                // The buttons and the wheel use the new size at once, and in Step mode
                // FineStepAngle changes with it.
                this.fineStep = value;
                return;
            }
        }

        /// <summary>
        /// Specify if the down and up arrow for the step mode are visible
        /// </summary>
        [ComVisible(true)]
        public bool ShowArrows
        {
            [ComVisible(true)]
            get
            {
                return this.showArrows;
            }

            [ComVisible(true)]
            set
            {
                // Hiding the buttons frees the space below the knob, so the middle is recomputed;
                // OnPaint also skips the labels while this is false.
                this.showArrows = value;
                leftButton.Visible = value;
                rightButton.Visible = value;
                CalculMiddle();
                return;
            }
        }

         /// <summary>
        /// Specify the font of the up and down text
        /// </summary>
        [ComVisible(true)]
        public Font TextFont
        {
            [ComVisible(true)]
            get
            {
                return this.textFont;
            }

            [ComVisible(true)]
            set
            {
                // Text height is part of the vertical layout, so the knob middle is recomputed.
                this.textFont = value;
                CalculMiddle();
                return;
            }
        }
       
        /// <summary>
        /// Specify the text of the little down step
        /// </summary>
        [ComVisible(true)]
        public string MinText
        {
            [ComVisible(true)]
            get
            {
                return this.minText;
            }

            [ComVisible(true)]
            set
            {
                // Only repaints; the layout keeps the text height measured earlier.
                this.minText = value;
                this.Refresh();
                return;
            }
        }

        /// <summary>
        /// Specify the text of the little up increment
        /// </summary>
        [ComVisible(true)]
        public string MaxText
        {
            [ComVisible(true)]
            get
            {
                return this.maxText;
            }

            [ComVisible(true)]
            set
            {
                this.maxText = value;
                this.Refresh();
                return;
            }
        }


        /// <summary>
        /// Update all the knob's variable and refresh the control
        /// </summary>
        protected void UpdateVariables()
        {
            // Same derivation as in the constructor; each radius is the previous one minus a fixed
            // band, so radius 50 gives 39, 34 and 29.
            surroundBigRadius = this.radius - this.graduationLenght - this.graduationDistance;
            surroundSmallRadius = this.surroundBigRadius - this.surroundBigLenght;
            middleRadius = this.surroundSmallRadius - this.surroundSmallLenght;

            indicatorLength = this.middleRadius / 2;

            PositionButtons();

            UpdateKnob();

            return;
        }

        /// <summary>
        /// Create the buttons for the little steps values
        /// </summary>
        protected void CreateButtons()
        {
            this.leftButton = new Button();
            // Button colors match the defaults of surroundBrush and indicatorPen; they are set
            // directly here and do not follow later SurroundColor changes.
            leftButton.BackColor = Color.FromArgb(80, 65, 65);
            leftButton.ForeColor = Color.FromArgb(245, 245, 245);
            leftButton.Name = "leftButton";
            leftButton.Size = new Size(20, 15);
            leftButton.FlatStyle = FlatStyle.Flat;
            leftButton.TabIndex = 0;
            // The arrow glyph is drawn by the custom paint handler on top of the button, and a
            // click steps the value.
            leftButton.Paint += new PaintEventHandler(LeftButtonPaint);
            leftButton.Click += new EventHandler(LeftButtonClick);

            this.rightButton = new Button();
            rightButton.BackColor = Color.FromArgb(80, 65, 65);
            rightButton.ForeColor = Color.FromArgb(245, 245, 245);
            rightButton.Name = "rightButton";
            rightButton.Size = new Size(20, 15);
            rightButton.FlatStyle = FlatStyle.Flat;
            rightButton.TabIndex = 1;
            rightButton.Paint += new PaintEventHandler(RightButtonPaint);
            rightButton.Click += new EventHandler(RightButtonClick);

            // Positioned before being added, so the buttons appear at their final spot.
            PositionButtons();

            this.Controls.Add(leftButton);
            this.Controls.Add(rightButton);

            return;
        }

        /// <summary>
        /// Position the up and down buttons in the step mode
        /// </summary>
        protected void PositionButtons()
        {
            // Each button is centered half the scale radius left or right of the middle and sits
            // one full scale radius below it; with a middle of (56, 57) and a scale radius of 50
            // the left button lands at (21, 107) and the right at (71, 107).
            leftButton.Location = new Point((int)(this.knobMiddle.X - (this.surroundBigRadius + this.graduationLenght + this.graduationDistance) / 2 - leftButton.Width / 2f), (int)(this.knobMiddle.Y+ (this.surroundBigRadius + this.graduationLenght + this.graduationDistance)));
            rightButton.Location = new Point((int)(this.knobMiddle.X + (this.surroundBigRadius + this.graduationLenght + this.graduationDistance) / 2 - rightButton.Width / 2f), (int)(this.knobMiddle.Y + (this.surroundBigRadius + this.graduationLenght + this.graduationDistance)));
            return;
        }

        /// <summary>
        /// Change the value on the mouse wheel
        /// </summary>
        /// <param name="msg">Windows message</param>
        /// <exception cref="T:System.ComponentModel.Win32Exception"/>
        protected override void WndProc(ref Message msg)
        {
            int motion = 0;
            // Base processing runs first; the wheel is then handled only for this control's own
            // window while it is not disposed.
            base.WndProc(ref msg);

            if (!base.IsDisposed)
            {
                if (msg.HWnd != this.Handle)
                {
                    return;
                }
                if (msg.Msg != WM_MOUSEWHEEL)
                {
                    return;
                }
                // The high word of WParam is the wheel delta, 120 per notch, so one notch forward
                // gives 120 * 65536 / 65536 / 120 = 1 and moves the value by one fineStep.
                motion = (int)(unchecked((int)msg.WParam.ToInt64()) / 65536) / 120;
                // Invert reverses the wheel direction to match the mirrored knob.
                if (this.invert)
                    this.Value = this.Value - (motion * fineStep);
                else
                    this.Value = this.Value + (motion * fineStep);
            }
            return;
        }

        /// <summary>
        /// Update the knob and refresh it
        /// </summary>
        protected void UpdateKnob()
        {
            // 360 / 18 is 20 degrees; each notch group spans 40 degrees: a 5-degree rising slope,
            // a 20-degree raised top, a 5-degree falling slope and a 10-degree low stretch before
            // the next group.
            float surroundNotchAngle = 360 / (this.notchCount * 2);
            int thickCount;

            // Beyond a full turn the marks would overlap, so their count is capped at one turn.
            if (this.maxAngle - this.minAngle > 360)
                thickCount = (int)(360 / this.thickMarkDegre);
            else
                thickCount = (int)((this.maxAngle - this.minAngle) / this.thickMarkDegre);

            // thickCount + 1 marks include both ends; with 30 to 330 and 15 degrees that is 21
            // marks and 42 points.
            this.thickPoints = new Point[(thickCount + 1) * 2];

            if (this.invert)
            {
                // With Invert, points are placed at (sin, cos) of the angle, so 0 is straight
                // below the middle and angles grow toward the right side.
                for (int i = 0; i < this.surroundPoints.Length; i += 4)
                {
                    // Each group of four uses the small radius at base - 5, the big radius at base
                    // and base + 20, and the small radius at base + 25, where base is 40 * notch +
                    // currentPos; with currentPos 30 the first notch uses 25, 30, 50 and 55
                    // degrees, and adding currentPos makes the rim turn with the knob.
                    this.surroundPoints[i] = new Point((int)(this.knobMiddle.X + (this.surroundSmallRadius *
                        Math.Sin(Math.PI / 180 * ((surroundNotchAngle * (i / 2)) + this.currentPos - this.notchOffset)))),
                        (int)(this.knobMiddle.Y + (this.surroundSmallRadius *
                        Math.Cos(Math.PI / 180 * ((surroundNotchAngle * (i / 2)) + this.currentPos - this.notchOffset)))));
                    this.surroundPoints[i + 1] = new Point((int)(this.knobMiddle.X + (this.surroundBigRadius *
                        Math.Sin(Math.PI / 180 * ((surroundNotchAngle * (i / 2)) + this.currentPos)))),
                        (int)(this.knobMiddle.Y + (this.surroundBigRadius *
                        Math.Cos(Math.PI / 180 * ((surroundNotchAngle * (i / 2)) + this.currentPos)))));
                    this.surroundPoints[i + 2] = new Point((int)(this.knobMiddle.X + (this.surroundBigRadius *
                        Math.Sin(Math.PI / 180 * ((surroundNotchAngle * ((i / 2) + 1)) + this.currentPos)))),
                        (int)(this.knobMiddle.Y + (this.surroundBigRadius *
                        Math.Cos(Math.PI / 180 * ((surroundNotchAngle * ((i / 2) + 1)) + this.currentPos)))));
                    this.surroundPoints[i + 3] = new Point((int)(this.knobMiddle.X + (this.surroundSmallRadius *
                        Math.Sin(Math.PI / 180 * ((surroundNotchAngle * ((i / 2) + 1)) + this.currentPos + this.notchOffset)))),
                        (int)(this.knobMiddle.Y + (this.surroundSmallRadius *
                        Math.Cos(Math.PI / 180 * ((surroundNotchAngle * ((i / 2) + 1)) + this.currentPos + this.notchOffset)))));
                }

                for (int i = 0; i < thickCount + 1; i++)
                {
                    // Outer point of each mark on the scale radius, 50 by default, and inner point
                    // graduationLenght closer, at 44; marks start at minAngle and do not turn with
                    // the knob.
                    this.thickPoints[i * 2] = new Point((int)(this.knobMiddle.X + ((this.surroundBigRadius + this.graduationLenght + this.graduationDistance) *
                        Math.Sin(Math.PI / 180 * ((this.thickMarkDegre * i) + this.minAngle)))),
                        (int)(this.knobMiddle.Y + ((this.surroundBigRadius + this.graduationLenght + this.graduationDistance) *
                        Math.Cos(Math.PI / 180 * ((this.thickMarkDegre * i) + this.minAngle)))));
                    this.thickPoints[i * 2 + 1] = new Point((int)(this.knobMiddle.X + ((this.surroundBigRadius + this.graduationDistance) *
                        Math.Sin(Math.PI / 180 * ((this.thickMarkDegre * i) + this.minAngle)))),
                        (int)(this.knobMiddle.Y + ((this.surroundBigRadius + this.graduationDistance) *
                        Math.Cos(Math.PI / 180 * ((this.thickMarkDegre * i) + this.minAngle)))));
                }
            }
            else
            {
                // Here points use (cos, sin) of the angle plus 90 degrees, which equals (-sin,
                // cos): 0 is still straight below, but angles grow toward the left, the mirror of
                // the inverted case.
                for (int i = 0; i < this.surroundPoints.Length; i += 4)
                {
                    this.surroundPoints[i] = new Point((int)(this.knobMiddle.X + (this.surroundSmallRadius *
                        Math.Cos(Math.PI / 180 * ((surroundNotchAngle * (i / 2)) + this.currentPos - this.notchOffset) + Math.PI / 2))),
                        (int)(this.knobMiddle.Y + (this.surroundSmallRadius *
                        Math.Sin(Math.PI / 180 * ((surroundNotchAngle * (i / 2)) + this.currentPos - this.notchOffset) + Math.PI / 2))));
                    this.surroundPoints[i + 1] = new Point((int)(this.knobMiddle.X + (this.surroundBigRadius *
                        Math.Cos(Math.PI / 180 * ((surroundNotchAngle * (i / 2)) + this.currentPos) + Math.PI / 2))),
                        (int)(this.knobMiddle.Y + (this.surroundBigRadius *
                        Math.Sin(Math.PI / 180 * ((surroundNotchAngle * (i / 2)) + this.currentPos) + Math.PI / 2))));
                    this.surroundPoints[i + 2] = new Point((int)(this.knobMiddle.X + (this.surroundBigRadius *
                        Math.Cos(Math.PI / 180 * ((surroundNotchAngle * ((i / 2) + 1)) + this.currentPos) + Math.PI / 2))),
                        (int)(this.knobMiddle.Y + (this.surroundBigRadius *
                        Math.Sin(Math.PI / 180 * ((surroundNotchAngle * ((i / 2) + 1)) + this.currentPos) + Math.PI / 2))));
                    this.surroundPoints[i + 3] = new Point((int)(this.knobMiddle.X + (this.surroundSmallRadius *
                        Math.Cos(Math.PI / 180 * ((surroundNotchAngle * ((i / 2) + 1)) + this.currentPos + this.notchOffset) + Math.PI / 2))),
                        (int)(this.knobMiddle.Y + (this.surroundSmallRadius *
                        Math.Sin(Math.PI / 180 * ((surroundNotchAngle * ((i / 2) + 1)) + this.currentPos + this.notchOffset) + Math.PI / 2))));
                }

                for (int i = 0; i < thickCount + 1; i++)
                {
                    this.thickPoints[i * 2] = new Point((int)(this.knobMiddle.X + ((this.surroundBigRadius + this.graduationLenght + this.graduationDistance) *
                        Math.Cos(Math.PI / 180 * ((this.thickMarkDegre * i) + this.minAngle) + Math.PI / 2))),
                        (int)(this.knobMiddle.Y + ((this.surroundBigRadius + this.graduationLenght + this.graduationDistance) *
                        Math.Sin(Math.PI / 180 * ((this.thickMarkDegre * i) + this.minAngle) + Math.PI / 2))));
                    this.thickPoints[i * 2 + 1] = new Point((int)(this.knobMiddle.X + ((this.surroundBigRadius + this.graduationDistance) *
                        Math.Cos(Math.PI / 180 * ((this.thickMarkDegre * i) + this.minAngle) + Math.PI / 2))),
                        (int)(this.knobMiddle.Y + ((this.surroundBigRadius + this.graduationDistance) *
                        Math.Sin(Math.PI / 180 * ((this.thickMarkDegre * i) + this.minAngle) + Math.PI / 2))));
                }
            }
            // Requested after both arrays are rebuilt, so the repaint draws the new geometry.
            LVThreadSafe.Refresh(this);

            return;
        }

        /// <summary>
        /// Property of the knob's current position
        /// </summary>
        protected float CurrentPos
        {
            get
            {
                return this.currentPos;
            }
            set
            {
                // The comparison uses the requested value before clamping, so a request past a
                // limit still raises ValueChanged even when the angle stays at that limit, as
                // setting 340 while at 330 does.
                if (this.currentPos != value)
                {
                    this.currentPos = value;
                    if (this.currentPos > this.maxAngle)
                        this.currentPos = this.maxAngle;
                    if (this.currentPos < this.minAngle)
                        this.currentPos = this.minAngle;

                    // In Step mode the angle snaps to a whole multiple of FineStepAngle counted
                    // from minAngle, and is kept within maxAngle.
                    if (this.dragType == DragType.Step)
                    {
                        // Example: FineStepAngle 15, minAngle 30 and a position of 37 give
                        // round(0.47) = 0, which snaps to 30.
                        int temp = (int)Math.Round(((this.currentPos - this.minAngle) / FineStepAngle));

                        this.currentPos = temp * FineStepAngle + this.minAngle;
                        if (this.currentPos > this.maxAngle)
                            this.currentPos = this.maxAngle;
                    }

                    // Raised only from this setter, so paths that write currentPos directly stay
                    // silent.
                    if (this.ds != null)
                        this.ds(new KnobButtonEventArgs(this.Value));
                }
                    return;
            }
        }

        /// <summary>
        /// Property that compute the value of the step angle of the knob
        /// </summary>
        protected float FineStepAngle
        {
            get
            {
                // Converts the value step to degrees: 5 * 300 / 100 gives 15 degrees with the
                // defaults.
                return this.fineStep * (this.maxAngle - this.minAngle) / (this.maxValue - this.minValue);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; the pens and brushes are left to the
            // finalizer.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Compute the middle of the knob
        /// </summary>
        protected void CalculMiddle()
        {
            // Same layout as in the constructor but using the real button heights, since the
            // buttons exist by now.
            float height = 0;
            float downTextHeight = 0;
            float upTextHeight = 0;

            if (this.showArrows)
            {
                if (this.leftButton.Height < this.rightButton.Height)
                    height += this.rightButton.Height;
                else
                    height += this.leftButton.Height;

                using (Graphics tempGraphic = Graphics.FromHwnd(this.Handle))
                {
                    downTextHeight = tempGraphic.MeasureString(this.minText, this.textFont).Height;
                    upTextHeight = tempGraphic.MeasureString(this.maxText, this.textFont).Height;
                }

                if (downTextHeight > upTextHeight)
                    height += downTextHeight;
                else
                    height += upTextHeight;

                height += this.textButtonDistance;
            }

            height += this.surroundBigRadius;
            // With 15-pixel buttons, a text height of 19, a gap of 4, a big radius of 39 and a
            // client height of 152, the middle Y is again 57; X is half the client width.
            height = (this.ClientSize.Height - height) / 2 + this.surroundBigRadius / 2;

            knobMiddle = new Point(this.ClientSize.Width / 2, (int)(height));

            // The buttons follow the new middle, and the point arrays are rebuilt around it.
            PositionButtons();

            UpdateKnob();

            return;
        }

        #region Events Functions

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // LVKnobBtn
            // 
            this.Name = "LVKnobBtn";
            this.Size = new System.Drawing.Size(112, 152);

            this.Resize += new EventHandler(this.OnResize);
            this.MouseUp += new MouseEventHandler(this.OnMouseUp);
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.MouseMove += new MouseEventHandler(this.OnMouseMove);
            this.MouseDown += new MouseEventHandler(this.OnMouseDown);
        }
        #endregion

        /// <summary>
        /// Event that occurs when the control has been resize, we recompute the middle of the knob
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Arguments of the event</param>
        private void OnResize(object sender, EventArgs e)
        {
            // Runs on every size change; the handler is attached only after InitializeComponent
            // sets the size, so it does not fire before the buttons exist.
            CalculMiddle();

            return;
        }

        /// <summary>
        /// Event that occurs when the knob must be paint
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Arguments of the event</param>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            // Both branches draw the same layers in the same order (rim, rim outline, middle disc,
            // indicator, scale marks, labels) and differ only in angle convention and in which
            // label goes under which button.
            if (this.invert)
            {
                lock (this.surroundBrush)
                {
                    // A tension of 0 draws straight segments, so the rim is exactly the polygon
                    // built in UpdateKnob.
                    e.Graphics.FillClosedCurve(this.surroundBrush, this.surroundPoints, FillMode.Alternate, 0f);
                }

                lock (this.blackPen)
                {
                    e.Graphics.DrawClosedCurve(this.blackPen, this.surroundPoints, 0, FillMode.Alternate);
                }

                lock (this.middleBrush)
                {
                    // The disc is centered on knobMiddle with middleRadius; the integer casts put
                    // its left and top edges on whole pixels.
                    e.Graphics.FillEllipse(this.middleBrush, this.knobMiddle.X - (int)this.middleRadius, this.knobMiddle.Y - (int)this.middleRadius, this.middleRadius * 2, this.middleRadius * 2);
                }

                lock (this.blackPen)
                {
                    e.Graphics.DrawEllipse(this.blackPen, this.knobMiddle.X - (int)this.middleRadius, this.knobMiddle.Y - (int)this.middleRadius, this.middleRadius * 2, this.middleRadius * 2);
                }

                lock (this.indicatorPen)
                {
                    // The indicator runs along currentPos from the disc edge inward by
                    // indicatorLength, from 29 to 14.5 pixels with the defaults.
                    e.Graphics.DrawLine(this.indicatorPen,
                        new Point(this.knobMiddle.X + (int)(this.middleRadius * Math.Sin(Math.PI / 180 * this.currentPos)), this.knobMiddle.Y + (int)(this.middleRadius * Math.Cos(Math.PI / 180 * this.currentPos))),
                        new Point(this.knobMiddle.X + (int)((this.middleRadius - this.indicatorLength) * Math.Sin(Math.PI / 180 * this.currentPos)), this.knobMiddle.Y + (int)((this.middleRadius - this.indicatorLength) * Math.Cos(Math.PI / 180 * this.currentPos))));
                }

                // thickPoints holds pairs, outer then inner, so the loop steps by two.
                if (this.thickMarkVisible)
                    for (int i = 0; i < thickPoints.Length; i += 2)
                        lock (blackPen)
                        {
                            e.Graphics.DrawLine(blackPen, this.thickPoints[i], this.thickPoints[i + 1]);
                        }

                // With Invert the right button lowers the value, so minText goes under it and
                // maxText under the left one.
                if (this.showArrows)
                {
                    SizeF size;
                    Point upLeftPoint;

                    size = e.Graphics.MeasureString(this.minText, this.textFont);
                    // Each label is centered on its button's middle and placed textButtonDistance
                    // below the button.
                    upLeftPoint = new Point((int)(this.rightButton.Location.X + rightButton.Width / 2f), this.rightButton.Location.Y + this.rightButton.Height + (int)this.textButtonDistance);
                    lock (blackPen)
                    {
                        // The pen's brush is used so the text and the outlines share one color.
                        e.Graphics.DrawString(this.minText, this.textFont, this.blackPen.Brush, upLeftPoint.X - size.Width / 2, upLeftPoint.Y);
                    }

                    size = e.Graphics.MeasureString(this.maxText, this.textFont);
                    upLeftPoint = new Point((int)(this.leftButton.Location.X + leftButton.Width / 2f), this.leftButton.Location.Y + this.leftButton.Height + (int)this.textButtonDistance);
                    lock (blackPen)
                    {
                        e.Graphics.DrawString(this.maxText, this.textFont, this.blackPen.Brush, upLeftPoint.X - size.Width / 2, upLeftPoint.Y);
                    }
                }
            }
            else
            {
                lock (this.surroundBrush)
                {
                    e.Graphics.FillClosedCurve(this.surroundBrush, this.surroundPoints, FillMode.Alternate, 0f);
                }

                lock (this.blackPen)
                {
                    e.Graphics.DrawClosedCurve(this.blackPen, this.surroundPoints, 0, FillMode.Alternate);
                }

                lock (this.middleBrush)
                {
                    e.Graphics.FillEllipse(this.middleBrush, this.knobMiddle.X - (int)this.middleRadius, this.knobMiddle.Y - (int)this.middleRadius, this.middleRadius * 2, this.middleRadius * 2);
                }

                lock (this.blackPen)
                {
                    e.Graphics.DrawEllipse(this.blackPen, this.knobMiddle.X - (int)this.middleRadius, this.knobMiddle.Y - (int)this.middleRadius, this.middleRadius * 2, this.middleRadius * 2);
                }

                lock (this.indicatorPen)
                {
                    // Same indicator, using the (cos, sin) plus 90 degrees convention of the
                    // non-inverted geometry.
                    e.Graphics.DrawLine(this.indicatorPen,
                        new Point(this.knobMiddle.X + (int)(this.middleRadius * Math.Cos(Math.PI / 180 * this.currentPos + Math.PI / 2)), this.knobMiddle.Y + (int)(this.middleRadius * Math.Sin(Math.PI / 180 * this.currentPos + Math.PI / 2))),
                        new Point(this.knobMiddle.X + (int)((this.middleRadius - this.indicatorLength) * Math.Cos(Math.PI / 180 * this.currentPos + Math.PI / 2)), this.knobMiddle.Y + (int)((this.middleRadius - this.indicatorLength) * Math.Sin(Math.PI / 180 * this.currentPos + Math.PI / 2))));
                }

                if (this.thickMarkVisible)
                    for (int i = 0; i < thickPoints.Length; i += 2)
                        lock (blackPen)
                        {
                            e.Graphics.DrawLine(blackPen, this.thickPoints[i], this.thickPoints[i + 1]);
                        }

                // Without Invert the left button lowers the value, so minText sits under it and
                // maxText under the right one.
                if (this.showArrows)
                {
                    SizeF size;
                    Point upLeftPoint;

                    size = e.Graphics.MeasureString(this.maxText, this.textFont);
                    upLeftPoint = new Point((int)(this.rightButton.Location.X + rightButton.Width / 2f), this.rightButton.Location.Y + this.rightButton.Height + (int)this.textButtonDistance);
                    lock (blackPen)
                    {
                        e.Graphics.DrawString(this.maxText, this.textFont, this.blackPen.Brush, upLeftPoint.X - size.Width / 2, upLeftPoint.Y);
                    }

                    size = e.Graphics.MeasureString(this.minText, this.textFont);
                    upLeftPoint = new Point((int)(this.leftButton.Location.X + leftButton.Width / 2f), this.leftButton.Location.Y + this.leftButton.Height + (int)this.textButtonDistance);
                    lock (blackPen)
                    {
                        e.Graphics.DrawString(this.minText, this.textFont, this.blackPen.Brush, upLeftPoint.X - size.Width / 2, upLeftPoint.Y);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Event that occurs when the mouse button of the knob is down
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments of the event</param>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Direct mode jumps to the clicked angle; the other modes only start a drag here and
            // move the knob in OnMouseMove.
            if (this.dragType == DragType.Direct)
            {
                if (e.Button == MouseButtons.Left)
                {
                    float angle;

                    // Both formulas give the angle in the knob's convention for the current
                    // direction: a click straight below the middle gives 0, and without Invert a
                    // click straight to the left gives 180 - 90 = 90.
                    if (this.invert)
                        angle = (float)(Math.Atan2((e.X - this.knobMiddle.X), (e.Y - this.knobMiddle.Y)) * 180 / Math.PI);
                    else
                        angle = (float)(Math.Atan2((e.Y - this.knobMiddle.Y), (e.X - this.knobMiddle.X)) * 180 / Math.PI - 90);
                    // Atan2 returns -180 to 180, so negatives are shifted into 0 to 360; without
                    // Invert a click straight above gives -90 - 90 = -180, which becomes 180.
                    while (angle < 0)
                        angle += 360;

                    // The setter raises angles below minAngle to it and lowers those above
                    // maxAngle, so a click at 10 degrees lands on 30 and one at 350 on 330.
                    this.CurrentPos = angle;
                    this.UpdateKnob();
                    return;
                }
            }
            else
            {
                if (e.Button == MouseButtons.Left)
                {
                    // A left drag starts only inside the rim's outer circle, compared by squared
                    // distance; a press 30 pixels right and 30 down gives 1800, above 39 squared
                    // (1521), so no drag starts.
                    if (((this.knobMiddle.X - e.X) * (this.knobMiddle.X - e.X)) + ((this.knobMiddle.Y - e.Y) * (this.knobMiddle.Y - e.Y)) < (this.surroundBigRadius) * (this.surroundBigRadius))
                        this.dragging = DragMode.Radial;
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    // A middle-button press starts a linear drag from anywhere on the control.
                    this.dragging = DragMode.Linear;
                }
            }
            return;
        }

        /// <summary>
        /// Event that occurs when the mouse button of the knob is up
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments of the event</param>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // A drag ends only when the same button that started it is released.
            if ((e.Button == MouseButtons.Left) && (this.dragging == DragMode.Radial))
                this.dragging = DragMode.None;
            if ((e.Button == MouseButtons.Middle) && (this.dragging == DragMode.Linear))
                this.dragging = DragMode.None;

            return;
        }

        /// <summary>
        /// Event that occurs when the mouse is on the control
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Arguments of the event</param>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Plain screen angle from Atan2, 0 to the right and growing clockwise because Y grows
            // downward; only differences between moves are used, so its zero point does not
            // matter.
            float angle = (float)(Math.Atan2((e.Y - this.knobMiddle.Y), (e.X - this.knobMiddle.X)) * 180 / Math.PI);
            // Shifts the angle into 0 to 360 so it is comparable with lastMouseAngle.
            for (; angle < 0; angle += 360) ;

            Point newMousePos = new Point(e.X, e.Y);

            // Direct mode ignores movement; only the last position and angle are recorded below.
            if (this.dragType != DragType.Direct)
            {
                if (dragging == DragMode.Radial)
                {
                    switch (this.dragType)
                    {
                        case DragType.Mouse:
                            {
                                // Three candidate differences handle the wrap at 0 and 360, and
                                // the smallest one is used: from 350 to 5 the plain difference is
                                // -345 while adding 360 gives 15, so the knob moves 15 degrees.
                                if ((Math.Abs(angle - this.lastMouseAngle) <= Math.Abs(angle + 360 - this.lastMouseAngle)) && (Math.Abs(angle - this.lastMouseAngle) <= Math.Abs(angle - (this.lastMouseAngle + 360))))
                                {
                                    // Without Invert, clockwise mouse motion raises the knob
                                    // angle, which also runs clockwise; with Invert the knob is
                                    // mirrored, so the difference is subtracted.
                                    if (this.invert)
                                        this.CurrentPos -= angle - this.lastMouseAngle;
                                    else
                                        this.CurrentPos += angle - this.lastMouseAngle;
                                }
                                else if ((Math.Abs(angle + 360 - this.lastMouseAngle) <= Math.Abs(angle - this.lastMouseAngle)) && (Math.Abs(angle + 360 - this.lastMouseAngle) <= Math.Abs(angle - (this.lastMouseAngle + 360))))
                                {
                                    if (this.invert)
                                        this.CurrentPos -= angle + 360 - this.lastMouseAngle;
                                    else
                                        this.CurrentPos += angle + 360 - this.lastMouseAngle;
                                }
                                else
                                {
                                    if (this.invert)
                                        this.CurrentPos -= angle - (this.lastMouseAngle + 360);
                                    else
                                        this.CurrentPos += angle - (this.lastMouseAngle + 360);
                                }
                                break;
                            }
                        case DragType.Step:
                            {
                                // Same wrap handling, but the movement is gathered in stepMoved
                                // instead of turning the knob.
                                if ((Math.Abs(angle - this.lastMouseAngle) <= Math.Abs(angle + 360 - this.lastMouseAngle)) && (Math.Abs(angle - this.lastMouseAngle) <= Math.Abs(angle - (this.lastMouseAngle + 360))))
                                {
                                    if (this.invert)
                                        stepMoved -= angle - this.lastMouseAngle;
                                    else
                                        stepMoved += angle - this.lastMouseAngle;
                                }
                                else if ((Math.Abs(angle + 360 - this.lastMouseAngle) <= Math.Abs(angle - this.lastMouseAngle)) && (Math.Abs(angle + 360 - this.lastMouseAngle) <= Math.Abs(angle - (this.lastMouseAngle + 360))))
                                {
                                    if (this.invert)
                                        stepMoved -= angle + 360 - this.lastMouseAngle;
                                    else
                                        stepMoved += angle + 360 - this.lastMouseAngle;
                                }
                                else
                                {
                                    if (this.invert)
                                        stepMoved -= angle - (this.lastMouseAngle + 360);
                                    else
                                        stepMoved += angle - (this.lastMouseAngle + 360);
                                }

                                int intRepere = 0;

                                // Once more than half a step has gathered, it is rounded to whole
                                // steps and applied, and the remainder is dropped; with
                                // FineStepAngle 15, 8 degrees becomes one step of 15 while 7
                                // degrees keeps waiting.
                                if (stepMoved > FineStepAngle / 2 || stepMoved < -FineStepAngle / 2)
                                {
                                    intRepere = (int)Math.Round(this.stepMoved / FineStepAngle);
                                    // CurrentPos also snaps the result to the step grid, since
                                    // dragType is Step here.
                                    CurrentPos += intRepere * FineStepAngle;
                                    stepMoved = 0;
                                }

                                break;
                            }
                    }
                    // Redraws even when a Step drag has not yet moved a full step.
                    UpdateKnob();
                }
                else if (dragging == DragMode.Linear)
                {
                    switch (this.dragType)
                    {
                        case DragType.Mouse:
                            // Moving the mouse up lowers Y and so raises the angle by half a
                            // degree per pixel: 10 pixels up gives +5 degrees.
                            CurrentPos -= ((newMousePos.Y - lastMousePos.Y) * 0.5f);
                            UpdateKnob();
                            break;
                        case DragType.Step:
                            // Same half-degree scale, gathered until more than half a step; 10
                            // pixels up is 5 degrees, short of the 7.5 needed with the defaults.
                            stepMoved -= ((newMousePos.Y - lastMousePos.Y) * 0.5f);

                            int temp = 0;

                            if (stepMoved > FineStepAngle / 2 || stepMoved < -FineStepAngle / 2)
                            {
                                temp = (int)Math.Round(this.stepMoved / FineStepAngle);
                                CurrentPos += temp * FineStepAngle;
                                stepMoved = 0;
                            }

                            UpdateKnob();
                            break;
                    }
                }
            }

            // Stored on every move, even without a drag, so the first drag step is measured from
            // the pointer position just before it.
            lastMousePos = newMousePos;
            lastMouseAngle = angle;

            return;
        }

        /// <summary>
        /// Event that occurs when the left button must be paint
        /// </summary>
        /// <param name="sender">Sender of the button</param>
        /// <param name="e">Arguments of the event</param>
        private void LeftButtonPaint(object sender, PaintEventArgs e)
        {
            // Three corners of a triangle fitted to the paint area with a 5 or 6 pixel margin.
            Point[] points = new Point[3];

            if (this.invert)
            {
                // With Invert this button raises the value, so the apex is at the top and the
                // arrow points up.
                points[0] = new Point(e.ClipRectangle.Width / 2, 5);
                points[1] = new Point(5, e.ClipRectangle.Height - 5);
                points[2] = new Point(e.ClipRectangle.Width - 5, e.ClipRectangle.Height - 5);
            }
            else
            {
                // Apex at the bottom, a down arrow matching the decrease done by LeftButtonClick;
                // on a 20 by 15 area its corners are (10, 10), (6, 6) and (14, 6).
                points[0] = new Point(e.ClipRectangle.Width / 2, e.ClipRectangle.Height - 5);
                points[1] = new Point(6, 6);
                points[2] = new Point(e.ClipRectangle.Width - 6, 6);
            }

            // Filled with the indicator pen's brush, so the arrows share the indicator color.
            e.Graphics.FillPolygon(this.indicatorPen.Brush, points);

            return;
        }

        /// <summary>
        /// Event that occurs when the right button must be paint
        /// </summary>
        /// <param name="sender">Sender of the button</param>
        /// <param name="e">Arguments of the event</param>
        private void RightButtonPaint(object sender, PaintEventArgs e)
        {
            Point[] points = new Point[3];

            if (this.invert)
            {
                // Mirror of the left button: a down arrow with Invert and an up arrow otherwise.
                points[0] = new Point(e.ClipRectangle.Width / 2, e.ClipRectangle.Height - 5);
                points[1] = new Point(6, 6);
                points[2] = new Point(e.ClipRectangle.Width - 6, 6);
            }
            else
            {
                points[0] = new Point(e.ClipRectangle.Width / 2, 5);
                points[1] = new Point(5, e.ClipRectangle.Height - 5);
                points[2] = new Point(e.ClipRectangle.Width - 5, e.ClipRectangle.Height - 5);
            }

            e.Graphics.FillPolygon(this.indicatorPen.Brush, points);

            return;
        }

        /// <summary>
        /// Event that occurs when the left button is clicked
        /// </summary>
        /// <param name="sender">Sender of the button</param>
        /// <param name="e">Arguments of the event</param>
        private void LeftButtonClick(object sender, EventArgs e)
        {
            // Goes through Value, so the step is clamped to the value range, snapped in Step mode
            // and reported by ValueChanged; with Invert the left button raises the value.
            if (this.invert)
                this.Value += fineStep;
            else
                this.Value -= fineStep;

            return;
        }

        /// <summary>
        /// Event that occurs when the right button is clicked
        /// </summary>
        /// <param name="sender">Sender of the button</param>
        /// <param name="e">Arguments of the event</param>
        private void RightButtonClick(object sender, EventArgs e)
        {
            // Steps opposite to the left button in both modes, so with Invert the right button
            // lowers the value.
            if (this.invert)
                this.Value -= fineStep;
            else
                this.Value += fineStep;

            return;
        }

        #endregion
   }
}
