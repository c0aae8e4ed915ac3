using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Globalization;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// curve passing through a set of control points
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
			[ComVisible(false)]
	internal class LVCurve : LVVectorObject
	{
		#region members

		/// <summary>
		/// A value greater than 0 producing a curve that passes near the middle of the points.
        /// The larger the value, the closer the curve passes to the middle of the points
		/// </summary>
		float tension;
		#endregion members
		#region public methods

		/// <summary>
		/// draws the curve and its shadow, if any
		/// </summary>
		/// <param name="paramDrawingEngine">IDrawingEngine instance</param>
		[ComVisible(true)]
		public override void Draw(IDrawingEngine paramDrawingEngine)
		{
			if(mIsVisible)
			{
				Graphics mG;
				mG = paramDrawingEngine.GetGraphics();
				if(mLVVectorObject != null)
				{
					// The shadow is drawn first so the curve covers it. Each pen is locked while
					// in use, so other threads locking the same pen do not use it at the same
					// time.
					lock(((LVCurve)mLVVectorObject).DisplayInfo.Pen)
					{
						mG.DrawCurve(((LVCurve)mLVVectorObject).DisplayInfo.Pen,
							((LVCurve)mLVVectorObject).mPoints, tension);
					}
				}
				lock(mLVDisplayInfo.Pen)
				{
					mG.DrawCurve(mLVDisplayInfo.Pen, mPoints, tension);
				}
				
           }
		}

		/// <summary>
		/// constructor creating an instance from paramters without shadow
		/// </summary>
		/// <param name="paramPoints">control points of the curve</param>
		/// <param name="paramDisplayInfo">the display info of the curve</param>
		public LVCurve(PointF[] paramPoints, LVDisplayInfo paramDisplayInfo):base(paramPoints,paramDisplayInfo)
		{
			mIsVisible = true;
			mIsEnabled=true;
		}

		/// <summary>
		/// constructor creating an instance from paramters with shadow
		/// </summary>
		/// <param name="paramPoints">control points of the curve</param>
		/// <param name="paramDisplayInfo">the display info of the curve</param>
		/// <param name="paramShadowCoord">shadow point</param>
		public LVCurve(PointF[] paramPoints, LVDisplayInfo paramDisplayInfo, PointF paramShadowCoord):base(paramPoints,paramDisplayInfo)
		{
			mIsVisible = true;
			mIsEnabled=true;
			mShadowCoord = paramShadowCoord;
			// A shadow is made only when both offsets are non-zero, so an offset like (3,0) gives
			// no shadow.
			if(mShadowCoord.X!=0 && mShadowCoord.Y!=0)
			{
				// Clone copies the PointF structs, so moving the shadow points leaves the caller's
				// array unchanged.
				PointF[] shadowArray = (PointF[])paramPoints.Clone();
				for(int i=0;i<shadowArray.Length;i++)
				{
					shadowArray[i].X += paramShadowCoord.X;
					shadowArray[i].Y += paramShadowCoord.Y;
				}
				LVDisplayInfo shadowDI = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
				shadowDI.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
				mLVVectorObject = new LVCurve(shadowArray,shadowDI);
			}
		}

		/// <summary>
		/// constructor creating an instance from an arbitrary xmlNode
		/// </summary>
		/// <param name="paramXmlNode">xml node being passed in does not have to be a LVCurve node</param>
		public LVCurve(XmlNode paramXmlNode)
		{
            NumberFormatInfo _NumberFormatInfo = new CultureInfo("en-US", false).NumberFormat;
            _NumberFormatInfo.NumberDecimalSeparator = ".";

			mIsVisible = true;
						
			System.Collections.ArrayList coordArray = new System.Collections.ArrayList();
			System.Collections.ArrayList coordNArray = new System.Collections.ArrayList();
			

			string lineStyle = "";
			string penColor = "";
			float penWidth = 0;
			bool isShadowedValue = false;

			// As in LVBmpImage, id is read only when it is the first attribute.
			if (paramXmlNode.Attributes[0].Name == "id")
			{
				mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
				mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
			}
			for(int i=0;i<paramXmlNode.ChildNodes.Count;i++)
			{
				if(paramXmlNode.ChildNodes[i].Name == "Coordinate")
				{
                    // Y is negated and points are sorted by n below, the same as in LVBmpImage.
                    coordArray.Insert(0, new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value, _NumberFormatInfo),
											-float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, _NumberFormatInfo)));
					coordNArray.Insert(0,int.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
				}
				else if(paramXmlNode.ChildNodes[i].Name == "LineStyle")
				{
					lineStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
				}
				else if(paramXmlNode.ChildNodes[i].Name == "Pen")
				{
					penColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
                    penWidth = float.Parse(paramXmlNode.ChildNodes[i].Attributes["width"].Value, _NumberFormatInfo);
				}
				else if(paramXmlNode.ChildNodes[i].Name == "ObjectStyle")
				{
					string objectStyle = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
				}
				else if(paramXmlNode.ChildNodes[i].Name == "IsShadowed")
				{
					if(paramXmlNode.ChildNodes[i].Attributes["value"].Value == "TRUE")
					{
						isShadowedValue = true;
					}
				}
				else if(paramXmlNode.ChildNodes[i].Name == "TENSION")
				{
					this.tension = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, _NumberFormatInfo);
				}
				else if(paramXmlNode.ChildNodes[i].Name == "Layer")
				{
					Layer = int.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value);
				}
				else if (paramXmlNode.ChildNodes[i].Name == "DrawingOrder")
				{
					DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value, _NumberFormatInfo);
				}
				
			}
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
			ColorConverter colorConv = new ColorConverter();
						
            int iOut;
            Color _Color;
            // A pure hex string is read as an ARGB value, e.g. "FF0000FF" is opaque blue. Anything
            // else, such as a color name, goes through ColorConverter, which throws on text it
            // does not know.
            if (int.TryParse(penColor, System.Globalization.NumberStyles.AllowHexSpecifier, null, out iOut))
            {
                _Color = Color.FromArgb(Convert.ToInt32(penColor, 16));
            }
            else
            {
                _Color = (Color)colorConv.ConvertFromString(penColor);
            }
			// With "NONE" the curve is hidden, mLVDisplayInfo is not created here, and the color
			// is kept only as BorderColor.
			if(lineStyle=="NONE")
			{
				mIsVisible = false;
                BorderColor = _Color;
			}
			else
			{
				mLVDisplayInfo = new LVDisplayInfo(_Color, LVDisplayInfo.ColorMode.Outline);
				mLVDisplayInfo.PenWidth = penWidth;
			}
			//dotted line control only normal thickness, using this pen
			if(lineStyle == "DOTTED")
			{
				mLVDisplayInfo.PenDashStyle = DashStyle.Dash;
				mLVDisplayInfo.PenWidth = 0.01f;
			}
			mIsEnabled=true;
			// The shadow is offset by 0.05 on both axes in curve units, so its on-screen distance
			// grows with zoom. Hidden curves get no shadow.
			if(isShadowedValue && mIsVisible)
			{
				PointF[] tempPointFArray = new PointF[this.mPoints.Length];
				for(int i=0;i<this.mPoints.Length;i++)
				{
					tempPointFArray[i] = this.mPoints[i];
				}
				for(int i=0;i<tempPointFArray.Length;i++)
				{
					tempPointFArray[i].X+=0.05f;
					tempPointFArray[i].Y+=0.05f;
				}
				LVDisplayInfo shadowDI = (LVDisplayInfo)this.mLVDisplayInfo.Clone();
				shadowDI.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
				mLVVectorObject = new LVCurve(tempPointFArray, shadowDI);
			}
		}

		/// <summary>
		/// get the bounding box of the curve represented by a rectangle area
		/// </summary>
		/// <returns>the bounding box</returns>
		[ComVisible(true)]
		public override RectangleF GetBoundingBox()
		{
			float minX = mPoints[0].X;
			float minY = mPoints[0].Y;
			float maxX = mPoints[0].X;
			float maxY = mPoints[0].Y;

			for (int i=0;i<mPoints.Length;i++)
			{
				if(minX > mPoints[i].X)
				{
					minX = mPoints[i].X;
				}
				if(minY > mPoints[i].Y)
				{
					minY = mPoints[i].Y;
				}
				if(maxX < mPoints[i].X)
				{
					maxX = mPoints[i].X;
				}
				if(maxY < mPoints[i].Y)
				{
					maxY = mPoints[i].Y;
				}
			}
			RectangleF rectF = new RectangleF(minX, minY, maxX - minX, maxY - minY);
			return rectF;
		}

		/// <summary>
		/// find whether the coordinate/point is located within/over the object
		/// </summary>
		/// <param name="x">x coordinate</param>
		/// <param name="y">y coordinate</param>
		/// <param name="rect">parameter not used</param>
		/// <param name="zoomFactor">size of the zoom lens</param>
		/// <param name="currentX">horizontal offset of the view</param>
		/// <param name="currentY">vertical offset of the view</param>
		/// <param name="g">parameter not used</param>
		/// <returns>true if the point is near a segment between two control points</returns>
		[ComVisible(true)]
		public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
		{
			
			// Treats the curve as straight lines between neighbouring control points, so the
			// smoothed bulge between them is not hit-tested. A single point never hits.
			for(int i=0;i<mPoints.Length-1;i++)
			{
				PointF point1 = new PointF((mPoints[i].X + currentX) * zoomFactor,
					(mPoints[i].Y + currentY) * zoomFactor);
				PointF point2 = new PointF((mPoints[i+1].X + currentX) * zoomFactor,
					(mPoints[i+1].Y + currentY) * zoomFactor);
				
				// For a vertical segment the slope would divide by zero, so x and y are swapped,
				// making the line horizontal in the swapped space.
				if(point1.X == point2.X)
				{
					if(PointOnLine(y, x, new PointF(point1.Y, point1.X),
						new PointF(point2.Y, point2.X)))
						return true;
				}
				else if(PointOnLine(x, y, point1, point2))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// exports the curve to an xml node
		/// </summary>
		/// <param name="aXmlDoc">the xml document which the curve belongs to</param>
		/// <returns>the xml node being exported to which contains all the curve properties</returns>
		[ComVisible(true)]
		public override XmlNode Export2Xml(XmlDocument aXmlDoc)
		{
			string lineStyle = "";
			// Pen null is written as NONE. That is not the loader's own NONE state, which leaves
			// DisplayInfo unset.
			if (DisplayInfo.Pen == null)
			{
				lineStyle = "NONE";
			}
			else if (DisplayInfo.PenDashStyle == DashStyle.Solid)
			{
				lineStyle = "SOLID";
			}
			else
			{
				lineStyle = "DOTTED";
			}
			bool isShadwed= false;
			if(this.VectorObject!=null)
			{
				isShadwed = true;
			}
			XmlNode parentNode = LVVectorObjects2Xml.CreateCurveObjectNode(aXmlDoc,
				this.Name.Substring(0,this.Name.IndexOf("_")), this.Id.ToString(), 
				this.mPoints, lineStyle, this.DisplayInfo.PenWidth, this.tension,
				this.DisplayInfo.PenColor.Name.ToString().ToUpper(), isShadwed,
				this.Layer.ToString(),
                this.DrawingOrder.ToString(CultureInfo.InvariantCulture));
			return parentNode;
		}
		#endregion public methods

		/// <summary>
		/// Get/Set the curve tension
		/// </summary>
		[ComVisible(true)]
		public float Tension
		{
			[ComVisible(true)]
			get 
			{ 
				return tension; 
			}
			[ComVisible(true)]
			set 
			{ 
				tension = value; 
			}

		}
		
		#region private methods
		/// <summary>
		/// determine whether one point is on a specific line
		/// </summary>
		/// <param name="x">x coordinate of the point</param>
		/// <param name="y">y coordinate of the point</param>
		/// <param name="point1">one end of the line</param>
		/// <param name="point2">the other end of the line</param>
		/// <returns>true if point is on the line else false</returns>
		private bool PointOnLine(int x, int y, PointF point1, PointF point2)
		{
			bool lineFlag = false;
			PointF startPoint = new PointF();
			PointF endPoint = new PointF();
			if(point1.Y > point2.Y)
			{
				startPoint = point2;
				endPoint = point1;
			}
			else
			{
				startPoint = point1;
				endPoint = point2;
			}
			// A 3-pixel margin surrounds the segment's y span and x span. The point must also be
			// within 3 pixels vertically of the line y = kx + b.
			if((y >= startPoint.Y-3) && (y <= endPoint.Y+3))
			{
				if(startPoint.X > endPoint.X)
				{
					if(((x>=endPoint.X-3) && (x<=startPoint.X+3)))
					{
						// Steep segments make k large, so a vertical band of 3 pixels becomes very
						// thin across the line. Vertical segments reach here only after the caller
						// swaps x and y.
						float k = (endPoint.Y - startPoint.Y)/(endPoint.X - startPoint.X);
						float b = startPoint.Y - k*startPoint.X;
						float predictY = k*x+b;
						if(y>=predictY-3 && y<=predictY+3)
						{
							lineFlag = true;
						}
						
					}
				}
				else
				{
					if(((x>=startPoint.X-3) && (x<=endPoint.X+3)))
					{
						float k = (endPoint.Y - startPoint.Y)/(endPoint.X - startPoint.X);
						float b = startPoint.Y - k*startPoint.X;
						float predictY = k*x+b;
						if(y>=predictY-3 && y<=predictY+3)
						{
							lineFlag = true;
						}
						
					}
				}
			}
			return lineFlag;
		}
		#endregion private method
	}
}
