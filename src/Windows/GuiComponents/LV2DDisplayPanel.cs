using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.Drawing;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Description résumée de LV2DDisplayPanel.
	/// </summary>
	internal class LV2DDisplayPanel : LV2DDisplayPanelBase
	{
		#region Methods
		protected override void OnPaint(PaintEventArgs e)
		{
			// The bitmap is made again whenever the client size has changed since the last paint,
			// so it is never stretched. The drawing context is made again for each paint.
			if(mImage == null || mImage.Size != ClientSize)
			{
				if(mImage != null) mImage.Dispose();
				mImage = new Bitmap(ClientSize.Width, ClientSize.Height);
			}
			mGraphicContext = Graphics.FromImage(mImage);
			mGraphicsContainer = mGraphicContext.BeginContainer();
			mGraphicContext.Clear(Color.Transparent);
			if (mAntiAlias)
			{
				mGraphicContext.SmoothingMode = SmoothingMode.AntiAlias;
				mGraphicContext.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			Matrix tmpMatrix;
			tmpMatrix = new Matrix();
			// Translation is applied before scaling, so mCurrentX and mCurrentY are in drawing
			// units, not pixels.
			tmpMatrix.Translate(mCurrentX, mCurrentY, MatrixOrder.Append);
			tmpMatrix.Scale(mZoomFactor, mZoomFactor, MatrixOrder.Append);
			mGraphicContext.Transform = tmpMatrix;
			for(int i = 0; i < mLVGraphicLayerColl.Count; i++)
			{
				// Only layers whose visible-zoom range contains the current zoom are drawn.
				if (((LVGraphicLayer)mLVGraphicLayerColl[i]).MinVisibleZoom <= mZoomFactor &&
					((LVGraphicLayer)mLVGraphicLayerColl[i]).MaxVisibleZoom >= mZoomFactor)
				{
					((LVGraphicLayer)mLVGraphicLayerColl[i]).Draw(this);
				}
			}
			mGraphicContext.EndContainer(mGraphicsContainer);
			e.Graphics.DrawImage(mImage, ClientRectangle);
			// The context is disposed after each paint, while mImage is kept for the next one.
			mGraphicContext.Dispose();
		}
		#endregion Methods
	}
}
