/*
 * Represents an ellipse, or a pie slice of one, that draws itself through a Graphics context,
 * answers hit tests and round-trips through XML as a circle node. Constructors build it from two
 * corner points, from a rectangle, or from an XML node, and each can create a grey offset copy of
 * itself as a shadow that is stored in mLVVectorObject. Draw paints the shadow first, then the
 * fill, then the border, so the border of the object ends up on top. The XML constructor records
 * whether it reordered the corner coordinates in XIsModified and YIsModified, and Export2Xml reads
 * these flags to undo that reordering.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;


namespace RaltaLia.Drawing
{
    #region LVEllipse

    /// <summary>
    /// An ellipse held as a top-left point in mPoints[0], a far corner in mPoints[1], and a width
    /// and height kept in separate fields. A start angle other than NO_ANGLE turns it into a pie
    /// slice.
    /// </summary>
    internal class LVEllipse : LVVectorObject
    {
        #region Declarations

        /// <summary>
        /// Sentinel start angle that means the whole ellipse. Every branch in Draw compares the
        /// start angle with exactly this value, so a start angle of exactly -1 always draws a full
        /// ellipse rather than a pie.
        /// </summary>
        const float NO_ANGLE = -1.0f;

        /// <summary>
        /// Start angle of the pie in degrees, passed straight to DrawPie and FillPie. It keeps
        /// NO_ANGLE unless an angle constructor sets it.
        /// </summary>
        float mStartAngle		= NO_ANGLE; //default
        /// <summary>
        /// Sweep of the pie in degrees. It is only read on the pie path, when the start angle is
        /// not NO_ANGLE.
        /// </summary>
        float mSweepAngle		= NO_ANGLE; //default
        /// <summary>
        /// Size of the bounding rectangle. The constructors derive it from the two points or the
        /// rectangle, and the XML constructor derives it from the radius.
        /// </summary>
        float mWidth = 0, mHeight = 0;

        #endregion //Declarations
        
        #region Properties
        #region Width Property

        /// <summary>
        /// Setting Width changes the size used by Draw, GetBoundingBox, the single-point hit test
        /// and the exported radius. mPoints[1] keeps its old value, and the two-point hit test
        /// reads mPoints[1].
        /// </summary>
        [ComVisible(true)]
        public float Width
        {
            [ComVisible(true)]
            get { return this.mWidth; }

            [ComVisible(true)]
            set { this.mWidth = value; }
        }
        #endregion //Width Property

        #region Height Property

        /// <summary>
        /// Like Width, setting Height leaves mPoints[1] unchanged, so the two-point hit test does
        /// not see the new value.
        /// </summary>
        [ComVisible(true)]
        public float Height
        {
            [ComVisible(true)]
            get { return this.mHeight; }
            [ComVisible(true)]
            set { this.mHeight = value; }
        }
        #endregion //Height Property
		 
        #region StartAngle Property
        /// <summary>
        /// Assigning NO_ANGLE here switches Draw back to a full ellipse. The shadow keeps whatever
        /// angles it was built with.
        /// </summary>
        [ComVisible(true)]
        public float StartAngle
        {
            [ComVisible(true)]
            get { return this.mStartAngle; }
            [ComVisible(true)]
            set { this.mStartAngle = value; }
        }
        #endregion //StartAngle Property
		
        #region SweepAngle Property
        /// <summary>
        /// Only takes effect while StartAngle differs from NO_ANGLE.
        /// </summary>
        [ComVisible(true)]
        public float SweepAngle
        {
            [ComVisible(true)]
            get { return this.mSweepAngle; }
            [ComVisible(true)]
            set { this.mSweepAngle = value; }
        }
        #endregion //SweepAngle Property
        #endregion //Properties

        #region  Methods
        
        //Methode Draw
        [ComVisible(true)]
        public override void Draw(IDrawingEngine paramDrawingEngine)
        {
            // An invisible object draws nothing, its shadow included. The steps run in a set
            // order: shadow border, shadow fill, own fill, own border.
            if (this.mIsVisible)
            {
                //recuperation du contexte graphique
                System.Drawing.Graphics grfx = paramDrawingEngine.GetGraphics();

                //dessin du ombre
                if (this.mLVVectorObject != null)
                {
                    // The shadow border is drawn only when this object's own pen is set, even
                    // though it is drawn with the shadow's pen.
                    if (this.mLVDisplayInfo.Pen != null)
                    {
                        // The choice between ellipse and pie is made from this object's angle and
                        // not the shadow's. The shadowed angle constructors copy their angles into
                        // the shadow, so the two stay consistent.
                        if (this.mStartAngle == NO_ANGLE)
                        {
                            // The lock is taken on the pen object itself, so other code that locks
                            // the same pen cannot use it while this call draws.
                            lock (mLVVectorObject.DisplayInfo.Pen)
                            {
                                //dessin de la bordure de l'EXTERIEUR
                                grfx.DrawEllipse(
                                      this.mLVVectorObject.DisplayInfo.Pen,
                                      this.mLVVectorObject.Points[0].X,                 //x
                                      this.mLVVectorObject.Points[0].Y,                 //y
                                      ((LVEllipse)this.mLVVectorObject).mWidth,      //width
                                      ((LVEllipse)this.mLVVectorObject).mHeight);    //height
                            }
                        }
                        else
                        {
                            // Pie border of the shadow, using the angles stored on the shadow
                            // object.
                            lock (mLVVectorObject.DisplayInfo.Pen)
                            {
                                //dessin de la bordure
                                grfx.DrawPie(
                                    this.mLVVectorObject.DisplayInfo.Pen,
                                    this.mLVVectorObject.Points[0].X,                 //x
                                    this.mLVVectorObject.Points[0].Y,                 //y
                                    ((LVEllipse)this.mLVVectorObject).mWidth,      //width
                                    ((LVEllipse)this.mLVVectorObject).mHeight,    //height
                                    ((LVEllipse)this.mLVVectorObject).mStartAngle,   //startAngle
                                    ((LVEllipse)this.mLVVectorObject).mSweepAngle);  //sweepAngle
                            }
                        }
                    }
                }

                //dessin du remplissage
                if (this.mIsFilled)				
                {
                    // A filled object fills its shadow before itself, so its own fill covers the
                    // overlapping area of the shadow.
                    if (this.mStartAngle == NO_ANGLE)
                    {
                        // The shadow fill happens only when a shadow exists. The object's own fill
                        // below runs either way.
                        if (this.mLVVectorObject != null)
                        {
                            lock (mLVVectorObject.DisplayInfo.Brush)
                            {
                                //remplir la forme exterieur
                                grfx.FillEllipse(
                                    this.mLVVectorObject.DisplayInfo.Brush,
                                    this.mLVVectorObject.Points[0].X,                //x
                                    this.mLVVectorObject.Points[0].Y,                //y
                                    ((LVEllipse)this.mLVVectorObject).mWidth,     //width
                                    ((LVEllipse)this.mLVVectorObject).mHeight);   //height
                            }
                        }

                        // Fills the ellipse of the object itself, using the top-left point and the
                        // stored width and height.
                        lock (mLVDisplayInfo.Brush)
                        {
                            //remplir la forme
                            grfx.FillEllipse(
                                this.mLVDisplayInfo.Brush,
                                this.mPoints[0].X,             //x
                                this.mPoints[0].Y,             //y
                                this.mWidth,                //width
                                this.mHeight);              //height
                        }
                    }
                    else
                    {
                        // Pie version of the shadow fill, using the angles held by the shadow.
                        if (this.mLVVectorObject != null)
                        {
                            lock (mLVVectorObject.DisplayInfo.Brush)
                            {
                                grfx.FillPie(
                                    this.mLVVectorObject.DisplayInfo.Brush,
                                    this.mLVVectorObject.Points[0].X,                //x
                                    this.mLVVectorObject.Points[0].Y,                //y
                                    ((LVEllipse)this.mLVVectorObject).mWidth,     //width
                                    ((LVEllipse)this.mLVVectorObject).mHeight,    //height
                                    ((LVEllipse)this.mLVVectorObject).mStartAngle,   //startAngle
                                    ((LVEllipse)this.mLVVectorObject).mSweepAngle);  //sweepAngle
                            }
                        }

                        // Own pie fill, drawn after the shadow's pie fill so it lies on top.
                        lock (mLVDisplayInfo.Brush)
                        {
                            //remplir la forme
                            grfx.FillPie(
                                this.mLVDisplayInfo.Brush,
                                this.mPoints[0].X,             //x
                                this.mPoints[0].Y,             //y
                                this.mWidth,                //width
                                this.mHeight,               //height
                                this.mStartAngle,			//startAngle
                                this.mSweepAngle);			//sweepAngle
                        }
                    }
                }

                //dessin de la bordure
                if (this.mLVDisplayInfo.Pen != null)
                {
                    // The border is drawn last so it is not covered by either fill. When the pen
                    // is null, no border is drawn.
                    if (this.mStartAngle == NO_ANGLE)
                    {
                        lock (mLVDisplayInfo.Pen)
                        {
                            //dessin de la bordure
                            grfx.DrawEllipse(
                                this.mLVDisplayInfo.Pen,
                                this.mPoints[0].X,             //x
                                this.mPoints[0].Y,             //y
                                this.mWidth,                //width
                                this.mHeight);              //height
                        }
                    }
                    else
                    {
                        lock (mLVDisplayInfo.Pen)
                        {
                            //dessin de la bordure
                            grfx.DrawPie(
                                this.mLVDisplayInfo.Pen,
                                this.mPoints[0].X,             //x
                                this.mPoints[0].Y,             //y
                                this.mWidth,                //width
                                this.mHeight,               //height
                                this.mStartAngle,			//startAngle
                                this.mSweepAngle);			//sweepAngle
                        }
                    }
                }
            }
        }
        #endregion //Methodes


        #region Constructeurs

        //Constructeur
        //- paramPoint1: premier point de la forme
        //- paramPoint2: deuxieme point de la forme
        //- paramColor: couleur de la forme
        //- paramIsFilled: pour savoir si la forme est remplie
        //- paramIsShadowed: pour savoir si la forme a un ombre
        public LVEllipse(PointF paramStartPointF, PointF paramEndPointF, LVDisplayInfo paramDisplayInfo,
            bool paramIsFilled) : base(paramDisplayInfo)
        {
            // Unshadowed constructor taking two corners. It does not check the order of the
            // points, so the width and height are whatever the subtraction gives.
            this.mIsVisible = true;
            this.mIsEnabled = true;

            this.mIsFilled = paramIsFilled;

            // Example: a start of (2,3) and an end of (10,7) give a width of 8 and a height of 4.
            this.mWidth = paramEndPointF.X - paramStartPointF.X;
            this.mHeight = paramEndPointF.Y - paramStartPointF.Y;

            // The end point is stored as given, so mPoints[1] matches the corner that the width
            // and height describe.
            this.mPoints = new PointF[]{paramStartPointF, paramEndPointF};
        }

        public LVEllipse(PointF paramStartPointF, PointF paramEndPointF, LVDisplayInfo paramDisplayInfo,
            bool paramIsFilled, bool paramIsShadowed) : base(paramDisplayInfo)
        {
            this.mIsVisible = true;
            this.mIsEnabled = true;

            this.mIsFilled = paramIsFilled;

            this.mWidth = paramEndPointF.X - paramStartPointF.X;
            this.mHeight = paramEndPointF.Y - paramStartPointF.Y;

            // The shadow is the same ellipse moved 0.05 along both axes. Its DisplayInfo is a
            // clone, so changing the shadow colours leaves the object's own colours untouched.
            if (paramIsShadowed)
            {
                mShadowCoord = new PointF(0.05f, 0.05f);

                // The rectangle is built from the start point and the size already computed, then
                // moved by mShadowCoord.
                RectangleF rectangleShadowF = new RectangleF(paramStartPointF.X, paramStartPointF.Y, this.mWidth, this.mHeight);
                rectangleShadowF.Offset(mShadowCoord.X, mShadowCoord.Y);

                // The clone keeps the pen width and other settings, and only the pen and brush
                // colours become the shadow colour.
                LVDisplayInfo displayInfo = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
                displayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;

                // The shadow is always filled and is built with the unshadowed rectangle
                // constructor, so it has no shadow of its own.
                mLVVectorObject = new LVEllipse(rectangleShadowF, displayInfo, true);
            }
            this.mPoints = new PointF[]{paramStartPointF, paramEndPointF};
        }

        //Constructeur
        public LVEllipse(PointF paramStartPointF, PointF paramEndPointF, LVDisplayInfo paramDisplayInfo, 
            float paramStartAngle, float paramSweepAngle, bool paramIsFilled) : base(paramDisplayInfo)
        {
            this.mIsVisible = true;
            this.mIsEnabled = true;

            this.mIsFilled = paramIsFilled;

            this.mWidth = paramEndPointF.X - paramStartPointF.X;
            this.mHeight = paramEndPointF.Y - paramStartPointF.Y;

            // Storing any start angle other than NO_ANGLE makes Draw use DrawPie and FillPie.
            this.mStartAngle = paramStartAngle;
            this.mSweepAngle = paramSweepAngle;

            this.mPoints = new PointF[]{paramStartPointF, paramEndPointF};
        }

        public LVEllipse(PointF paramStartPointF, PointF paramEndPointF, LVDisplayInfo paramDisplayInfo, 
            float paramStartAngle, float paramSweepAngle, bool paramIsFilled, bool paramIsShadowed) : base(paramDisplayInfo)
        {
            this.mIsVisible = true;
            this.mIsEnabled = true;
            this.mIsFilled = paramIsFilled;

            this.mWidth = paramEndPointF.X - paramStartPointF.X;
            this.mHeight = paramEndPointF.Y - paramStartPointF.Y;

            this.mStartAngle = paramStartAngle;
            this.mSweepAngle = paramSweepAngle;

            // The shadow moves both corners by 0.05 and copies the angles, so it is the same
            // slice, offset. This constructor does not assign mShadowCoord.
            if (paramIsShadowed)
            {
                LVDisplayInfo displayInfo = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
                displayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                this.mLVVectorObject = new LVEllipse(new PointF(paramStartPointF.X + 0.05f , paramStartPointF.Y + 0.05f), new PointF(paramEndPointF.X + 0.05f , paramEndPointF.Y + 0.05f), displayInfo, this.mStartAngle, this.mSweepAngle, true);
            }
            this.mPoints = new PointF[]{paramStartPointF, paramEndPointF};

        }


        //Constructeur
        //- paramRectangleF: rectangle de la forme
        //- paramColor: couleur de la forme
        //- paramIsFilled: pour savoir si la forme est remplie
        //- paramIsShadowed: pour savoir si la forme a un ombre
        public LVEllipse(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo, 
            bool paramIsFilled) : base(paramDisplayInfo)
        {
            this.mIsVisible = true;
            this.mIsEnabled = true;

            this.mIsFilled = paramIsFilled;
            // Rectangle form: the rectangle's location becomes mPoints[0] and its size becomes the
            // width and height.
            this.mWidth = paramRectangleF.Width;
            this.mHeight = paramRectangleF.Height;

            this.mPoints = new PointF[2];
            this.mPoints[0] = new PointF(paramRectangleF.Location.X, paramRectangleF.Location.Y);
            // The far corner is location plus size. For example, a rectangle at (1,1) of size 4x2
            // gives mPoints[1] = (5,3).
            this.mPoints[1] = new PointF(paramRectangleF.Location.X + this.mWidth, paramRectangleF.Location.Y + this.mHeight);
        }

        public LVEllipse(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo, 
            bool paramIsFilled, bool paramIsShadowed) : base(paramDisplayInfo)
        {
            this.mIsVisible = true;
            this.mIsEnabled = true;
            this.mIsFilled = paramIsFilled;
            this.mWidth = paramRectangleF.Width;
            this.mHeight = paramRectangleF.Height;

            // Same shadow scheme as the two-point shadowed constructor: an offset of 0.05, a
            // cloned DisplayInfo in the shadow colour, and a filled shadow.
            if (paramIsShadowed)
            {
                mShadowCoord = new PointF(0.05f, 0.05f);

                RectangleF shadowRectangleF = new RectangleF(paramRectangleF.X, paramRectangleF.Y, this.mWidth, this.mHeight);

                shadowRectangleF.Offset(mShadowCoord.X, mShadowCoord.Y);
                LVDisplayInfo displayInfo = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
                displayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                // The shadow is made with the three-argument rectangle constructor, so it cannot
                // create a shadow of its own.
                mLVVectorObject = new LVEllipse(shadowRectangleF, displayInfo, true);
            }

            this.mPoints = new PointF[2];
            this.mPoints[0] = new PointF(paramRectangleF.Location.X, paramRectangleF.Location.Y);
            this.mPoints[1] = new PointF(paramRectangleF.Location.X + this.mWidth, paramRectangleF.Location.Y + this.mHeight);

        }

        //Constructeur
        public LVEllipse(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo, 
            float paramStartAngle, float paramSweepAngle, bool paramIsFilled) : base(paramDisplayInfo)
        {
            this.mIsVisible = true;
            this.mIsEnabled = true;

            this.mIsFilled = paramIsFilled;
            this.mWidth = paramRectangleF.Width;
            this.mHeight = paramRectangleF.Height;

            // The angles pass unchanged to the pie calls in Draw.
            this.mStartAngle = paramStartAngle;
            this.mSweepAngle = paramSweepAngle;

            this.mPoints = new PointF[2];
            this.mPoints[0] = new PointF(paramRectangleF.Location.X, paramRectangleF.Location.Y);
            this.mPoints[1] = new PointF(paramRectangleF.Location.X + this.mWidth, paramRectangleF.Location.Y + this.mHeight);
        }

        public LVEllipse(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo, 
            float paramStartAngle, float paramSweepAngle, bool paramIsFilled, bool paramIsShadowed) : base(paramDisplayInfo)
        {
            this.mIsVisible = true;
            this.mIsEnabled = true;

            this.mIsFilled = paramIsFilled;

            this.mWidth = paramRectangleF.Width;
            this.mHeight = paramRectangleF.Height;

            this.mStartAngle = paramStartAngle;
            this.mSweepAngle = paramSweepAngle;

            this.mPoints = new PointF[2];
            this.mPoints[0] = new PointF(paramRectangleF.Location.X, paramRectangleF.Location.Y);
            this.mPoints[1] = new PointF(paramRectangleF.Location.X + this.mWidth, paramRectangleF.Location.Y + this.mHeight);

            // The shadow is built after mPoints, but it depends only on the rectangle and the
            // stored angles.
            if (paramIsShadowed)
            {
                mShadowCoord = new PointF(0.05f, 0.05f);

                RectangleF shadowRectangleF = new RectangleF(paramRectangleF.X, paramRectangleF.Y, this.mWidth, this.mHeight);
                shadowRectangleF.Offset(mShadowCoord.X, mShadowCoord.Y);
                LVDisplayInfo displayInfo = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
                displayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                // The shadow receives this object's angles, so it draws the same pie slice offset
                // by 0.05.
                mLVVectorObject = new LVEllipse(shadowRectangleF, displayInfo, this.mStartAngle, this.mSweepAngle, true);
            }
        }

        //Constructeur pour LVVectorObjects2Xml
        public LVEllipse(XmlNode paramXmlNode)
        {
            // Numbers are parsed with a fixed "." decimal separator, so reading the XML does not
            // depend on the current culture.
            NumberFormatInfo provider = new CultureInfo("en-US", false).NumberFormat;
            provider.NumberDecimalSeparator = ".";                
            
            // The XML form never carries angles, so an ellipse read from XML always draws as a
            // full ellipse.
            this.mStartAngle = NO_ANGLE;
            this.mSweepAngle = NO_ANGLE;

            this.mIsVisible = true;
            ArrayList alPoints = new ArrayList();
            ArrayList alN = new ArrayList();
            string lineStyle = "";
            string penColor = "";
            float penWidth = 0;
            string brushColor = "";
            string brushType = "";
            string objectStyle = "";
            bool isShadowed = false;
            float radius = 0;

            // The id, and the name built as nodeName_id, are set only when id is the first
            // attribute. Export2Xml later splits the name at its underscore.
            if(paramXmlNode.Attributes[0].Name == "id")
            {
                this.mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
                this.mName = paramXmlNode.Name+"_"+paramXmlNode.Attributes["id"].Value;                
            }

            for(int i = 0; i < paramXmlNode.ChildNodes.Count; i++)
            {
                if(paramXmlNode.ChildNodes[i].Name == "Coordinate")
                {   
                    // The y value is negated as it is read. Each new point is inserted at the
                    // front, so the list holds the points in reverse document order until it is
                    // sorted.
                    alPoints.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value , provider), - float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, provider)));
                    // The n attribute is kept at the same index as its point, so the sort below
                    // can reorder both lists together.
                    alN.Insert(0, Int32.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
                }

                else if(paramXmlNode.ChildNodes[i].Name == "LineStyle")
                {
                    lineStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }

                else if(paramXmlNode.ChildNodes[i].Name == "Pen")
                {
                    penColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    penWidth = float.Parse(paramXmlNode.ChildNodes[i].Attributes["width"].Value, provider);
                }

                else if(paramXmlNode.ChildNodes[i].Name == "Brush")
                {
                    brushColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    brushType = paramXmlNode.ChildNodes[i].Attributes["brushType"].Value;
                }

                else if(paramXmlNode.ChildNodes[i].Name == "ObjectStyle")
                {
                    objectStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
                }

                else if(paramXmlNode.ChildNodes[i].Name == "IsShadowed")
                {
                    // Only the exact uppercase text TRUE turns on the shadow; any other value
                    // leaves it off.
                    if(paramXmlNode.ChildNodes[i].Attributes["value"].Value == "TRUE")
                    {
                        isShadowed = true;
                    }
                }
                
                else if(paramXmlNode.ChildNodes[i].Name == "Radius")
                {
                    // A non-zero radius switches to circle mode. The first coordinate is then read
                    // as the centre, and the n sort and the corner swap are skipped.
                    radius = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, provider);
                }

                else if(paramXmlNode.ChildNodes[i].Name == "Layer")
                {
                    // Layer and DrawingOrder go through the base-class properties.
                    this.Layer = Int32.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value);
                }

                else if(paramXmlNode.ChildNodes[i].Name == "DrawingOrder")
                {
                    this.DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, provider);
                }
            }

            //trie le tableau selon le ordre no (n)
            //dij l'ordre des points n etait pas chronologique pour le elipse, etrange!? :)
            if(radius == 0)
            {
                // An exchange sort that swaps whenever alN[i] < alN[j]. It leaves both lists in
                // ascending n. Example: n values [3,1,2] end as [1,2,3], and the points move with
                // them.
                for(int i=0; i<alPoints.Count; i++)
                {
                    for(int j=0; j<alPoints.Count; j++)
                    {
                        if((int)alN[i] < (int)alN[j])
                        {
                            PointF tempP = (PointF)alPoints[i];
                            alPoints[i] = alPoints[j];
                            alPoints[j] = tempP;

                            int tempN = (int)alN[i];
                            alN[i] = alN[j];
                            alN[j] = tempN;
                        }
                    }
                }
            }

            //copie les coordonnees dans un tableau
            this.mPoints = new PointF[alPoints.Count];
            // The points are copied in their sorted order, or in reverse document order when a
            // radius was given.
            for(int i=0; i<alPoints.Count; i++)
            {
                mPoints.SetValue((PointF)alPoints[i], i);
            }

            //pour le adobe, on ne definie pas toujours l'axe des corrdonnes de points dans la bonne ordre
            if (radius == 0)
            {
                // Swaps the coordinates so that mPoints[0] holds the smaller x, and records the
                // swap for Export2Xml. Example: (5,2) and (1,4) become (1,2) and (5,4).
                if (this.mPoints[0].X > this.mPoints[1].X)
                {
                    float temporaryFloat = this.mPoints[0].X;
                    this.mPoints[0].X = this.mPoints[1].X;
                    this.mPoints[1].X = temporaryFloat;

                    // Export2Xml reads this flag to swap the exported x values back.
                    this.XIsModified = true;

                }

                if (this.mPoints[0].Y > this.mPoints[1].Y)
                {
                    float temporaryFloat = this.mPoints[0].Y;
                    this.mPoints[0].Y = this.mPoints[1].Y;
                    this.mPoints[1].Y = temporaryFloat;

                    this.YIsModified = true;

                }

                // After the swaps, the width and height are never negative. In the example above
                // they are 4 and 2.
                this.mWidth = ((PointF)mPoints.GetValue(1)).X - ((PointF)mPoints.GetValue(0)).X;
                this.mHeight = ((PointF)mPoints.GetValue(1)).Y - ((PointF)mPoints.GetValue(0)).Y;
            }
            else
            {
                // Moves the centre to the top-left corner of the bounding square. Example: a
                // centre of (10,-5) with radius 3 gives (7,-8) and a 6x6 size.
                this.mPoints[0].X -= radius;
                this.mPoints[0].Y -= radius;
                this.mWidth = radius * 2 ;
                this.mHeight = radius * 2 ;
            }

            int tempInt;
            ColorConverter color = new ColorConverter();
            Color PenColor;
            // A colour string made only of hex digits is read as a packed ARGB value; for example,
            // FFFF0000 is opaque red. Any other string goes to ColorConverter, for instance a
            // colour name.
            if(Int32.TryParse(penColor, NumberStyles.AllowHexSpecifier, null, out tempInt))
            {
                PenColor = System.Drawing.Color.FromArgb( Convert.ToInt32(penColor,16) );
            }
            else
            {
                // The brush colour below follows the same rule.
                PenColor = (Color)color.ConvertFromString(penColor);
            }

            Color BrushColor;
            if(Int32.TryParse(brushColor, NumberStyles.AllowHexSpecifier, null, out tempInt))
            {
                BrushColor = System.Drawing.Color.FromArgb( Convert.ToInt32(brushColor,16) );
            }
            else
            {
                BrushColor = (Color)color.ConvertFromString(brushColor);
            }

            // FULL makes the shape filled. Any objectStyle other than FULL or EMPTY creates no new
            // DisplayInfo here.
            if(objectStyle == "FULL")
            {
                this.mIsFilled = true;

                if(lineStyle == "NONE")
                {
                    // With no border, a fill-only DisplayInfo is used. The pen colour is still
                    // kept in BorderColor so export can write it.
                    mLVDisplayInfo = new LVDisplayInfo(BrushColor, LVDisplayInfo.ColorMode.Fill);
                    this.BorderColor = (PenColor);
                }
                else
                {
                    // Both pen and brush are used, with the pen width from the XML.
                    mLVDisplayInfo = new LVDisplayInfo(PenColor, BrushColor);
                    mLVDisplayInfo.PenWidth = penWidth;
                }
            }
            else if(objectStyle == "EMPTY")
            {
                this.mIsFilled = false;

                // With neither a fill nor a border there is nothing to see, so the object is
                // hidden. That also stops a shadow from being created below.
                if(lineStyle == "NONE")
                {
                    mLVDisplayInfo = new LVDisplayInfo(Color.Transparent, Color.Transparent);
                    // mIsVisible is false here, so Draw will skip this object entirely.
                    mIsVisible = false;
                }
                else
                {
                    mLVDisplayInfo = new LVDisplayInfo(PenColor, LVDisplayInfo.ColorMode.Outline);
                    mLVDisplayInfo.PenWidth = penWidth;
                }
                // The brush colour is stored even for an empty shape, so Export2Xml can write it
                // back.
                this.FillColor = BrushColor;
            }

            // A dotted line becomes a dashed pen. It also replaces the pen width from the XML with
            // 0.01.
            if(lineStyle == "DOTTED")
            {
                mLVDisplayInfo.PenDashStyle = DashStyle.Dash;
                mLVDisplayInfo.PenWidth = 0.01f;
            }

            this.mIsEnabled = true;

            // A hidden object gets no shadow, even when IsShadowed is TRUE.
            if (isShadowed && mIsVisible)
            {
                PointF[] points = null;
                // In circle mode only the top-left point is needed, because the far corner is
                // rebuilt from the radius.
                if(radius == 0)
                {
                    points = new PointF[2];
                    points[0] = mPoints[0];
                    points[1] = mPoints[1];
                }
                else
                {
                    points = new PointF[1];
                    points[0] = mPoints[0];
                }
                
                for (int i = 0; i < points.Length; i++)
                {
                    // Because PointF is a struct, these changes affect the copies in points, not
                    // mPoints.
                    points[i].X += 0.05f;
                    points[i].Y += 0.05f;
                }

                LVDisplayInfo displayInfo = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
                displayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                displayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
                
                if(radius == 0)
                {
                    // The shadow receives this object's fill flag, not a forced true as in the
                    // other shadowed constructors.
                    mLVVectorObject = new LVEllipse(points[0], points[1], displayInfo, this.mIsFilled);
                }
                else
                {
                    // The far corner is top-left plus the diameter, so the shadow matches the
                    // 2*radius square.
                    mLVVectorObject = new LVEllipse(points[0], new PointF(points[0].X + radius*2, points[0].Y + radius*2), displayInfo, this.mIsFilled);
                }
            }
        }
        #endregion //Constructeurs

        #region IsPointOver
        /// <summary>
        /// Tests whether a click in control coordinates falls inside the ellipse, using the
        /// equation (dx/rx)^2 + (dy/ry)^2 &lt;= 1 after the offset and zoom are applied.
        /// </summary>
        [ComVisible(true)]
        public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
        {
            //recuperer les coordonnes courant
            Point clickP = new Point(x - rect.Left, y - rect.Top);

            // Two points give the radii from the stored corners. A single point, as in circle
            // mode, falls back to Width and Height.
            if(this.Points.Length > 1)
            {
                //recuperer largeur et hauteur par rayon
                float rayonWidth = (int)( ( (this.Points[1].X + currentX) * zoomFactor - (this.Points[0].X + currentX) * zoomFactor) / 2);
                // Each radius is half the zoomed span, truncated to an integer. Example: corners
                // at x 0 and 10 with zoom 2 and no offset give 10.
                float rayonHeight = (int)( ( (this.Points[1].Y + currentY) * zoomFactor - (this.Points[0].Y + currentY) * zoomFactor) / 2);

                //recuperer le centre de l'ellipse
                int a = (int)( (this.Points[0].X + currentX) * zoomFactor + rayonWidth);
                // The centre is the zoomed top-left point plus the radius, truncated. Continuing
                // the example with a y span of 4, the centre is (10,4). A click at (15,4) gives
                // 0.25, which counts as a hit.
                int b = (int)( (this.Points[0].Y + currentY) * zoomFactor + rayonHeight);

                //recuperer la position de clic de souris par ferention aux centre de l'ellipse
                //(((x-h)2/a2) + ((y-k)2/b2)) <= 1
                double position = ((Math.Pow((clickP.X - a),2)) / (Math.Pow(rayonWidth,2))) + ((Math.Pow((clickP.Y - b),2)) / (Math.Pow(rayonHeight,2)));

                // A zero radius makes the division infinite, or NaN when the click is exactly on
                // the centre. Both results fail this test, so they report no hit.
                if(position <= 1)
                {
                    return true;
                }
            }
            else
            {
                //recuperer largeur et hauteur par rayon
                float rayonWidth = this.Width * zoomFactor / 2;
                // Here the radii are not truncated, unlike in the two-point branch.
                float rayonHeight = this.Height * zoomFactor / 2;

                //recuperer le centre de l'ellipse
                int a = (int)( (this.Points[0].X + currentX) * zoomFactor + rayonWidth);
                int b = (int)( (this.Points[0].Y + currentY) * zoomFactor + rayonHeight);

                //recuperer la position de clic de souris par ferention aux centre de l'ellipse
                //(((x-h)2/a2) + ((y-k)2/b2)) <= 1
                double position = ((Math.Pow((clickP.X - a),2)) / (Math.Pow(rayonWidth,2))) + ((Math.Pow((clickP.Y - b),2)) / (Math.Pow(rayonHeight,2)));

                if(position <= 1)
                {
                    return true;
                }
            }
            // Points outside the ellipse fall through to false.
            return false;
        }

        #endregion
			
        #region GetBoundingBox
        [ComVisible(true)] 
        public override RectangleF GetBoundingBox()
        {
            // The box starts at mPoints[0] and uses the stored size. The shadow offset is not
            // included.
            RectangleF boundRectF = new RectangleF(this.mPoints[0].X, this.mPoints[0].Y, this.mWidth, this.mHeight);
            return boundRectF;
        }
        #endregion
        
        #region Export2Xml

        [ComVisible(true)]
        public override XmlNode Export2Xml(XmlDocument aXmlDoc)
        {
            // The line style is worked out from the pen. No pen gives NONE, a solid dash style
            // gives SOLID, and any other dash style gives DOTTED, which the XML constructor reads
            // back as Dash.
            string linestyle = "";
            if(DisplayInfo.Pen == null)
            {
                linestyle = "NONE";
            }
            else
            {
                if(DisplayInfo.PenDashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    linestyle = "SOLID";
                }
                else
                {
                    linestyle = "DOTTED";
                }
            }

            //test le shadow
            bool isshadow = false;
            // The shadow flag is written from whether a shadow object exists, not from
            // mShadowCoord.
            if(this.VectorObject != null)
            {
                isshadow = true;
            }
            //fill
            string objectStyle = "EMPTY";
            if(IsFilled)
            {
                objectStyle = "FULL";
            }

            //test la dimension du pen
            float theDisplayInfoPenWidth = 0;
            // Without a pen the exported width is 0.
            if(DisplayInfo.Pen != null)
            {
                theDisplayInfoPenWidth = DisplayInfo.PenWidth;
            }

            //copie des point du Adobe
            //qui on deja la meme base, x en positive et z en negatif
            //donc on a seulement a changer le axe des z
            PointF[] pointCdp = new PointF[mPoints.Length];
            for(int i=0; i<pointCdp.Length; i++)
            {
                // The export writes a circle, so each point is moved by half the width on both
                // axes toward the other corner, the first point forward and the second back. Each
                // then yields the centre when width and height are equal, whatever the swaps below.
                float halfWidth = (i == 0) ? Width/2 : -Width/2;
                pointCdp.SetValue(new PointF(((PointF)mPoints.GetValue(i)).X+halfWidth , ((PointF)mPoints.GetValue(i)).Y+halfWidth), i);
            }

            // These swaps reverse the ones made by the XML constructor, so the x or y order
            // matches what was read in.
            if(XIsModified)
            {
                float temporaryFloat = pointCdp[0].X;
                pointCdp[0].X = pointCdp[1].X;
                pointCdp[1].X = temporaryFloat;
            }
            if(YIsModified)
            {
                float temporaryFloat = pointCdp[0].Y;
                pointCdp[0].Y = pointCdp[1].Y ;
                pointCdp[1].Y = temporaryFloat;
            }
            
            // The node name is the part of Name before its first underscore, so Name must contain
            // one, as XML-built names do. The radius is Width/2, colour names are uppercased, and
            // DrawingOrder is written with the invariant culture to match the "." parser.
            return LVVectorObjects2Xml.CreateCircleObjectNode(aXmlDoc, Name.Substring(0, Name.IndexOf("_")), Id.ToString(), pointCdp[0], linestyle, 1, objectStyle, (Width/2), BorderColor.Name.ToString().ToUpper(), theDisplayInfoPenWidth, FillColor.Name.ToString().ToUpper(), "SOLID", isshadow, Layer.ToString(), DrawingOrder.ToString(CultureInfo.InvariantCulture));
        }
        #endregion // Export2Xml
    }
    #endregion
}
