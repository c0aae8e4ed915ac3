/*
 * Places a metafile picture on the drawing inside a box given by two corner points, and draws it
 * scaled into that box. It can be built from points or a rectangle with either a file path or a
 * loaded Metafile, or parsed from an XML element. When parsed, the corners are reordered so point
 * 0 has the smaller X and Y, and the axes that were swapped are recorded. Width and Height are
 * kept in step with the second corner, hit-testing and the bounding box use the corners, and
 * Export2Xml undoes the swaps so the written corners match the order that was read.
 */
using System;
using System.Xml;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Globalization;

namespace RaltaLia.Drawing
{
	internal class LVImage : LVVectorObject
	{
        #region Other Fields

        private Metafile mMetafile;
        private String mPath;
        private float mWidth;
        private float mHeight;

        #endregion

        #region Public Properties

        public string Path
        {
            get
            {
                return mPath;
            }
            set
            {
                mPath = value;
                // Setting Path loads the file into a new Metafile at once, so a bad path throws
                // here rather than at draw time.
                mMetafile = new Metafile(mPath);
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
                mWidth = value;
                // Width moves only the second corner: with mPoints[0].X = 10, setting Width to 5
                // puts mPoints[1].X at 15, and the first corner stays fixed.
                mPoints[1].X = mPoints[0].X + mWidth;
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
                mHeight = value;
                mPoints[1].Y = mPoints[0].Y + mHeight;
            }
        }

        #endregion

        //*************Public Functions**************//
        #region Public Functions

        /// <summary>
        /// Draw this vector object on the passed drawing object.
        /// </summary>
        public override void Draw(IDrawingEngine paramDrawingEngine)
        {
            if (mIsVisible)
            {
                Graphics grfx = paramDrawingEngine.GetGraphics();
                // The picture is stretched to the stored width and height from the first corner,
                // so the box alone sets its size on screen.
                grfx.DrawImage(this.mMetafile, new RectangleF(new PointF(this.mPoints[0].X, this.mPoints[0].Y), new SizeF(this.mWidth, this.mHeight)));
            }
        }

        #endregion

        #region Construction
        /// <summary>
        /// Initialise a LVImage
        /// </summary>
        /// <param name="paramPoints"></param>
        /// <param name="paramPath"></param>
		public LVImage(System.Drawing.PointF[] paramPoints, string paramPath)
			:base(paramPoints)
		{				
            // Width and height come straight from paramPoints[1] minus paramPoints[0], with no
            // reordering, and at least two points are needed.
            mWidth = paramPoints[1].X - paramPoints[0].X;
            mHeight = paramPoints[1].Y - paramPoints[0].Y;
            mIsVisible = true;
            mPath = paramPath;
            mMetafile = new Metafile(mPath);
        }

        /// <summary>
        /// Initialise a LVImage
        /// </summary>
        /// <param name="paramRectangleF"></param>
        /// <param name="paramPath"></param>
        public LVImage(System.Drawing.RectangleF paramRectangleF, string paramPath)
        {
            // This constructor passes no points to the base; it builds the two corners itself from
            // the rectangle's top-left and bottom-right.
            this.mIsVisible = true;
            this.mPath = paramPath;
            this.mMetafile = new Metafile(mPath);
            this.mWidth = paramRectangleF.Width;
            this.mHeight = paramRectangleF.Height;
            this.mPoints = new PointF[2] { new PointF(paramRectangleF.X, paramRectangleF.Y),new PointF(paramRectangleF.X + paramRectangleF.Width, paramRectangleF.Y + paramRectangleF.Height) };
        }

        /// <summary>
        /// Initialise a LVImage
        /// </summary>
        /// <param name="paramPoints"></param>
        /// <param name="paramMetafile"></param>
        public LVImage(System.Drawing.PointF[] paramPoints, Metafile paramMetafile)
            : base(paramPoints)
        {
            mWidth = paramPoints[1].X - paramPoints[0].X;
            mHeight = paramPoints[1].Y - paramPoints[0].Y;
            mIsVisible = true;
            // The given Metafile is kept and no path is set, so Path returns null until assigned.
            mMetafile = paramMetafile;
        }

        /// <summary>
        /// Initialise a LVImage
        /// </summary>
        /// <param name="paramRectangleF"></param>
        /// <param name="paramMetafile"></param>
        public LVImage(System.Drawing.RectangleF paramRectangleF, Metafile paramMetafile)
        {
            this.mIsVisible = true;
            this.mMetafile = paramMetafile;
            this.mWidth = paramRectangleF.Width;
            this.mHeight = paramRectangleF.Height;
            this.mPoints = new PointF[2] { new PointF(paramRectangleF.X, paramRectangleF.Y),new PointF(paramRectangleF.X + paramRectangleF.Width, paramRectangleF.Y + paramRectangleF.Height) };
        }

