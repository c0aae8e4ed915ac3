/*
 * Reads a boxed, possibly multi-line text from an XML element and turns it into drawable parts.
 * Font, alignment and colour are parsed into one LVDisplayInfo, which is given to an LVVectorText
 * and a border LVRectangle that are grouped in an LVTextContainer. Draw hands the work to that
 * container, and most text properties pass through to the LVVectorText. Corner points are read,
 * sorted and normalised as for images, and the box's width and height drive hit-testing and the
 * bounding box. Export2Xml maps the display settings back to the same keyword strings the
 * constructor accepts, so the two tables must change together.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;


namespace RaltaLia.Drawing
{
    internal class LVMultiText : LVVectorObject
    {
        LVVectorText vectorText;
        LVTextContainer textContainer;
        LVRectangle rectangle;
        LVDisplayInfo displayInfo;
        /// <summary>
        /// Holds the rectangle at index 0 and the text at index 1; the Width and Height setters
        /// rely on that order.
        /// </summary>
        LVVectorObject[] vectorObject;
        float mWidth;
        float mHeight;

        #region Public functions

        /// <summary>
        /// Draws this object using the given drawing engine.
        /// </summary>
        /// <param name="paramDrawingEngine">Drawing engine to draw this object with.</param>
        public override void Draw(IDrawingEngine paramDrawingEngine)
        {
            if (mIsVisible)
            {
                // Only the container is drawn; the rectangle and the text are reached through it.
                textContainer.Draw(paramDrawingEngine);
            }
        }
        #endregion

        //********Public Functions***********//
        #region Constructors
        /// <summary>
        /// Initialise a LVMultitext.
        /// </summary>
        /// <param name="paramXmlNode">XML node describing the multiText.</param>

        public LVMultiText(XmlNode paramXmlNode)
        {
            // Translation is on by default, and the key stays empty unless a TraductionKey child
            // sets it.
            this.mDoTranslation = true;
            this.mtraductionKey = "";
            NumberFormatInfo lNumberFormatInfo = new CultureInfo("en-US", false).NumberFormat;
            lNumberFormatInfo.NumberDecimalSeparator = ".";

            this.mIsVisible = true;

            ArrayList lCoord = new ArrayList();
            ArrayList lOrderCoord = new ArrayList();

            // Absent children keep these defaults; an empty justification or style falls back to
            // centred alignment and Regular below.
            string lText = "";
            string lFontFamly = ""; ;
            float lFontSize = 0;
            string lFontColor = "";
            string lFontStyle = "";
            string lLineStyle = "";
            string lJustification = "";

            // As in the image parser, Id and Name are set only when id is the first attribute, and
            // Name takes the form element name, underscore, id.
            if (paramXmlNode.Attributes[0].Name == "id")
            {
                this.mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
                this.mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
            }

            for (int i = 0; i < paramXmlNode.ChildNodes.Count; i++)
            {

                if (paramXmlNode.ChildNodes[i].Name == "Coordinate")
                {
                    // Y is negated and each entry goes to the front of both lists; the sort below
                    // then orders them by n.
                    lCoord.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value, lNumberFormatInfo), -float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, lNumberFormatInfo)));
                    lOrderCoord.Insert(0, int.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Text")
                {
                    lText = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Justification")
                {
                    lJustification = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Font")
                {
                    lFontFamly = paramXmlNode.ChildNodes[i].Attributes["name"].Value;
                    lFontSize = float.Parse(paramXmlNode.ChildNodes[i].Attributes["size"].Value, lNumberFormatInfo);
                    lFontColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    lFontStyle = paramXmlNode.ChildNodes[i].Attributes["style"].Value;

                }
                else if (paramXmlNode.ChildNodes[i].Name == "LineStyle")
                {
                    lLineStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Pen")
                {
                    string lPenColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    float lLinePenSize = float.Parse(paramXmlNode.ChildNodes[i].Attributes["width"].Value, lNumberFormatInfo);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "TraductionKey")
                {
                    mtraductionKey = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Layer")
                {
                    this.Layer = int.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "DrawingOrder")
                {
                    this.DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, lNumberFormatInfo);
                }

            }

            // A literal backslash-P in the stored text marks a line break, and Export2Xml writes
            // newlines back as backslash-P, so text round-trips. Example: Line1\PLine2 becomes two
            // lines.
            lText = lText.Replace("\\P", "\n");

            // This is the same all-pairs swap as in LVImage, leaving the coordinates sorted by n
            // ascending.
            for (int i = 0; i < lCoord.Count; i++)
            {
                for (int j = 0; j < lCoord.Count; j++)
                {
                    if ((int)lOrderCoord[i] < (int)lOrderCoord[j])
                    {
                        PointF LPointF = (PointF)lCoord[i];
                        lCoord[i] = lCoord[j];
                        lCoord[j] = LPointF;

                        int LIntOrder = (int)lOrderCoord[i];
                        lOrderCoord[i] = lOrderCoord[j];
                        lOrderCoord[j] = LIntOrder;

                    }
                }
            }


            this.mPoints = new PointF[lCoord.Count];
            for (int i = 0; i < lCoord.Count; i++)
            {
                this.mPoints.SetValue((PointF)lCoord[i], i);
            }

            // Corners are normalised so point 0 has the smaller X and Y, which needs at least two
            // coordinates. Unlike LVImage, no flag records the swap, so export writes the
            // normalised order.
            if (this.mPoints[0].X > this.mPoints[1].X)
            {
                float LFloatXTemp = mPoints[0].X;
                this.mPoints[0].X = this.mPoints[1].X;
                this.mPoints[1].X = LFloatXTemp;
            }

            if (this.mPoints[0].Y > this.mPoints[1].Y)
            {
                float LFloatYTemp = mPoints[0].Y;
                this.mPoints[0].Y = this.mPoints[1].Y;
                this.mPoints[1].Y = LFloatYTemp;
            }


            // With normalised corners, width and height are never negative. Example: read corners
            // (50, -20) and (10, -60) become (10, -60) and (50, -20), giving 40 by 40.
            mWidth = ((PointF)mPoints.GetValue(1)).X - ((PointF)mPoints.GetValue(0)).X;
            mHeight = ((PointF)mPoints.GetValue(1)).Y - ((PointF)mPoints.GetValue(0)).Y;

            // The generic monospace family is the fallback; it is kept when FontFamily throws for
            // the named family.
            FontFamily LFontFamly = new FontFamily(GenericFontFamilies.Monospace);

            try
            {
                LFontFamly = new FontFamily(lFontFamly);
            }
            catch (Exception)
            {
                // For two particular family names, the text is also replaced by a fixed string.
                if (lFontFamly.ToUpper() == "LVSOFT" || lFontFamly.ToUpper() == "RALTALIA")
                {
                    lText = "RaltaLia";
                }
            }
            
            // Only one style keyword is recognised per text; anything else, including
            // combinations, gives Regular.
            FontStyle LFontStyle = FontStyle.Regular;

            if (lFontStyle == "BOLD")
            {
                LFontStyle = FontStyle.Bold;
            }
            else if (lFontStyle == "ITALIC")
            {
                LFontStyle = FontStyle.Italic;
            }
            else if (lFontStyle == "UNDERLINE")
            {
                LFontStyle = FontStyle.Underline;
            }
            else if (lFontStyle == "STRIKEOUT")
            {
                LFontStyle = FontStyle.Strikeout;
            }
            else
            {
                LFontStyle = FontStyle.Regular;
            }

            // Size is interpreted in pixel units, and it must be positive or the Font constructor
            // throws, so a Font child with a size is in effect required.
            Font LFont = new Font(LFontFamly, lFontSize, LFontStyle, GraphicsUnit.Pixel);

            StringFormat LStringFormat = new StringFormat();
            // LineAlignment sets the vertical position and Alignment the horizontal one. An
            // unknown or empty keyword centres both ways, like MIDDLECENTER.
            switch (lJustification)
            {
                case "TOPLEFT":
                    LStringFormat.LineAlignment = StringAlignment.Near;
                    LStringFormat.Alignment = StringAlignment.Near;
                    break;

                case "TOPCENTER":
                    LStringFormat.LineAlignment = StringAlignment.Near;
                    LStringFormat.Alignment = StringAlignment.Center;
                    break;

                case "TOPRIGHT":
                    LStringFormat.LineAlignment = StringAlignment.Near;
                    LStringFormat.Alignment = StringAlignment.Far;
                    break;

                case "MIDDLELEFT":
                    LStringFormat.LineAlignment = StringAlignment.Center;
                    LStringFormat.Alignment = StringAlignment.Near;
                    break;

                case "MIDDLECENTER":
                    LStringFormat.LineAlignment = StringAlignment.Center;
                    LStringFormat.Alignment = StringAlignment.Center;
                    break;

                case "MIDDLERIGHT":
                    LStringFormat.LineAlignment = StringAlignment.Center;
                    LStringFormat.Alignment = StringAlignment.Far;
                    break;

                case "BOTTOMLEFT":
                    LStringFormat.LineAlignment = StringAlignment.Far;
                    LStringFormat.Alignment = StringAlignment.Near;
                    break;

                case "BOTTOMCENTER":
                    LStringFormat.LineAlignment = StringAlignment.Far;
                    LStringFormat.Alignment = StringAlignment.Center;
                    break;

                case "BOTTOMRIGHT":
                    LStringFormat.LineAlignment = StringAlignment.Far;
                    LStringFormat.Alignment = StringAlignment.Far;
                    break;

                default:
                    LStringFormat.LineAlignment = StringAlignment.Center;
                    LStringFormat.Alignment = StringAlignment.Center;
                    break;
            }

            ColorConverter colorConverter = new ColorConverter();

            int LResult;
            Color LColor;

            // A colour that parses as hexadecimal is taken as a packed ARGB value: FF0000FF is
            // opaque blue, while a six-digit value such as FF0000 leaves alpha at zero. Anything
            // else, such as a colour name, goes through ColorConverter.
            if (int.TryParse(lFontColor, NumberStyles.AllowHexSpecifier, null, out LResult))
            {
                LColor = Color.FromArgb(Convert.ToInt32(lFontColor, 16));
            }
            else
            {
                LColor = (Color)colorConverter.ConvertFromString(lFontColor);
            }


            // One LVDisplayInfo is passed to both the text and the rectangle, and is also stored
            // as this object's display info.
            displayInfo = new LVDisplayInfo(LColor, LFont, LStringFormat);

            // The text box and its border use the same rectangle, taken from the normalised first
            // corner and the computed size.
            RectangleF LMultiTextRect = new RectangleF(mPoints[0].X, mPoints[0].Y, mWidth, mHeight);
            vectorText = new LVVectorText(LMultiTextRect, lText, displayInfo);
            rectangle = new LVRectangle(LMultiTextRect, displayInfo, false);
            mLVDisplayInfo = displayInfo;

            vectorObject = new LVVectorObject[2];
            vectorObject.SetValue(rectangle, 0);
            vectorObject.SetValue(vectorText, 1);
            textContainer = new LVTextContainer(vectorObject);

        }

		#endregion

        protected bool mDoTranslation;
        private string mtraductionKey;

        public override RectangleF GetBoundingBox()
        {
            // As in LVImage, the bounding box is the first corner plus the stored size, so it
            // follows the Width and Height setters.
            RectangleF lRect = new RectangleF(this.mPoints[0].X, this.mPoints[0].Y, this.mWidth, this.mHeight);
            return lRect;
        }

        public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
        {
            bool lPointX = false;
            bool lPointY = false;

            // The sizes are scaled once here and added to the scaled first corner, so the accepted
            // range matches scaling both corners.
            float lTempX = mWidth * zoomFactor;
            float lTempY = mHeight * zoomFactor;

            // Edges are inclusive. Example: a first corner at X 10, width 20, currentX 5 and zoom
            // 2 accept x - rect.Left from 30 to 70.
            if (x - rect.Left >= (this.mPoints[0].X + currentX) * zoomFactor
                && x - rect.Left <= (this.mPoints[0].X + currentX) * zoomFactor + lTempX)
            {
                lPointX = true;
            }

            if (y - rect.Top >= (this.mPoints[0].Y + currentY) * zoomFactor
                && y - rect.Top <= (this.mPoints[0].Y + currentY) * zoomFactor + lTempY)
            {
                lPointY = true;
            }

            // A hit needs both axes inside the box.
            if (lPointX)
            {
                return lPointY;
            }

            return false;
        }


        #region Public Properties


        /// <summary>
        /// Gets or sets the text of the multitext.
        /// </summary>
        public string Text
        {
            get
            {
                // Text, PointF, RectangleF and IsRectangleF read and write the inner LVVectorText
                // directly, so they act on the same text object held in the container.
                return vectorText.Text;
            }
            set
            {
                vectorText.Text = value;
            }
        }

        public PointF Location
        {
            set
            {
                // Location is write-only and does the same as the PointF setter.
                vectorText.PointF = value;
            }
        }
        public bool IsRectangleF
        {
            get
            {
                return vectorText.IsRectangleF;
            }
            set
            {
                vectorText.IsRectangleF = value;
            }
        }

        public RectangleF RectangleF
        {
            get
            {
                return vectorText.RectangleF;
            }
            set
            {
                vectorText.RectangleF = value;
            }
        }

        public PointF PointF
        {
            get
            {
                return vectorText.PointF;
            }
            set
            {
                vectorText.PointF = value;
            }
        }

        /// <summary>
        /// Gets or sets the reference code for translation
        /// </summary>
        public string TranslationId
        {
            get { return mtraductionKey; }
            set
            {
                mtraductionKey = value;
            }
        }

        /// <summary>
        /// Gets the display information for this object.
        /// </summary>
        public override LVDisplayInfo DisplayInfo
        {
            get
            {
                // Display info is read from the inner text, not from the field set in the
                // constructor.
                return vectorText.DisplayInfo;
            }
        }

        public bool DoTranslation
        {
            get
            {
                return mDoTranslation;
            }
            set
            {
                mDoTranslation = value;
            }
        }

        /// <summary>
        /// Returns the text container that holds the vector text and the rectangle.
        /// Used when displaying or for viewing/changing the rectangle properties.
        /// </summary>
        public LVTextContainer TextContainer
        {
            get
            {
                return textContainer;
            }
        }

        public float Height
        {
            get
            {
                return mHeight;
            }
            set
            {
                // Only the border rectangle, found at index 0 of the container, is resized.
                // mPoints stay unchanged, so the bounding box and hit test grow from the same
                // first corner.
                mHeight = value;
                ((LVRectangle)textContainer.VectorObjectArray[0]).Height = mHeight;
            }
        }

        public float Width
        {
            get
            {
                return mWidth;
            }
            set
            {
                // Same as Height, for the width.
                mWidth = value;
                ((LVRectangle)textContainer.VectorObjectArray[0]).Width = mWidth;
            }
        }
        #endregion


        public override System.Xml.XmlNode Export2Xml(XmlDocument aXmlDoc)
        {

            bool LIsRectangleF = false;


            // The rectangle flag written out depends only on whether the inherited VectorObject is
            // set.
            if (VectorObject != null)
            {
                LIsRectangleF = true;
            }

            String LStringAlignment = "MIDDLECENTER";
            // This is the reverse of the constructor's justification table; each of the nine
            // alignment pairs maps back to its keyword.
            if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Near && DisplayInfo.StringFormat.Alignment == StringAlignment.Near)
            {
                LStringAlignment = "TOPLEFT";
            }
            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Near && DisplayInfo.StringFormat.Alignment == StringAlignment.Center)
            {
                LStringAlignment = "TOPCENTER";
            }
            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Near && DisplayInfo.StringFormat.Alignment == StringAlignment.Far)
            {
                LStringAlignment = "TOPRIGHT";
            }
            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Center && DisplayInfo.StringFormat.Alignment == StringAlignment.Near)
            {
                LStringAlignment = "MIDDLELEFT";
            }

            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Center && DisplayInfo.StringFormat.Alignment == StringAlignment.Center)
            {
                LStringAlignment = "MIDDLECENTER";
            }
            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Center && DisplayInfo.StringFormat.Alignment == StringAlignment.Far)
            {
                LStringAlignment = "MIDDLERIGHT";
            }
            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Far && DisplayInfo.StringFormat.Alignment == StringAlignment.Near)
            {
                LStringAlignment = "BOTTOMLEFT";
            }

            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Far && DisplayInfo.StringFormat.Alignment == StringAlignment.Center)
            {
                LStringAlignment = "BOTTOMCENTER";
            }
            else if (DisplayInfo.StringFormat.LineAlignment == StringAlignment.Far && DisplayInfo.StringFormat.Alignment == StringAlignment.Far)
            {
                LStringAlignment = "BOTTOMRIGHT";
            }

            String LFontStyle = "REGULAR";
            // Only an exact single style maps to a keyword; a combined style such as Bold with
            // Italic is written as REGULAR.
            if (DisplayInfo.FontStyle == FontStyle.Bold)
            {
                LFontStyle = "BOLD";
            }
            else if (DisplayInfo.FontStyle == FontStyle.Italic)
            {
                LFontStyle = "ITALIC";
            }
            else if (DisplayInfo.FontStyle == FontStyle.Underline)
            {
                LFontStyle = "UNDERLINE";
            }
            else if (DisplayInfo.FontStyle == FontStyle.Strikeout)
            {
                LFontStyle = "STRIKEOUT";
            }

            // Newlines go back to backslash-P, font family and colour names are upper-cased, and
            // DrawingOrder uses the invariant culture. As in LVImage, Name must contain an
            // underscore. Points are written as stored, after normalisation.
            return LVVectorObjects2Xml.CreateTextObjectNode(aXmlDoc, Name.Substring(0, Name.IndexOf("_")), Id.ToString(), mPoints, Text.Replace("\n", "\\P"), LStringAlignment, DisplayInfo.FontFamily.Name.ToString().ToUpper(), DisplayInfo.FontSize, DisplayInfo.ActiveBrushColor.Name.ToString().ToUpper(), LFontStyle, LIsRectangleF, Layer.ToString(), DrawingOrder.ToString(CultureInfo.InvariantCulture), TranslationId, null, null);

        }


    }
}
