/*
 * Builds and draws a rounded bar made of two half-circle arcs joined by a rectangle, held as three
 * child vector objects in the inherited array: the arc at the start corner, the rectangle, then
 * the arc at the end corner. Each constructor takes the radius from the shorter side, picks
 * horizontal or vertical arc angles, and fills the array in that fixed order. RepositionBanana and
 * RepositionShadow later cast slots 0, 1 and 2 back to LVEllipse, LVRectangle and LVEllipse, so
 * that order must not change. The Width and Height setters rerun the layout. XML import sorts the
 * two corners and records any swaps in XIsModified and YIsModified, so Export2Xml can write the
 * points back in the order they were read.
 */
namespace RaltaLia.Drawing
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Xml;
    using RaltaLia.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;
    using System.Globalization;

    /// <summary>
    /// A composite whose geometry comes from its two corner points plus its own width and height
    /// fields; the three children are derived from these, and the size setters rebuild them through
    /// RepositionBanana.
    /// </summary>
    internal class LVBanana : LVComposite
    {
        #region LVBanana Constants
        /// <summary>
        /// With the start constants below, the first horizontal arc spans 88 to 272, which is two
        /// degrees beyond 90 and 270 on each side; the other arcs work the same way.
        /// </summary>
        private const float SWEEP_ANGLE = 184;
        /// <summary>
        /// The two horizontal start angles are 180 degrees apart, so the end arcs cover opposite
        /// halves of their circles; the vertical pair follows the same rule.
        /// </summary>
        private const float START_ANGLE_HORIZONTAL_1 = 88; //The two free angles (78+10, 258+10)
        private const float START_ANGLE_HORIZONTAL_2 = 268; //(258+10)
        private const float START_ANGLE_VERTICAL_1 = 178; //The two free angles (168+10, 348+10)
        private const float START_ANGLE_VERTICAL_2 = 358; //(348+10)
        #endregion // LVBanana Constants

        #region LVBanana Variables
        /// <summary>
        /// Both sizes are the distance from the first corner to the second, and the smaller of the
        /// two sets the end-circle diameter.
        /// </summary>
        private float mWidth; //Instance variable representing the width of the LVBanana object
        private float mHeight; //Instance variable representing the height of the LVBanana object
        #endregion // LVBanana Variables

        #region LVBanana Constructors
        /// <summary>
        /// Creates an instance of LVBanana taking two points and a LVDisplayInfo as argument. 
        /// The first point is the center of the rectangle that circumscribes the ellipse 
        /// that the LVBanana object uses as left-most boundary and the second point is the ending point of the 
        /// LVBanana object.
        /// </summary>
        /// <param name="paramStartPoint">Center of the rectangle that circumscribes the ellipse that the LVBanana object uses as a left-most boundary.</param>
        /// <param name="paramEndPoint">Ending point of the LVBanana Object</param>
        /// <param name="paramDisplayInfo">Object that holds information about the look of the LVBanana object.</param>
        public LVBanana(PointF paramStartPoint, PointF paramEndPoint, LVDisplayInfo paramDisplayInfo)
            : base()
        {
            this.mPoints = new PointF[] { paramStartPoint, paramEndPoint }; //As return value this will be the center of the rectangle that "contains" the ellipse at the ends and the ending point of the object
            // The box is built from the start point and its difference to the end point, so the
            // end point needs a greater X and a greater Y for a positive size; only the size is
            // kept from it.
            RectangleF mBoundingBox = new RectangleF(this.mPoints[0], new SizeF(this.mPoints[1].X - this.mPoints[0].X, this.mPoints[1].Y - this.mPoints[0].Y));
            this.mIsVisible = true;
            this.mIsFilled = true;
            this.mWidth = mBoundingBox.Size.Width;
            this.mHeight = mBoundingBox.Size.Height;

            // A zero or negative size is rejected. For example, start (5,5) with end (5,9) gives
            // width 0 and throws; this is the only validation in this constructor.
            if ((this.mWidth <= 0) || (this.mHeight <= 0))
                throw new Exception("The given coordinates for the LVBanana object are invalid.");

            // The slot order is fixed: 0 for the start arc, 1 for the middle rectangle and 2 for
            // the end arc. The reposition and shadow methods index these slots with hard casts.
            this.mLVVectorObjectArray = new LVVectorObject[3];

            float width = 0;
            float startAngle1 = -1;
            float startAngle2 = -1;
            // Only a strictly wider shape is laid out horizontally. A square takes the vertical
            // branch, which gives the middle rectangle zero height.
            if (this.mWidth > this.mHeight)
            {
                // This local holds the end-circle radius, half the shorter side. For example,
                // start (0,0) and end (10,4) give a 10 by 4 shape and a radius of 2.
                width = this.mHeight / 2;
                startAngle1 = START_ANGLE_HORIZONTAL_1;
                startAngle2 = START_ANGLE_HORIZONTAL_2;
            }
            else
            {
                width = this.mWidth / 2;
                startAngle1 = START_ANGLE_VERTICAL_1;
                startAngle2 = START_ANGLE_VERTICAL_2;
            }

            // The first arc's box is a square whose side is twice the radius, anchored at the
            // start point, so its left or top edge touches the shape's edge; in the example it is
            // (0,0) to (4,4).
            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                    this.mPoints[0],
                    new PointF(this.mPoints[0].X + width * 2, this.mPoints[0].Y + width * 2),
                    paramDisplayInfo,
                    startAngle1,
                    SWEEP_ANGLE,
                    true),
                    0);

            // Horizontally, the rectangle spans from one circle center to the other and across the
            // full short side. In the example it runs from (2,0) to (8,4), overlapping each circle
            // by its radius.
            if (this.mWidth > this.mHeight)
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X + width, this.mPoints[0].Y),
                    new PointF(this.mPoints[1].X - width, this.mPoints[1].Y),
                    paramDisplayInfo,
                    true),
                    1);
            }
            else
            {
                // The vertical layout mirrors this on the Y axis: the rectangle runs from one
                // radius below the top to one radius above the bottom, across the full width.
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X, this.mPoints[0].Y + width),
                    new PointF(this.mPoints[1].X, this.mPoints[1].Y - width),
                    paramDisplayInfo,
                    true),
                    1);
            }

            // The end arc's square is set back from the end point by one diameter, so in the
            // example it spans (6,0) to (10,4), and the two arcs with the rectangle fill exactly
            // the 10 by 4 box.
            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                new PointF(this.mPoints[1].X - width * 2, this.mPoints[1].Y - width * 2),
                this.mPoints[1],
                paramDisplayInfo,
                startAngle2,
                SWEEP_ANGLE,
                true),
                2);
            this.mIsEnabled = true;
        }


        /// <summary>
        /// Creates an instance of the LVBanana object taking two points and a LVDisplayInfo object as a parameter.
        /// </summary>
        /// <param name="paramStartPoint">Center of the rectangle that circumscribes the ellipse that the LVBanana object uses as a left-most boundary.</param>
        /// <param name="paramEndPoint">Ending point of the LVBanana Object</param>
        /// <param name="paramDisplayInfo">Object that holds information about the look of the LVBanana object.</param>
        /// <param name="paramIsShadowed">Contains the information on whether the LVBanana object is shadowed or not.</param>
        public LVBanana(PointF paramStartPoint, PointF paramEndPoint, LVDisplayInfo paramDisplayInfo, bool paramIsShadowed)
            : base()
        {
            // This constructor uses the same layout as the three-argument point constructor, but
            // each child also receives the shadow flag.
            this.mPoints = new PointF[] { paramStartPoint, paramEndPoint }; //As return value this will be the center of the rectangle that "contains" the ellipse at the ends and the ending point of the object
            RectangleF mBoundingBox = new RectangleF(this.mPoints[0], new SizeF(this.mPoints[1].X - this.mPoints[0].X, this.mPoints[1].Y - this.mPoints[0].Y));
            this.mIsVisible = true;
            this.mIsFilled = true;
            this.mWidth = mBoundingBox.Size.Width;
            this.mHeight = mBoundingBox.Size.Height;

            if ((this.mWidth <= 0) || (this.mHeight <= 0))
                throw new Exception("The given coordinates for the LVBanana object are invalid.");

            this.mLVVectorObjectArray = new LVVectorObject[3];


            float width = 0;
            float startAngle1 = -1;
            float startAngle2 = -1;
            if (this.mWidth > this.mHeight)
            {
                width = this.mHeight / 2;
                startAngle1 = START_ANGLE_HORIZONTAL_1;
                startAngle2 = START_ANGLE_HORIZONTAL_2;
            }
            else
            {
                width = this.mWidth / 2;
                startAngle1 = START_ANGLE_VERTICAL_1;
                startAngle2 = START_ANGLE_VERTICAL_2;
            }

            // The shadow flag is passed to every child, so either all three parts are shadowed or
            // none are.
            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                this.mPoints[0],
                new PointF(this.mPoints[0].X + width * 2, this.mPoints[0].Y + width * 2),
                paramDisplayInfo,
                startAngle1,
                SWEEP_ANGLE,
                true,
                paramIsShadowed), 
                0);

            if (this.mWidth > this.mHeight)
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X + width, this.mPoints[0].Y),
                    new PointF(this.mPoints[1].X - width, this.mPoints[1].Y),
                    paramDisplayInfo,
                    true,
                    paramIsShadowed),
                    1);
            }
            else
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X, this.mPoints[0].Y + width),
                    new PointF(this.mPoints[1].X, this.mPoints[1].Y - width),
                    paramDisplayInfo,
                    true,
                    paramIsShadowed),
                    1);
            }

            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                new PointF(this.mPoints[1].X - width * 2, this.mPoints[1].Y - width * 2),
                this.mPoints[1],
                paramDisplayInfo,
                startAngle2,
                SWEEP_ANGLE,
                true,
                paramIsShadowed),
                2);
            this.mIsEnabled = true;
        }

        /// <summary>
        /// Creates an instance of LVBanana taking a RectangleF and a LVDisplayInfo as parameters.
        /// </summary>
        /// <param name="paramRectangleF">RectangleF that encompasses this LVBanana object.</param>
        /// <param name="paramDisplayInfo">Object that holds information about the look of the LVBanana object.</param>
        public LVBanana(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo)
            : base()
        {
            // No exception is raised here for a zero or negative size; the layout below runs on
            // whatever size is given.
            this.mIsVisible = true;
            this.mIsFilled = true;
            this.mWidth = paramRectangleF.Size.Width;
            this.mHeight = paramRectangleF.Size.Height;
            // The corners are the rectangle's location and its location plus size. For example,
            // location (1,2) with size (8,3) gives (1,2) and (9,5).
            this.mPoints = new PointF[] { new PointF(paramRectangleF.Location.X, paramRectangleF.Location.Y), new PointF(paramRectangleF.Location.X + this.mWidth, paramRectangleF.Location.Y + this.mHeight) };

            this.mLVVectorObjectArray = new LVVectorObject[3];

            float width = 0;
            float startAngle1 = -1;
            float startAngle2 = -1;
            if (this.mWidth > this.mHeight)
            {
                width = this.mHeight / 2;
                startAngle1 = START_ANGLE_HORIZONTAL_1;
                startAngle2 = START_ANGLE_HORIZONTAL_2;
            }
            else
            {
                width = this.mWidth / 2;
                startAngle1 = START_ANGLE_VERTICAL_1;
                startAngle2 = START_ANGLE_VERTICAL_2;
            }

            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                this.mPoints[0],
                new PointF(this.mPoints[0].X + width * 2, this.mPoints[0].Y + width * 2),
                paramDisplayInfo,
                startAngle1,
                SWEEP_ANGLE,
                true),
                0);

            if (this.mWidth > this.mHeight)
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X + width, this.mPoints[0].Y),
                    new PointF(this.mPoints[1].X - width, this.mPoints[1].Y),
                    paramDisplayInfo,
                    true),
                    1);
            }
            else
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X, this.mPoints[0].Y + width),
                    new PointF(this.mPoints[1].X, this.mPoints[1].Y - width),
                    paramDisplayInfo,
                    true),
                    1);
            }

            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                new PointF(this.mPoints[1].X - width * 2, this.mPoints[1].Y - width * 2),
                this.mPoints[1],
                paramDisplayInfo,
                startAngle2,
                SWEEP_ANGLE,
                true),
                2);

            this.mIsEnabled = true;
        }

        /// <summary>
        /// Creates an instance of LVBanana taking a RectangleF, a LVDisplayInfo and a boolean as parameters.
        /// </summary>
        /// <param name="paramRectangleF">RectangleF that encompasses this LVBanana object.</param>
        /// <param name="paramDisplayInfo">Object that holds information about the look of the LVBanana object.</param>
        /// <param name="paramIsShadowed">Contains the information on whether the LVBanana object is shadowed or not.</param>
        public LVBanana(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo, bool paramIsShadowed)
            : base()
        {
            // This constructor matches the RectangleF constructor above, with the shadow flag
            // forwarded to all three children.
            this.mIsVisible = true;
            this.mIsFilled = true;
            this.mWidth = paramRectangleF.Size.Width;
            this.mHeight = paramRectangleF.Size.Height;
            this.mPoints = new PointF[] { new PointF(paramRectangleF.Location.X, paramRectangleF.Location.Y), new PointF(paramRectangleF.Location.X + this.mWidth, paramRectangleF.Location.Y + this.mHeight) };

            this.mLVVectorObjectArray = new LVVectorObject[3];

            float width = 0;
            float startAngle1 = -1;
            float startAngle2 = -1;
            if (this.mWidth > this.mHeight)
            {
                width = this.mHeight / 2;
                startAngle1 = START_ANGLE_HORIZONTAL_1;
                startAngle2 = START_ANGLE_HORIZONTAL_2;
            }
            else
            {
                width = this.mWidth / 2;
                startAngle1 = START_ANGLE_VERTICAL_1;
                startAngle2 = START_ANGLE_VERTICAL_2;
            }

            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                this.mPoints[0],
                new PointF(this.mPoints[0].X + width * 2, this.mPoints[0].Y + width * 2),
                paramDisplayInfo,
                startAngle1,
                SWEEP_ANGLE,
                true,
                paramIsShadowed),
                0);

            if (this.mWidth > this.mHeight)
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X + width, this.mPoints[0].Y),
                    new PointF(this.mPoints[1].X - width, this.mPoints[1].Y),
                    paramDisplayInfo,
                    true,
                    paramIsShadowed),
                    1);
            }
            else
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X, this.mPoints[0].Y + width),
                    new PointF(this.mPoints[1].X, this.mPoints[1].Y - width),
                    paramDisplayInfo,
                    true,
                    paramIsShadowed),
                    1);
            }

            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                new PointF(this.mPoints[1].X - width * 2, this.mPoints[1].Y - width * 2),
                this.mPoints[1],
                paramDisplayInfo,
                startAngle2,
                SWEEP_ANGLE,
                true,
                paramIsShadowed),
                2);

            this.mIsEnabled = true;
        }

        /// <summary>
        /// Creates an instance of LVBanana taking one XmlNode as parameter, where the XmlNode holds the information for how the width, height and other 
        /// LVBanana object variables.
        /// </summary>
        /// <param name="paramXmlNode">XmlNode holding he the information on how to construct the LVBanana object.</param>
        public LVBanana(XmlNode paramXmlNode)
            : base()
        {
            // Decimal numbers in the XML are parsed with a period separator whatever the current
            // culture, so "2.5" reads as 2.5 on any machine.
            NumberFormatInfo numFormatInfo = new CultureInfo("en-US", false).NumberFormat;
            numFormatInfo.NumberDecimalSeparator = ".";

            //WARNING! The y-coordinates in the DrawingScreen class are reversed, so all drawings (lines, arrows, arcs, circles, other components, etc.)
            //have to invert their y-coordinates as they read them and invert them as they save them.
            this.mIsVisible = true;
            ArrayList lvPointArrayList = new ArrayList();
            ArrayList lvPointPositionsArrayList = new ArrayList();
            string mLineStyle = "";
            string strColor = "";
            float penWidth = 0;
            string strColor2 = "";
            string mObjectStyle = "";
            bool isShadowed = false;

            #region Initializing the attributes
            // The id is read only when it is the first attribute; otherwise this constructor
            // assigns neither Id nor Name.
            if (paramXmlNode.Attributes[0].Name == "id")
            {
                this.mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
                // Name becomes the element name, an underscore and the id, so an element X with id
                // 7 gives "X_7". Export2Xml cuts at the first underscore to recover the element
                // name.
                this.mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
            }
            #endregion //Initializing the attributes

            #region Initializing the children
            // Children are matched by element name and unknown names are ignored. A repeated
            // element overwrites the earlier value, except Coordinate, which accumulates.
            for (int i = 0; i < paramXmlNode.ChildNodes.Count; i++)
            {
                #region If the child elements are Coordinate elements
                if (paramXmlNode.ChildNodes[i].Name == "Coordinate")
                {
                    // Each point is inserted at the front with its y negated, and its n number
                    // goes to the same index of the parallel list, so both lists stay aligned. A
                    // Coordinate without x, y or n fails with a null reference.
                    lvPointArrayList.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value, numFormatInfo), -(float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, numFormatInfo))));
                    lvPointPositionsArrayList.Insert(0, int.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
                }
                #endregion //If the child elements are Coordinate elements

                #region If the child elements are otherwise
                else if (paramXmlNode.ChildNodes[i].Name == "LineStyle")
                {
                    mLineStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "ObjectStyle")
                {
                    mObjectStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Pen")
                {
                    // A Pen element needs both color and width attributes, and the width uses the
                    // period format.
                    strColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    penWidth = float.Parse(paramXmlNode.ChildNodes[i].Attributes["width"].Value, numFormatInfo);
                }
                else if (paramXmlNode.ChildNodes[i].Name == "Brush")
                {
                    strColor2 = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    string brushType = paramXmlNode.ChildNodes[i].Attributes["brushType"].Value;
                }
                else if (paramXmlNode.ChildNodes[i].Name == "IsShadowed")
                {
                    // Only the exact upper-case text TRUE turns shadowing on; "true" or any other
                    // value leaves it off.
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
                    // DrawingOrder is read with the period format, and Export2Xml writes it back
                    // with the invariant culture.
                    DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, numFormatInfo);
                }
                #endregion //If the child elements are otherwise
            }
            #endregion //Initializing the children

            #region Sorting LVLines array
            // This double loop visits every pair, including pairs where z comes before i, and
            // swaps whenever the i-th n is smaller than the z-th; after both loops the lists are
            // in ascending n order. For example, reading n=1 then n=2 gives [2,1] after the front
            // inserts, and at i=1, z=0 the check 1 < 2 swaps them to [1,2].
            for (int i = 0; i < lvPointArrayList.Count; i++)
            {
                for (int z = 0; z < lvPointArrayList.Count; z++)
                {
                    if ((int)lvPointPositionsArrayList[i] < (int)lvPointPositionsArrayList[z])
                    {
                        // The point and its n number are swapped together, so index i of both
                        // lists still refers to the same Coordinate.
                        PointF pointPointer = (PointF)lvPointArrayList[i];
                        lvPointArrayList[i] = lvPointArrayList[z];
                        lvPointArrayList[z] = pointPointer;

                        int intPointer = (int)lvPointPositionsArrayList[i];
                        lvPointPositionsArrayList[i] = lvPointPositionsArrayList[z];
                        lvPointPositionsArrayList[z] = intPointer;
                    }
                }
            }
            #endregion //Sorting LVLines array

            #region Building the LVPoint array
            // Every Coordinate read is copied, but only the first two are used as corners. Fewer
            // than two Coordinate elements make the index accesses below throw.
            this.mPoints = new PointF[lvPointArrayList.Count];
            for (int i = 0; i < lvPointArrayList.Count; i++)
            {
                this.mPoints.SetValue((PointF)lvPointArrayList[i], i);
            }

            // The corners are ordered so that the first has the smaller X and the smaller Y, and
            // the flags record each swap. For example, (8,-1) and (2,-5) become (2,-5) and (8,-1)
            // with both flags set.
            if (this.mPoints[0].X > this.mPoints[1].X)
            {
                float xPointer = this.mPoints[0].X;
                this.mPoints[0].X = this.mPoints[1].X;
                this.mPoints[1].X = xPointer;
                this.XIsModified = true;
            }

            if (this.mPoints[0].Y > this.mPoints[1].Y)
            {
                float yPointer = this.mPoints[0].Y;
                this.mPoints[0].Y = this.mPoints[1].Y;
                this.mPoints[1].Y = yPointer;
                this.YIsModified = true;
            }

            #endregion

            #region Determining the size of LVBanana from the position of it's two points
            // After this ordering both sizes are zero or positive, and no check here rejects zero.
            // In the example the size is 6 by 4.
            this.mWidth = ((PointF)this.mPoints.GetValue(1)).X - ((PointF)this.mPoints.GetValue(0)).X;
            this.mHeight = ((PointF)this.mPoints.GetValue(1)).Y - ((PointF)this.mPoints.GetValue(0)).Y;
            #endregion //Determining the size of LVBanana from the position of it's two points

            ColorConverter colDialog = new ColorConverter();
            Color penColor;
            Color brushColor;
            int ii;
            #region Handling HTML hexadecimal and named colors
            // A string made only of hex digits is read as a 32-bit ARGB value, with alpha in the
            // high byte, so FFFF0000 is opaque red; anything else, such as a color name, goes
            // through ColorConverter.
            if (int.TryParse(strColor, NumberStyles.AllowHexSpecifier, null, out ii))
            {
                penColor = Color.FromArgb(Convert.ToInt32(strColor, 16));
            }
            else
            {
                // ColorConverter reads color names and the other formats it supports; a string it
                // cannot read throws here.
                penColor = (Color)colDialog.ConvertFromString(strColor);
            }

            if (int.TryParse(strColor2, NumberStyles.AllowHexSpecifier, null, out ii))
            {
                brushColor = Color.FromArgb(Convert.ToInt32(strColor2, 16));
            }
            else
            {
                brushColor = (Color)colDialog.ConvertFromString(strColor2);
            }
            #endregion //Handling HTML hexadecimal and named colors

            #region Creating a LVDisplayInfo mobject Based on the SEF file attributes
            // ObjectStyle FULL selects filled display and EMPTY selects outline display. Any other
            // value builds no display info in this constructor, yet the later steps still use
            // mLVDisplayInfo.
            if (mObjectStyle == "FULL")
            {
                this.mIsFilled = true;
                if (mLineStyle == "NONE")
                {
                    this.mLVDisplayInfo = new LVDisplayInfo(brushColor, LVDisplayInfo.ColorMode.Fill);
                    // With no outline, the display info holds only the fill color, and the pen
                    // color is kept in BorderColor.
                    this.BorderColor = penColor;
                }
                else
                {
                    // When an outline is drawn, the display info uses both colors plus the pen
                    // width read from the file.
                    this.mLVDisplayInfo = new LVDisplayInfo(penColor, brushColor);
                    this.mLVDisplayInfo.PenWidth = penWidth;
                }
            }
            else if (mObjectStyle == "EMPTY")
            {
                this.mIsFilled = false;
                if (mLineStyle == "NONE")
                {
                    // With no outline and no fill, both colors are transparent and the shape is
                    // marked invisible, which also hides its children further down.
                    this.mLVDisplayInfo = new LVDisplayInfo(Color.Transparent, Color.Transparent);
                    this.mIsVisible = false;
                }
                else
                {
                    this.mLVDisplayInfo = new LVDisplayInfo(penColor, Color.Transparent);
                    this.mLVDisplayInfo.PenWidth = penWidth;
                }
                // The brush color read from the file is still stored in FillColor, which
                // Export2Xml writes back, even though the display brush here is transparent.
                this.FillColor = brushColor;
            }

            // DOTTED applies to either object style and replaces the pen width read from Pen with
            // 0.01, after the display info has been built.
            if (mLineStyle == "DOTTED")
            {
                mLVDisplayInfo.PenDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                mLVDisplayInfo.PenWidth = 0.01F;
            }

            #endregion //Creating a LVDisplayInfo mLVDisplayInfo based on the sef file attributes

            #region Construct the LVVectorObject array
            // The layout below matches the point constructors, but it uses the display info and
            // the shadow flag built from the XML.
            this.mLVVectorObjectArray = new LVVectorObject[3];

            float width = 0;
            float startAngle1 = -1;
            float startAngle2 = -1;
            if (this.mWidth > this.mHeight)
            {
                width = this.mHeight / 2;
                startAngle1 = START_ANGLE_HORIZONTAL_1;
                startAngle2 = START_ANGLE_HORIZONTAL_2;
            }
            else
            {
                width = this.mWidth / 2;
                startAngle1 = START_ANGLE_VERTICAL_1;
                startAngle2 = START_ANGLE_VERTICAL_2;
            }

            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                this.mPoints[0],
                new PointF(this.mPoints[0].X + width * 2, this.mPoints[0].Y + width * 2),
                mLVDisplayInfo,
                startAngle1,
                SWEEP_ANGLE,
                true,
                isShadowed),
                0);

            if (this.mWidth > this.mHeight)
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X + width, this.mPoints[0].Y),
                    new PointF(this.mPoints[1].X - width, this.mPoints[1].Y),
                    mLVDisplayInfo,
                    true,
                    isShadowed),
                    1);
            }
            else
            {
                this.mLVVectorObjectArray.SetValue(
                    new LVRectangle(
                    new PointF(this.mPoints[0].X, this.mPoints[0].Y + width),
                    new PointF(this.mPoints[1].X, this.mPoints[1].Y - width),
                    mLVDisplayInfo,
                    true,
                    isShadowed),
                    1);
            }

            this.mLVVectorObjectArray.SetValue(
                new LVEllipse(
                new PointF(this.mPoints[1].X - width * 2, this.mPoints[1].Y - width * 2),
                this.mPoints[1],
                mLVDisplayInfo,
                startAngle2,
                SWEEP_ANGLE,
                true,
                isShadowed),
                2);

            this.mIsEnabled = true;

            //Making sure LVVectorObjects are hidden
            if (!this.mIsVisible)
            {
                // The children carry their own IsVisible flag, so each one is cleared to match the
                // composite.
                for (int i = 0; i < this.mLVVectorObjectArray.Length; i++)
                    ((LVVectorObject)this.mLVVectorObjectArray[i]).IsVisible = false;
            }
            #endregion //Construct the LVVectorObject array
        }

        #endregion //LVBanana Constructors

        #region LVBanana Properties

        /// <summary>
        /// Width of this LVBanana.
        /// </summary>
        [ComVisibleAttribute(true)]
        public float Width
        {
            [ComVisibleAttribute(true)]
            get
            {
                return this.mWidth;
            }

            [ComVisibleAttribute(true)]
            set
            {
                // The corner points are not moved; RepositionBanana recomputes the children from
                // the current Points and the new size.
                this.mWidth = value;
                this.RepositionBanana();
            }
        }

        /// <summary>
        /// Height of thei LVBanana.
        /// </summary>
        [ComVisibleAttribute(true)]
        public float Height
        {
            [ComVisibleAttribute(true)]
            get
            {
                return this.mHeight;
            }

            [ComVisibleAttribute(true)]
            set
            {
                // As with Width, the field changes first and then the children are recomputed.
                this.mHeight = value;
                this.RepositionBanana();
            }
        }
        #endregion //LVBanana Properties

        #region LVBanana Method
        /// <summary>
        /// Repositions the banana based on the size of the width and the height
        /// </summary>
        [ComVisibleAttribute(true)]
        public void RepositionBanana()
        {
            // The three children are recomputed in place with the constructors' layout, plus an
            // explicit Width and Height on each child. For example, Width 10 and Height 4 give a
            // radius of 2, arcs of 4 by 4 and a middle rectangle of 6 by 4.
            float width = 0;
            float startAngle1 = -1;
            float startAngle2 = -1;

            if (this.Width > this.Height)
            {
                width = this.Height / 2;
                startAngle1 = START_ANGLE_HORIZONTAL_1;
                startAngle2 = START_ANGLE_HORIZONTAL_2;
            }
            else
            {
                width = this.Width / 2;
                startAngle1 = START_ANGLE_VERTICAL_1;
                startAngle2 = START_ANGLE_VERTICAL_2;
            }

            ((LVEllipse)this.VectorObjectArray.GetValue(0)).Points[0] = this.Points[0];
            ((LVEllipse)this.VectorObjectArray.GetValue(0)).Points[1] = new PointF(this.Points[0].X + width * 2, this.Points[0].Y + width * 2);
            ((LVEllipse)this.VectorObjectArray.GetValue(0)).StartAngle = startAngle1;
            ((LVEllipse)this.VectorObjectArray.GetValue(0)).Width = width * 2;
            ((LVEllipse)this.VectorObjectArray.GetValue(0)).Height = width * 2;
            // The rectangle's explicit size is the long side minus one diameter by the full short
            // side; Draw passes these values to FillRectangle.
            if (this.Width > this.Height)
            {
                ((LVRectangle)this.VectorObjectArray.GetValue(1)).Points[0] = new PointF(this.Points[0].X + width, this.Points[0].Y);
                ((LVRectangle)this.VectorObjectArray.GetValue(1)).Points[1] = new PointF(this.Points[1].X - width, this.Points[1].Y); 
                ((LVRectangle)this.VectorObjectArray.GetValue(1)).Width = this.Width - width * 2;
                ((LVRectangle)this.VectorObjectArray.GetValue(1)).Height = this.Height;
            }
            else
            {
                ((LVRectangle)this.VectorObjectArray.GetValue(1)).Points[0] = new PointF(this.Points[0].X, this.Points[0].Y + width);
                ((LVRectangle)this.VectorObjectArray.GetValue(1)).Points[1] = new PointF(this.Points[1].X, this.Points[1].Y - width);
                ((LVRectangle)this.VectorObjectArray.GetValue(1)).Width = this.Width;
                ((LVRectangle)this.VectorObjectArray.GetValue(1)).Height = this.Height - width * 2;
            }
            ((LVEllipse)this.VectorObjectArray.GetValue(2)).Points[0] = new PointF(this.Points[1].X - width * 2, this.Points[1].Y - width * 2);
            ((LVEllipse)this.VectorObjectArray.GetValue(2)).Points[1] = this.Points[1];
            ((LVEllipse)this.VectorObjectArray.GetValue(2)).StartAngle = startAngle2;
            ((LVEllipse)this.VectorObjectArray.GetValue(2)).Width = width * 2;
            ((LVEllipse)this.VectorObjectArray.GetValue(2)).Height = width * 2;

            // The shadow is rebuilt only if slot 0 already has a shadow object, so an unshadowed
            // banana stays unshadowed after a resize. This call comes after the children get their
            // new points because RepositionShadow copies those points.
            if (((LVVectorObject)this.VectorObjectArray.GetValue(0)).VectorObject != null)
                RepositionShadow();
        }

        /// <summary>
        /// Repositions the shadow of the banana based on the size of the banana
        /// </summary>
        [ComVisibleAttribute(true)]
        public void RepositionShadow()
        {
            // Each child's shadow is replaced with a new object covering the child's points offset
            // by 0.05 in X and Y, using the same start angles as the layout. It must run after the
            // children's points are current.
            float startAngle1 = -1;
            float startAngle2 = -1;
            if (this.Width > this.Height)
            {
                startAngle1 = START_ANGLE_HORIZONTAL_1;
                startAngle2 = START_ANGLE_HORIZONTAL_2;
            }
            else
            {
                startAngle1 = START_ANGLE_VERTICAL_1;
                startAngle2 = START_ANGLE_VERTICAL_2;
            }

            // This local array hides the mPoints field. It holds copies of the child's two points,
            // since PointF is a value type, so offsetting them leaves the child unchanged.
            PointF[] mPoints = new PointF[] { ((LVEllipse)this.VectorObjectArray.GetValue(0)).Points[0], ((LVEllipse)this.VectorObjectArray.GetValue(0)).Points[1] };
            for (int i = 0; i < mPoints.Length; i++)
            {
                // Both corners shift by the same amount, so the shadow keeps the child's size; for
                // example, (0,0)-(4,4) becomes (0.05,0.05)-(4.05,4.05).
                mPoints[i].X += 0.05F;
                mPoints[i].Y += 0.05F;
            }
            // The shadow colors are set on a clone rather than on DisplayInfo itself, and this one
            // clone is shared by all three shadow objects.
            LVDisplayInfo mLVDisplayInfo = (LVDisplayInfo)this.DisplayInfo.Clone();
            mLVDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
            mLVDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
            ((LVEllipse)this.VectorObjectArray.GetValue(0)).VectorObject = new LVEllipse(mPoints[0], mPoints[1], mLVDisplayInfo, startAngle1, SWEEP_ANGLE, this.IsFilled);

            // The rectangle's shadow gets the same offset and takes its fill setting from
            // IsFilled, like the arcs.
            mPoints = new PointF[] { ((LVRectangle)this.VectorObjectArray.GetValue(1)).Points[0], ((LVRectangle)this.VectorObjectArray.GetValue(1)).Points[1] };
            for (int i = 0; i < mPoints.Length; i++)
            {
                mPoints[i].X += 0.05F;
                mPoints[i].Y += 0.05F;
            }
            ((LVRectangle)this.VectorObjectArray.GetValue(1)).VectorObject = new LVRectangle(mPoints[0], mPoints[1], mLVDisplayInfo, this.IsFilled);

            // The end arc's shadow uses startAngle2, so it covers the same half circle as the arc
            // itself.
            mPoints = new PointF[] { ((LVEllipse)this.VectorObjectArray.GetValue(2)).Points[0], ((LVEllipse)this.VectorObjectArray.GetValue(2)).Points[1] };
            for (int i = 0; i < mPoints.Length; i++)
            {
                mPoints[i].X += 0.05F;
                mPoints[i].Y += 0.05F;
            }
            ((LVEllipse)this.VectorObjectArray.GetValue(2)).VectorObject = new LVEllipse(mPoints[0], mPoints[1], mLVDisplayInfo, startAngle2, SWEEP_ANGLE, this.IsFilled);
        }

        /// <summary>
        /// Draws the LVBanana object on the DrawingEngine.
        /// </summary>
        /// <param name="paramDrawingEngine"> An instance of the drawing engine object</param>
        [ComVisibleAttribute(true)]
        public override void Draw(IDrawingEngine paramDrawingEngine)
        {
            // An invisible banana draws nothing, neither the children nor the fills.
            if (this.mIsVisible)
            {
                System.Drawing.Graphics graphics = paramDrawingEngine.GetGraphics();

                // Each child draws itself first; the second pass below then paints the fills over
                // those drawings with each child's own brush.
                for (int i = 0; i < mLVVectorObjectArray.Length; i++)
                    ((LVVectorObject)mLVVectorObjectArray[i]).Draw(paramDrawingEngine);

                for (int i = 0; i < mLVVectorObjectArray.Length; i++)
                {
                    // The type is matched by exact class name, so a class derived from either type
                    // would not be filled. The ellipse fill covers the whole circle box, not just
                    // the arc, so the two full circles and the rectangle together cover the
                    // rounded bar. This pass does not check IsFilled.
                    if (mLVVectorObjectArray.GetValue(i).GetType().Name == "LVEllipse")
                    {
                        // The fill holds a lock on the child's brush object, so it does not run at
                        // the same time as other code that locks the same brush.
                        lock(((LVEllipse)mLVVectorObjectArray.GetValue(i)).DisplayInfo.Brush)
                            graphics.FillEllipse(((LVEllipse)mLVVectorObjectArray.GetValue(i)).DisplayInfo.Brush, ((LVEllipse)mLVVectorObjectArray.GetValue(i)).Points[0].X,
                                ((LVEllipse)mLVVectorObjectArray.GetValue(i)).Points[0].Y, ((LVEllipse)mLVVectorObjectArray.GetValue(i)).Width, ((LVEllipse)mLVVectorObjectArray.GetValue(i)).Height);
                    }
                    else if (mLVVectorObjectArray.GetValue(i).GetType().Name == "LVRectangle")
                    {
                        // Rectangles are filled from Points[0] with their explicit Width and
                        // Height, the values that RepositionBanana sets.
                        lock (((LVRectangle)mLVVectorObjectArray.GetValue(i)).DisplayInfo.Brush)
                            graphics.FillRectangle(((LVRectangle)mLVVectorObjectArray.GetValue(i)).DisplayInfo.Brush, ((LVRectangle)mLVVectorObjectArray.GetValue(i)).Points[0].X,
                                ((LVRectangle)mLVVectorObjectArray.GetValue(i)).Points[0].Y, ((LVRectangle)mLVVectorObjectArray.GetValue(i)).Width, ((LVRectangle)mLVVectorObjectArray.GetValue(i)).Height);
                    }
                }
            }
        }


        /// <summary>
        /// Gets the bounding box of the LVBanana object
        /// </summary>
        /// <returns></returns>
        [ComVisibleAttribute(true)]
        public override RectangleF GetBoundingBox()
        {
            // The box is the first corner plus the stored size, so after a Width or Height change
            // it grows or shrinks from that corner.
            RectangleF mBoundingBox = new RectangleF(this.mPoints[0].X, this.mPoints[0].Y, this.mWidth, this.mHeight);
            return mBoundingBox;
        }

        /// <summary>
        /// Determines if the point is over this LVBanana.
        /// </summary>
        /// <param name="x">The x location of the cursor</param>
        /// <param name="y">The y location of the cursor</param>
        /// <param name="rect">The rectangle where the components are located</param>
        /// <param name="zoomFactor">The zoom factor</param>
        /// <param name="currentX">The current horizontal position</param>
        /// <param name="currentY">The current vertical position</param>
        /// <param name="g">The Graphics object</param>
        /// <returns></returns>
        [ComVisibleAttribute(true)]
        public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
        {
            // The box is mapped to screen space as (coordinate + current offset) times zoom and
            // compared with the cursor relative to the top-left of rect, with edges included. The
            // rounded ends are not tested, so points in the box corners outside the arcs still
            // count as hits. For example, corner X 10, width 30, currentX 5, zoom 2 and rect.Left
            // 100 accept x from 130 to 190.
            if ((x - rect.Left >= (mPoints[0].X + currentX) * zoomFactor) && (x - rect.Left <= (mPoints[0].X + currentX + mWidth) * zoomFactor) && (y - rect.Top >= (mPoints[0].Y + currentY) * zoomFactor) && (y - rect.Top <= (mPoints[0].Y + currentY + mHeight) * zoomFactor))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Creates a Xml node with the entire information about this LVBanana. The LVBanana is saved as a DEF file under this node.
        /// </summary>
        /// <param name="aXmlDoc">The XmlDocument for the window.</param>
        /// <returns></returns>
        [ComVisibleAttribute(true)]
        public override XmlNode Export2Xml(XmlDocument aXmlDoc)
        {
            // No pen gives NONE, a solid dash style gives SOLID, and any other dash style gives
            // DOTTED; these are the same three values the XML constructor reads.
            string lineStyle = "";
            if (this.DisplayInfo.Pen == null)
                lineStyle = "NONE";
            else if (this.DisplayInfo.PenDashStyle == DashStyle.Solid)
                lineStyle = "SOLID";
            else
                lineStyle = "DOTTED";
            // The shape is saved as shadowed if any child has a shadow object, and the loop stops
            // at the first one found.
            bool isShadowed = false;
            for (int i = 0; (i < this.VectorObjectArray.Length) && !isShadowed; i++)
            {
                if (((LVVectorObject)this.VectorObjectArray.GetValue(i)).VectorObject != null)
                    isShadowed = true;
            }
            // IsFilled maps back to the ObjectStyle values FULL and EMPTY that the XML constructor
            // reads.
            string brushType = "EMPTY";
            if (this.IsFilled)
                brushType = "FULL"; //If both sides of the shape are filled, the DrawingScreen program will consider that it is blackened or solid. Whereas if it is not filled it is outlined.

            #region Fix the order of points in the mPoints array
            // The points are copied so that the swaps below do not change the ordered mPoints used
            // for drawing.
            PointF[] temporaryMPoints = new PointF[this.mPoints.Length];
            for (int i = 0; i < temporaryMPoints.Length; i++)
            {
                temporaryMPoints.SetValue(new PointF(((PointF)this.mPoints.GetValue(i)).X, ((PointF)this.mPoints.GetValue(i)).Y), i);
            }

            // Swapping again where import swapped restores the order from the file; for example,
            // (2,-5),(8,-1) with both flags set goes back to (8,-1),(2,-5).
            if (this.XIsModified)
            {
                float tempFloat = temporaryMPoints[0].X;
                temporaryMPoints[0].X = temporaryMPoints[1].X;
                temporaryMPoints[1].X = tempFloat;
            }
            if (this.YIsModified)
            {
                float tempFloat = temporaryMPoints[0].Y;
                temporaryMPoints[0].Y = temporaryMPoints[1].Y;
                temporaryMPoints[1].Y = tempFloat;
            }
            #endregion //Fix the order of points in the mPoints array

            // The element name is the part of Name before the first underscore, so Name must
            // contain one or Substring throws. Colors are written as the upper-cased Color.Name: a
            // named color gives its name and any other color gives ARGB hex, such as FFFF0000,
            // which the hex branch of the XML constructor reads back as opaque red.
            return LVVectorObjects2Xml.CreateVariousObjectNode(aXmlDoc, this.Name.Substring(0, this.Name.IndexOf("_")), this.Id.ToString(), temporaryMPoints, lineStyle, this.DisplayInfo.PenWidth, brushType, this.DisplayInfo.PenColor.Name.ToString().ToUpper(), this.FillColor.Name.ToString().ToUpper(), "SOLID", isShadowed, this.Layer.ToString(), this.DrawingOrder.ToString(CultureInfo.InvariantCulture));
        }
        #endregion //LVBanana Method
    }
}