        public LVImage(XmlNode paramXmlNode)
        {
            // Numbers in the XML are read with a period as the decimal separator, whatever the
            // machine's culture.
            NumberFormatInfo lNumberFormatInfo = new CultureInfo("en-US", false).NumberFormat;
            lNumberFormatInfo.NumberDecimalSeparator = ".";


            this.mIsVisible = true;

            ArrayList lCoord = new ArrayList();
            ArrayList lOrderCoord = new ArrayList();

            // Id and Name are set only when id is the element's first attribute. Name becomes
            // element name, underscore, id (for example Image_7), and Export2Xml later splits it
            // at the underscore.
            if (paramXmlNode.Attributes[0].Name == "id")
            {
                this.mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
                this.mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
            }

            for (int i = 0; i < paramXmlNode.ChildNodes.Count; i++)
            {

                if (paramXmlNode.ChildNodes[i].Name == "Coordinate")
                {
                    // Y is negated on reading. Each coordinate and its n attribute are inserted at
                    // the front, so both lists hold the same reversed order until the sort below.
                    lCoord.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value, lNumberFormatInfo), -float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, lNumberFormatInfo)));
                    lOrderCoord.Insert(0, int.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Path")
                {
                    this.mPath = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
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

            // This double loop swaps whenever order[i] < order[j] over all pairs, which leaves the
            // points sorted by n ascending. Example: n read as 1 then 2 is stored as [2, 1]; at i
            // = 1, j = 0 the test 1 < 2 swaps them to [1, 2].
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
            // Coordinate children. The flags record each swap so Export2Xml can restore the read
            // order.
            if (this.mPoints[0].X > this.mPoints[1].X)
            {
                float LFloatXTemp = mPoints[0].X;
                this.mPoints[0].X = this.mPoints[1].X;
                this.mPoints[1].X = LFloatXTemp;
                this.XIsModified = true;
            }

            if (this.mPoints[0].Y > this.mPoints[1].Y)
            {
                float LFloatYTemp = mPoints[0].Y;
                this.mPoints[0].Y = this.mPoints[1].Y;
                this.mPoints[1].Y = LFloatYTemp;
                this.YIsModified = true;
            }

            this.mWidth = this.mPoints[1].X - this.mPoints[0].X;
            this.mHeight = this.mPoints[1].Y - this.mPoints[0].Y;
            // The metafile is loaded only after the loop, since the Path child may come after the
            // coordinates.
            this.mMetafile = new Metafile(this.mPath);
        }

        public override RectangleF GetBoundingBox()
        {
            // The bounding box is built from the first corner and the stored size, so it follows
            // the Width and Height setters.
            RectangleF lRect = new RectangleF(this.mPoints[0].X, this.mPoints[0].Y, this.mWidth, this.mHeight);
            return lRect;
        }
        #endregion

        public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
        {
            // The pointer is taken relative to rect and compared with corners shifted by the view
            // offset and scaled by zoom, edges included. Example: corners at X 10 and 30, currentX
            // 5 and zoom 2 accept x - rect.Left from 30 to 70.
            if (x - rect.Left >= (this.Points[0].X + currentX) * zoomFactor
                && x - rect.Left <= (this.Points[1].X + currentX) * zoomFactor
                && y - rect.Top >= (this.Points[0].Y + currentY) * zoomFactor
                && y - rect.Top <= (this.Points[1].Y + currentY) * zoomFactor)
                return true;
            else
                return false;
        }

        public override System.Xml.XmlNode Export2Xml(XmlDocument aXmlDoc)
        {
            // The points are copied so the swaps below change only what is written, not mPoints.
            PointF[] lPoints = new PointF[this.mPoints.Length];

            for (int i = 0; i < lPoints.Length; i++)
            {
                lPoints.SetValue(new PointF(((PointF)this.mPoints.GetValue(i)).X, ((PointF)this.mPoints.GetValue(i)).Y), i);
            }

            if (this.XIsModified)
            {
                float lTempX = lPoints[0].X;

                lPoints[0].X = lPoints[1].X;
                lPoints[1].X = lTempX;
            }

            if (this.YIsModified)
            {
                float lTempY = lPoints[0].Y;

                lPoints[0].Y = lPoints[1].Y;
                lPoints[1].Y = lTempY;
            }
            // Name must contain an underscore, as the XML constructor makes it; the part before
            // the underscore is written as the element name. DrawingOrder uses the invariant
            // culture so its decimal point matches what the parser expects.
            return LVVectorObjects2Xml.CreateImageObjectNode(aXmlDoc, Name.Substring(0, Name.IndexOf("_")), this.Id.ToString(), lPoints, this.Path, this.Layer.ToString(), this.DrawingOrder.ToString(CultureInfo.InvariantCulture));
        }
    }
}
