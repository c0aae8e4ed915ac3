/*
 * Polygon and polyline vector shapes that load from XML nodes, draw with GDI+ through the Graphics
 * of an IDrawingEngine, test whether the mouse is over them, compute bounding boxes and write
 * themselves back to XML. Each shape can own a shadow in mLVVectorObject: a second instance of the
 * same class, offset slightly and recoloured with the shadow colour, that Draw paints first so the
 * shape covers it. Both XML constructors negate Y and sort points by their "n" attribute.
 * Export2Xml maps display info and flags back onto the same style words the XML constructors read.
 */
using System;
using System.Collections;
using System.Drawing;

namespace RaltaLia.Drawing {
    internal class LVPolygon : LVVectorObject {
        /// <summary>
        /// Paint order is shadow outline, shadow fill (only when this polygon is filled), own fill,
        /// then own outline, so this polygon's border ends up on top. Nothing is drawn while
        /// mIsVisible is false. The shadow is cast to LVPolygon so its mPoints can be read.
        /// </summary>
        public override void Draw(IDrawingEngine paramDrawingEngine) {
            if (mIsVisible) {
                var g = paramDrawingEngine.GetGraphics();

                // The shadow outline is drawn only when this polygon has a pen, but it is drawn
                // with the shadow's own pen.
                if (mLVVectorObject != null) {
                    if (mLVDisplayInfo.Pen != null) {
                        // Locking the pen serializes its use with any other code that locks the
                        // same GDI+ object, since such objects are not safe to share across
                        // threads.
                        lock ((mLVVectorObject as LVPolygon).DisplayInfo.Pen) {
                            g.DrawPolygon((mLVVectorObject as LVPolygon).DisplayInfo.Pen, (mLVVectorObject as LVPolygon).mPoints);
                        }
                    }
                }

                // The shadow fill goes down before this polygon's fill, so the polygon covers all
                // but the offset strip of its shadow.
                if (mIsFilled) {
                    if (mLVVectorObject != null) {
                        lock ((mLVVectorObject as LVPolygon).DisplayInfo.Brush) {
                            g.FillPolygon((mLVVectorObject as LVPolygon).DisplayInfo.Brush as Brush, (mLVVectorObject as LVPolygon).mPoints);
                        }
                    }
                    lock (mLVDisplayInfo.Brush) {
                        g.FillPolygon(mLVDisplayInfo.Brush as Brush, mPoints);
                    }
                }

                // The outline comes after the fill so the fill does not paint over the border.
                if (mLVDisplayInfo.Pen != null) {
                    lock (mLVDisplayInfo.Pen) {
                        g.DrawPolygon(mLVDisplayInfo.Pen, mPoints);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a visible, enabled polygon from ready-made points and display info; no shadow is
        /// created here.
        /// </summary>
        public LVPolygon(PointF[] paramPoints, LVDisplayInfo paramDisplayInfo, bool paramIsFilled)
            : base(paramPoints, paramDisplayInfo) {
            mIsVisible = true;
            mIsEnabled = true;
            mIsFilled = paramIsFilled;
        }

        /// <summary>
        /// Same as the three-argument constructor, plus a shadow polygon when paramIsShadowed is
        /// true.
        /// </summary>
        public LVPolygon(PointF[] paramPoints, LVDisplayInfo paramDisplayInfo, bool paramIsFilled, bool paramIsShadowed)
            : base(paramPoints, paramDisplayInfo) {
            mIsVisible = true;
            mIsEnabled = true;
            mIsFilled = paramIsFilled;

            if (paramIsShadowed) {
                // Array Clone copies the PointF values, so shifting the shadow points leaves
                // paramPoints unchanged.
                var lShadowPoints = (PointF[])paramPoints.Clone();
                for (int i = 0; i < lShadowPoints.Length; i++) {
                    // Each vertex moves by the inherited mShadowCoord, e.g. (1, 2) with an offset
                    // of (0.05, 0.05) becomes (1.05, 2.05).
                    lShadowPoints[i].X += this.mShadowCoord.X;
                    lShadowPoints[i].Y += this.mShadowCoord.Y;
                }

                // The shadow gets its own display info whose pen and brush colours are both set to
                // the shadow colour.
                LVDisplayInfo lShadowDisplayInfo = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
                lShadowDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                lShadowDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                // The shadow is built with the three-argument constructor, so it is unfilled and
                // has no shadow of its own; the nesting stops at one level.
                this.mLVVectorObject = new LVPolygon(lShadowPoints, lShadowDisplayInfo, false);
            }
        }

        /// <summary>
        /// Reads child elements Coordinate (x, y, n), LineStyle, ObjectStyle, Pen (color, width),
        /// Brush (color), IsShadowed, Layer and DrawingOrder; other element names are ignored. If a
        /// recognized element lacks an attribute it reads, Attributes[...] returns null and reading
        /// .Value throws.
        /// </summary>
        public LVPolygon(System.Xml.XmlNode paramXmlNode) {
            // A fixed en-US format with '.' as the decimal separator makes "1.5" parse as 1.5
            // whatever the machine's culture; passing false ignores user overrides of that
            // culture.
            var lNumberFormat = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
            lNumberFormat.NumberDecimalSeparator = ".";

            this.mIsVisible = true;
            var lPointsXTemp = new ArrayList();
            var lPointsOrderTemp = new ArrayList();

            String lLineStyle = "";
            float lThickness = 0;
            String lObjectStyle = "";
            String lBorderColor = "";
            String lFillColor = "";
            bool lAddShadow = false;

            // The id is read only when it is the first attribute. The name becomes element name +
            // "_" + id, e.g. element Foo with id 7 gives "Foo_7"; Export2Xml later splits it at
            // the first "_".
            if (paramXmlNode.Attributes[0].Name == "id") {
                this.mId = System.Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
                this.mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
            }

            for (int i = 0; i < paramXmlNode.ChildNodes.Count; i++) {
                if (paramXmlNode.ChildNodes[i].Name == "Coordinate") {
                    // Y is negated, so a file point (2, 3) is stored as (2, -3). Point and n are
                    // both inserted at index 0, which keeps the two lists aligned by index, in
                    // reverse file order.
                    lPointsXTemp.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value, lNumberFormat),
                                                    -float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, lNumberFormat)));
                    lPointsOrderTemp.Insert(0, int.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
                }
                else if (paramXmlNode.ChildNodes[i].Name == "LineStyle") {
                    lLineStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "ObjectStyle") {
                    lObjectStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Pen") {
                    lBorderColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    lThickness = float.Parse(paramXmlNode.ChildNodes[i].Attributes["width"].Value, lNumberFormat);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Brush") {
                    lFillColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    String lBrushType = paramXmlNode.ChildNodes[i].Attributes["brushType"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "IsShadowed") {
                    // Only the exact string "TRUE" turns the shadow on; "true" or "1" leave it
                    // off.
                    if (paramXmlNode.ChildNodes[i].Attributes["value"].Value == "TRUE") {
                        lAddShadow = true;
                    }
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Layer") {
                    this.Layer = int.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "DrawingOrder") {
                    this.DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, lNumberFormat);
                }
            }

            // Exchange sort by n, ascending: each i is swapped with any j whose n is larger, and
            // the points are swapped in step. Example: n values [3, 1, 2] end as [1, 2, 3]. Equal
            // n values end in no defined order.
            for (int i = 0; i < lPointsXTemp.Count; i++) {
                for (int j = 0; j < lPointsXTemp.Count; j++) {
                    if ((int)lPointsOrderTemp[i] < (int)lPointsOrderTemp[j]) {
                        PointF temp = (PointF)lPointsXTemp[i];
                        lPointsXTemp[i] = lPointsXTemp[j];
                        lPointsXTemp[j] = temp;

                        int tempOrder = (int)lPointsOrderTemp[i];
                        lPointsOrderTemp[i] = lPointsOrderTemp[j];
                        lPointsOrderTemp[j] = tempOrder;
                    }
                }
            }

            // The array is empty when the node has no Coordinate elements.
            this.mPoints = new PointF[lPointsXTemp.Count];
            for (int i = 0; i < lPointsXTemp.Count; i++) {
                this.mPoints.SetValue((PointF)lPointsXTemp[i], i);
            }

            var lColorConverter = new System.Drawing.ColorConverter();

            int a;
            Color lActualBorderColor;
            // AllowHexSpecifier accepts bare hex digits with no "0x". A hex value is read as
            // packed ARGB, e.g. "FF0000FF" gives alpha 255 and blue 255, while six digits such as
            // "FF0000" leave alpha at 0. Anything that is not hex, e.g. "Red", goes through
            // ColorConverter by name.
            if (int.TryParse(lBorderColor, System.Globalization.NumberStyles.AllowHexSpecifier, null, out a)) {
                lActualBorderColor = Color.FromArgb(System.Convert.ToInt32(lBorderColor, 16));
            }
            else {
                lActualBorderColor = (Color)lColorConverter.ConvertFromString(lBorderColor);
            }

            Color lActualFillColor;
            // Same hex-or-name rule as the border colour.
            if (int.TryParse(lFillColor, System.Globalization.NumberStyles.AllowHexSpecifier, null, out a)) {
                lActualFillColor = Color.FromArgb(System.Convert.ToInt32(lFillColor, 16));
            }
            else {
                lActualFillColor = (Color)lColorConverter.ConvertFromString(lFillColor);
            }

            // FULL fills the polygon. With LineStyle NONE it builds fill-only display info and
            // keeps the border colour in BorderColor so it can still be exported. Otherwise it
            // uses both pen and brush with the file's pen width. An ObjectStyle other than FULL or
            // EMPTY leaves mIsFilled and mLVDisplayInfo as they were.
            if (lObjectStyle == "FULL") {
                mIsFilled = true;

                if (lLineStyle == "NONE") {
                    mLVDisplayInfo = new LVDisplayInfo(lActualFillColor, LVDisplayInfo.ColorMode.Fill);
                    BorderColor = lActualBorderColor;
                }
                else {
                    mLVDisplayInfo = new LVDisplayInfo(lActualBorderColor, lActualFillColor);
                    mLVDisplayInfo.PenWidth = lThickness;
                }
            }
            else if (lObjectStyle == "EMPTY") {
                mIsFilled = false;

                // EMPTY with no line has nothing to paint, so the polygon is made transparent and
                // invisible. This also skips the shadow below.
                if (lLineStyle == "NONE") {
                    mLVDisplayInfo = new LVDisplayInfo(Color.Transparent, Color.Transparent);
                    mIsVisible = false;
                }
                else {
                    mLVDisplayInfo = new LVDisplayInfo(lActualBorderColor, LVDisplayInfo.ColorMode.Outline);
                    mLVDisplayInfo.PenWidth = lThickness;
                }

                // The fill colour is stored even though an EMPTY polygon never paints it, so
                // Export2Xml can write it back.
                FillColor = lActualFillColor;
            }

            // Runs after the style branches, so DOTTED replaces the file's thickness with a 0.01
            // dashed pen in either branch. This relies on one of those branches having set
            // mLVDisplayInfo.
            if (lLineStyle == "DOTTED") {
                mLVDisplayInfo.PenDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                mLVDisplayInfo.PenWidth = 0.01f;
            }

            this.mIsEnabled = true;

            // A shadow is made only for a visible polygon. It uses a fixed 0.05 offset on both
            // axes rather than mShadowCoord, and it is filled exactly when this polygon is.
            if (lAddShadow && mIsVisible) {
                var lShadowPoints = new PointF[mPoints.Length];
                for (int i = 0; i < mPoints.Length; i++) {
                    lShadowPoints[i] = mPoints[i];
                }

                for (int i = 0; i < lShadowPoints.Length; i++) {
                    lShadowPoints[i].X += 0.05f;
                    lShadowPoints[i].Y += 0.05f;
                }

                LVDisplayInfo lShadowDisplayInfo = (LVDisplayInfo)mLVDisplayInfo.Clone();
                lShadowDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                lShadowDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                this.mLVVectorObject = new LVPolygon(lShadowPoints, lShadowDisplayInfo, mIsFilled);
            }
        }

        /// <summary>
        /// Axis-aligned bounds of all vertices, which needs at least one point. Example: (0,0),
        /// (2,-1) and (1,3) give x 0, y -1, width 2, height 4.
        /// </summary>
        public override RectangleF GetBoundingBox() {
            float lMinX = mPoints[0].X;
            float lMinY = mPoints[0].Y;
            float lMaxX = mPoints[0].X;
            float lMaxY = mPoints[0].Y;

            for (int i = 0; i < mPoints.Length; i++) {
                if (lMinX > mPoints[i].X) {
                    lMinX = mPoints[i].X;
                }

                if (lMinY > mPoints[i].Y) {
                    lMinY = mPoints[i].Y;
                }

                if (lMaxX < mPoints[i].X) {
                    lMaxX = mPoints[i].X;
                }

                if (lMaxY < mPoints[i].Y) {
                    lMaxY = mPoints[i].Y;
                }
            }

            RectangleF lRec = new RectangleF(lMinX, lMinY, lMaxX - lMinX, lMaxY - lMinY);

            return lRec;
        }

        /// <summary>
        /// Winding-angle test. Each vertex is moved into pixels as (point + current offset) × zoom,
        /// then taken relative to the mouse position measured from rect's top-left. The signed
        /// angles between consecutive vertex vectors are summed, with the last vertex wrapping to
        /// the first through the modulo. Inside, the total is about ±2π; outside, it is about 0.
        /// Example: a square centred on the mouse gives four quarter turns, 2π, so the result is
        /// true.
        /// </summary>
        public override bool IsPointOver(int x, int y, System.Drawing.Rectangle rect, float zoomFactor, float currentX, float currentY, System.Drawing.Graphics g) {
            float angle = 0;

            for (int i = 0; i < mPoints.Length; i++) {
                PointF p1 = new PointF((mPoints[i].X + currentX) * zoomFactor - (x - rect.Left),
                                        (mPoints[i].Y + currentY) * zoomFactor - (y - rect.Top));

                PointF p2 = new PointF((mPoints[(i + 1) % mPoints.Length].X + currentX) * zoomFactor - (x - rect.Left),
                                        (mPoints[(i + 1) % mPoints.Length].Y + currentY) * zoomFactor - (y - rect.Top));

                angle += Angle2D(new PointF(p1.X, p1.Y), new PointF(p2.X, p2.Y));
            }

            // π lies halfway between the inside total (±2π) and the outside total (0), so it
            // separates the two cases.
            if (System.Math.Abs(angle) < System.Math.PI) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reverses the XML constructor's mapping. A null pen gives NONE, a solid dash gives SOLID
        /// and any other dash gives DOTTED. The presence of a shadow object sets the shadow flag.
        /// IsFilled chooses FULL or EMPTY. The brush type is always written as SOLID.
        /// </summary>
        public override System.Xml.XmlNode Export2Xml(System.Xml.XmlDocument aXmlDoc) {
            string lLineStyle = "";
            if (this.DisplayInfo.Pen == null) {
                lLineStyle = "NONE";
            }
            else if (this.DisplayInfo.PenDashStyle == System.Drawing.Drawing2D.DashStyle.Solid) {
                lLineStyle = "SOLID";
            }
            else {
                lLineStyle = "DOTTED";
            }

            bool lAddShadow = false;
            if (this.VectorObject != null) {
                lAddShadow = true;
            }

            string lObjectStyle = "EMPTY";
            if (this.IsFilled) {
                lObjectStyle = "FULL";
            }

            // Name must contain "_", as the XML constructor builds it; the part before it becomes
            // the node name. Colours are written as Color.Name in upper case: a named colour gives
            // e.g. "RED", any other gives its ARGB hex digits, which the parser's hex branch reads
            // back. DrawingOrder uses the invariant culture to match the '.' parsing.
            return LVVectorObjects2Xml.CreateVariousObjectNode(aXmlDoc, this.Name.Substring(0, this.Name.IndexOf("_")), this.Id.ToString(), this.mPoints, lLineStyle,
                this.DisplayInfo.PenWidth, lObjectStyle, DisplayInfo.PenColor.Name.ToString().ToUpper(), FillColor.Name.ToString().ToUpper(), "SOLID", lAddShadow,
                this.Layer.ToString(), this.DrawingOrder.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Signed turn from vector1 to vector2 in radians, wrapped into [-π, π]. Example: theta1 =
        /// 3.0 and theta2 = -3.0 give -6.0, then +2π ≈ 0.283, a small positive turn across the ±π
        /// boundary rather than a large negative one.
        /// </summary>
        private float Angle2D(PointF vector1, PointF vector2) {
            float theta1 = (float)System.Math.Atan2(vector1.Y, vector1.X);
            float theta2 = (float)System.Math.Atan2(vector2.Y, vector2.X);

            float dtheta = theta2 - theta1;

            while (dtheta > System.Math.PI) {
                dtheta -= (float)(System.Math.PI * 2);
            }

            while (dtheta < -System.Math.PI) {
                dtheta += (float)(System.Math.PI * 2);
            }

            return dtheta;
        }
    }
}

namespace RaltaLia.Drawing {
    internal class LVPolyline : LVVectorObject {
        /// <summary>
        /// Arrowhead length along the end segment: the base sits 0.1 model units back from the tip.
        /// </summary>
        private const float CORRECTIF_LONGUEUR = 0.1f;
        /// <summary>
        /// Half the arrowhead width across the segment: the base corners sit 0.025 on either side,
        /// so the base is 0.05 wide.
        /// </summary>
        private const float CORRECTIF_LARGEUR = 0.025f;
        /// <summary>
        /// Set by the XML constructor or the HasStartArrow and HasEndArrow properties; Draw reads
        /// both flags.
        /// </summary>
        private bool mHasStartArrow;
        private bool mHasEndArrow;

        /// <summary>
        /// Draws the shadow lines, then this line, then any arrowheads at its ends. The pen must be
        /// non-null, because lock on null throws. DrawLines and the arrow code need at least two
        /// points.
        /// </summary>
        public override void Draw(IDrawingEngine paramDrawingEngine) {
            if (mIsVisible) {
                var g = paramDrawingEngine.GetGraphics();

                if (mLVVectorObject != null) {
                    lock ((mLVVectorObject as LVPolyline).DisplayInfo.Pen) {
                        g.DrawLines((mLVVectorObject as LVPolyline).DisplayInfo.Pen, (mLVVectorObject as LVPolyline).mPoints);
                    }
                }
                lock (mLVDisplayInfo.Pen) {
                    g.DrawLines(mLVDisplayInfo.Pen, mPoints);
                }

                // The start arrow is a triangle with its tip on the first point and its base 0.1
                // back toward the second. Only a segment with equal Y is treated as horizontal;
                // any other first segment is treated as vertical, so the arrow points along Y.
                // Example: p0 = (0,0) and p1 = (1,0) give base corners (0.1, 0.025) and (0.1,
                // -0.025).
                if (mHasStartArrow) {
                    float lXA, lXB, lYA, lYB;

                    if (mPoints[0].Y == mPoints[1].Y) {
                        if (mPoints[0].X > mPoints[1].X) {
                            lXA = mPoints[0].X - CORRECTIF_LONGUEUR;
                            lXB = mPoints[0].X - CORRECTIF_LONGUEUR;
                            lYA = mPoints[0].Y + CORRECTIF_LARGEUR;
                            lYB = mPoints[0].Y - CORRECTIF_LARGEUR;
                        }
                        else {
                            lXA = mPoints[0].X + CORRECTIF_LONGUEUR;
                            lXB = mPoints[0].X + CORRECTIF_LONGUEUR;
                            lYA = mPoints[0].Y + CORRECTIF_LARGEUR;
                            lYB = mPoints[0].Y - CORRECTIF_LARGEUR;
                        }
                    }
                    else {
                        if (mPoints[0].Y > mPoints[1].Y) {
                            lXA = mPoints[0].X - CORRECTIF_LARGEUR;
                            lXB = mPoints[0].X + CORRECTIF_LARGEUR;
                            lYA = mPoints[0].Y - CORRECTIF_LONGUEUR;
                            lYB = mPoints[0].Y - CORRECTIF_LONGUEUR;
                        }
                        else {
                            lXA = mPoints[0].X - CORRECTIF_LARGEUR;
                            lXB = mPoints[0].X + CORRECTIF_LARGEUR;
                            lYA = mPoints[0].Y + CORRECTIF_LONGUEUR;
                            lYB = mPoints[0].Y + CORRECTIF_LONGUEUR;
                        }
                    }

                    var lPentaPoints = new PointF[3];
                    lPentaPoints[0] = new PointF(mPoints[0].X, mPoints[0].Y);
                    lPentaPoints[1] = new PointF(lXA, lYA);
                    lPentaPoints[2] = new PointF(lXB, lYB);

                    // The arrowhead is filled in the pen colour so it matches the line, and the
                    // brush is disposed after the fill.
                    using (var lArrowBrush = new SolidBrush(this.mLVDisplayInfo.PenColor)) {
                        g.FillPolygon(lArrowBrush, lPentaPoints);
                    }
                }

                // Mirrors the start arrow, using the last point as the tip and the second-to-last
                // point for direction.
                if (mHasEndArrow) {
                    float lXA, lXB, lYA, lYB;

                    if (mPoints[mPoints.Length - 1].Y == mPoints[mPoints.Length - 2].Y) {
                        if (mPoints[mPoints.Length - 1].X > mPoints[mPoints.Length - 2].X) {
                            lXA = mPoints[mPoints.Length - 1].X - CORRECTIF_LONGUEUR;
                            lXB = mPoints[mPoints.Length - 1].X - CORRECTIF_LONGUEUR;
                            lYA = mPoints[mPoints.Length - 1].Y + CORRECTIF_LARGEUR;
                            lYB = mPoints[mPoints.Length - 1].Y - CORRECTIF_LARGEUR;
                        }
                        else {
                            lXA = mPoints[mPoints.Length - 1].X + CORRECTIF_LONGUEUR;
                            lXB = mPoints[mPoints.Length - 1].X + CORRECTIF_LONGUEUR;
                            lYA = mPoints[mPoints.Length - 1].Y + CORRECTIF_LARGEUR;
                            lYB = mPoints[mPoints.Length - 1].Y - CORRECTIF_LARGEUR;
                        }
                    }
                    else {
                        if (mPoints[mPoints.Length - 1].Y > mPoints[mPoints.Length - 2].Y) {
                            lXA = mPoints[mPoints.Length - 1].X - CORRECTIF_LARGEUR;
                            lXB = mPoints[mPoints.Length - 1].X + CORRECTIF_LARGEUR;
                            lYA = mPoints[mPoints.Length - 1].Y - CORRECTIF_LONGUEUR;
                            lYB = mPoints[mPoints.Length - 1].Y - CORRECTIF_LONGUEUR;
                        }
                        else {
                            lXA = mPoints[mPoints.Length - 1].X - CORRECTIF_LARGEUR;
                            lXB = mPoints[mPoints.Length - 1].X + CORRECTIF_LARGEUR;
                            lYA = mPoints[mPoints.Length - 1].Y + CORRECTIF_LONGUEUR;
                            lYB = mPoints[mPoints.Length - 1].Y + CORRECTIF_LONGUEUR;
                        }
                    }

                    var lPentaPoints = new PointF[3];
                    lPentaPoints[0] = new PointF(mPoints[mPoints.Length - 1].X, mPoints[mPoints.Length - 1].Y);
                    lPentaPoints[1] = new PointF(lXA, lYA);
                    lPentaPoints[2] = new PointF(lXB, lYB);

                    using (var lArrowBrush = new SolidBrush(this.mLVDisplayInfo.PenColor)) {
                        g.FillPolygon(lArrowBrush, lPentaPoints);
                    }
                }
            }
        }

        /// <summary>
        /// Plain polyline with no arrows and no shadow.
        /// </summary>
        public LVPolyline(PointF[] paramPoints, LVDisplayInfo paramDisplayInfo)
            : base(paramPoints, paramDisplayInfo) {
            mIsVisible = true;
            mIsEnabled = true;
            mHasStartArrow = false;
            mHasEndArrow = false;
        }

        /// <summary>
        /// A shadow is made only when both offset components are non-zero, so an offset of (0.05,
        /// 0) gives no shadow. The shadow copies this line's display info but takes the shadow pen
        /// colour.
        /// </summary>
        public LVPolyline(PointF[] paramPoints, LVDisplayInfo paramDisplayInfo, PointF paramShadowCoord)
            : base(paramPoints, paramDisplayInfo) {
            mIsVisible = true;
            mIsEnabled = true;
            mHasStartArrow = false;
            mHasEndArrow = false;
            mShadowCoord = paramShadowCoord;

            // Both components must be non-zero here; a shadow offset along only one axis is
            // treated as no shadow.
            if (mShadowCoord.X != 0 && mShadowCoord.Y != 0) {
                var lShadowPoints = (PointF[])paramPoints.Clone();
                for (int i = 0; i < lShadowPoints.Length; i++) {
                    lShadowPoints[i].X += paramShadowCoord.X;
                    lShadowPoints[i].Y += paramShadowCoord.Y;
                }

                LVDisplayInfo lShadowDisplayInfo = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
                lShadowDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                this.mLVVectorObject = new LVPolyline(lShadowPoints, lShadowDisplayInfo);
            }
        }

        /// <summary>
        /// Parses like the polygon XML constructor, adding StartArrow and EndArrow elements. A
        /// polyline has no Brush element.
        /// </summary>
        public LVPolyline(System.Xml.XmlNode paramXmlNode) {
            var lNumberFormat = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
            lNumberFormat.NumberDecimalSeparator = ".";

            this.mIsVisible = true;
            var lPointsXTemp = new ArrayList();
            var lPointsOrderTemp = new ArrayList();

            String lLineStyle = "";
            bool lStartArrow = false;
            bool lEndArrow = false;
            String lBorderColor = "";
            float lThickness = 0;
            String lObjectStyle = "";
            bool lAddShadow = false;

            if (paramXmlNode.Attributes[0].Name == "id") {
                this.mId = System.Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
                this.mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
            }

            for (int i = 0; i < paramXmlNode.ChildNodes.Count; i++) {
                if (paramXmlNode.ChildNodes[i].Name == "Coordinate") {
                    lPointsXTemp.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value, lNumberFormat),
                                                    -float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, lNumberFormat)));
                    lPointsOrderTemp.Insert(0, int.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
                }
                else if (paramXmlNode.ChildNodes[i].Name == "LineStyle") {
                    lLineStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "StartArrow") {
                    if (paramXmlNode.ChildNodes[i].Attributes["value"].Value == "TRUE") {
                        lStartArrow = true;
                    }
                }
                else if (paramXmlNode.ChildNodes[i].Name == "EndArrow") {
                    if (paramXmlNode.ChildNodes[i].Attributes["value"].Value == "TRUE") {
                        lEndArrow = true;
                    }
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Pen") {
                    lBorderColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    lThickness = float.Parse(paramXmlNode.ChildNodes[i].Attributes["width"].Value, lNumberFormat);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "ObjectStyle") {
                    lObjectStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "IsShadowed") {
                    if (paramXmlNode.ChildNodes[i].Attributes["value"].Value == "TRUE") {
                        lAddShadow = true;
                    }
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Layer") {
                    this.Layer = int.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "DrawingOrder") {
                    this.DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, lNumberFormat);
                }
            }

            for (int i = 0; i < lPointsXTemp.Count; i++) {
                for (int j = 0; j < lPointsXTemp.Count; j++) {
                    if ((int)lPointsOrderTemp[i] < (int)lPointsOrderTemp[j]) {
                        PointF temp = (PointF)lPointsXTemp[i];
                        lPointsXTemp[i] = lPointsXTemp[j];
                        lPointsXTemp[j] = temp;

                        int tempOrder = (int)lPointsOrderTemp[i];
                        lPointsOrderTemp[i] = lPointsOrderTemp[j];
                        lPointsOrderTemp[j] = tempOrder;
                    }
                }
            }

            this.mPoints = new PointF[lPointsXTemp.Count];
            for (int i = 0; i < lPointsXTemp.Count; i++) {
                this.mPoints.SetValue((PointF)lPointsXTemp[i], i);
            }

            var lColorConverter = new System.Drawing.ColorConverter();

            int a;
            Color lActualBorderColor;
            if (int.TryParse(lBorderColor, System.Globalization.NumberStyles.AllowHexSpecifier, null, out a)) {
                lActualBorderColor = Color.FromArgb(System.Convert.ToInt32(lBorderColor, 16));
            }
            else {
                lActualBorderColor = (Color)lColorConverter.ConvertFromString(lBorderColor);
            }

            if (lStartArrow) {
                this.mHasStartArrow = true;
            }

            if (lEndArrow) {
                this.mHasEndArrow = true;
            }

            // With LineStyle NONE the line is hidden and only its colour is stored, in BorderColor
            // for export; mLVDisplayInfo is not rebuilt in this branch.
            if (lLineStyle == "NONE") {
                mIsVisible = false;
                this.BorderColor = lActualBorderColor;
            }
            else {
                mLVDisplayInfo = new LVDisplayInfo(lActualBorderColor, LVDisplayInfo.ColorMode.Outline);
                mLVDisplayInfo.PenWidth = lThickness;
            }

            // A dashed 0.01-wide pen replaces the file's thickness for DOTTED lines.
            if (lLineStyle == "DOTTED") {
                mLVDisplayInfo.PenDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                mLVDisplayInfo.PenWidth = 0.01f;
            }

            this.mIsEnabled = true;

            // A shadow is made only for a visible line, offset by a fixed 0.05 on both axes.
            if (lAddShadow && mIsVisible) {
                var lShadowPoints = new PointF[mPoints.Length];
                for (int i = 0; i < mPoints.Length; i++) {
                    lShadowPoints[i] = mPoints[i];
                }

                for (int i = 0; i < lShadowPoints.Length; i++) {
                    lShadowPoints[i].X += 0.05f;
                    lShadowPoints[i].Y += 0.05f;
                }

                LVDisplayInfo lShadowDisplayInfo = (LVDisplayInfo)mLVDisplayInfo.Clone();
                lShadowDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                // The shadow is built with the two-argument constructor, so it has no arrows and
                // no shadow of its own.
                this.mLVVectorObject = new LVPolyline(lShadowPoints, lShadowDisplayInfo);
            }
        }

