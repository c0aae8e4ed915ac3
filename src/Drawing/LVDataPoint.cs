/*
 * Draws a rectangular marker on a Graphics surface. The marker has a solid top third, a white
 * lower two thirds split by a vertical line, and an optional offset shadow that is itself an
 * LVDataPoint held in mLVVectorObject. The constructors take two corner points, a rectangle or an
 * XML node. The XML path reads the coordinates, style and colours, orders the corners, and sets
 * flags that Export2Xml uses to write the corners back in the order they were read. Hit testing
 * and the bounding box both use the first point plus the stored width and height.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace RaltaLia.Drawing
{
    /// <summary>
    /// A rectangle whose first point is its top-left corner and whose size is held separately. A
    /// shadowed instance owns a second LVDataPoint that is drawn behind it.
    /// </summary>
    internal class LVDataPoint : LVVectorObject
    {
        /// <summary>
        /// Taken as end minus start in the point constructors, so it is negative when the end point
        /// lies left of the start point. The XML constructor orders the corners first, so there it
        /// is never negative.
        /// </summary>
        private float mWidth;
        /// <summary>
        /// Derived like mWidth: end Y minus start Y. It can be negative unless the corners were
        /// ordered by the XML constructor.
        /// </summary>
        private float mHeight;
        /// <summary>
        /// Stored and returned by DP only; nothing else in this class reads it.
        /// </summary>
        private int mDP;

        #region Attribute Accessors

        [ComVisible(true)]
        public float Width
        {
            [ComVisible(true)]
            get
            {
                return mWidth;
            }
            [ComVisible(true)]
            set
            {
                // The new width is copied to the shadow object, so the shadow keeps the same size
                // as the marker it sits behind.
                mWidth = value;
                // The cast assumes that any attached vector object is an LVDataPoint, which holds
                // for the shadows these constructors create.
                if (VectorObject != null)
                {
                    ((LVDataPoint)VectorObject).Width = mWidth;
                }
            }
        }

        [ComVisible(true)]
        public float Height
        {
            [ComVisible(true)]
            get
            {
                return mHeight;
            }
            [ComVisible(true)]
            set
            {
                // The shadow's height is kept in step in the same way as its width.
                mHeight = value;
                if (VectorObject != null)
                {
                    ((LVDataPoint)VectorObject).Height = mHeight;
                }
            }
        }

        [ComVisible(true)]
        public int DP
        {
            [ComVisible(true)]
            get
            {
                return mDP;
            }
            [ComVisible(true)]
            set
            {
                mDP = value;
            }
        }

        #endregion
        //--------------------------------------------------------------------------------

        #region Methods

        [ComVisible(true)]
        public override void Draw(IDrawingEngine paramDrawingEngine)
        {
            // An invisible marker draws nothing, not even its shadow.
            if (mIsVisible)
            {
                Graphics graphics = paramDrawingEngine.GetGraphics();
                // The display info is held for the whole draw, and each pen or brush is locked
                // inside it, so the nesting order is always display info first.
                lock (mLVDisplayInfo)
                {
                    // The thirds split the box into bands. For mHeight 3 and mWidth 2, the top
                    // band covers y to y+1, the white band covers y+1 to y+3, the inner lines fall
                    // at y+1 and y+2, and the divider sits at x+1.
                    float height = mHeight / 3;
                    float height2 = mHeight * 2 / 3;
                    float width2 = mWidth / 2;
                    // The shadow is painted first, so the marker covers it and only the 0.05
                    // offset edge shows.
                    if (mLVVectorObject != null)
                    {
                        // The shadow's outline is drawn only when this marker's own pen exists,
                        // but it is drawn with the shadow's pen.
                        if (mLVDisplayInfo.Pen != null)
                        {
                            lock (mLVVectorObject.DisplayInfo.Pen)
                            {
                                graphics.DrawRectangle(mLVVectorObject.DisplayInfo.Pen, mLVVectorObject.Points[0].X, mLVVectorObject.Points[0].Y, ((LVDataPoint)mLVVectorObject).mWidth, ((LVDataPoint)mLVVectorObject).mHeight);
                            }
                        }
                    }
                    if (mIsFilled)
                    {
                        if (mLVVectorObject != null)
                        {
                            lock (mLVVectorObject.DisplayInfo.Brush)
                            {
                                // The shadow's own stored size is used, which the Width and Height
                                // setters keep in step with this marker.
                                graphics.FillRectangle(mLVVectorObject.DisplayInfo.Brush, mLVVectorObject.Points[0].X, mLVVectorObject.Points[0].Y, ((LVDataPoint)mLVVectorObject).mWidth, ((LVDataPoint)mLVVectorObject).mHeight);
                            }
                        }
                        lock (mLVDisplayInfo.Brush)
                        {
                            // Only the top third gets the display brush. The rest is painted white
                            // next, so the marker always shows two colour bands when filled.
                            graphics.FillRectangle(mLVDisplayInfo.Brush, mPoints[0].X, mPoints[0].Y, mWidth, height);
                        }

                        // A temporary brush is created and disposed on each draw, so no shared
                        // brush needs locking.
                        SolidBrush solidWhiteBrush = new SolidBrush(Color.White);
                        graphics.FillRectangle(solidWhiteBrush, mPoints[0].X, mPoints[0].Y + height, mWidth, height2);
                        solidWhiteBrush.Dispose();
                    }

                    if (mLVDisplayInfo.Pen != null)
                    {
                        lock (mLVDisplayInfo.Pen)
                        {
                            // The outer box, two horizontal lines at one and two thirds, and a
                            // vertical divider in the lower two thirds are drawn over the fills so
                            // they stay visible.
                            graphics.DrawRectangle(mLVDisplayInfo.Pen, mPoints[0].X, mPoints[0].Y, mWidth, mHeight);
                            graphics.DrawLine(mLVDisplayInfo.Pen, mPoints[0].X, mPoints[0].Y + height, mPoints[0].X + mWidth, mPoints[0].Y + height);
                            graphics.DrawLine(mLVDisplayInfo.Pen, mPoints[0].X, mPoints[0].Y + height2, mPoints[0].X + mWidth, mPoints[0].Y + height2);
                            graphics.DrawLine(mLVDisplayInfo.Pen, mPoints[0].X + width2, mPoints[0].Y + height, mPoints[0].X + width2, mPoints[0].Y + mHeight);
                        }
                    }
                }
            }
        }
        //--------------------------------------------------------------------------------

        #endregion
        //--------------------------------------------------------------------------------

        #region Constructors & Destructor

        public LVDataPoint(PointF paramStartPointF, PointF paramEndPointF, LVDisplayInfo paramDisplayInfo, bool paramIsFilled)
            : base(paramDisplayInfo)
        {
            // Point form: the first point is taken as the origin without reordering, so the caller
            // must pass top-left then bottom-right for a positive size.
            mIsVisible = true;
            mIsEnabled = true;
            mIsFilled = paramIsFilled;

            mWidth = paramEndPointF.X - paramStartPointF.X;
            mHeight = paramEndPointF.Y - paramStartPointF.Y;
            // Both corners are stored, because IsPointOver reads Points[1] as the far corner.
            mPoints = new PointF[] { paramStartPointF, paramEndPointF };
        }

        public LVDataPoint(PointF paramStartPointF, PointF paramEndPointF, LVDisplayInfo paramDisplayInfo, bool paramIsFilled, bool paramIsShadowed)
            : base(paramDisplayInfo)
        {
            mIsVisible = true;
            mIsEnabled = true;
            mIsFilled = paramIsFilled;

            mWidth = paramEndPointF.X - paramStartPointF.X;
            mHeight = paramEndPointF.Y - paramStartPointF.Y;

            // The shadow is the same box moved 0.05 right and down. Its display info is cloned, so
            // recolouring it does not change this marker's pen or brush.
            if (paramIsShadowed == true)
            {
                mShadowCoord = new PointF(0.05F, 0.05F);
                RectangleF rectangleShadow = new RectangleF(paramStartPointF.X, paramStartPointF.Y, mWidth, mHeight);
                rectangleShadow.Offset(mShadowCoord.X, mShadowCoord.Y);

                //Make a copy of the Display info
                LVDisplayInfo objectDisplayInfo = (LVDisplayInfo)mLVDisplayInfo.Clone();
                //change the pen and brush colors for the Shadow
                objectDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                objectDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                // The shadow is built with the non-shadowed constructor, so it never gets a shadow
                // of its own. It is always filled, whatever paramIsFilled says.
                mLVVectorObject = new LVDataPoint(rectangleShadow, objectDisplayInfo, true);
            }
            // The point array is assigned after the shadow is made. The shadow only needs the
            // start point and size.
            mPoints = new PointF[] { paramStartPointF, paramEndPointF };
        }

        public LVDataPoint(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo, bool paramIsFilled)
            : base(paramDisplayInfo)
        {
            mIsVisible = true;
            mIsEnabled = true;
            mIsFilled = paramIsFilled;

            mWidth = paramRectangleF.Width;
            mHeight = paramRectangleF.Height;
            // The second point is rebuilt from the location plus the size, so for a rectangle at
            // (1,2) of size 3×4 the points are (1,2) and (4,6).
            mPoints = new PointF[] { new PointF(paramRectangleF.Location.X, paramRectangleF.Location.Y), new PointF(paramRectangleF.Location.X + mWidth, paramRectangleF.Location.Y + mHeight) };
        }

        public LVDataPoint(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo, bool paramIsFilled, bool paramIsShadowed)
            : base(paramDisplayInfo)
        {
            mIsVisible = true;
            mIsEnabled = true;
            mIsFilled = paramIsFilled;

            mWidth = paramRectangleF.Width;
            mHeight = paramRectangleF.Height;

            if (paramIsShadowed == true)
            {
                mShadowCoord = new PointF(0.05F, 0.05F);
                RectangleF rectangleShadow = new RectangleF(paramRectangleF.X, paramRectangleF.Y, mWidth, mHeight);
                rectangleShadow.Offset(mShadowCoord.X, mShadowCoord.Y);

                //Make a copy of the Display info
                LVDisplayInfo objectDisplayInfo = (LVDisplayInfo)mLVDisplayInfo.Clone();
                //change the pen and brush colors for the Shadow
                objectDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                objectDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                // Same shadow as in the point form: offset 0.05, shadow colours, always filled.
                mLVVectorObject = new LVDataPoint(rectangleShadow, objectDisplayInfo, true);
            }
            mPoints = new PointF[] { new PointF(paramRectangleF.Location.X, paramRectangleF.Location.Y), new PointF(paramRectangleF.Location.X + mWidth, paramRectangleF.Location.Y + mHeight) };
        }

        public LVDataPoint(XmlNode paramXmlNode)
        {
            // Numbers are read with "." as the decimal separator, whatever the machine's culture,
            // so files stay portable.
            NumberFormatInfo numformatinfo = new CultureInfo("en-US", false).NumberFormat;
            numformatinfo.NumberDecimalSeparator = ".";
            mIsVisible = true;

            ArrayList AlPoints = new ArrayList();
            ArrayList AlNr = new ArrayList();
            string sLS = "";
            string sPC = "";
            float fPW = 0;
            string sBC = "";
            string sFill = "";
            bool isShadowed = false;

            // The id is read only when it is the node's first attribute. The name becomes the
            // element name, an underscore and the id, which Export2Xml later splits at the
            // underscore.
            if (paramXmlNode.Attributes[0].Name == "id")
            {
                mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
                mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
            }

            for (int nodeIndex = 0; nodeIndex < paramXmlNode.ChildNodes.Count; nodeIndex++)
            {
                if (paramXmlNode.ChildNodes[nodeIndex].Name == "Coordinate")
                {
                    // Y is negated when read, flipping the file's upward Y into the drawing
                    // surface's downward Y. Each point is inserted at the front together with its
                    // n attribute, so the two lists stay index-aligned.
                    AlPoints.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[nodeIndex].Attributes["x"].Value, numformatinfo), -float.Parse(paramXmlNode.ChildNodes[nodeIndex].Attributes["y"].Value, numformatinfo)));
                    AlNr.Insert(0, int.Parse(paramXmlNode.ChildNodes[nodeIndex].Attributes["n"].Value));
                }
                else if (paramXmlNode.ChildNodes[nodeIndex].Name == "LineStyle")
                {
                    sLS = paramXmlNode.ChildNodes[nodeIndex].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[nodeIndex].Name == "ObjectStyle")
                {
                    sFill = paramXmlNode.ChildNodes[nodeIndex].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[nodeIndex].Name == "Pen")
                {
                    sPC = paramXmlNode.ChildNodes[nodeIndex].Attributes["color"].Value;
                    fPW = float.Parse(paramXmlNode.ChildNodes[nodeIndex].Attributes["width"].Value, numformatinfo);
                }
                else if (paramXmlNode.ChildNodes[nodeIndex].Name == "Brush")
                {
                    sBC = paramXmlNode.ChildNodes[nodeIndex].Attributes["color"].Value;
                    string sBT = paramXmlNode.ChildNodes[nodeIndex].Attributes["brushType"].Value;
                }
                else if (paramXmlNode.ChildNodes[nodeIndex].Name == "IsShadowed")
                {
                    if (paramXmlNode.ChildNodes[nodeIndex].Attributes["value"].Value == "TRUE")
                    {
                        isShadowed = true;
                    }
                }
                else if (paramXmlNode.ChildNodes[nodeIndex].Name == "Layer")
                {
                    // Layer and DrawingOrder are set through their properties while the children
                    // are scanned, so their order among the child nodes does not matter.
                    Layer = int.Parse(paramXmlNode.ChildNodes[nodeIndex].Attributes["value"].Value);
                }
                else if (paramXmlNode.ChildNodes[nodeIndex].Name == "DrawingOrder")
                {
                    DrawingOrder = float.Parse(paramXmlNode.ChildNodes[nodeIndex].Attributes["value"].Value, numformatinfo);
                }
            }

            // This pairwise exchange over all i and j leaves the points in ascending order of n.
            // For instance, n read as 1,2 is stored as 2,1 by the front inserts, then the i=1, j=0
            // swap gives 1,2. Each swap moves a point and its number together.
            for (int i = 0; i < AlPoints.Count; i++)
            {
                for (int j = 0; j < AlPoints.Count; j++)
                {
                    if ((int)AlNr[i] < (int)AlNr[j])
                    {
                        PointF pFaux = (PointF)AlPoints[i];
                        AlPoints[i] = AlPoints[j];
                        AlPoints[j] = pFaux;
                        int nr = (int)AlNr[i];
                        AlNr[i] = AlNr[j];
                        AlNr[j] = nr;
                    }
                }
            }

            // At least two Coordinate children are needed, because the code below indexes
            // mPoints[1].
            mPoints = new PointF[AlPoints.Count];
            for (int i = 0; i < AlPoints.Count; i++)
            {
                mPoints.SetValue((PointF)AlPoints[i], i);
            }

            // The corners are ordered so that point 0 is top-left. For x read as 5 then 2, the
            // points become 2 and 5, the width is 3 and XIsModified is set, so Export2Xml can swap
            // them back.
            if (mPoints[0].X > mPoints[1].X)
            {
                float temp = mPoints[0].X;
                mPoints[0].X = mPoints[1].X;
                mPoints[1].X = temp;
                XIsModified = true;
            }
            if (mPoints[0].Y > mPoints[1].Y)
            {
                float temp = mPoints[0].Y;
                mPoints[0].Y = mPoints[1].Y;
                mPoints[1].Y = temp;
                YIsModified = true;
            }

            mWidth = ((PointF)mPoints.GetValue(1)).X - ((PointF)mPoints.GetValue(0)).X;
            mHeight = ((PointF)mPoints.GetValue(1)).Y - ((PointF)mPoints.GetValue(0)).Y;

            ColorConverter cc = new ColorConverter();

            int outValue;
            Color colorPC;
            // A value that parses as hex, such as a packed ARGB string, is turned into a colour
            // from its bits. Anything else, such as a colour name, goes through ColorConverter.
            if (int.TryParse(sPC, System.Globalization.NumberStyles.AllowHexSpecifier, null, out outValue))
            {
                colorPC = Color.FromArgb(System.Convert.ToInt32(sPC, 16));
            }
            else
            {
                colorPC = (Color)cc.ConvertFromString(sPC);
            }
            Color colorBC;
            if (int.TryParse(sBC, System.Globalization.NumberStyles.AllowHexSpecifier, null, out outValue))
            {
                colorBC = Color.FromArgb(System.Convert.ToInt32(sBC, 16));
            }
            else
            {
                colorBC = (Color)cc.ConvertFromString(sBC);
            }
            // The fill mode and line style together choose the display info. FULL without a line
            // uses a fill-only display info and keeps the pen colour only as BorderColor, while
            // FULL with a line gets both colours and the pen width.
            if (sFill == "FULL")
            {
                mIsFilled = true;
                if (sLS == "NONE")
                {
                    this.mLVDisplayInfo = new LVDisplayInfo(colorBC, LVDisplayInfo.ColorMode.Fill);
                    BorderColor = colorPC;
                }
                else
                {
                    this.mLVDisplayInfo = new LVDisplayInfo(colorPC, colorBC);
                    this.mLVDisplayInfo.PenWidth = fPW;
                }

            }
            else if (sFill == "EMPTY")
            {
                // EMPTY with no line would draw nothing, so the marker is made transparent and
                // invisible. This also stops a shadow from being made below.
                mIsFilled = false;
                if (sLS == "NONE")
                {
                    this.mLVDisplayInfo = new LVDisplayInfo(Color.Transparent, Color.Transparent);
                    mIsVisible = false;
                }
                else
                {
                    this.mLVDisplayInfo = new LVDisplayInfo(colorPC, LVDisplayInfo.ColorMode.Outline);
                    this.mLVDisplayInfo.PenWidth = fPW;
                }
                // The brush colour is kept as FillColor even when the marker is not filled, so
                // Export2Xml can write it back.
                FillColor = colorBC;
            }
            // DOTTED replaces the pen width read from the file with a fixed thin dashed pen.
            if (sLS == "DOTTED")
            {
                this.mLVDisplayInfo.PenDashStyle = DashStyle.Dash;
                mLVDisplayInfo.PenWidth = 0.01F;
            }

            mIsEnabled = true;

            // The shadow uses the already ordered corners, each shifted by 0.05, and copies this
            // marker's fill flag. This differs from the other constructors, which always fill the
            // shadow.
            if (isShadowed == true && mIsVisible == true)
            {
                PointF[] rects = new PointF[] { mPoints[0], mPoints[1] };
                for (int i = 0; i < rects.Length; i++)
                {
                    rects[i].X += 0.05F;
                    rects[i].Y += 0.05F;
                }
                LVDisplayInfo objectDisplayInfo = (LVDisplayInfo)mLVDisplayInfo.Clone();
                objectDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                objectDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                mLVVectorObject = new LVDataPoint(rects[0], rects[1], objectDisplayInfo, mIsFilled);
            }
        }

        [ComVisible(true)]
        public override RectangleF GetBoundingBox()
        {
            // The box starts at the first point and spans the stored width and height, so it
            // matches the outline drawn by Draw.
            RectangleF objectRectangle = new RectangleF(mPoints[0].X, mPoints[0].Y, mWidth, mHeight);

            return objectRectangle;
        }

        [ComVisible(true)]
        public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
        {
            //Check if x and y fit on that object
            if (((x - rect.Left) >= (Points[0].X + currentX) * zoomFactor) && ((x - rect.Left) <= (Points[1].X + currentX) * zoomFactor) && ((y - rect.Top) >= (Points[0].Y + currentY) * zoomFactor) && ((y - rect.Top) <= (Points[1].Y + currentY) * zoomFactor))
                return true;
            else
                return false;
        }

        [ComVisible(true)]
        public override System.Xml.XmlNode Export2Xml(System.Xml.XmlDocument aXmlDoc)
        {
            string LineStyle = "";

            // The line style is read back from the pen: no pen gives NONE, a solid dash style
            // gives SOLID, and any other style is written as DOTTED.
            if (this.DisplayInfo.Pen == null)
                LineStyle =  "NONE";
            else if (this.DisplayInfo.PenDashStyle == DashStyle.Solid)
                LineStyle = "SOLID";
            else
                LineStyle = "DOTTED";
                
            
            bool IsShadowed = false;
            // An attached vector object is taken to mean the marker was shadowed.
            if (this.VectorObject != null)
            {
                IsShadowed = true;
            }


            string ObjectStyle = "EMPTY";
            if (this.IsFilled == true)
                ObjectStyle = "FULL";

            float PenWidth = 0;
            PenWidth = this.DisplayInfo.PenWidth;

            Drawing.LVDataPoint r = this;

            // The points are copied so that undoing the load-time reordering does not change the
            // live marker.
            PointF[] tempPoints = new PointF[Points.Length];
            for (int i = 0; i < tempPoints.Length; i++)
            {
                tempPoints.SetValue(new PointF(((PointF)Points.GetValue(i)).X, ((PointF)Points.GetValue(i)).Y), i);
            }

            // Swapping back the axes that the XML constructor reordered makes the export list the
            // corners in the order they were read.
            if (r.XIsModified == true)
            {
                float temp = tempPoints[0].X;
                tempPoints[0].X = tempPoints[1].X;
                tempPoints[1].X = temp;
            }
            if (r.YIsModified == true)
            {
                float temp = tempPoints[0].Y;
                tempPoints[0].Y = tempPoints[1].Y;
                tempPoints[1].Y = temp;
            }

            XmlDocument doc = aXmlDoc;

            // The element name is recovered from the part of Name before the first underscore.
            // Name must therefore contain an underscore, as the XML constructor's name does.
            string sName = Name.Substring(0, Name.IndexOf("_"));
            string sId = this.Id.ToString();
            PointF[] pCoord = tempPoints;
            string sLineStyle = LineStyle;
            float fPenWidth = PenWidth;
            string sFillMode = ObjectStyle;
            // Colours are written by their Name in upper case, which the loader accepts either as
            // a hex value or as a named colour.
            string sPenColor = this.BorderColor.Name.ToString().ToUpper();
            string sBrushColor = this.FillColor.Name.ToString().ToUpper();
            string sBrushType = "SOLID";
            bool bIsShadow = IsShadowed;
            string sLayer = Layer.ToString();
            // Written with "." as the decimal separator, as the loader parses DrawingOrder.
            string sDrawingOrder = this.DrawingOrder.ToString(CultureInfo.InvariantCulture);

            // The shared helper builds the element. This method only collects the values in the
            // textual forms the XML constructor reads.
            XmlNode node = LVVectorObjects2Xml.CreateVariousObjectNode(doc, sName, sId, pCoord, sLineStyle, fPenWidth, sFillMode, sPenColor, sBrushColor, sBrushType, bIsShadow, sLayer, sDrawingOrder);
            return node;
        }

        #endregion
    }
}
