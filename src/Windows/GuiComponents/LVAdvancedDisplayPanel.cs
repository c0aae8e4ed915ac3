/*
 * Fits the layered drawing into the panel and paints it with either one zoom or separate X and Y
 * zooms. FitToWindow takes the bounding box of all layers, or of one object or layer, derives an X
 * and Y zoom from the client size, clamps each to the zoom bounds, and sets the pan so the box is
 * centred, or pinned to the origin when stretching. OnPaint renders the layers into a screen-sized
 * bitmap with that pan and zoom. The -1 values set in the constructor mark a panel never fitted,
 * so the first paint fits it, and with AutoResize on each size change refits.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.Drawing;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Description résumée de LVAdvancedDisplayPanel.
	/// </summary>
	internal class LVAdvancedDisplayPanel : LV2DDisplayPanel
	{
		public LVAdvancedDisplayPanel()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			mMaxZoomFactor = 4000f;
			mMinZoomFactor = 1f;
			mAutoResize = true;
			mAllowStretch = false;
			mMargin = 5;
			this.BorderStyle = BorderStyle.Fixed3D;
			// All four at -1 together form the not-fitted marker that OnPaint checks.
			mLargeur = -1;
			mHauteur = -1;
			mX = -1;
			mY = -1;
			mZoomX = mZoomFactor;
			mZoomY = mZoomFactor;
		}

		#region Methods
		[System.Runtime.InteropServices.ComVisible(true)]
		public void FitToWindow()
		{
			// With no layers or no parent nothing changes, so the -1 markers stay and the next
			// paint tries again.
			if (mLVGraphicLayerColl.Count > 0 && Parent != null)
			{
				RectangleF tBBox = LVDrawingBoundingBox.GetDrawingBoundingBox(mLVGraphicLayerColl);
				float DrawingWidth = tBBox.Width;
				float DrawingHeight = tBBox.Height;
				// Example: a 400 by 300 client and a 200 by 50 box give 2 and 6; within the
				// default bounds of 1 to 4000, the smaller value, 2, becomes mZoomFactor so the
				// whole box fits.
				mZoomX =  this.ClientSize.Width / (DrawingWidth);
				mZoomY = this.ClientSize.Height / (DrawingHeight);
				if (mZoomX < mMinZoomFactor)
				{
					mZoomX = mMinZoomFactor;
				}
				else if (mZoomX > mMaxZoomFactor)
				{
					mZoomX = mMaxZoomFactor;
				}
				if (mZoomY < mMinZoomFactor)
				{
					mZoomY = mMinZoomFactor;
				}
				else if (mZoomY > mMaxZoomFactor)
				{
					mZoomY = mMaxZoomFactor;
				}
				if (mZoomX > mZoomY)
				{
					mZoomFactor = mZoomY;
				}
				else
				{
					mZoomFactor = mZoomX;
				}
				float DrawingXOrig = tBBox.X;
				float DrawingYOrig = tBBox.Y;
				if (mAllowStretch)
				{
					mCurrentX = this.ClientRectangle.X/mZoomX - DrawingXOrig;
					mCurrentY = this.ClientRectangle.Y/mZoomY - DrawingYOrig;
				}
				else
				{
					// Centring adds half the spare space in drawing units: in the example above,
					// with the client at the origin, X gains (400/2 - 200)/2 = 0 and Y gains
					// (300/2 - 50)/2 = 50, leaving 100 pixels above and below the 100-pixel-high
					// drawing.
					mCurrentX = this.ClientRectangle.X/mZoomFactor - DrawingXOrig +( this.ClientSize.Width/mZoomFactor - DrawingWidth)/2;
					mCurrentY = this.ClientRectangle.Y/mZoomFactor - DrawingYOrig +( this.ClientSize.Height/mZoomFactor - DrawingHeight)/2;
				}
				// Storing the fitted size and position also clears the -1 markers.
				mLargeur = DrawingWidth * mZoomFactor;
				mHauteur = DrawingHeight * mZoomFactor;
				mX = this.ClientRectangle.X;
				mY = this.ClientRectangle.Y;
				this.Invalidate();
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public void FitToWindow(object paramObject)
		{
			if (paramObject != null && Parent != null)
			{
				RectangleF tBBox;
				// Anything that is not an LVVectorObject is cast to LVGraphicLayer, so any other
				// type throws InvalidCastException.
				if(paramObject is RaltaLia.Drawing.LVVectorObject)
				{
					tBBox = ((RaltaLia.Drawing.LVVectorObject)paramObject).GetBoundingBox();
				}
				else
				{
					ArrayList tempColl;
					tempColl = new ArrayList();
					tempColl.Add((RaltaLia.Drawing.LVGraphicLayer)paramObject);
					tBBox = LVDrawingBoundingBox.GetDrawingBoundingBox(tempColl);
				}
				float DrawingWidth = tBBox.Width;
				float DrawingHeight = tBBox.Height;
				// The quarter-size padding makes the target fill 80% of the tighter axis: a
				// 100-wide object in a 400-wide client gets 400/125 = 3.2, is drawn 320 pixels
				// wide, and after centring has 40 pixels on each side.
				mZoomX =  this.ClientSize.Width / (DrawingWidth + tBBox.Width/4);
				mZoomY = this.ClientSize.Height / (DrawingHeight + tBBox.Height/4);
				if (mZoomX < mMinZoomFactor)
				{
					mZoomX = mMinZoomFactor;
				}
				else if (mZoomX > mMaxZoomFactor)
				{
					mZoomX = mMaxZoomFactor;
				}
				if (mZoomY < mMinZoomFactor)
				{
					mZoomY = mMinZoomFactor;
				}
				else if (mZoomY > mMaxZoomFactor)
				{
					mZoomY = mMaxZoomFactor;
				}
				if (mZoomX > mZoomY)
				{
					mZoomFactor = mZoomY;
				}
				else
				{
					mZoomFactor = mZoomX;
				}
				float DrawingXOrig = tBBox.X;
				float DrawingYOrig = tBBox.Y;
				if (mAllowStretch)
				{
					mCurrentX = this.ClientRectangle.X/mZoomX - DrawingXOrig;
					mCurrentY = this.ClientRectangle.Y/mZoomY - DrawingYOrig;
				}
				else
				{
					mCurrentX = this.ClientRectangle.X/mZoomFactor - DrawingXOrig +( this.ClientSize.Width/mZoomFactor - DrawingWidth)/2;
					mCurrentY = this.ClientRectangle.Y/mZoomFactor - DrawingYOrig +( this.ClientSize.Height/mZoomFactor - DrawingHeight)/2;
				}
				mLargeur = DrawingWidth * mZoomFactor;
				mHauteur = DrawingHeight * mZoomFactor;
				mX = this.ClientRectangle.X;
				mY = this.ClientRectangle.Y;
				this.Invalidate();
			}
		}
		/// <summary>
		/// The bounds are relative to the zoom that fits the drawing to the primary screen: with a
		/// 1920 by 1080 screen and a 960 by 540 drawing, SetZoomBounds(1, 10) gives a minimum of 2
		/// and a maximum of 20. Nothing is refitted or repainted here.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public void SetZoomBounds(float min, float max)
		{
			Rectangle tScreenDim = Screen.PrimaryScreen.Bounds;
			RectangleF DrawingBBox = LVDrawingBoundingBox.GetDrawingBoundingBox(mLVGraphicLayerColl);
			mMinZoomFactor = min * (tScreenDim.Width / DrawingBBox.Width);
			mMaxZoomFactor = max * (tScreenDim.Height / DrawingBBox.Height);
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			if (mAutoResize)
			{
				// Fits before the base raises SizeChanged, so handlers already see the new zoom.
				FitToWindow();
			}
			base.OnSizeChanged (e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			if (mLargeur == -1 && mHauteur == -1 && mX == -1 && mY == -1)
			{
				FitToWindow();
			}
			// The bitmap is made once at primary-screen size and kept with its context across
			// paints and resizes, and the base Dispose disposes that context.
			if(mImage == null)
			{
				Size screenSize;
				screenSize = Screen.PrimaryScreen.Bounds.Size;
				mImage = new Bitmap(screenSize.Width, screenSize.Height);
				mGraphicContext = Graphics.FromImage(mImage);
			}
			mGraphicsContainer = mGraphicContext.BeginContainer();
			mGraphicContext.Clear(Color.Transparent);
			if (mAntiAlias)
			{
				mGraphicContext.SmoothingMode = SmoothingMode.AntiAlias;
				mGraphicContext.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			Matrix tmpMatrix;
			tmpMatrix = new Matrix();
			// Both steps are appended, so a point p lands on screen at (p + pan) times zoom.
			tmpMatrix.Translate(mCurrentX, mCurrentY, MatrixOrder.Append);
			if(mAllowStretch)
			{
				tmpMatrix.Scale(mZoomX, mZoomY, MatrixOrder.Append);
			}
			else
			{
				tmpMatrix.Scale(mZoomFactor, mZoomFactor, MatrixOrder.Append);
			}
			mGraphicContext.Transform = tmpMatrix;
			for(int i = 0; i < mLVGraphicLayerColl.Count; i++)
			{
				// Visibility is judged by mZoomFactor even when stretching with mZoomX and mZoomY.
				if (((LVGraphicLayer)mLVGraphicLayerColl[i]).MinVisibleZoom <= mZoomFactor &&
					((LVGraphicLayer)mLVGraphicLayerColl[i]).MaxVisibleZoom >= mZoomFactor)
				{
					((LVGraphicLayer)mLVGraphicLayerColl[i]).Draw(this);
				}
			}
			mGraphicContext.EndContainer(mGraphicsContainer);
			e.Graphics.DrawImageUnscaled(mImage,(int)mX,(int)mY,(int)mLargeur,(int)mHauteur);
		} // OnPaint
		#endregion Methods

		#region Properties
		protected bool mAutoResize;
		protected int mMargin;
		protected bool mAllowStretch;
		/// <summary>
		/// On-screen size of the drawing after the last fit, or -1 before any fit.
		/// </summary>
		private float mLargeur;
		private float mHauteur;
		private float mX;
		private float mY;
		private float mZoomX;
		private float mZoomY;

		[System.Runtime.InteropServices.ComVisible(true)]
		public bool AutoResize
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mAutoResize;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				mAutoResize = value;
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public int Margin
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mMargin;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				mMargin = value;
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public bool AllowStretch
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mAllowStretch;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				mAllowStretch = value;
				// Refits at once, so the new mode takes effect without a separate call.
				FitToWindow();
			}
		}
		#endregion Properties
	}	// LVAdvancedDisplayPanel
}
