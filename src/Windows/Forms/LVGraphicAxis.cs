using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Abstract object that contains all the information required for 
    /// the drawing of an axis.
    /// </summary>
    abstract class LVGraphicAxis : LVGraphicDrawable
    {
        #region members

        /// <summary>
        /// Represents that name of the axis.
        /// </summary>
        protected string mName;
        /// <summary>
        /// This is the maximum that this axis can represent.
        /// </summary>
        protected float mMax;
        /// <summary>
        /// This is the minimum that the axis can represent.
        /// </summary>
        protected float mMin;

        /// <summary>
        /// Header string to put at the top of the axis.
        /// </summary>
        protected string mHeader;

        /// <summary>
        /// Sets whether the header is used or not.
        /// </summary>
        protected bool mUseHeader;

        /// <summary>
        /// The orientation of this axis.
        /// </summary>
        protected Orientation mOrientation;

        /// <summary>
        /// Spacing to use between the actual axis and the numbers of the axis.
        /// </summary>
        protected float mSpacing;

        /// <summary>
        /// The font used for the lebels of the axis.
        /// Defaults to a font with size of 10.
        /// </summary>
        protected Font mFont;

        /// <summary>
        /// The font used for title labels.
        /// Defauts to a font with size of 14.
        /// </summary>
        protected Font mTitleFont;

        /// <summary>
        /// Length of the axis.
        /// </summary>
        protected int mLineLength;

        /// <summary>
        /// Location at which to draw this axis.
        /// </summary>
        protected Point mLocation;

        /// <summary>
        /// Pen to use for drawing the text.
        /// </summary>
        protected Pen mTextPen;
        /// <summary>
        /// The text to show for this axis.
        /// </summary>
        protected string mText;

        /// <summary>
        /// Sets whether or not to show the last number.
        /// </summary>
        protected bool mShowLastNumber;

        /// <summary>
        /// The format for the numbers on this axis.
        /// </summary>
        protected string mFormat;

        /// <summary>
        /// Sets whether or not to show the first number.
        /// </summary>
        protected bool mShowFirstNumber;
        /// <summary>
        /// The the format follows the string format rules. 
        /// </summary>
        private string mFirstNumberFormat;

        /// <summary>
        /// Sets whether or not the first number should use the standard format
        /// or manual format.
        /// </summary>
        private bool mFirstNumberUsingStandardFormat;

        /// <summary>
        /// The text to use for units.
        /// </summary>
        protected string mUnits;

        protected string FirstNumberFormat
        {
            get { return this.mFirstNumberFormat; }
            set { this.mFirstNumberFormat = value; }
        }

        /// <summary>
        /// Is the first number using standard formatting?
        /// </summary>
        protected bool FirstNumberUsingStandardFormat
        {
            get { return this.mFirstNumberUsingStandardFormat; }
            set { this.mFirstNumberUsingStandardFormat = value; }
        }
        /// <summary>
        /// Sets whether of not to show the numbers on the axis.
        /// </summary>
        protected bool mShowNumbers;

        /// <summary>
        /// Sets whether or not to show the unit on the axis.
        /// </summary>
        protected bool mUnitsEnabled;

        /// <summary>
        /// Sets whether to invert the axis or not. This has the same effect
        /// as setting the axis max to the negative of the min, and setting
        /// the axis min to the negative of the max. Also affects the drawing
        /// of the plot to the axis, so must be turned on only once for each axis.
        /// Defaults to false.
        /// </summary>
        protected bool invert;

        /// <summary>
        /// On out of bounds.
        /// </summary>
        [method: ComVisible(true)]
        public event EventHandler OutOfBoundPoint;
        #endregion

        public LVGraphicAxis()
        {
            mText = "";

            // The scale numbers default to the "0" custom format, which rounds to whole numbers.
            mFormat = "0";
            mShowFirstNumber = true;
            this.mFirstNumberFormat = "";
            // The first number follows the scale format until SetFirstNumberFormat is called.
            mFirstNumberUsingStandardFormat = true;
            mUnits = "";
            mShowNumbers = true;

            // These fonts match the documented defaults of size 10 for the scale and size 14 for
            // the title.
            mFont = new Font(FontFamily.GenericSerif, 10);
            mTitleFont = new Font(FontFamily.GenericSerif, 14);
            mLocation = new Point(0, 0);
            mTextPen = new Pen(Color.Black, 1);

        }

        /// <summary>
        /// The finaliser disposes the text pen. The fonts are never disposed here, including those
        /// replaced by the size setters.
        /// </summary>
        ~LVGraphicAxis()
        {
            mTextPen.Dispose();
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        [ComVisible(true)]
        public Color TextColor
        {
            [ComVisible(true)]
            get
            {
                // This locks on the same pen object that Draw locks on, so a colour change cannot
                // interleave with text drawing.
                lock (this.mTextPen)
                {
                    return mTextPen.Color;
                }
            }
            [ComVisible(true)]
            set
            {
                lock (this.mTextPen)
                {
                    mTextPen.Color = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not to show the last number on the axis.
        /// </summary>
        [ComVisible(true)]
        public bool ShowLastNumber
        {
            [ComVisible(true)]
            get { return mShowLastNumber; }
            [ComVisible(true)]
            set { mShowLastNumber = value; }
        }

        /// <summary>
        /// Gets or sets whether or not to show the first number on the axis.
        /// </summary>
        [ComVisible(true)]
        public bool ShowFirstNumber
        {
            [ComVisible(true)]
            get { return mShowFirstNumber; }
            [ComVisible(true)]
            set { mShowFirstNumber = value; }
        }

        /// <summary>
        /// Gets or sets the font size of the title.
        /// </summary>
        [ComVisible(true)]
        public float TitleFontSize
        {
            [ComVisible(true)]
            get { return mTitleFont.Size; }
            [ComVisible(true)]
            set { mTitleFont = new Font(FontFamily.GenericSerif, value); }
        }

        /// <summary>
        /// Sets the title font.
        /// </summary>
        [ComVisible(true)]
        public Font TitleFont
        {
            [ComVisible(true)]
            set
            { mTitleFont = value; }
        }

        /// <summary>
        /// Sets the scale font.
        /// </summary>
        [ComVisible(true)]
        public Font ScaleFont
        {
            [ComVisible(true)]
            set
            { mFont = value; }
        }

        /// <summary>
        /// Gets or sets the font size of the scale numbers.
        /// </summary>
        [ComVisible(true)]
        public float ScaleFontSize
        {
            [ComVisible(true)]
            get { return mFont.Size; }
            // As with TitleFontSize, setting the size discards the font set through ScaleFont and
            // goes back to generic serif.
            [ComVisible(true)]
            set { mFont = new Font(FontFamily.GenericSerif, value); }
        }

        /// <summary>
        /// Gets or sets the location of the axis.
        /// </summary>
        [ComVisible(true)]
        public Point Location
        {
            [ComVisible(true)]
            get { return mLocation; }
            [ComVisible(true)]
            set{ mLocation = value;}
        }

        /// <summary>
        /// Gets or sets the maximum value that this axis represents.
        /// Note: This value needs to be set depending on the draw method. If the method
        /// used to draw this axis uses a pre-specified axis maximum, then this will be ignored.
        /// Example: Draw(Graphics g, int datamax){} will prohibit the ability to use this value.
        /// Defaults to 1.0.
        /// </summary>
        [ComVisible(true)]
        public float Max
        {
            [ComVisible(true)]
            get { return mMax; }
            [ComVisible(true)]
            set { mMax = value; }
        }

        /// <summary>
        /// Gets or sets the minimum value that this axis represents.
        /// Note: This value needs to be set depending on the draw method. If the method
        /// used to draw this axis uses a pre-specified axis minimum, then this will be ignored.
        /// Example: Draw(Graphics g, int datamin){} will prohibit the ability to use this value.
        /// Defaults to 0.0.
        /// </summary>
        [ComVisible(true)]
        public float Min
        {
            [ComVisible(true)]
            get { return mMin; }
            [ComVisible(true)]
            set { mMin = value; }
        }

        /// <summary>
        /// Gets or sets the header to show.
        /// </summary>
        [ComVisible(true)]
        public string Header
        {
            [ComVisible(true)]
            get { return mHeader; }
            [ComVisible(true)]
            set { mHeader = value; }
        }

        /// <summary>
        /// Should we use the header?
        /// </summary>
        [ComVisible(true)]
        public bool UseHeader
        {
            [ComVisible(true)]
            get { return mUseHeader; }
            [ComVisible(true)]
            set { mUseHeader = value; }
        }

        /// <summary>
        /// Gets or sets the amount of space to leave between the actual axis and the numbers that
        /// show the scale.  This number adds up with the longest number's length in the scale.
        /// </summary>
        [ComVisible(true)]
        public float Spacing
        {
            [ComVisible(true)]
            get { return mSpacing; }
            [ComVisible(true)]
            set { mSpacing = value; }
        }

        /// <summary>
        /// Gets or sets the name of the axis.
        /// </summary>
        [ComVisible(true)]
        public string Name
        {
            [ComVisible(true)]
            get { return mName; }
            [ComVisible(true)]
            set { mName = value; }
        }

        /// <summary>
        /// Gets or sets the orientation of the axis.
        /// </summary>
        [ComVisible(true)]
        public Orientation Orientation
        {
            [ComVisible(true)]
            get { return mOrientation; }
            [ComVisible(true)]
            set { mOrientation = value; }
        }

        /// <summary>
        /// Gets or sets the text to show for this axis.
        /// </summary>
        [ComVisible(true)]
        public string Text
        {
            [ComVisible(true)]
            get { return mText; }
            [ComVisible(true)]
            set { mText = value; }
        }

        /// <summary>
        /// Gets or sets the text to use for the scale numbers.
        /// </summary>
        [ComVisible(true)]
        public string ScaleFormat
        {
            [ComVisible(true)]
            get { return mFormat; }
            [ComVisible(true)]
            set { mFormat = value; }
        }

        /// <summary>
        /// Gets or sets the units to use for this axis.
        /// </summary>
        [ComVisible(true)]
        public string Units
        {
            [ComVisible(true)]
            get { return mUnits; }
            [ComVisible(true)]
            set { mUnits = value; }
        }

        /// <summary>
        /// Gets or sets whether or not to show the units.
        /// </summary>
        [ComVisible(true)]
        public bool ShowUnits
        {
            [ComVisible(true)]
            get { return mUnitsEnabled; }
            [ComVisible(true)]
            set{ mUnitsEnabled = value;}
        }

        /// <summary>
        /// Gets or sets whether or not to show the scale numbers.
        /// </summary>
        [ComVisible(true)]
        public bool ShowNumbers
        {
            [ComVisible(true)]
            get { return mShowNumbers; }
            [ComVisible(true)]
            set { mShowNumbers = value; }
        }

        /// <summary>
        /// Gets or sets whether or not to invert the axis.
        /// Defaults to false.
        /// </summary>
        [ComVisible(true)]
        public bool Invert
        {
            [ComVisible(true)]
            get { return invert; }
            [ComVisible(true)]
            set { invert = value; }
        }


        /// <summary>
        /// Sets up a manual first number format.
        /// </summary>
        /// <param name="format">The format to use for the first number.</param>
        [ComVisible(true)]
        public void SetFirstNumberFormat(string format)
        {
            this.mFirstNumberFormat = format;
            // A manual format takes effect only because the flag switches off standard formatting.
            // Both fields must change together.
            this.mFirstNumberUsingStandardFormat = false;
        }

        /// <summary>
        /// Resets the first number format to use the standard format provided
        /// by the main axis format string.
        /// </summary>
        /// <param name="format">A format string.</param>
        [ComVisible(true)]
        public void ResetFirstNumberFormat(string format)
        {
            // The format argument is not used. Only the flag is reset, and the stored manual
            // format is kept for a later switch back.
            this.mFirstNumberUsingStandardFormat = true;
        }

        #region methods

        /// <summary>
        /// Returns the data that a certain point represents.
        /// </summary>
        /// <param name="aImgData">The point that you are trying to get the data for.</param>
        /// <returns>The data that the parameter represents.</returns>
        [ComVisible(true)]
        public abstract float GetAxisDataFromImgData(int aImgData);

        /// <summary>
        /// Returns the pixel point on the axis that represents a certain piece of data.
        /// </summary>
        /// <param name="mAxisData">The data that you are trying to get the coordinate on the axis for.</param>
        /// <returns>The point on the axis that represents the data.</returns>
        [ComVisible(true)]
        public abstract int GetImgDataFromAxisData(float mAxisData);

        /// <summary>
        /// Returns the pixel point on the axis that represents a certain piece of data.
        /// </summary>
        /// <param name="mAxisData">The data that you are trying to get the coordinate on the axis for.</param>
        /// <param name="aOutOfBoundCheck">Setting wether point data calculation should be checked against set axis bounds</param>
        /// <returns>The point on the axis that represents the data.</returns>
        [ComVisible(true)]
        public abstract int GetImgDataFromAxisData(float mAxisData, bool aOutOfBoundCheck);

        /// <summary>
        /// Draws the axis title on the side given by the orientation,
        /// then draws the rest of the axis.
        /// </summary> 
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            // The text is measured before the empty check, so textsize is always set. Only the
            // rotated cases use its Width as a length along the window height.
            SizeF textsize = g.MeasureString(mText, mTitleFont);
            // An empty title draws nothing, but base.Draw still runs. A null mText is not equal to
            // "" here, so it would reach DrawString.
            if (mText != "")
            {
                switch (mOrientation)
                {
                    case Orientation.North:
                        // Every read or write of the text pen locks the pen itself, so Draw and
                        // TextColor do not touch the Pen or its brush at the same time.
                        lock (this.mTextPen)
                        {
                            g.DrawString(mText,
                            mTitleFont,
                            this.mTextPen.Brush,
                            (WindowSize.Width / 2) - (textsize.Width / 2) + VisibleWindowLocation.X,
                            0);
                        }
                        break;
                    case Orientation.South:
                        lock (this.mTextPen)
                        {
                            g.DrawString(mText,
                            mTitleFont,
                            this.mTextPen.Brush,
                            (WindowSize.Width / 2) - (textsize.Width / 2) + VisibleWindowLocation.X,
                            WindowSize.Height - (textsize.Height) + VisibleWindowLocation.Y);
                        }
                        break;
                    case Orientation.West:
                        // The West title is rotated 270 degrees so it reads bottom to top. The
                        // translate then moves it by half the window height plus half the text
                        // width, which centres it vertically against the left edge. There is no Y
                        // offset, so the text sits at x = 0 of the window, not at
                        // VisibleWindowLocation.
                        g.RotateTransform(270);
                        g.TranslateTransform(-1 * ((WindowSize.Height / 2) + (textsize.Width / 2)), 0);
                        lock (this.mTextPen)
                        {
                            g.DrawString(mText,
                            mTitleFont,
                            this.mTextPen.Brush,
                            0,
                            0);
                        }
                        // This undoes the translate before the rotation, the reverse of the
                        // forward order. Because the transform is cumulative, swapping these two
                        // calls would leave the Graphics rotated or shifted for base.Draw.
                        g.TranslateTransform(((WindowSize.Height / 2) + (textsize.Width / 2)), 0);
                        g.RotateTransform(-270);
                        break;
                    case Orientation.East:
                        // The East title is drawn rotated 90 degrees clockwise, so it reads top to
                        // bottom. In rotated space +x runs down the window and -y runs right. The
                        // translate centres the text along the height and shifts it left by Width
                        // minus the text height, so it sits against the right edge. For example,
                        // with a 400 by 300 window and text measuring 80 by 20, the offset is
                        // (160, -280).
                        g.RotateTransform(90);

                        g.TranslateTransform(((WindowSize.Height / 2) - (textsize.Width / 2)), textsize.Height - WindowSize.Width);
                        lock (this.mTextPen)
                        {
                            g.DrawString(mText,
                            mTitleFont,
                            this.mTextPen.Brush,
                            0,
                            0);
                        }

                        // This reverses the translate and the rotation in the opposite order,
                        // restoring the transform for base.Draw and for later draws on the same
                        // Graphics. It must match the forward offsets exactly, or everything drawn
                        // afterwards is shifted.
                        g.TranslateTransform(-1 * ((WindowSize.Height / 2) - (textsize.Width / 2)), -textsize.Height + WindowSize.Width);
                        g.RotateTransform(-90);
                        break;
                }
            }

            // The base drawing runs after the title, and only once the transform has been restored
            // by the rotated cases.
            base.Draw(g);
        }

        /// <summary>
        /// Use the inverted data to draw the axis.
        /// </summary>
        /// <param name="g">Graphics to draw to.</param>
        protected void DrawInverted(Graphics g)
        {
            throw new NotImplementedException("DrawInvered is not implemented in LVGraphicAnchorAxis");
        }

        protected void OutOfBoundEvent(int aPoint, int aBound, OutOfBoundOrientation aOrientation)
        {
            // The handler is invoked only when at least one subscriber exists. The null check and
            // the call read the event field twice.
            if (this.OutOfBoundPoint != null)
            {
                // The sender is this axis. The arguments carry the pixel point, the bound it
                // crossed and which side it crossed on.
                this.OutOfBoundPoint(this, new OutOfBoundAxisEventArgs(aPoint, aBound, aOrientation));
            }
        }

        #endregion




    }
}
