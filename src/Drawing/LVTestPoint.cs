using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// Round test point of a circuit drawing where instrument probes dock. Points[0] is the top
	/// left of the circle's square and Points[1] its bottom right; TP is the test point's number
	/// and Instruments the probes it accepts.
	/// </summary>
	[ComVisible(false)]
	internal class LVTestPoint : LVVectorObject
	{
		/// <summary>
		/// A probe tip closer than this many pixels to the centre is near the test point, even
		/// when the circle is smaller on screen.
		/// </summary>
		private const float NEAR_DISTANCE = 10f;

		private float mRadius;
		private int mTP;
		private LVInstruments mInstruments;

		/// <summary>
		/// Reads a TESTPOINT node: Coordinate (the centre, y pointing up), Radius, TP,
		/// Instruments (names or value of LVInstruments), Pen, Brush, Layer and DrawingOrder.
		/// </summary>
		public LVTestPoint(XmlNode paramXmlNode)
		{
			NumberFormatInfo provider = CultureInfo.InvariantCulture.NumberFormat;
			PointF centre = new PointF();
			string penColor = "BLACK";
			string brushColor = "WHITE";
			float penWidth = 0;
			mIsVisible = true;
			mIsEnabled = true;
			mIsFilled = true;
			mId = Convert.ToInt32(paramXmlNode.Attributes["id"].Value);
			mName = paramXmlNode.Name + "_" + paramXmlNode.Attributes["id"].Value;
			foreach (XmlNode child in paramXmlNode.ChildNodes)
			{
				switch (child.Name)
				{
					case "Coordinate":
						centre = new PointF(float.Parse(child.Attributes["x"].Value, provider), -float.Parse(child.Attributes["y"].Value, provider));
						break;
					case "Radius":
						mRadius = float.Parse(child.Attributes["value"].Value, provider);
						break;
					case "TP":
						mTP = int.Parse(child.Attributes["value"].Value);
						break;
					case "Instruments":
						mInstruments = (LVInstruments)Enum.Parse(typeof(LVInstruments), child.Attributes["value"].Value, true);
						break;
					case "Pen":
						penColor = child.Attributes["color"].Value;
						penWidth = float.Parse(child.Attributes["width"].Value, provider);
						break;
					case "Brush":
						brushColor = child.Attributes["color"].Value;
						break;
					case "Layer":
						Layer = int.Parse(child.Attributes["value"].Value);
						break;
					case "DrawingOrder":
						DrawingOrder = float.Parse(child.Attributes["value"].Value, provider);
						break;
				}
			}
			mLVDisplayInfo = new LVDisplayInfo(ReadColor(penColor), ReadColor(brushColor));
			mLVDisplayInfo.PenWidth = penWidth;
			mPoints = new PointF[] { new PointF(centre.X - mRadius, centre.Y - mRadius), new PointF(centre.X + mRadius, centre.Y + mRadius) };
		}

		/// <summary>
		/// Hex text is a packed ARGB value, anything else a colour name, as for the other shapes.
		/// </summary>
		private static Color ReadColor(string paramColor)
		{
			int value;
			if (int.TryParse(paramColor, NumberStyles.AllowHexSpecifier, null, out value))
			{
				return Color.FromArgb(value);
			}
			return (Color)new ColorConverter().ConvertFromString(paramColor);
		}

		[ComVisible(true)]
		public int TP
		{
			[ComVisible(true)]
			get { return mTP; }
			[ComVisible(true)]
			set { mTP = value; }
		}

		[ComVisible(true)]
		public LVInstruments Instruments
		{
			[ComVisible(true)]
			get { return mInstruments; }
			[ComVisible(true)]
			set { mInstruments = value; }
		}

		/// <summary>
		/// Setting the radius keeps Points[1] at Points[0] plus the diameter, so after moving
		/// Points[0] it moves the whole circle.
		/// </summary>
		[ComVisible(true)]
		public float Radius
		{
			[ComVisible(true)]
			get { return mRadius; }
			[ComVisible(true)]
			set
			{
				mRadius = value;
				mPoints[1] = new PointF(mPoints[0].X + mRadius * 2, mPoints[0].Y + mRadius * 2);
			}
		}

		[ComVisible(true)]
		public override void Draw(IDrawingEngine paramDrawingEngine)
		{
			if (mIsVisible)
			{
				Graphics g = paramDrawingEngine.GetGraphics();
				lock (mLVDisplayInfo.Brush)
				{
					g.FillEllipse(mLVDisplayInfo.Brush, mPoints[0].X, mPoints[0].Y, mRadius * 2, mRadius * 2);
				}
				lock (mLVDisplayInfo.Pen)
				{
					g.DrawEllipse(mLVDisplayInfo.Pen, mPoints[0].X, mPoints[0].Y, mRadius * 2, mRadius * 2);
				}
			}
		}

		[ComVisible(true)]
		public override RectangleF GetBoundingBox()
		{
			return new RectangleF(mPoints[0].X, mPoints[0].Y, mRadius * 2, mRadius * 2);
		}

		/// <summary>
		/// Panel position of the centre, where a docked probe's tip goes.
		/// </summary>
		[ComVisible(true)]
		public Point GetDockPosition(float zoomFactor, float currentX, float currentY)
		{
			return new Point((int)((mPoints[0].X + mRadius + currentX) * zoomFactor), (int)((mPoints[0].Y + mRadius + currentY) * zoomFactor));
		}

		/// <summary>
		/// Distance in pixels from the panel point (x, y) to the centre.
		/// </summary>
		[ComVisible(true)]
		public float GetDistanceFromPoint(int x, int y, float zoomFactor, float currentX, float currentY)
		{
			Point centre = GetDockPosition(zoomFactor, currentX, currentY);
			return (float)Math.Sqrt((double)(x - centre.X) * (x - centre.X) + (double)(y - centre.Y) * (y - centre.Y));
		}

		/// <summary>
		/// True when (x, y) lies within the circle on screen or within NEAR_DISTANCE pixels of its
		/// centre.
		/// </summary>
		[ComVisible(true)]
		public bool IsPointNearTP(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
		{
			return GetDistanceFromPoint(x - rect.Left, y - rect.Top, zoomFactor, currentX, currentY) <= Math.Max(mRadius * zoomFactor, NEAR_DISTANCE);
		}

		[ComVisible(true)]
		public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
		{
			return GetDistanceFromPoint(x - rect.Left, y - rect.Top, zoomFactor, currentX, currentY) <= mRadius * zoomFactor;
		}

		/// <summary>
		/// Writes the test point as a circle node (centre and radius) followed by its TP and
		/// Instruments, which the XML constructor reads back.
		/// </summary>
		[ComVisible(true)]
		public override XmlNode Export2Xml(XmlDocument aXmlDoc)
		{
			XmlNode node = LVVectorObjects2Xml.CreateCircleObjectNode(aXmlDoc, Name.Substring(0, Name.IndexOf("_")), Id.ToString(),
				new PointF(mPoints[0].X + mRadius, mPoints[0].Y + mRadius), "SOLID", DisplayInfo.PenWidth, "FULL", mRadius,
				BorderColor.Name.ToUpper(), DisplayInfo.PenWidth, FillColor.Name.ToUpper(), "SOLID", false, Layer.ToString(),
				DrawingOrder.ToString(CultureInfo.InvariantCulture));
			node.AppendChild(LVVectorObjects2Xml.CreateNodeWithAttribute(aXmlDoc, "TP", mTP.ToString()));
			node.AppendChild(LVVectorObjects2Xml.CreateNodeWithAttribute(aXmlDoc, "Instruments", mInstruments.ToString()));
			return node;
		}
	}
}
