/*
 * Models an axis-aligned rectangle that has a pen outline, an optional fill, and an optional
 * shadow. The shadow is a second LVRectangle held in mLVVectorObject and offset by 0.05 on both
 * axes. Objects are built from two corner points, from a RectangleF, or from an XML node. The XML
 * path parses coordinates, styles and colors, puts the corners in order, and records any swap in
 * XIsModified/YIsModified so Export2Xml can write the corners back in their first order. Draw
 * paints the shadow before the rectangle, and IsPointOver hit-tests between Points[0] and
 * Points[1] after translation and zoom.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;

using System.Xml;

using System.Runtime.InteropServices; 


namespace RaltaLia.Drawing
{
	internal class LVRectangle : LVVectorObject
	{
		/// <summary>
		/// Each is the second corner minus the first. The point constructors don't reorder corners,
		/// so start (5,5) and end (2,8) give width -3.
		/// </summary>
		private float mWidth;
		private float mHeight;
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
				// Only the size changes, not mPoints[1]. The shadow's own setter receives the same
				// value, so the shadow keeps matching dimensions.
				mWidth = value;
				if (VectorObject != null)
				{
					((LVRectangle)VectorObject).Width = mWidth;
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
				mHeight = value;
				if (VectorObject != null)
				{
					((LVRectangle)VectorObject).Height = mHeight;
				}
			}
		}

		[ComVisible(true)]
		public override void Draw(IDrawingEngine paramDrawingEngine)
		{
			if(mIsVisible)
			{
				Graphics g = paramDrawingEngine.GetGraphics();
				// The shadow is painted first so the rectangle's own fill and outline land on top
				// of it.
				if(mLVVectorObject != null)
				{
					// The shadow outline depends on this object having a pen, though it is drawn
					// with the shadow's pen.
					if(mLVDisplayInfo.Pen !=null)
					{
						lock(mLVVectorObject.DisplayInfo.Pen)
						{
							g.DrawRectangle(mLVVectorObject.DisplayInfo.Pen,mLVVectorObject.Points[0].X,mLVVectorObject.Points[0].Y, ((LVRectangle)(mLVVectorObject)).mWidth, ((LVRectangle)(mLVVectorObject)).mHeight);
						}
					}
				}
				// Fill comes before the outline so the border stays visible over the filled area.
				if(mIsFilled)
				{
					if(mLVVectorObject != null)
					{
						lock(mLVVectorObject.DisplayInfo.Brush)
						{
                            g.FillRectangle(mLVVectorObject.DisplayInfo.Brush, mLVVectorObject.Points[0].X, mLVVectorObject.Points[0].Y, ((LVRectangle)(mLVVectorObject)).mWidth, ((LVRectangle)(mLVVectorObject)).mHeight);
						}
					}
					// Locking the brush keeps any other code that locks the same instance from
					// using it at the same time.
					lock(mLVDisplayInfo.Brush)
					{
						g.FillRectangle(mLVDisplayInfo.Brush, mPoints[0].X, mPoints[0].Y, mWidth, mHeight);
					}
				}
				if(mLVDisplayInfo.Pen!=null)
				{
					lock(mLVDisplayInfo.Pen)
					{
						g.DrawRectangle(mLVDisplayInfo.Pen ,mPoints[0].X,mPoints[0].Y, mWidth, mHeight);
					}
				}
			}
		}//void Draw


		/// <summary>
		/// Width and height come straight from end minus start, and both points are stored
		/// unchanged.
		/// </summary>
		public LVRectangle(PointF paramStartPointF, PointF paramEndPointF, LVDisplayInfo paramDisplayInfo,bool paramIsFilled): base(paramDisplayInfo)
		{
			mIsVisible = true;
			mIsEnabled = true;
			mIsFilled=paramIsFilled;
			mWidth = paramEndPointF.X - paramStartPointF.X ;
			mHeight = paramEndPointF.Y - paramStartPointF.Y;
			mPoints = new PointF[]{paramStartPointF,paramEndPointF};
		}

		
		/// <summary>
		/// With the shadow flag, start (1,2) and end (4,6) give a shadow rectangle at (1.05,2.05)
		/// with size 3 by 4. It is always filled.
		/// </summary>
		public LVRectangle(PointF paramStartPointF, PointF paramEndPointF, LVDisplayInfo paramDisplayInfo,bool paramIsFilled, bool paramIsShadowed): base(paramDisplayInfo)
		{
			mIsVisible = true;
			mIsEnabled = true;
			mIsFilled=paramIsFilled;
			mWidth = paramEndPointF.X - paramStartPointF.X ;
			mHeight = paramEndPointF.Y - paramStartPointF.Y;
			if(paramIsShadowed)
			{
				mShadowCoord = new PointF(0.05f,0.05f);
				RectangleF lRectangleF = new RectangleF(paramStartPointF.X,paramStartPointF.Y,mWidth,mHeight);
				lRectangleF.Offset(mShadowCoord.X,mShadowCoord.Y);
				// The clone keeps the shadow colors from changing this rectangle's display info.
				LVDisplayInfo lLVDisplayInfo = (LVDisplayInfo)(mLVDisplayInfo.Clone());
				lLVDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
				lLVDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
				mLVVectorObject = new LVRectangle(lRectangleF, lLVDisplayInfo,true);
			}
			mPoints = new PointF[]{paramStartPointF,paramEndPointF};
		}

		
		/// <summary>
		/// The second corner is rebuilt as location plus size, so a negative size gives a corner
		/// above or left of the first.
		/// </summary>
		public LVRectangle(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo,bool paramIsFilled): base(paramDisplayInfo)
		{
			mIsVisible = true;
			mIsEnabled = true;
			mIsFilled=paramIsFilled;
			mWidth = paramRectangleF.Width;
			mHeight = paramRectangleF.Height ;
			mPoints = new PointF[]{new PointF(paramRectangleF.Location.X,paramRectangleF.Location.Y), new PointF(paramRectangleF.Location.X+mWidth,paramRectangleF.Location.Y+mHeight)};
		}

		
		public LVRectangle(RectangleF paramRectangleF, LVDisplayInfo paramDisplayInfo,bool paramIsFilled, bool paramIsShadowed): base(paramDisplayInfo)
		{
			mIsVisible = true;
			mIsEnabled = true;
			mIsFilled=paramIsFilled;
			mWidth = paramRectangleF.Width;
			mHeight = paramRectangleF.Height ;
			if(paramIsShadowed)
			{
				mShadowCoord = new PointF(0.05f,0.05f);
				RectangleF lRectangleF = new RectangleF(paramRectangleF.X,paramRectangleF.Y,mWidth,mHeight);
				lRectangleF.Offset(mShadowCoord.X,mShadowCoord.Y);
				LVDisplayInfo lLVDisplayInfo = (LVDisplayInfo)(mLVDisplayInfo.Clone());
				lLVDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
				lLVDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
				mLVVectorObject = new LVRectangle(lRectangleF, lLVDisplayInfo,true);
			}
			mPoints = new PointF[]{new PointF(paramRectangleF.Location.X,paramRectangleF.Location.Y), new PointF(paramRectangleF.Location.X+mWidth,paramRectangleF.Location.Y+mHeight)};
		}

		public LVRectangle(XmlNode paramXmlNode)
		{
			string lInvariantLanguage = 
				"en-US";
			// A fixed culture with "." as the separator keeps number parsing independent of the
			// machine's regional settings.
			CultureInfo lInvarientCulture = new CultureInfo(lInvariantLanguage, false);
			NumberFormatInfo lNumberFormatter = 
				lInvarientCulture.NumberFormat;
			lNumberFormatter.NumberDecimalSeparator = ".";
			
			mIsVisible = true;
			ArrayList tempPoints = new ArrayList();
			ArrayList tempN = new ArrayList();
			string tempLineStyle = "";
			string tempPenColor = "";
			float tempPenWidth = 0.0f;
			string tempBrushColor = "";
			string tempObjectStyle ="";
			bool lIsShadowed = false;
			// The id and name are read only when the first attribute is "id". The name becomes
			// element name, "_", then id, which Export2Xml later splits on "_".
			if (paramXmlNode.Attributes[0].Name == "id")
			{
				mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
				mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
			}
			for (int i = 0; i < paramXmlNode.ChildNodes.Count; i++)
			{
				if (paramXmlNode.ChildNodes[i].Name == "Coordinate")
				{
						// The y value is negated when read. Inserting at index 0 reverses file
						// order, which the sort on n corrects below.
						tempPoints.Insert(0,new PointF(float.Parse(paramXmlNode.ChildNodes[i].Attributes["x"].Value,
							lNumberFormatter), -float.Parse(paramXmlNode.ChildNodes[i].Attributes["y"].Value, 
							lNumberFormatter)));
						tempN.Insert(0,int.Parse(paramXmlNode.ChildNodes[i].Attributes["n"].Value));
				}
				else if (paramXmlNode.ChildNodes[i].Name == "LineStyle")
				{
						tempLineStyle  = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
				}
				else if (paramXmlNode.ChildNodes[i].Name == "ObjectStyle")
				{
						tempObjectStyle   = paramXmlNode.ChildNodes[i].Attributes["value"].Value;
				}
				else if (paramXmlNode.ChildNodes[i].Name == "Pen")
				{
					tempPenColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
					tempPenWidth = float.Parse(paramXmlNode.ChildNodes[i].Attributes["width"].Value, lNumberFormatter);
				}
				else if (paramXmlNode.ChildNodes[i].Name == "Brush")
				{
					tempBrushColor = paramXmlNode.ChildNodes[i].Attributes["color"].Value;
					String brushType = paramXmlNode.ChildNodes[i].Attributes["brushType"].Value;
				}
				else if (paramXmlNode.ChildNodes[i].Name == "IsShadowed" )
				{
					if (paramXmlNode.ChildNodes[i].Attributes["value"].Value == "TRUE" )
					{
						lIsShadowed = true;
					}
				}
				else if (paramXmlNode.ChildNodes[i].Name == "Layer" )
				{
					this.Layer = int.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value);
				}
				else if (paramXmlNode.ChildNodes[i].Name == "DrawingOrder" )
				{
					this.DrawingOrder = float.Parse(paramXmlNode.ChildNodes[i].Attributes["value"].Value,lNumberFormatter);
				}
			}
			// This double loop swaps whenever tempN[j] < tempN[k], leaving points in ascending n.
			// For example, n values [2,1] become [1,2].
			for (int j = 0; j < tempPoints.Count; j++)
			{
				for (int k = 0; k < tempPoints.Count; k++)
				{
					if ((int) tempN[j] < (int) tempN[k])
					{
						PointF tempPoint = (PointF) tempPoints[j];
						tempPoints[j] = tempPoints[k];
						tempPoints[k] = tempPoint;
						int temp = (int) tempN[j];
						tempN[j] = tempN[k];
						tempN[k] = temp;
					}
				}
			}
			// At least two Coordinate children are needed, because mPoints[1] is read right after.
			mPoints = new PointF[tempPoints.Count];
			for (int n = 0; n < tempPoints.Count; n++)
			{
				mPoints.SetValue((PointF) tempPoints[n], n);
			}
			// Corners are put in order so Points[0] is top-left. For example, x values (4,1)
			// become (1,4) with XIsModified set, giving width 3.
			if (mPoints[0].X > mPoints[1].X)
			{
				float f = mPoints[0].X;
				mPoints[0].X = mPoints[1].X;
				mPoints[1].X = f;
                XIsModified = true;
			}
			if (mPoints[0].Y > mPoints[1].Y)
			{
				float f = mPoints[0].Y;
				mPoints[0].Y = mPoints[1].Y;
				mPoints[1].Y = f;
                YIsModified = true;
			}
			mWidth = ((PointF) mPoints.GetValue(1)).X - ((PointF) mPoints.GetValue(0)).X;
			mHeight = ((PointF) mPoints.GetValue(1)).Y - ((PointF) mPoints.GetValue(0)).Y;
			ColorConverter cc = new ColorConverter();
			int dummy_int;
			Color penColor;
			// A value that parses as hex becomes a 32-bit ARGB whose top byte is alpha, so
			// "80FF0000" gives alpha 128 and red 255. Any other value goes through ColorConverter
			// as a color name.
			if(int.TryParse(tempPenColor, System.Globalization.NumberStyles.AllowHexSpecifier, null, out dummy_int))
			{
				penColor = Color.FromArgb(Convert.ToInt32(tempPenColor, 16));
			}
			else
			{
				penColor = (Color)cc.ConvertFromString(tempPenColor);
			}
			Color brushColor;
			if(int.TryParse(tempBrushColor, System.Globalization.NumberStyles.AllowHexSpecifier, null, out dummy_int))
			{
				brushColor = Color.FromArgb(Convert.ToInt32(tempBrushColor, 16));
			}
			else
			{
				brushColor = (Color)cc.ConvertFromString(tempBrushColor);
			}
			// FULL with NONE builds a fill-only display and keeps the pen color as BorderColor for
			// export. FULL with any other line style uses both pen and brush.
			if (tempObjectStyle == "FULL")
			{
				mIsFilled = true;
				if (tempLineStyle == "NONE")
				{
					mLVDisplayInfo = new LVDisplayInfo(brushColor, LVDisplayInfo.ColorMode.Fill);
					BorderColor = penColor;
				}
				else
				{
					mLVDisplayInfo = new LVDisplayInfo(penColor, brushColor);
					mLVDisplayInfo.PenWidth = tempPenWidth;
				}
			}
			else if (tempObjectStyle == "EMPTY")
			{
				mIsFilled = false;
				// EMPTY with NONE leaves nothing to draw, so the rectangle is hidden and, being
				// invisible, gets no shadow.
				if (tempLineStyle == "NONE")
				{
					mLVDisplayInfo = new LVDisplayInfo(Color.Transparent, Color.Transparent);
					mIsVisible = false;
				}
				else
				{
					mLVDisplayInfo = new LVDisplayInfo(penColor, LVDisplayInfo.ColorMode.Outline);
					mLVDisplayInfo.PenWidth = tempPenWidth;
				}
				// The brush color is kept even though it isn't painted, so it is written back on
				// export.
				FillColor = brushColor;
			}
			// DOTTED replaces the width read from the Pen element with 0.01.
			if (tempLineStyle == "DOTTED")
			{
				this.mLVDisplayInfo.PenDashStyle = DashStyle.Dash;
				this.mLVDisplayInfo.PenWidth = 0.01f;
			}
			mIsEnabled = true;
			// The shadow uses the same 0.05 offset but takes this rectangle's filled state, unlike
			// the shadowed constructors, which always fill it.
			if (lIsShadowed && mIsVisible)
			{
				PointF[] tempShadowPoints = new PointF[] {mPoints[0], mPoints[1]};
				for (int n = 0; n < tempShadowPoints.Length; n++)
				{
					tempShadowPoints[n].X += 0.05f;
					tempShadowPoints[n].Y += 0.05f;
				}
				LVDisplayInfo tempDisplayInfo = (LVDisplayInfo)mLVDisplayInfo.Clone();
				tempDisplayInfo.PenColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
				tempDisplayInfo.BrushColor = LVDisplayInfo.DEFAULTSHADOWCOLOR;
				mLVVectorObject = new LVRectangle(tempShadowPoints[0],tempShadowPoints[1], tempDisplayInfo, mIsFilled);
			}
		}

		[ComVisible(true)]
		public override RectangleF GetBoundingBox()
		{
			// The box is built from Points[0] and the stored size, so it matches the drawn area.
			RectangleF tempRect = new RectangleF(mPoints[0].X, mPoints[0].Y, mWidth, mHeight);
			return tempRect;
		}

		[ComVisible(true)]
		public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
		{
			// The mouse position is made relative to rect, and the corners are shifted by
			// currentX/currentY and then scaled. For example, Points[0].X=1, currentX=2 and zoom
			// 10 give a left edge at 30. Bounds are inclusive, and corners in reverse order never
			// match.
			if((x-rect.Left) >= ((Points[0].X + currentX)*zoomFactor) && 
				(x-rect.Left) <= ((Points[1].X + currentX)*zoomFactor) &&
				(y-rect.Top) >= ((Points[0].Y +currentY)*zoomFactor) && 
				(y-rect.Top) <= ((Points[1].Y +currentY)*zoomFactor))
				return true;
			return false;
		}

		[ComVisible(true)]
		public override XmlNode Export2Xml(XmlDocument aXmlDoc)
		{
			String lineStyle="";
			// No pen maps to NONE and a solid dash maps to SOLID. Every other dash style is
			// written as DOTTED.
			if(DisplayInfo.Pen==null)
			{
				lineStyle="NONE";
			}
			else if (DisplayInfo.PenDashStyle == DashStyle.Solid)
			{
				lineStyle="SOLID";
			}
			else
			{
				lineStyle="DOTTED";
			}
			Boolean isShadowed = false;
			// The shadow flag is set only by the presence of a shadow object.
			if (VectorObject != null)
			{
				isShadowed = true;
			}

			String objectStyle="EMPTY";
			if (IsFilled)
			{
				objectStyle="FULL";
			}
			float tempPenWidth = 0.0f;
			if (DisplayInfo.Pen != null)
			{
				tempPenWidth = DisplayInfo.PenWidth;
			}
			else
			{
				tempPenWidth = 0.0f;
			}
			// Working on a copy lets the swaps below leave mPoints in order for drawing.
			PointF[] tempPoints = new PointF[mPoints.Length];
			for (int i = 0; i < tempPoints.Length; i++)
			{
				tempPoints.SetValue(new PointF(((PointF)mPoints.GetValue(i)).X, ((PointF)mPoints.GetValue(i)).Y), i);
			}
			// These swaps undo the ordering done in the XML constructor, so the file keeps its
			// corners as first read.
			if (XIsModified)
			{
				float tempX = tempPoints[0].X;
				tempPoints[0].X = tempPoints[1].X;
				tempPoints[1].X = tempX;
			}
			if (YIsModified)
			{
				float tempY = tempPoints[0].Y;
				tempPoints[0].Y = tempPoints[1].Y;
				tempPoints[1].Y = tempY;
			}
			// The element name is the part of Name before the first "_", so Name must contain one.
			// Colors are written as upper-case Color names, the brush type is always SOLID, and
			// DrawingOrder uses the invariant culture.
			return LVVectorObjects2Xml.CreateVariousObjectNode (aXmlDoc,
				this.Name.Substring(0,this.Name.IndexOf("_")),this.Id.ToString(),tempPoints,
				lineStyle,tempPenWidth,objectStyle,this.BorderColor.Name.ToString().ToUpper(),
				this.FillColor.Name.ToString().ToUpper(),"SOLID",isShadowed,this.Layer.ToString(),
				this.DrawingOrder.ToString(CultureInfo.InvariantCulture));
		}
	}//class 
}
