/*
 * Draws a text label with GDI+, either anchored at a single point or laid out inside a rectangle,
 * optionally with a shadow copy shifted slightly down and right. The shadow is a second
 * LVVectorText held in the inherited mLVVectorObject field. The constructors build it with a
 * cloned display info recolored to the default shadow color, and Draw paints it before the main
 * text so the main text lands on top. Objects come from points, a rectangle, or an XML node whose
 * coordinate, font, justification, color and shadow settings are parsed here. Export2Xml writes
 * the same fields back through LVVectorObjects2Xml and undoes the font-size shift the XML
 * constructor applies. Hit testing and the bounding box read mPoints while Draw reads mPointF or
 * mRectangleF, so each constructor fills both.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Runtime.InteropServices;
using System.Globalization;

namespace RaltaLia.Drawing
{
    /// <summary>
    /// Holds the text, two possible anchors and a flag choosing between them; Draw reads only the
    /// anchor selected by mIsRectangleF, and the other keeps whatever a constructor or setter last
    /// stored.
    /// </summary>
    class LVVectorText : LVVectorObject
    {
        private string mString;
        private RectangleF mRectangleF;
        private PointF mPointF;
        /// <summary>
        /// True when the text is laid out in mRectangleF (multi-point and rectangle constructors),
        /// false when it starts at mPointF (single-point and XML constructors).
        /// </summary>
        private bool mIsRectangleF;

        /// <summary>
        /// Filled only from a TextContainer element in XML and written back by Export2Xml; null for
        /// objects built any other way.
        /// </summary>
        private String mTextContainerId;

        [ComVisible(true)]
        public string Text
        {
            [ComVisible(true)]
            get { return mString; }
            [ComVisible(true)]
            set
            {
                // Only this object's string changes; a shadow already stored in mLVVectorObject
                // keeps the text it was built with, so after a set the shadow and the main text
                // can differ.
                mString = value;

            }
        }

        /// <summary>
        /// Setting this or PointF leaves mPoints as it was, so GetBoundingBox, IsPointOver and
        /// Export2Xml keep the old position while Draw uses the new one, and the shadow copy does
        /// not move either.
        /// </summary>
        [ComVisible(true)]
        public RectangleF RectangleF
        {
            [ComVisible(true)]
            get { return mRectangleF; }
            [ComVisible(true)]
            set { mRectangleF = value; }
        }

        [ComVisible(true)]
        public PointF PointF
        {
            [ComVisible(true)]
            get { return mPointF; }
            [ComVisible(true)]
            set { mPointF = value; }
        }

        /// <summary>
        /// Switching this changes which anchor Draw uses without computing the other one, so the
        /// newly chosen field must already hold a meaningful value.
        /// </summary>
        [ComVisible(true)]
        public bool IsRectangleF
        {
            [ComVisible(true)]
            get { return mIsRectangleF; }
            [ComVisible(true)]
            set { mIsRectangleF = value; }
        }

        [ComVisible(true)]
        public string TextContainerId
        {
            [ComVisible(true)]
            get { return mTextContainerId; }
            [ComVisible(true)]
            set { mTextContainerId = value; }
        }

        /// <summary>
        /// Starts at -1 in every constructor and changes only through the setter or a TextContainer
        /// element's order attribute.
        /// </summary>
        private int mOrder;
        [ComVisible(true)]
        public int Order
        {
            [ComVisible(true)]
            get { return mOrder; }
            [ComVisible(true)]
            set { mOrder = value; }
        }


        /// <summary>
        /// Picks one of four DrawString overloads from two tests, whether a StringFormat exists and
        /// whether the text uses a rectangle, and in each case draws the shadow first and then this
        /// text.
        /// </summary>
        [ComVisible(true)]
        public override void Draw(IDrawingEngine paramDrawingEngine)
        {
            if (mIsVisible)
            {
                // Both strings go to the same Graphics from the engine, so the later call paints
                // over the earlier one where they overlap.
                System.Drawing.Graphics g = paramDrawingEngine.GetGraphics();


                // The shadow's branch is chosen by this object's StringFormat and mIsRectangleF,
                // not by the shadow's own; the constructors give the shadow the same anchor kind,
                // so the shadow field read in each branch holds a value.
                if (mLVDisplayInfo.StringFormat == null)
                {
                    if (!mIsRectangleF)
                    {
                        // The cast assumes the inherited shadow slot holds an LVVectorText, which
                        // every constructor here stores when it fills it; null means no shadow.
                        if (mLVVectorObject != null)
                        {
                            // Brush then font is the lock order in every branch, and the font lock
                            // is the same one IsPointOver takes while measuring, so within this
                            // class drawing and measuring do not use the same Font at once.
                            lock (((LVVectorText)mLVVectorObject).mLVDisplayInfo.Brush)
                            {
                                lock (((LVVectorText)mLVVectorObject).mLVDisplayInfo.Font)
                                {
                                    g.DrawString(((LVVectorText)mLVVectorObject).mString, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.Font, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.Brush, ((LVVectorText)mLVVectorObject).mPointF);
                                }
                            }
                        }

                        lock (mLVDisplayInfo.Brush)
                        {
                            lock (mLVDisplayInfo.Font)
                            {
                                // Point overload without a format: the text starts at mPointF and
                                // is neither wrapped nor clipped.
                                g.DrawString(mString, mLVDisplayInfo.Font, mLVDisplayInfo.Brush, mPointF);
                            }
                        }
                    }
                    else
                    {
                        if (mLVVectorObject != null)
                        {
                            lock (((LVVectorText)mLVVectorObject).mLVDisplayInfo.Brush)
                            {
                                lock (((LVVectorText)mLVVectorObject).mLVDisplayInfo.Font)
                                {
                                    g.DrawString(((LVVectorText)mLVVectorObject).mString, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.Font, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.Brush, ((LVVectorText)mLVVectorObject).mRectangleF);
                                }
                            }
                        }

                        lock (mLVDisplayInfo.Brush)
                        {
                            lock (mLVDisplayInfo.Font)
                            {
                                // Rectangle overload: the text wraps inside mRectangleF and is
                                // clipped to it.
                                g.DrawString(mString, mLVDisplayInfo.Font, mLVDisplayInfo.Brush, mRectangleF);
                            }
                        }
                    }
                }
                else // mLVDisplayInfo.StringFormat != null
                {
                    if (!mIsRectangleF)
                    {
                        if (mLVVectorObject != null)
                        {
                            lock (((LVVectorText)mLVVectorObject).mLVDisplayInfo.Brush)
                            {
                                lock (((LVVectorText)mLVVectorObject).mLVDisplayInfo.Font)
                                {
                                    g.DrawString(((LVVectorText)mLVVectorObject).mString, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.Font, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.Brush, ((LVVectorText)mLVVectorObject).mPointF, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.StringFormat);
                                }
                            }
                        }

                        lock (mLVDisplayInfo.Brush)
                        {
                            lock (mLVDisplayInfo.Font)
                            {
                                // With a point and a format, Alignment and LineAlignment place the
                                // text relative to the point; for example, Center on both puts the
                                // middle of the string on mPointF.
                                g.DrawString(mString, mLVDisplayInfo.Font, mLVDisplayInfo.Brush, mPointF, mLVDisplayInfo.StringFormat);
                            }
                        }
                    }
                    else
                    {
                        if (mLVVectorObject != null)
                        {
                            lock (((LVVectorText)mLVVectorObject).mLVDisplayInfo.Brush)
                            {
                                lock (((LVVectorText)mLVVectorObject).mLVDisplayInfo.Font)
                                {
                                    g.DrawString(((LVVectorText)mLVVectorObject).mString, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.Font, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.Brush, ((LVVectorText)mLVVectorObject).mRectangleF, ((LVVectorText)mLVVectorObject).mLVDisplayInfo.StringFormat);
                                }
                            }
                        }

                        // This writes to the display info's StringFormat object itself, so the
                        // ellipsis trimming stays on it for later draws and for anything else
                        // holding that StringFormat; the shadow has already been drawn with its
                        // own format before this line.
                        mLVDisplayInfo.StringFormat.Trimming = StringTrimming.EllipsisWord;
                        lock (mLVDisplayInfo.Brush)
                        {
                            lock (mLVDisplayInfo.Font)
                            {
                                // With EllipsisWord, text overflowing mRectangleF ends at the last
                                // whole word that fits, followed by an ellipsis.
                                g.DrawString(mString, mLVDisplayInfo.Font, mLVDisplayInfo.Brush, mRectangleF, mLVDisplayInfo.StringFormat);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Two or more points mean a rectangle from the first point to the second, and one point
        /// means a point anchor; points beyond the second are ignored here, and an empty array
        /// throws at paramPoints[0].
        /// </summary>
        public LVVectorText(PointF[] paramPoints, string paramString, LVDisplayInfo paramDisplayInfo)
            : base(paramPoints, paramDisplayInfo)
        {
            mOrder = -1;
            mIsVisible = true;

            mString = paramString;

            if (paramPoints.Length > 1)
            {
                // Width and height are coordinate differences; for example, (10,20) and (110,70)
                // give the rectangle at (10,20) sized 100 by 50, and a second point left of or
                // above the first gives a negative size.
                mRectangleF = new RectangleF(paramPoints[0].X, paramPoints[0].Y,
                                            paramPoints[1].X - paramPoints[0].X,
                                            paramPoints[1].Y - paramPoints[0].Y);
                mIsRectangleF = true;
            }
            else
            {
                mPointF = new PointF(paramPoints[0].X, paramPoints[0].Y);
                mIsRectangleF = false;
            }
        }

        /// <summary>
        /// Same layout as the three-argument overload, plus an optional shadow built from the same
        /// points shifted by 0.05 on each axis.
        /// </summary>
        public LVVectorText(PointF[] paramPoints, string paramString, LVDisplayInfo paramDisplayInfo, bool paramIsShadowed)
            : base(paramPoints, paramDisplayInfo)
        {
            mOrder = -1;
            mIsVisible = true;

            mString = paramString;

            if (paramPoints.Length > 1)
            {
                mRectangleF = new RectangleF(paramPoints[0].X, paramPoints[0].Y,
                                            paramPoints[1].X - paramPoints[0].X,
                                            paramPoints[1].Y - paramPoints[0].Y);
                mIsRectangleF = true;
            }
            else
            {
                mPointF = new PointF(paramPoints[0].X, paramPoints[0].Y);
                mIsRectangleF = false;
            }

            if (paramIsShadowed)
            {
                // PointF is a struct, so Clone copies the values, and shifting the copy leaves
                // paramPoints itself unmoved.
                PointF[] copyPointF = (PointF[])paramPoints.Clone();

                // Shift text coordinates for shadow
                for (int i = 0; i < copyPointF.Length; i++)
                {
                    copyPointF[i].X += 0.05f;
                    copyPointF[i].Y += 0.05f;
                }
                // Only the brush color of the cloned display info changes, so the shadow keeps
                // this text's font and alignment.
                LVDisplayInfo displayInfo = (LVDisplayInfo)DisplayInfo.Clone();
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                // The shadow is built with the overload that has no shadow flag, so it never gets
                // a shadow of its own.
                mLVVectorObject = new LVVectorText(copyPointF, paramString, displayInfo);
            }
        }

        /// <summary>
        /// Constructs a LVVectorText object with a RectangleF, a string and text display configurations
        /// </summary>
        public LVVectorText(RectangleF paramRectangleF, string paramString, LVDisplayInfo paramDisplayInfo)
            : base(paramDisplayInfo)
        {
            // mPoints is derived from the rectangle as its top-left and bottom-right corners, so
            // hit testing and export see the same position that Draw uses.
            mOrder = -1;
            mIsVisible = true;

            mString = paramString;
            mRectangleF = paramRectangleF;
            mIsRectangleF = true;

            // Convert RectangleF into Points
            PointF[] points = new PointF[2];
            points[0] = new PointF(mRectangleF.Location.X, mRectangleF.Location.Y);
            // For example, a rectangle at (10,20) sized 100 by 50 gives corners (10,20) and
            // (110,70), the pair the point-array constructor turns back into this rectangle.
            points[1] = new PointF(mRectangleF.Location.X + mRectangleF.Width, mRectangleF.Y + mRectangleF.Height);
            mPoints = points;
        }

        /// <summary>
        /// Constructs a shadowed LVVectorText with a RectangleF, a string and a LVDisplayInfo
        /// </summary>
        public LVVectorText(RectangleF paramRectangleF, string paramString, LVDisplayInfo paramDisplayInfo, bool paramIsShadowed)
            : base(paramDisplayInfo)
        {
            mOrder = -1;
            mIsVisible = true;

            mString = paramString;
            mRectangleF = paramRectangleF;
            mIsRectangleF = true;

            // Convert RectangleF into Points
            PointF[] points = new PointF[2];
            points[0] = new PointF(mRectangleF.X, mRectangleF.Y);
            points[1] = new PointF(mRectangleF.X + mRectangleF.Width, mRectangleF.Y + mRectangleF.Height);
            mPoints = points;

            if (paramIsShadowed)
            {
                // tmp is a copy, so Offset moves only the shadow's location, by 0.05 on each axis,
                // and keeps its size; (10,20,100,50) becomes (10.05,20.05,100,50).
                RectangleF tmp = new RectangleF(mRectangleF.X, mRectangleF.Y, mRectangleF.Width, mRectangleF.Height);
                tmp.Offset(0.05f, 0.05f);

                LVDisplayInfo displayInfo = (LVDisplayInfo)DisplayInfo.Clone();
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                // The rectangle overload gives the shadow a rectangle anchor as well, so Draw's
                // rectangle branches find a filled mRectangleF on it.
                mLVVectorObject = new LVVectorText(tmp, paramString, displayInfo);
            }

        }

        /// <summary>
        /// Constructs a LVVectorText object with a 1-pixel size PointF, a string and text display configurations
        /// </summary>
        public LVVectorText(PointF paramPointF, string paramString, LVDisplayInfo paramDisplayInfo)
            : base(paramDisplayInfo)
        {
            // A single point becomes a one-element mPoints, which GetBoundingBox and IsPointOver
            // read as the anchor.
            mOrder = -1;
            mIsVisible = true;

            mString = paramString;
            mPointF = paramPointF;
            mIsRectangleF = false;

            // Convert PointF into Point[1]
            PointF[] points = new PointF[1];
            points[0] = new PointF(paramPointF.X, paramPointF.Y);
            mPoints = points;
        }

        /// <summary>
        /// Constructs a shadowed LVVectorText object with a 1-pixel size PointF, a string and a LVDisplayInfo
        /// </summary>
        public LVVectorText(PointF paramPointF, String paramString, LVDisplayInfo paramDisplayInfo, bool paramIsShadowed)
            : base(paramDisplayInfo)
        {
            mOrder = -1;
            mIsVisible = true;

            mString = paramString;
            mPointF = paramPointF;
            mIsRectangleF = false;
            // Convert PointF into Points
            PointF[] points = new PointF[1];
            points[0] = new PointF(paramPointF.X, paramPointF.Y);
            mPoints = points;

            if (paramIsShadowed)
            {
                // The struct copy leaves mPoints[0] unchanged; here the shift comes from the
                // inherited mShadowCoord instead of the fixed 0.05 used by the other shadowed
                // overloads.
                PointF copyPointF = mPoints[0];

                // Shift text coordinates for shadow
                copyPointF.X += mShadowCoord.X;
                copyPointF.Y += mShadowCoord.Y;

                LVDisplayInfo displayInfo = (LVDisplayInfo)DisplayInfo.Clone();
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                // The point overload gives the shadow a point anchor to match this text's.
                mLVVectorObject = new LVVectorText(copyPointF, paramString, displayInfo);
            }
        }
        
        /// <summary>
        /// Constructs a LVVectorText object based on the xmlNode passed as parameter
        /// </summary>
        public LVVectorText(XmlNode paramXmlNode)
        {
            // Reads the child elements into locals first and builds the font, format and color
            // after the loop, so child order does not matter and a later duplicate child
            // overwrites an earlier one.
            mOrder = -1;
            NumberFormatInfo provider;
            // Parsing with this provider makes "." the decimal separator whatever the machine's
            // culture, so size "10.5" reads as 10.5; Layer and Order below use int.Parse with the
            // current culture instead.
            provider = new CultureInfo("en-US", false).NumberFormat;
            provider.NumberDecimalSeparator = ".";
            mIsVisible = true;
            // Init local variables
            string textValue = "";
            string textJustif = "";
            string fontName = "";
            float fontSize = 0f;
            string color = "";
            string style = "";
            bool isShadowed = false;

            for (int i = 0; i < paramXmlNode.ChildNodes.Count; i++)
            {
                // The id check sits inside the loop, so it runs once per child and leaves mId
                // unset when the node has no children; mName joins the element name and id with an
                // underscore, which Export2Xml later splits on.
                if (paramXmlNode.Attributes[0].Name == "id")
                {
                    mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
                    mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
                }

                if (paramXmlNode.ChildNodes[i].Name == "Coordinate")
                {
                    // The y value is negated, flipping the sign of the file's y axis; y "100"
                    // becomes -100.
                    mPointF = new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value, provider), -float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, provider));
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Text")
                {
                    textValue = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Justification")
                {
                    textJustif = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Font")
                {
                    fontName = paramXmlNode.ChildNodes[i].Attributes["name"].Value;
                    fontSize = float.Parse(paramXmlNode.ChildNodes[i].Attributes["size"].Value, provider);
                    color = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    style = paramXmlNode.ChildNodes[i].Attributes["style"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "IsShadowed")
                {
                    // Only the exact upper-case value TRUE turns the shadow on; any other value
                    // leaves it off.
                    if (paramXmlNode.ChildNodes[i].Attributes["value"].Value == "TRUE")
                    {
                        isShadowed = true;
                    }
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Layer")
                {
                    this.Layer = int.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "DrawingOrder")
                {
                    this.DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, provider);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "TextContainer")
                {
                    this.TextContainerId = paramXmlNode.ChildNodes[i].Attributes["id"].Value;
                    this.Order = int.Parse(paramXmlNode.ChildNodes[i].Attributes["order"].Value);
                }
            }
            // Get values for LVVectorText
            mString = textValue;
            // Moves the anchor up by one font size, turning the parsed -100 into -112 for size 12.
            mPointF.Y = mPointF.Y - fontSize;
            PointF[] points = new PointF[1];
            points[0] = mPointF;
            // mPoints holds only this shifted point; this constructor never sets mIsRectangleF, so
            // its default false keeps the text on the point anchor.
            mPoints = points;
            FontFamily fontFamily = new FontFamily(fontName);
            FontStyle fontStyle;

            // Only one style word is recognized, so the file cannot combine styles; any other
            // value, including an empty one, gives Regular.
            if (style == "BOLD")
            {
                fontStyle = FontStyle.Bold;
            }
            else if (style == "ITALIC")
            {
                fontStyle = FontStyle.Italic;
            }
            else if (style == "UNDERLINE")
            {
                fontStyle = FontStyle.Underline;
            }
            else if (style == "STRIKEOUT")
            {
                fontStyle = FontStyle.Strikeout;
            }
            else
            {
                fontStyle = FontStyle.Regular;
            }

            // GraphicsUnit.Pixel makes fontSize a height in drawing units rather than points, the
            // same number that was subtracted from the anchor above.
            Font font = new Font(fontFamily, fontSize, fontStyle, GraphicsUnit.Pixel);

            StringFormat stringFormat = new StringFormat();
            // The vertical word sets LineAlignment and the horizontal word sets Alignment: Near
            // for TOP or LEFT, Center for MIDDLE or CENTER, Far for BOTTOM or RIGHT; Export2Xml
            // applies the reverse mapping.
            switch (textJustif)
            {
                case "TOPLEFT":
                    {
                        stringFormat.LineAlignment = StringAlignment.Near;
                        stringFormat.Alignment = StringAlignment.Near;
                        break;
                    }
                case "TOPCENTER":
                    {
                        stringFormat.LineAlignment = StringAlignment.Near;
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    }
                case "TOPRIGHT":
                    {
                        stringFormat.LineAlignment = StringAlignment.Near;
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    }
                case "MIDDLELEFT":
                    {
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Alignment = StringAlignment.Near;
                        break;
                    }
                case "MIDDLECENTER":
                    {
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    }
                case "MIDDLERIGHT":
                    {
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    }
                case "BOTTOMLEFT":
                    {
                        stringFormat.LineAlignment = StringAlignment.Far;
                        stringFormat.Alignment = StringAlignment.Near;
                        break;
                    }
                case "BOTTOMCENTER":
                    {
                        stringFormat.LineAlignment = StringAlignment.Far;
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    }
                case "BOTTOMRIGHT":
                    {
                        stringFormat.LineAlignment = StringAlignment.Far;
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    }
                // Unknown or missing justification falls back to centered on both axes, which
                // Export2Xml then writes as MIDDLECENTER.
                default:
                    {
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    }
            }

            ColorConverter colorConverter = new ColorConverter();
            int unusedValue;
            Color brushColor;
            // A string made only of hex digits is read as a 32-bit ARGB value, so FF0000FF gives
            // alpha 255 and blue 255; any other string goes to ColorConverter, which accepts names
            // such as RED. Export2Xml writes Color.Name in upper case, which is the name for known
            // colors and the hex ARGB digits for others, so both forms load again here.
            if (int.TryParse(color, System.Globalization.NumberStyles.AllowHexSpecifier, null, out unusedValue))
            { 
                brushColor = Color.FromArgb(Convert.ToInt32(color, 16));
            } 
            else
            {
                brushColor = (Color)colorConverter.ConvertFromString(color);
            }
            // Init local display info
            mLVDisplayInfo = new LVDisplayInfo(brushColor, font, stringFormat);

            // Init local isEnabled
            mIsEnabled = true;

            if (isShadowed)
            {
                LVDisplayInfo displayInfo = (LVDisplayInfo)DisplayInfo.Clone();
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                if (mIsRectangleF)
                {
                    
                    // Same 0.05 offset as the shadowed rectangle constructor, applied to a copy so
                    // mRectangleF keeps its location.
                    RectangleF tmp = new RectangleF(mRectangleF.X, mRectangleF.Y, mRectangleF.Width, mRectangleF.Height);
                    tmp.Offset(0.05f, 0.05f);

                    mLVVectorObject = new LVVectorText(tmp, mString, displayInfo);
                }
                else
                {
                    // The shadow point is the already shifted anchor plus 0.05 on each axis;
                    // (50,-112) becomes (50.05,-111.95).
                    PointF tmp = new PointF(mPointF.X, mPointF.Y);
                    tmp.X += 0.05f;
                    tmp.Y += 0.05f;

                    mLVVectorObject = new LVVectorText(tmp, mString, displayInfo);
                }
            }
        }

        /// <summary>
        /// GetBoundingBox
        /// </summary>
        [ComVisible(true)]
        public override RectangleF GetBoundingBox()
        {
            // Treats each character as one font size wide and centers that width on the anchor's
            // x, with the top at the anchor's y and a height of one font size; "ABCD" at size 10
            // anchored at (50,20) gives (30,20) sized 40 by 10. Actual glyph widths, alignment and
            // rectangle layout play no part.
            RectangleF result = new RectangleF(mPoints[0].X - mString.Length * mLVDisplayInfo.FontSize / 2, mPoints[0].Y, mString.Length * mLVDisplayInfo.FontSize, mLVDisplayInfo.FontSize);
            return result;
        }


        /// <summary>
        /// Tests the mouse position against a box built from the measured text width and the font's
        /// ascent plus descent, placed around the anchor by the format's horizontal and vertical
        /// alignment; the point is over the text only when both axes pass.
        /// </summary>
        [ComVisible(true)]
        public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g )
        {
            /***********************************************************
             *                      Horizontal Alignement               *
             ***********************************************************
             *                                                          *
             *              Left   Center    Right                      *
             *  TOP         TL      TC      TR                          *
             *  MIDDLE      ML      MC      MR                          *
             *  BOTTOM      BL      BC      BR                          *
             *                                                          *
            /***********************************************************/
            // Bounding rectangle response boolean
            bool hbr = false;
            bool vbr = false;

            Int32 textStringSize = Text.Length;
            GraphicsUnit pixel = this.DisplayInfo.FontUnit;

            int ascent = this.DisplayInfo.FontFamily.GetCellAscent(System.Drawing.FontStyle.Regular);
            // Ascent and descent come in font design units and are scaled to the font size through
            // the em height; if ascent plus descent equal the em height, lineSpace equals
            // FontSize.
            float ascentPixel = DisplayInfo.FontSize * ascent / this.DisplayInfo.Font.FontFamily.GetEmHeight(System.Drawing.FontStyle.Regular);
            int descent = this.DisplayInfo.FontFamily.GetCellDescent(System.Drawing.FontStyle.Regular);
            float descentPixel = DisplayInfo.FontSize * descent / DisplayInfo.Font.FontFamily.GetEmHeight(System.Drawing.FontStyle.Regular);
            float lineSpace = descentPixel + ascentPixel;
            // Ascent   --> espace entre le point d'origine du texte et la descente
            // Descent  --> // // le dernier segment vertical bas dans les caractères ex: _, f, g,
            // LineSpace --> espace entre 2 lignes de chaine de caractères

            StringFormat genericTypographic = StringFormat.GenericTypographic;
            // measuring
            SizeF stringSize;
            lock (DisplayInfo.Font)
            {
                // Measures unzoomed with GenericTypographic, which leaves out the padding the
                // default format adds, and wraps at width 1000, so longer text is measured as
                // several lines; only the width is used below, so the height of wrapped lines is
                // not counted.
                stringSize = g.MeasureString(Text, DisplayInfo.Font, 1000, genericTypographic);
            }

            float measureStringWidth = stringSize.Width;
            // Width and height are scaled by zoomFactor to match the screen positions computed the
            // same way below.
            float textWidth = measureStringWidth * zoomFactor;
            float textHeight = lineSpace * zoomFactor;

            if (DisplayInfo.StringFormat.Alignment == StringAlignment.Near)
            {
                // The anchor's screen x is (Points[0].X + currentX) * zoomFactor, compared with
                // the mouse x made relative to rect; X 10, currentX 5, zoom 2 and a zoomed width
                // of 80 accept 30 through 110 for Near alignment.
                if ((x - rect.Left) >= (Points[0].X + currentX) * zoomFactor &&
                    (x - rect.Left) <= (Points[0].X + currentX) * zoomFactor + textWidth)
                {
                    hbr = true;
                }
            }
            else if (DisplayInfo.StringFormat.Alignment == StringAlignment.Far)
            {
                // Far alignment puts the box to the left of the anchor, and Center spreads it half
                // each way.
                if ((x - rect.Left) >= (Points[0].X + currentX) * zoomFactor - textWidth &&
                    (x - rect.Left) <= (Points[0].X + currentX) * zoomFactor)
                {
                    hbr = true;
                }
            }
            else if (DisplayInfo.StringFormat.Alignment == StringAlignment.Center)
            {
                if ((x - rect.Left) >= (Points[0].X + currentX) * zoomFactor - textWidth / 2 &&
                    (x - rect.Left) <= (Points[0].X + currentX) * zoomFactor + textWidth / 2)
                {
                    hbr = true;
                }
            }

            // The vertical test mirrors the horizontal one, using LineAlignment, rect.Top and the
            // scaled line height.
            if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Near)
            {
                if ((y - rect.Top) >= (Points[0].Y + currentY) * zoomFactor &&
                    (y - rect.Top) <= (Points[0].Y + currentY) * zoomFactor + textHeight)
                {
                    vbr = true;
                }
            }
            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Far)
            {
                if ((y - rect.Top) >= (Points[0].Y + currentY) * zoomFactor - textHeight &&
                    (y - rect.Top) <= (Points[0].Y + currentY) * zoomFactor)
                {
                    vbr = true;
                }
            }
            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Center)
            {
                if ((y - rect.Top) >= (Points[0].Y + currentY) * zoomFactor - textHeight / 2 &&
                    (y - rect.Top) <= (Points[0].Y + currentY) * zoomFactor + textHeight / 2)
                {
                    vbr = true;
                }
            }

            if (hbr && vbr)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Export this object to XML
        /// </summary>
        [ComVisible(true)]
        public override XmlNode Export2Xml(XmlDocument aXmlDoc)
        {
            // No separate shadow flag is kept, so a non-null VectorObject is taken to mean the
            // text has a shadow.
            Boolean isTextShadowed = false;
            if (this.VectorObject != null)
            {
                isTextShadowed = true;
            }

            // Get the LineAlignment and Alignement chain and convert it
            String textJustif = "MIDDLECENTER";
            // All nine LineAlignment and Alignment pairs are matched, reversing the XML
            // constructor's switch.
            if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Near &&
                DisplayInfo.StringFormat.Alignment == StringAlignment.Near)
            {
                textJustif = "TOPLEFT";
            }
            else if (this.DisplayInfo.StringFormat.LineAlignment == StringAlignment.Near &&
                        this.DisplayInfo.StringFormat.Alignment == StringAlignment.Center)
            {
                textJustif = "TOPCENTER";
            }
            else if (this.DisplayInfo.StringFormat.LineAlignment == StringAlignment.Near &&
                        this.DisplayInfo.StringFormat.Alignment == StringAlignment.Far)
            {
                textJustif = "TOPRIGHT";
            }
            else if (this.DisplayInfo.StringFormat.LineAlignment == StringAlignment.Center &&
                        this.DisplayInfo.StringFormat.Alignment == StringAlignment.Near)
            {
                textJustif = "MIDDLELEFT";
            }
            else if (this.DisplayInfo.StringFormat.LineAlignment == StringAlignment.Center &&
                        this.DisplayInfo.StringFormat.Alignment == StringAlignment.Center)
            {
                textJustif = "MIDDLECENTER";
            }
            else if (this.DisplayInfo.StringFormat.LineAlignment == StringAlignment.Center &&
                        this.DisplayInfo.StringFormat.Alignment == StringAlignment.Far)
            {
                textJustif = "MIDDLERIGHT";
            }
            else if (this.DisplayInfo.StringFormat.LineAlignment == StringAlignment.Far &&
                        this.DisplayInfo.StringFormat.Alignment == StringAlignment.Near)
            {
                textJustif = "BOTTOMLEFT";
            }
            else if (this.DisplayInfo.StringFormat.LineAlignment == StringAlignment.Far &&
                        this.DisplayInfo.StringFormat.Alignment == StringAlignment.Center)
            {
                textJustif = "BOTTOMCENTER";
            }
            else if (this.DisplayInfo.StringFormat.LineAlignment == StringAlignment.Far &&
                        this.DisplayInfo.StringFormat.Alignment == StringAlignment.Far)
            {
                textJustif = "BOTTOMRIGHT";
            }
            // Get the font style
            String Style = "REGULAR";
            // These are equality tests, so a combined style such as bold italic matches none of
            // them and is written as REGULAR.
            if (this.DisplayInfo.FontStyle == FontStyle.Bold)
            {
                Style = "BOLD";
            }
            else if (this.DisplayInfo.FontStyle == FontStyle.Italic)
            {
                Style = "ITALIC";
            }
            else if (this.DisplayInfo.FontStyle == FontStyle.Underline)
            {
                Style = "UNDERLINE";
            }
            else if (this.DisplayInfo.FontStyle == FontStyle.Strikeout)
            {
                Style = "STRIKEOUT";
            }

            // The font size taken off by the XML constructor is added back on a copy, so the
            // XML-constructor example of -112 is written as -100 and the stored point stays.
            PointF[] lPoints = (PointF[])this.mPoints.Clone();
            // Only the first point is adjusted. The element name is then recovered from Name up to
            // its first underscore, which needs a Name in the XML constructor's name_id form,
            // since a Name without an underscore makes Substring throw. DrawingOrder is written
            // with the invariant culture so the XML constructor's "." parsing reads it back.
            lPoints[0].Y += this.DisplayInfo.FontSize;

            // Create TextNode using toolbox
            XmlNode textNode = LVVectorObjects2Xml.CreateTextObjectNode(aXmlDoc,
                                                                        this.Name.Substring(0,this.Name.IndexOf("_")),
                                                                        this.Id.ToString(),
                                                                        lPoints,
                                                                        this.Text,
                                                                        textJustif,
                                                                        this.DisplayInfo.FontFamily.Name.ToString().ToUpper(),
                                                                        this.DisplayInfo.FontSize,
                                                                        this.DisplayInfo.ActiveBrushColor.Name.ToString().ToUpper(),
                                                                        Style,
                                                                        isTextShadowed,
                                                                        this.Layer.ToString(),
                                                                        this.DrawingOrder.ToString(CultureInfo.InvariantCulture),
                                                                        null,
                                                                        this.TextContainerId,
                                                                        this.Order.ToString());
            // Return node
            return textNode;
        }


    }


}