        /// <summary>
        /// Same min/max bounds as the polygon, and likewise needs at least one point.
        /// </summary>
        public override RectangleF GetBoundingBox() {
            float lMinX = mPoints[0].X;
            float lMinY = mPoints[0].Y;
            float lMaxX = mPoints[0].X;
            float lMaxY = mPoints[0].Y;

            for (int i = 0; i < mPoints.Length; i++) {
                if (lMinX > mPoints[i].X) {
                    lMinX = mPoints[i].X;
                }

                if (lMinY > mPoints[i].Y) {
                    lMinY = mPoints[i].Y;
                }

                if (lMaxX < mPoints[i].X) {
                    lMaxX = mPoints[i].X;
                }

                if (lMaxY < mPoints[i].Y) {
                    lMaxY = mPoints[i].Y;
                }
            }

            RectangleF lRec = new RectangleF(lMinX, lMinY, lMaxX - lMinX, lMaxY - lMinY);

            return lRec;
        }

        /// <summary>
        /// The mouse is over the line when it lies within 3 pixels of any segment. Segments are
        /// scaled to pixels as (point + current offset) × zoom. One hit is enough, but the loop
        /// still checks every segment.
        /// </summary>
        public override bool IsPointOver(int x, int y, System.Drawing.Rectangle rect, float zoomFactor, float currentX, float currentY, System.Drawing.Graphics g) {
            bool isOver = false;
            for (int i = 0; i < mPoints.Length - 1; i++) {
                PointF point1 = new PointF((mPoints[i].X + currentX) * zoomFactor, (mPoints[i].Y + currentY) * zoomFactor);
                PointF point2 = new PointF((mPoints[i + 1].X + currentX) * zoomFactor, (mPoints[i + 1].Y + currentY) * zoomFactor);

                // Equal X would make the slope in PointOnLine divide by zero, so x and y are
                // swapped to turn a vertical segment into a horizontal one. Example: (5,0)-(5,10)
                // becomes (0,5)-(10,5), and mouse (6,4) is passed as (4,6); 6 is within 3 of 5, so
                // the result is true.
                if (point1.X == point2.X) {
                    if (PointOnLine(y, x, new PointF(point1.Y, point1.X), new PointF(point2.Y, point2.X))) {
                        isOver = true;
                    }
                }
                else {
                    if (PointOnLine(x, y, point1, point2)) {
                        isOver = true;
                    }
                }
            }

            return isOver;
        }

