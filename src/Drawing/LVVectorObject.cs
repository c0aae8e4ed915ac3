using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// Base of every drawing element: its points in drawing units (Y growing downward), its
	/// display info, an optional shadow copy drawn under it, and the id, name, layer and drawing
	/// order read from the drawing XML.
	/// </summary>
	internal abstract class LVVectorObject
	{
		protected PointF[] mPoints;
		protected LVDisplayInfo mLVDisplayInfo;
		/// <summary>
		/// The shadow: the same shape moved by mShadowCoord and drawn in the shadow colour.
		/// </summary>
		protected LVVectorObject mLVVectorObject;
		protected PointF mShadowCoord = new PointF(0.05f, 0.05f);
		protected bool mIsVisible;
		protected bool mIsEnabled;
		protected bool mIsFilled;
		protected int mId;
		protected string mName;
		private int mLayer;
		private float mDrawingOrder;
		private Color mBorderColor = Color.Empty;
		private Color mFillColor = Color.Empty;
		private bool mXIsModified;
		private bool mYIsModified;

		protected LVVectorObject()
		{
		}

		protected LVVectorObject(PointF[] paramPoints)
		{
			mPoints = paramPoints;
		}

		protected LVVectorObject(LVDisplayInfo paramDisplayInfo)
		{
			mLVDisplayInfo = paramDisplayInfo;
		}

		protected LVVectorObject(PointF[] paramPoints, LVDisplayInfo paramDisplayInfo)
		{
			mPoints = paramPoints;
			mLVDisplayInfo = paramDisplayInfo;
		}

		[ComVisible(true)]
		public abstract void Draw(IDrawingEngine paramDrawingEngine);

		[ComVisible(true)]
		public abstract RectangleF GetBoundingBox();

		/// <summary>
		/// x and y are panel coordinates; a drawing point p lies on screen at (p + current) * zoom
		/// from the corner of rect.
		/// </summary>
		[ComVisible(true)]
		public abstract bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g);

		[ComVisible(true)]
		public abstract XmlNode Export2Xml(XmlDocument aXmlDoc);

		[ComVisible(true)]
		public PointF[] Points
		{
			[ComVisible(true)]
			get { return mPoints; }
			[ComVisible(true)]
			set { mPoints = value; }
		}

		[ComVisible(true)]
		public LVVectorObject VectorObject
		{
			[ComVisible(true)]
			get { return mLVVectorObject; }
			[ComVisible(true)]
			set { mLVVectorObject = value; }
		}

		[ComVisible(true)]
		public virtual LVDisplayInfo DisplayInfo
		{
			[ComVisible(true)]
			get { return mLVDisplayInfo; }
		}

		[ComVisible(true)]
		public bool IsVisible
		{
			[ComVisible(true)]
			get { return mIsVisible; }
			[ComVisible(true)]
			set { mIsVisible = value; }
		}

		/// <summary>
		/// A disabled object draws in the greyed colours of its display info.
		/// </summary>
		[ComVisible(true)]
		public virtual bool IsEnabled
		{
			[ComVisible(true)]
			get { return mIsEnabled; }
			[ComVisible(true)]
			set
			{
				mIsEnabled = value;
				if (DisplayInfo != null)
				{
					DisplayInfo.UpdateColor(value);
				}
			}
		}

		[ComVisible(true)]
		public bool IsFilled
		{
			[ComVisible(true)]
			get { return mIsFilled; }
			[ComVisible(true)]
			set { mIsFilled = value; }
		}

		/// <summary>
		/// "ELEMENT_id" as read from the XML, e.g. "RECTANGLE_5"; Export2Xml takes the element
		/// name back from the part before the underscore.
		/// </summary>
		[ComVisible(true)]
		public string Name
		{
			[ComVisible(true)]
			get { return mName; }
			[ComVisible(true)]
			set { mName = value; }
		}

		[ComVisible(true)]
		public int Id
		{
			[ComVisible(true)]
			get { return mId; }
			[ComVisible(true)]
			set { mId = value; }
		}

		[ComVisible(true)]
		public int Layer
		{
			[ComVisible(true)]
			get { return mLayer; }
			[ComVisible(true)]
			set { mLayer = value; }
		}

		[ComVisible(true)]
		public float DrawingOrder
		{
			[ComVisible(true)]
			get { return mDrawingOrder; }
			[ComVisible(true)]
			set { mDrawingOrder = value; }
		}

		/// <summary>
		/// The outline colour written on export. Unless set (objects drawn without a pen keep
		/// the file's pen colour here), it is the active pen colour of the display info.
		/// </summary>
		[ComVisible(true)]
		public Color BorderColor
		{
			[ComVisible(true)]
			get { return mBorderColor.IsEmpty ? DisplayInfo.ActivePenColor : mBorderColor; }
			[ComVisible(true)]
			set { mBorderColor = value; }
		}

		/// <summary>
		/// The fill colour written on export. Unless set (unfilled objects keep the file's brush
		/// colour here), it is the active brush colour of the display info.
		/// </summary>
		[ComVisible(true)]
		public Color FillColor
		{
			[ComVisible(true)]
			get { return mFillColor.IsEmpty ? DisplayInfo.ActiveBrushColor : mFillColor; }
			[ComVisible(true)]
			set { mFillColor = value; }
		}

		/// <summary>
		/// Set when loading swapped the two corners on X (or Y), so export writes them back in
		/// the file's order.
		/// </summary>
		[ComVisible(true)]
		public bool XIsModified
		{
			[ComVisible(true)]
			get { return mXIsModified; }
			[ComVisible(true)]
			set { mXIsModified = value; }
		}

		[ComVisible(true)]
		public bool YIsModified
		{
			[ComVisible(true)]
			get { return mYIsModified; }
			[ComVisible(true)]
			set { mYIsModified = value; }
		}
	}
}
