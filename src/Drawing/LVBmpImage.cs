using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml;
using System.Globalization;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// bitmap image drawn inside a rectangle
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
			[ComVisible(false)]
	internal class LVBmpImage : LVVectorObject
	{
		
		
		protected Bitmap cachedBitmap;
		protected Image originalImage;

        #region members

		Bitmap mBmp;
		string mPath;
		float mWidth;
		float mHeight;
		#endregion members
		#region public methods
		#region properties

		/// <summary>
		/// returns/sets the path of the image/bitmap
		/// </summary>
		[ComVisible(true)]
		public string Path
		{
			
			[ComVisible(true)]
			get{return mPath;}
			[ComVisible(true)]
			set
			{
				// Loads the file right away, so a missing or unreadable path throws here and the
				// old bitmap and path are kept. Clearing cachedBitmap makes the next Draw rebuild
				// its copy from the new image.
				mBmp = new Bitmap(value);
				mPath = value;
                cachedBitmap = null;
			}
		}
		

		/// <summary>
		/// returns/sets the width of the image/bitmap
		/// </summary>
		[ComVisible(true)]
		public float Width
		{
			
			[ComVisible(true)]
			get{return mWidth;}
			[ComVisible(true)]
			set
			{
				mWidth = value;
				// Keeps the second corner in step with the first so the bounds, hit test and
				// export match the new width. A negative width puts it left of the first corner.
				mPoints[1].X = mPoints[0].X + mWidth;
			}
		}


		/// <summary>
		/// returns/sets the height of the image/bitmap
		/// </summary>
		[ComVisible(true)]
		public float Height 
		{
			
			[ComVisible(true)]
			get{return mHeight;}
			[ComVisible(true)]
			set
			{
				mHeight = value;
				// Same as Width: the lower corner follows the first corner plus the new height.
				mPoints[1].Y = mPoints[0].Y + mHeight;
			}
		}
		#endregion properties

		/// <summary>
		/// draws the image/bitmap
		/// </summary>
		/// <param name="paramDrawingEngine">IDrawingEngine instance</param>
		[ComVisible(true)]
		public override void Draw(IDrawingEngine paramDrawingEngine)
		{
			if(mIsVisible)
			{
				Graphics mG;
				mG = paramDrawingEngine.GetGraphics();

                // The premultiplied 32-bit copy is built once and reused for every later draw.
                // Only the Path setter clears it, so changing the bitmap any other way keeps the
                // old copy.
                if (cachedBitmap == null)
                {
                    originalImage = mBmp;

                    // Format32bppPArgb is the pixel format GDI+ draws fastest. The copy has the
                    // image's own pixel size; scaling to mWidth by mHeight happens only when it is
                    // drawn.
                    cachedBitmap = new Bitmap(originalImage.Width, originalImage.Height,
                                              PixelFormat.Format32bppPArgb);

                    Graphics g = Graphics.FromImage(cachedBitmap);

                    g.DrawImage(mBmp, 0, 0, originalImage.Width,
                                    originalImage.Height);
                    g.Dispose();
                }

                // Nearest-neighbour keeps pixels sharp when zoomed instead of blurring them. It is
                // set on the shared engine Graphics, so later drawing with it uses this mode too.
                mG.InterpolationMode = InterpolationMode.NearestNeighbor;
				mG.DrawImage(cachedBitmap,new RectangleF(new PointF(mPoints[0].X,
					                                              mPoints[0].Y),
					                                              new SizeF(mWidth,mHeight)));
               }
		}
		

		/// <summary>
		/// constructor creating an instance using coordinates
		/// </summary>
		/// <param name="paramPoints">upper left and lower right coordinate pair</param>
		/// <param name="paramPath">path of the bitmap</param>
		public LVBmpImage(PointF[] paramPoints, string paramPath):base(paramPoints)
		{
			// Width and height come from the two corners as given, e.g. (10,20) and (50,80) give
			// 40 by 60. They are not reordered, so reversed corners give a negative size.
			mWidth = paramPoints[1].X - paramPoints[0].X;
			mHeight = paramPoints[1].Y - paramPoints[0].Y;
			//don't add BmpImage to mLVVectorObjectArray
			mIsVisible = true;
			mPath = paramPath;
			mBmp = new Bitmap(mPath);
		}

		/// <summary>
		/// constructor creating an instance using a rectangle
		/// </summary>
		/// <param name="paramRectangleF">dimensions of the rectangle</param>
		/// <param name="paramPath">path of the bitmap</param>
		public LVBmpImage(RectangleF paramRectangleF, string paramPath)
		{
			mIsVisible = true;
			mPath = paramPath;
			mBmp = new Bitmap(mPath);
			mWidth = paramRectangleF.Width;
			mHeight = paramRectangleF.Height;
			// This constructor does not call the base with points, so it builds the two corners
			// itself: the top-left and top-left plus size.
			mPoints = new PointF[2]{new PointF(paramRectangleF.X, paramRectangleF.Y),
				new PointF(paramRectangleF.X + paramRectangleF.Width, paramRectangleF.Y + paramRectangleF.Height)};
		}
		
		/// <summary>
		/// constructor creating an instance using a bitmap and coordinates
		/// </summary>
		/// <param name="paramPoints">upper left and lower right coordinate pair</param>
		/// <param name="paramBmp">bitmap</param>
		public LVBmpImage(PointF[] paramPoints, Bitmap paramBmp):base(paramPoints)
		{
			mWidth = paramPoints[1].X - paramPoints[0].X;
			mHeight = paramPoints[1].Y - paramPoints[0].Y;
			mIsVisible = true;
			mBmp = paramBmp;
		}
			
		/// <summary>
		/// constructor creating an instance using a bitmap and a rectangle
		/// </summary>
		/// <param name="paramRectangleF">dimensions of the rectangle</param>
		/// <param name="paramBmp">bitmap</param>
		public LVBmpImage(RectangleF paramRectangleF, Bitmap paramBmp)
		{
			mIsVisible = true;
			mBmp = paramBmp;
			mWidth = paramRectangleF.Width;
			mHeight = paramRectangleF.Height;
			mPoints = new PointF[2]{new PointF(paramRectangleF.X,paramRectangleF.Y),
				new PointF(paramRectangleF.X + paramRectangleF.Width, paramRectangleF.Y + paramRectangleF.Height)};
		}
		
		
		/// <summary>
		/// constructor creating an instance using an XmlNode
		/// </summary>
		/// <param name="paramXmlNode">the xmlNode contains the image/bitmap etc information</param>
		public LVBmpImage(XmlNode paramXmlNode)
		{
            NumberFormatInfo _NumberFormatInfo = new CultureInfo("en-US", false).NumberFormat;
            _NumberFormatInfo.NumberDecimalSeparator = ".";

			// don't add BmpImage to mLVVectorObjectArray
			mIsVisible = true;
      
			System.Collections.ArrayList coordArray = new System.Collections.ArrayList();
			System.Collections.ArrayList coordNArray = new System.Collections.ArrayList();
			
						
			// Only the first attribute is checked. An id placed after another attribute is
			// ignored, leaving mId and mName unset, and Export2Xml then depends on an underscore
			// in Name.
			if (paramXmlNode.Attributes[0].Name == "id")
			{
				mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
				mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
			}
			for(int i=0;i<paramXmlNode.ChildNodes.Count;i++)
			{
				if(paramXmlNode.ChildNodes[i].Name == "Coordinate")
				{

                    // Y is negated when read, so file coordinates with y pointing up become screen
                    // coordinates with y pointing down. Insert at 0 reverses file order, but the
                    // sort below reorders by n anyway.
                    coordArray.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value, _NumberFormatInfo),
											-float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, _NumberFormatInfo)));
					coordNArray.Insert(0, int.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
				}
				else if(paramXmlNode.ChildNodes[i].Name == "Path")
				{
					mPath = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
				}
				else if (paramXmlNode.ChildNodes[i].Name == "Layer")
				{
					Layer = int.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value);
				}
				else if (paramXmlNode.ChildNodes[i].Name == "DrawingOrder")
				{
					DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, _NumberFormatInfo);
				}
			}
			// Swaps whenever the i-th n is below the j-th, for every pair. This sorts the points
			// by ascending n, e.g. n values 2,0,1 end up as 0,1,2. Equal n values are left as they
			// come.
			for(int i=0;i<coordArray.Count;i++)
			{
				for(int j=0;j<coordArray.Count;j++)
				{
					if((int)coordNArray[i] < (int)coordNArray[j])
					{
						PointF tempPoint = (PointF)coordArray[i];
						coordArray[i] = coordArray[j];
						coordArray[j] = tempPoint;
						int tempInt = (int)coordNArray[i];
						coordNArray[i] = coordNArray[j];
						coordNArray[j] = tempInt;
					}
				}
			}
			mPoints = new PointF[coordArray.Count];
			for(int i=0;i<coordArray.Count;i++)
			{
				mPoints.SetValue((PointF)coordArray[i],i);
			}
			// Assumes at least two coordinates; fewer throw here. Corners are swapped so point 0
			// is top-left, and the flag lets Export2Xml swap them back to the order read from the
			// file.
			if(mPoints[0].X > mPoints[1].X)
			{
				float tempFloat = mPoints[0].X;
				mPoints[0].X = mPoints[1].X;
				mPoints[1].X = tempFloat;
				XIsModified = true;
			}
			if(mPoints[0].Y > mPoints[1].Y)
			{
				float tempFloat = mPoints[0].Y;
				mPoints[0].Y = mPoints[1].Y;
				mPoints[1].Y = tempFloat;
				YIsModified = true;
			}
			// Computed after the swaps, so width and height are never negative for a loaded image.
			mWidth = mPoints[1].X - mPoints[0].X;
			mHeight = mPoints[1].Y - mPoints[0].Y;
			
			mBmp = new Bitmap(mPath);
		}

		/// <summary>
		/// get the bounding box of the image/bitmap represented by a rectangle area
		/// </summary>
		/// <returns>the bounding box</returns>
		[ComVisible(true)]
		public override RectangleF GetBoundingBox()
		{
			RectangleF rectangleF = new RectangleF(mPoints[0].X, mPoints[0].Y,
																						mWidth, mHeight);
			return rectangleF;
		}

		/// <summary>
		/// find whether the coordinate/point is located within/over the image/bitmap
		/// </summary>
		/// <param name="x">x coordinate</param>
		/// <param name="y">y coordinate</param>
		/// <param name="rect">area whose left-top corner is the origin of x and y</param>
		/// <param name="zoomFactor">size of the zoom lens</param>
		/// <param name="currentX">horizontal offset of the view</param>
		/// <param name="currentY">vertical offset of the view</param>
		/// <param name="g">parameter not used</param>
		/// <returns>true if the point is over the image</returns>
		[ComVisible(true)]
		public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
		{
			
			// The point is moved to view coordinates by subtracting the rect origin. Each corner
			// is shifted by the view offset and then scaled. Bounds are inclusive on all four
			// sides. It assumes Points[0] is the top-left corner.
			if(((x - rect.Left)>=((Points[0].X + currentX) * zoomFactor)) &&
				((x - rect.Left)  <=((Points[1].X + currentX) * zoomFactor)) &&
				(((y - rect.Top)>=((Points[0].Y  + currentY) * zoomFactor)) &&
				((y - rect.Top)<=((Points[1].Y  + currentY) * zoomFactor))))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// exports the properties of the object to a xml node
		/// </summary>
		/// <param name="aXmlDoc">the xml document which the object belongs to</param>
		/// <returns>the xml node being exported to which contains all object properties</returns>
		[ComVisible(true)]
		public override XmlNode Export2Xml(XmlDocument aXmlDoc)
		{
			// Exports a copy so the swaps below do not change the live corners.
			PointF[] pointArray = new PointF[this.mPoints.Length];
			for(int i=0;i<pointArray.Length;i++)
			{
				pointArray.SetValue(new PointF(((PointF)this.mPoints.GetValue(i)).X,
																	((PointF)this.mPoints.GetValue(i)).Y),i);
			}
			// Undoes the swap done at load so the saved corners keep the order they had in the
			// file.
			if(XIsModified)
			{
				float tempFloat = pointArray[0].X;
				pointArray[0].X = pointArray[1].X;
				pointArray[1].X = tempFloat;
			}
			if(YIsModified)
			{
				float tempFloat = pointArray[0].Y;
				pointArray[0].Y = pointArray[1].Y;
				pointArray[1].Y = tempFloat;
			}
			// The node name is the Name text before the first underscore. A Name with no
			// underscore makes IndexOf return -1 and Substring throw. DrawingOrder is written with
			// a '.' decimal separator, as loading parses it.
			XmlNode parentNode = LVVectorObjects2Xml.CreateImageObjectNode(aXmlDoc,
				this.Name.Substring(0,this.Name.IndexOf("_")),
				this.Id.ToString(),pointArray,this.mPath,
				this.Layer.ToString(),
                this.DrawingOrder.ToString(CultureInfo.InvariantCulture));
			return parentNode;
		}
		#endregion public methods
	}
}