        public bool HasStartArrow {
            set {
                this.mHasStartArrow = value;
            }
            get {
                return this.mHasStartArrow;
            }
        }

        public bool HasEndArrow {
            set {
                this.mHasEndArrow = value;
            }
            get {
                return this.mHasEndArrow;
            }
        }

        public override System.Xml.XmlNode Export2Xml(System.Xml.XmlDocument aXmlDoc) {
            string lLineStyle = "";
            if (this.DisplayInfo.Pen == null) {
                lLineStyle = "NONE";
            }
            else if (this.DisplayInfo.PenDashStyle == System.Drawing.Drawing2D.DashStyle.Solid) {
                lLineStyle = "SOLID";
            }
            else {
                lLineStyle = "DOTTED";
            }

            bool lAddShadow = false;
            if (this.VectorObject != null) {
                lAddShadow = true;
            }

            // The arrow flags are written as "TRUE" or "FALSE" via bool.ToString().ToUpper(),
            // which matches the parser's test for "TRUE".
            return LVVectorObjects2Xml.CreateSegmentObjectNode(aXmlDoc, this.Name.Substring(0, this.Name.IndexOf("_")), this.Id.ToString(), this.mPoints, lLineStyle,
                this.DisplayInfo.PenWidth, this.HasStartArrow.ToString().ToUpper(), this.HasEndArrow.ToString().ToUpper(), DisplayInfo.PenColor.Name.ToString().ToUpper(), lAddShadow,
                this.Layer.ToString(), this.DrawingOrder.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Tests whether (x, y) lies within 3 pixels, measured vertically, of the segment from
        /// point1 to point2. The caller must avoid equal X values. Example: segment (0,0)-(10,10)
        /// and point (5,7) give a = 1, b = 0 and yOnLine 5; 7 is within [2, 8], so the result is
        /// true.
        /// </summary>
        private bool PointOnLine(int x, int y, PointF point1, PointF point2) {
            bool isOver = false;
            PointF lowestPoint, highestPoint;

            // The endpoint with the smaller Y becomes lowestPoint, so the range checks below can
            // use low and high bounds directly.
            if (point1.Y > point2.Y) {
                lowestPoint = point2;
                highestPoint = point1;
            }
            else {
                lowestPoint = point1;
                highestPoint = point2;
            }

            // A quick test against the segment's Y range widened by 3 pixels comes first.
            if ((y >= lowestPoint.Y - 3) && (y <= highestPoint.Y + 3)) {
                // In this branch X falls as Y rises, so the X range runs from highestPoint.X to
                // lowestPoint.X.
                if (lowestPoint.X > highestPoint.X) {
                    if (x >= highestPoint.X - 3 && x <= lowestPoint.X + 3) {
                        // The line through both points is y = a·x + b. The same equation serves
                        // both branches, because it does not depend on which endpoint is called
                        // lowest.
                        float a = (highestPoint.Y - lowestPoint.Y) / (highestPoint.X - lowestPoint.X);
                        float b = lowestPoint.Y - a * lowestPoint.X;

                        float yOnLine = a * x + b;
                        if (y >= yOnLine - 3 && y <= yOnLine + 3) {
                            isOver = true;
                        }
                    }
                }
                else {
                    // In this branch X rises with Y (or stays level), so the X range runs from
                    // lowestPoint.X to highestPoint.X.
                    if (x >= lowestPoint.X - 3 && x <= highestPoint.X + 3) {
                        float a = (highestPoint.Y - lowestPoint.Y) / (highestPoint.X - lowestPoint.X);
                        float b = lowestPoint.Y - a * lowestPoint.X;

                        float yOnLine = a * x + b;
                        if (y >= yOnLine - 3 && y <= yOnLine + 3) {
                            isOver = true;
                        }
                    }
                }
            }

            return isOver;
        }
    }
}
