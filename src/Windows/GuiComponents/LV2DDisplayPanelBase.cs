/*
 * Serves as the base for panels that draw an ordered list of LVGraphicLayer objects, passing
 * itself to each layer as the IDrawingEngine. A subclass's OnPaint must set mGraphicContext and
 * its pan and zoom transform before calling each layer's Draw, because layers fetch the context
 * through GetGraphics. Lookups by id, name or order walk the layers in list order, and the pan,
 * zoom and image fields are shared with subclasses.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.Drawing;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Description résumée de LV2DDisplayPanelBase.
	/// </summary>
	internal abstract class LV2DDisplayPanelBase : System.Windows.Forms.Panel, IDrawingEngine
	{
		#region Methods
		[System.Runtime.InteropServices.ComVisible(true)]
		public void AddLayer(LVGraphicLayer layer)
		{
			mLVGraphicLayerColl.Add(layer);
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public void RemoveLayerAt(int layerIndex)
		{
			mLVGraphicLayerColl.RemoveAt(layerIndex);
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public LVGraphicLayer GetLayer(int index)
		{
			// An index at or past Count gives null instead of throwing, and
			// LVSimpleDrawingDocument.OnTranslate relies on that null to end its loop.
			if (index < mLVGraphicLayerColl.Count)
			{
				return (LVGraphicLayer) mLVGraphicLayerColl[index];
			}
			return null;
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public System.Drawing.Graphics GetGraphics()
		{
			// Layers call this from Draw to draw with the transform that the current OnPaint has
			// set.
			return mGraphicContext;
		}
		// Abstract Methods
		protected abstract override void OnPaint(System.Windows.Forms.PaintEventArgs e);

		[System.Runtime.InteropServices.ComVisible(true)]
		public bool AntiAlias
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mAntiAlias;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				// No repaint is requested here, so the change shows at the next paint.
				mAntiAlias = value;
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public LVVectorObject GetObject(Type aType, int aId)
		{
			// The first match in list order wins, so an equal id in a later layer is never
			// reached.
			foreach(LVGraphicLayer layer in mLVGraphicLayerColl)
			{
				LVVectorObject graphicObject = layer.GetObject(aType, aId);
				if (graphicObject != null)
				{
					return graphicObject;
				}
			}
			return null;
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public LVVectorObject GetObject(string aName)
		{
			foreach(LVGraphicLayer layer in mLVGraphicLayerColl)
			{
				LVVectorObject graphicObject = layer.GetObject(aName);
				if (graphicObject != null)
				{
					return graphicObject;
				}
			}
			return null;
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public int GetObjectOrder(string aName)
		{
			// The result is a flat index across all layers, or -1 when no layer has the name.
			int tOffset = 0;
			int oOrder = -1;
			for(int iLayer = 0; iLayer < mLVGraphicLayerColl.Count; iLayer++)
			{
				oOrder = ((LVGraphicLayer)mLVGraphicLayerColl[iLayer]).GetObjectOrder(aName);
				if(oOrder < 0)
				{
					// Each layer that lacks the name adds its Count to the running
					// offset. With layers of 4 and 3 objects and the name at index 1 of the third
					// layer, the result is 4 + 3 + 1 = 8.
					tOffset += ((LVGraphicLayer)mLVGraphicLayerColl[iLayer]).Count;
				}
				else
				{
					return tOffset + oOrder;
				}
			}
			return -1;
		}
		protected override void Dispose(bool disposing)
		{
			if (mGraphicContext != null)
				mGraphicContext.Dispose();
			if( disposing && components != null )
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion Methods

		// Members
		protected ArrayList mLVGraphicLayerColl = new ArrayList();
		/// <summary>
		/// Pan offset in drawing units, appended before the zoom scale in OnPaint, so on screen it
		/// is multiplied by the zoom.
		/// </summary>
		protected float mCurrentX;
		protected float mCurrentY;
		protected float mXModifier;
		protected float mYModifier;
		protected float mPreviousScreenWidth;
		protected float mPreviousScreenHeight;
		/// <summary>
		/// Compared with each layer's MinVisibleZoom and MaxVisibleZoom to decide which layers are
		/// drawn.
		/// </summary>
		protected float mZoomFactor = 1.0f;
		protected float mZoomStepFactor = 1.0f;
		protected float mMaxZoomFactor = 8.0f;
		protected float mMinZoomFactor = 1.0f;
		protected Matrix mWorldMatrix;
		protected Graphics mGraphicContext;
		protected Image mImage;
		protected GraphicsContainer mGraphicsContainer;
		protected System.ComponentModel.Container components;
		protected ImageAttributes mIa = new ImageAttributes();
		protected bool mAntiAlias = true;
	}
}
