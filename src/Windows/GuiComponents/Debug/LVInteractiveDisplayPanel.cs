using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia.Drawing;
using RaltaLia.Windows.GuiComponents;
using System.Xml;
using System.Runtime.InteropServices;
namespace RaltaLia.Windows.GuiComponents.Debug
{	
	/// <summary>
	/// A LVDisplayPanel with mouse interaction capabilities. This display panel allows
	/// for zooming and fading capabilities. By selecting objects in the display panel, 
	/// you can move, resize an object that was already drawn in the display panel
	/// </summary>

	internal class LVInteractiveDisplayPanel : RaltaLia.Windows.GuiComponents.LVInteractiveDisplayPanel
	{
		// Define the corners of the selected object clicked
		private const int CENTER = 0;
		private const int UPPER_LEFT = 1;
		private const int UPPER_RIGHT = 2;
		private const int LOWER_LEFT = 3;
		private const int LOWER_RIGHT = 4;
		// Size of the outer and inner rectangle used to display the correct selection
		private const int OUTER_SELECTION_SIZE = 12;
		private const int INNER_SELECTION_SIZE = 4;

		// Flag indicating whether the tool tips are enabled
		protected bool mToolTipEnabled;
		// Used to display the diagram's objects on mouse hover
		private System.Windows.Forms.ToolTip toolTip1;

		// Object that is currently selected and may be modified
		private object mSelectedObject;
		// List if all objects that have been selected with selected object 
		// as the first item in the list
		private ArrayList mSelectedObjectList;
		// Index indicating which object from the list of selected objects is currently selected
		private int mSelectedObjectIndex;
		// Indicates whether the mouse is in move mode or in selection mode
		private bool mIsMovingMode;
		// Contains the index of the rectangle clicked to modify feature
		private int mClickedArea;
		// True if the user wants the LVInteractiveDisplayPanel to be in 
		// Continuous mode
		private bool mIsContinousScreenValue;

		private float mXOffsetValue;
		private float mYOffsetValue;			
		
		/// <summary>
		/// Triggered when the selected object has been modified (ex. resize, move)
		/// or when another object has been selected
		/// </summary>
		[method: ComVisible(true)]
		public event EventHandler ObjectChanged;		
		/// <summary>
		/// Triggered when the selected object has to be deleted, copied, cut, pasted
		/// or moved to another layer
		/// </summary>
		[method: ComVisible(true)]
		public event EventHandler ObjectEdited;
		/// <summary>
		/// Get Or Set the selected object by the user
		/// </summary>
		[ComVisible(true)]
		public object SelectedObject
		{
			[ComVisible(true)]
			get { return mSelectedObject;}
			[ComVisible(true)]
			set 
			{								
				// Setting the selection repaints at once so the handles follow, but it does not
				// raise ObjectChanged.
				mSelectedObject = value;
				this.Refresh();
			}
		}
		/// <summary>
		/// Get Or Set the XOffSet value of the zoom action
		/// </summary>
		[ComVisible(true)]
		public float XOffsetValue
		{
			[ComVisible(true)]
			get { return mXOffsetValue;}
			[ComVisible(true)]
			set
			{
				mXOffsetValue=value;
			}
		}
		/// <summary>
		/// Get Or Set the YOffSet value used to do the zoom action
		/// </summary>
		[ComVisible(true)]
		public float YOffsetValue
		{
			[ComVisible(true)]
			get { return mYOffsetValue;}
			[ComVisible(true)]
			set
			{
				mYOffsetValue=value;
			}
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public LVInteractiveDisplayPanel() : base()
		{
			// Attributes initialisation
			mSelectedObjectIndex = -1;
			mClickedArea = -1;
			mXOffsetValue = 1;
			mYOffsetValue = 1;
			mToolTipEnabled = false;
			InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="mouseWrap">boolean</param>
		public LVInteractiveDisplayPanel(bool mouseWrap) : base(mouseWrap)
		{
			// Attributes initialisation
			mSelectedObjectIndex = -1;
			mClickedArea = -1;
			mXOffsetValue = 1;
			mYOffsetValue = 1;
			mIsContinousScreenValue = mouseWrap;
			mToolTipEnabled = false;
			// Initialize GUI class variables
			InitializeComponent();
		}

		/// <summary>
		/// Converts the panel and its layers to Xml nodes
		/// </summary>
		/// <param name="paramDoc">Xml document</param>
		/// <returns>Xml document</returns>
		[ComVisible(true)]
		public XmlDocument Export2Xml(XmlDocument paramDoc)
		{
			// paramDoc must already have a root element, since the panel node is appended to it.
			XmlElement root = paramDoc.DocumentElement;
			// Creates the panel node
			XmlNode panelNode = RaltaLia.Drawing.LVVectorObjects2Xml.CreateObjectNode(paramDoc, "PANEL");
			// Set the panel's zooming feature
			panelNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "ZoomFactor",ZoomFactor.ToString()));
			panelNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "ZoomStepFactor",ZoomStepFactor.ToString()));
			panelNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "FadingFactor",FadingFactor.ToString()));
			panelNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "MinZoomFactor",MinZoomFactor.ToString()));
			panelNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "MaxZoomFactor",MaxZoomFactor.ToString()));
			panelNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "XModifier",XModifier.ToString()));
			panelNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "YModifier",YModifier.ToString()));
			// Add it to the root
			root.AppendChild(panelNode);
			// Extract all the layers from the panel
			XmlElement layersNode = null;
			XmlNode layerNode = null;
			int i = 0;
			// Layers are read from index 0 until GetLayer returns null, so a gap in the indices
			// ends the export. Layer nodes go under the document root, next to the PANEL node
			// rather than inside it.
			while (this.GetLayer(i) != null)
			{
				layersNode = null;
				layersNode = paramDoc.DocumentElement;
				layerNode = RaltaLia.Drawing.LVVectorObjects2Xml.CreateObjectNode(paramDoc, "LAYER");
				layerNode.Attributes.Append(RaltaLia.Drawing.LVVectorObjects2Xml.CreateAttribute(paramDoc, "id", this.GetLayer(i).LayerId.ToString()));
				// Adds to the layer node the zooming feature attributed to the layer
				layerNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "MinVisibleZoom",this.GetLayer(i).MinVisibleZoom.ToString(System.Globalization.CultureInfo.InvariantCulture)));
				layerNode.AppendChild( RaltaLia.Drawing.LVVectorObjects2Xml.CreateNodeWithAttribute(paramDoc, "MaxVisibleZoom",this.GetLayer(i).MaxVisibleZoom.ToString(System.Globalization.CultureInfo.InvariantCulture)));
				// Adds the layer node to the document
				layersNode.AppendChild(layerNode);
				i++;
			}
			return paramDoc;
		}

		/// <summary>
		/// Shows the tool tips and moves or resizes the selected object
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{	
			if(GetGraphics() != null && mToolTipEnabled)
			{				
				string toolTipString = "";
				for(int j = 0; j < this.mLVGraphicLayerColl.Count; j++)
				{
					LVGraphicLayer layer = (LVGraphicLayer)mLVGraphicLayerColl[j];
					for(int i = 0; i < layer.Count; i++)
					{
						if ((layer[i]).IsPointOver(e.X, e.Y, 
							this.ClientRectangle, mZoomFactor, mCurrentX, mCurrentY,
							this.GetGraphics()))
						{
							// Each name is preceded by a line break, and Trim then removes the
							// leading one. An empty result leaves no tooltip.
							toolTipString += "\r\n" + (layer[i]).Name;
						}
					}
				}
				toolTipString = toolTipString.Trim();
				this.toolTip1.SetToolTip(this,toolTipString);
			}			
			// Handle the modification of the selected object only if it exist
			if(this.Mode == LVInteractiveDisplayPanel.MouseMode.Select 
				&& e.Button == MouseButtons.Left && mSelectedObject != null
				&& mIsMovingMode)
			{
				// Handles the moving of selected objects
				// Case - Moving a rectangle, test point and data points
				if(mSelectedObject is LVDataPoint || mSelectedObject is LVRectangle 
					|| mSelectedObject is LVMultiText || mSelectedObject is LVBanana
					|| mSelectedObject is LVBmpImage || mSelectedObject is LVImage || mSelectedObject is LVVectorText)
				{
					if(mClickedArea == CENTER)
					{
						// Width and Height use for image, banana and rectangle object
						float width = 0;
						float height = 0;
						// Calculates the width and height of the rectangle
						if(mSelectedObject is LVRectangle)
						{
							width = ((LVRectangle)mSelectedObject).Width;
							height = ((LVRectangle)mSelectedObject).Height;
						}
						else if(mSelectedObject is LVDataPoint)
						{
							width = ((LVDataPoint)mSelectedObject).Width;
							height = ((LVDataPoint)mSelectedObject).Height;
						}
						else if(mSelectedObject is LVMultiText)
						{
							width = ((LVMultiText)mSelectedObject).Width;
							height = ((LVMultiText)mSelectedObject).Height;
						}
						else if(mSelectedObject is LVBanana)
						{
							width = ((LVBanana)mSelectedObject).Width;
							height = ((LVBanana)mSelectedObject).Height;
						}
						else if(mSelectedObject is LVBmpImage)
						{
							width = ((LVBmpImage)mSelectedObject).Width;
							height = ((LVBmpImage)mSelectedObject).Height;
						}
						else if(mSelectedObject is LVImage)
						{
							width = ((LVImage)mSelectedObject).Width;
							height = ((LVImage)mSelectedObject).Height;
						}
						if(mSelectedObject is LVVectorText)
						{
							((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + ((e.X - mMouseDownX) / mZoomFactor),((LVVectorObject)mSelectedObject).Points[0].Y + ((e.Y - mMouseDownY) / mZoomFactor));
							((LVVectorText)mSelectedObject).PointF = ((LVVectorObject)mSelectedObject).Points[0];
						}
						else
						{
							// Moves the rectangle
							((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + ((e.X - mMouseDownX) / mZoomFactor),((LVVectorObject)mSelectedObject).Points[0].Y + ((e.Y - mMouseDownY) / mZoomFactor));
							((LVVectorObject)mSelectedObject).Points[1] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + width, ((LVVectorObject)mSelectedObject).Points[0].Y + height);
						}
					}
						// Resizing a rectangle (top left corner)
					else
						if(mClickedArea == UPPER_LEFT)
					{
						((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + ((e.X - mMouseDownX) / mZoomFactor),((LVVectorObject)mSelectedObject).Points[0].Y + ((e.Y - mMouseDownY) / mZoomFactor));
					}
						// Resizing a rectangle (top right corner)
					else
						if(mClickedArea == UPPER_RIGHT)
					{
						((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X,((LVVectorObject)mSelectedObject).Points[0].Y + ((e.Y - mMouseDownY) / mZoomFactor));
						((LVVectorObject)mSelectedObject).Points[1] = new PointF(((LVVectorObject)mSelectedObject).Points[1].X + ((e.X - mMouseDownX) / mZoomFactor),((LVVectorObject)mSelectedObject).Points[1].Y);
					}
						// Resizing a rectangle (bottom left corner)
					else
						if(mClickedArea == LOWER_LEFT)
					{
						((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + ((e.X - mMouseDownX) / mZoomFactor),((LVVectorObject)mSelectedObject).Points[0].Y);
						((LVVectorObject)mSelectedObject).Points[1] = new PointF(((LVVectorObject)mSelectedObject).Points[1].X, ((LVVectorObject)mSelectedObject).Points[1].Y + ((e.Y - mMouseDownY) / mZoomFactor));
					}
						// Resizing a rectangle (bottom right corner)
					else
						if(mClickedArea == LOWER_RIGHT)
					{
						((LVVectorObject)mSelectedObject).Points[1] = new PointF(((LVVectorObject)mSelectedObject).Points[1].X + ((e.X - mMouseDownX) / mZoomFactor),((LVVectorObject)mSelectedObject).Points[1].Y + ((e.Y - mMouseDownY) / mZoomFactor));
					}
					// If a drag carries a corner past the opposite edge, the two points are
					// swapped so Points[0] stays the top-left and Points[1] the bottom-right.
					// mClickedArea is relabelled so that the rest of the drag keeps moving the
					// same handle.
					if(!(mSelectedObject is LVVectorText))
					{
						// Swap points if mouse has gone thru he opposite side of the selected object
						if(((LVVectorObject)mSelectedObject).Points[0].X > ((LVVectorObject)mSelectedObject).Points[1].X)
						{
							// Swap X axis
							float p = ((LVVectorObject)mSelectedObject).Points[0].X;
							((LVVectorObject)mSelectedObject).Points[0].X = ((LVVectorObject)mSelectedObject).Points[1].X;
							((LVVectorObject)mSelectedObject).Points[1].X = p;
							// Exchange top left corner with top right corner
							if (mClickedArea == UPPER_LEFT) mClickedArea = UPPER_RIGHT;
								// Exchange top right corner with top left corner
							else if (mClickedArea == UPPER_RIGHT) mClickedArea = UPPER_LEFT;
								// Exchange bottom right corner with bottom left corner
							else if (mClickedArea == LOWER_RIGHT) mClickedArea = LOWER_LEFT;
								// Exchange bottom left corner with bottom right corner
							else if (mClickedArea == LOWER_LEFT) mClickedArea = LOWER_RIGHT;
						}
						if(((LVVectorObject)mSelectedObject).Points[0].Y > ((LVVectorObject)mSelectedObject).Points[1].Y)
						{
							// Swap Y axis
							float p = ((LVVectorObject)mSelectedObject).Points[0].Y;
							((LVVectorObject)mSelectedObject).Points[0].Y = ((LVVectorObject)mSelectedObject).Points[1].Y;
							((LVVectorObject)mSelectedObject).Points[1].Y = p;
							// Exchange top left corner with bottom left corner
							if (mClickedArea == UPPER_LEFT) mClickedArea = LOWER_LEFT;
								// Exchange top right corner with bottom right corner
							else if (mClickedArea == UPPER_RIGHT) mClickedArea = LOWER_RIGHT;
								// Exchange bottom right corner with top right corner
							else if (mClickedArea == LOWER_RIGHT) mClickedArea = UPPER_RIGHT;
								// Exchange bottom left corner with top left corner								 
							else if (mClickedArea == LOWER_LEFT) mClickedArea = UPPER_LEFT;
						}
					}
					// Width and Height are recomputed from the two points after the swap, so they
					// are never negative.
					if (mSelectedObject is LVRectangle)
					{
						// Update the rectangle width and height every time the mouse moves
						((LVRectangle)mSelectedObject).Width = ((LVVectorObject)mSelectedObject).Points[1].X - ((LVVectorObject)mSelectedObject).Points[0].X;
						((LVRectangle)mSelectedObject).Height = ((LVVectorObject)mSelectedObject).Points[1].Y - ((LVVectorObject)mSelectedObject).Points[0].Y;

						// Moves the borders of the rectangle too
						if(((LVVectorObject)mSelectedObject).VectorObject != null)
						{							
							// Update the Vector object
							((LVVectorObject)mSelectedObject).VectorObject.Points[0] =
								new PointF(((LVVectorObject)mSelectedObject).Points[0].X+0.05f, ((LVVectorObject)mSelectedObject).Points[0].Y+0.05f);
							((LVVectorObject)mSelectedObject).VectorObject.Points[1] =
								new PointF(((LVVectorObject)mSelectedObject).Points[1].X+0.05f, ((LVVectorObject)mSelectedObject).Points[1].Y+0.05f);
						}					
					}
					else if (mSelectedObject is LVDataPoint)
					{
						// Update the test point width and height
						((LVDataPoint)mSelectedObject).Width = ((LVVectorObject)mSelectedObject).Points[1].X - ((LVVectorObject)mSelectedObject).Points[0].X;
						((LVDataPoint)mSelectedObject).Height = ((LVVectorObject)mSelectedObject).Points[1].Y - ((LVVectorObject)mSelectedObject).Points[0].Y;

						// Moves the borders of the test point too
						if(((LVVectorObject)mSelectedObject).VectorObject != null)
						{
							// Update the Vector object
							((LVVectorObject)mSelectedObject).VectorObject.Points[0] =
								new PointF(((LVVectorObject)mSelectedObject).Points[0].X+0.05f, ((LVVectorObject)mSelectedObject).Points[0].Y+0.05f);
							((LVVectorObject)mSelectedObject).VectorObject.Points[1] =
								new PointF(((LVVectorObject)mSelectedObject).Points[1].X+0.05f, ((LVVectorObject)mSelectedObject).Points[1].Y+0.05f);
						}
						
					}
					else if(mSelectedObject is LVMultiText)
					{
						// Update the multitext width and height
						((LVMultiText)mSelectedObject).Width = ((LVVectorObject)mSelectedObject).Points[1].X - ((LVVectorObject)mSelectedObject).Points[0].X;
						((LVMultiText)mSelectedObject).Height = ((LVVectorObject)mSelectedObject).Points[1].Y - ((LVVectorObject)mSelectedObject).Points[0].Y;
						// Updates the vector objects of the text background and the multitext
						((LVRectangle)((LVMultiText)mSelectedObject).TextContainer.VectorObjectArray[0]).Points[0] =
							new PointF(((LVVectorObject)mSelectedObject).Points[0].X,((LVVectorObject)mSelectedObject).Points[0].Y);
						((LVRectangle)((LVMultiText)mSelectedObject).TextContainer.VectorObjectArray[0]).Points[1] =
							new PointF(((LVVectorObject)mSelectedObject).Points[1].X,((LVVectorObject)mSelectedObject).Points[1].Y);
						((LVVectorText)((LVMultiText)mSelectedObject).TextContainer.VectorObjectArray[1]).Points[0] =
							new PointF(((LVVectorObject)mSelectedObject).Points[0].X,((LVVectorObject)mSelectedObject).Points[0].Y);
						((LVVectorText)((LVMultiText)mSelectedObject).TextContainer.VectorObjectArray[1]).Points[1] =
							new PointF(((LVVectorObject)mSelectedObject).Points[1].X,((LVVectorObject)mSelectedObject).Points[1].Y);
						
					}
					else if(mSelectedObject is LVBanana)
					{
						// Update the banana width and height
						((LVBanana)mSelectedObject).Width = ((LVVectorObject)mSelectedObject).Points[1].X - ((LVVectorObject)mSelectedObject).Points[0].X;
						((LVBanana)mSelectedObject).Height = ((LVVectorObject)mSelectedObject).Points[1].Y - ((LVVectorObject)mSelectedObject).Points[0].Y;						
					}
					else if(mSelectedObject is LVBmpImage)
					{
						// Update the image width and height
						((LVBmpImage)mSelectedObject).Width = ((LVVectorObject)mSelectedObject).Points[1].X - ((LVVectorObject)mSelectedObject).Points[0].X;
						((LVBmpImage)mSelectedObject).Height = ((LVVectorObject)mSelectedObject).Points[1].Y - ((LVVectorObject)mSelectedObject).Points[0].Y;
					}
					else if(mSelectedObject is LVImage)
					{
						// Update the image width and height
						((LVImage)mSelectedObject).Width = ((LVVectorObject)mSelectedObject).Points[1].X - ((LVVectorObject)mSelectedObject).Points[0].X;
						((LVImage)mSelectedObject).Height = ((LVVectorObject)mSelectedObject).Points[1].Y - ((LVVectorObject)mSelectedObject).Points[0].Y;
					}
				}
					// Case - Moving an ellipse or test point
				else 
					if(mSelectedObject is LVEllipse || mSelectedObject is LVTestPoint)
				{
					// p is the lower-right corner, Points[0] + size. Ellipses and test points
					// store only Points[0], so during a resize p is moved as the second point and
					// the size is derived from it at the end.
					PointF p;
					// Calculate the width and height of the object
					if(mSelectedObject is LVEllipse)
						p = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + ((LVEllipse)mSelectedObject).Width, ((LVVectorObject)mSelectedObject).Points[0].Y + ((LVEllipse)mSelectedObject).Height);
					else
						p = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + (((LVTestPoint)mSelectedObject).Radius * 2), ((LVVectorObject)mSelectedObject).Points[0].Y + (((LVTestPoint)mSelectedObject).Radius * 2));
					// Moving an ellipse
					if(mClickedArea == CENTER)
					{
						// Moves the rectangle
						((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + ((e.X - mMouseDownX) / mZoomFactor),((LVVectorObject)mSelectedObject).Points[0].Y + ((e.Y - mMouseDownY) / mZoomFactor));
						if(mSelectedObject is LVEllipse)
						{
							// Move the outer border of the ellipse too
							if(((LVEllipse)mSelectedObject).VectorObject != null)
							{
								((LVEllipse)((LVEllipse)mSelectedObject).VectorObject).Points[0] = new PointF(((LVEllipse)mSelectedObject).Points[0].X+0.05f, ((LVEllipse)mSelectedObject).Points[0].Y+0.05f);
							}
						}
						else
							if(mSelectedObject is LVTestPoint)
						{
							// Moves the radius of the test point
							((LVTestPoint)mSelectedObject).Radius = ((LVTestPoint)mSelectedObject).Radius;
						}
					}
					else
					{
						// Resizing an ellipse or test point (upper left corner)
						if(mClickedArea == UPPER_LEFT)
						{
							// get the offset after mouse dragged
							PointF distanceMouseOffset = new PointF((e.X - mMouseDownX) / mZoomFactor, (e.Y - mMouseDownY) / mZoomFactor);
							// One offset is applied to both axes, the one with the larger
							// magnitude, so an equal-sided shape stays equal-sided. A drag of (6,
							// -2) moves Points[0] by (6, 6).
							float sameOffset = 0f;

							// To be able to draw a perfect circle, the same offset is used
							// on both axes to redraw the circle					
							if (Math.Abs(distanceMouseOffset.X) >= Math.Abs(distanceMouseOffset.Y))
								sameOffset = distanceMouseOffset.X;
							else
								sameOffset = distanceMouseOffset.Y;

							// Resize ellipse
							((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + sameOffset,((LVVectorObject)mSelectedObject).Points[0].Y + sameOffset);
						}
							// Resizing an ellipse or test point (upper right corner)
						else 
							if(mClickedArea == UPPER_RIGHT)
						{
							// get the offset after mouse dragged
							PointF distanceMouseOffset = new PointF((e.X - mMouseDownX) / mZoomFactor, (e.Y - mMouseDownY) / mZoomFactor);

							// Handle case if X axis value is 0
							if(distanceMouseOffset.X == 0)
							{
								// Resize ellipse
								((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X,((LVVectorObject)mSelectedObject).Points[0].Y + distanceMouseOffset.Y);
								// With no horizontal movement, only the vertical offset drives the
								// corner. Points[0].Y gains it and p.X loses the same amount.
								p.X = p.X - distanceMouseOffset.Y;
							}	
							else
							{
								// To be able to draw a perfect circle, the same offset is used
								// on both axes to redraw the circle					
								float sameOffset = 0f;
								// X is used when it is positive and at least Y, or negative and at
								// most Y; otherwise Y is used. So (4, 1) gives 4, (1, 4) gives 4
								// taken from Y, and (-3, -1) gives -3.
								if ((distanceMouseOffset.X > 0 && (distanceMouseOffset.Y == 0 || distanceMouseOffset.X >= distanceMouseOffset.Y)) || (distanceMouseOffset.X < 0 && (distanceMouseOffset.Y == 0 || distanceMouseOffset.X <= distanceMouseOffset.Y)))
									sameOffset = distanceMouseOffset.X;
								else
									sameOffset = distanceMouseOffset.Y;
								// Resize ellipse
								((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X,((LVVectorObject)mSelectedObject).Points[0].Y - sameOffset);
								// Points[0].Y goes up by the chosen amount while p.X goes right by
								// it, so width and height change by the same value.
								p.X = p.X + sameOffset;
							}
						}
							// Resizing an ellipse or test point (lower left corner)
						else 
							if(mClickedArea == LOWER_LEFT)
						{
							// get the offset after mouse dragged
							PointF distanceMouseOffset = new PointF((e.X - mMouseDownX) / mZoomFactor, (e.Y - mMouseDownY) / mZoomFactor);

							// Handle case if X axis value is 0
							if(distanceMouseOffset.X == 0)
							{
								// Resize ellipse
								((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X - distanceMouseOffset.Y, ((LVVectorObject)mSelectedObject).Points[0].Y);
								// With no horizontal movement, Points[0].X moves opposite to the
								// vertical offset and p.Y follows the offset, so both sides change
								// together.
								p.Y = p.Y + distanceMouseOffset.Y;
							}
							else
							{
								// To be able to draw a perfect circle, the same offset is used
								// on both axes to redraw the circle					
								float sameOffset = 0f;
								if ((distanceMouseOffset.X > 0 && (distanceMouseOffset.Y == 0 || distanceMouseOffset.X >= distanceMouseOffset.Y)) || (distanceMouseOffset.X < 0 && (distanceMouseOffset.Y == 0 || distanceMouseOffset.X <= distanceMouseOffset.Y)))
									sameOffset = distanceMouseOffset.X;
								else
									sameOffset = distanceMouseOffset.Y;
								// Resize ellipse
								((LVVectorObject)mSelectedObject).Points[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X + sameOffset, ((LVVectorObject)mSelectedObject).Points[0].Y);
								// Points[0].X moves by the chosen amount and p.Y by its negative,
								// keeping width equal to height.
								p.Y = p.Y - sameOffset;
							}
						}
							// Resizing an ellipse or test point (lower right corner)
						else 
							if(mClickedArea == LOWER_RIGHT)
						{					
							// get the offset after mouse dragged
							PointF distanceMouseOffset = new PointF((e.X - mMouseDownX) / mZoomFactor, (e.Y - mMouseDownY) / mZoomFactor);
							// To be able to draw a perfect circle, the same offset is used
							// on both axes to redraw the circle					
							float sameOffset = 0f;
							if ((distanceMouseOffset.X > 0 && (distanceMouseOffset.Y == 0 || distanceMouseOffset.X >= distanceMouseOffset.Y)) || (distanceMouseOffset.X < 0 && (distanceMouseOffset.Y == 0 || distanceMouseOffset.X <= distanceMouseOffset.Y)))
								sameOffset = distanceMouseOffset.X;
							else
								sameOffset = distanceMouseOffset.Y;
							// The lower-right corner only moves p; Points[0] stays fixed.
							p.X = p.X + sameOffset;
							p.Y = p.Y + sameOffset;
						}
						// Swap points if mouse has gone thru he opposite side of the selected object	
						bool xChanged = false;
						// After a flip, the corner handle is remapped to the diagonally opposite
						// one, not the mirrored one as for rectangles.
						if(((LVVectorObject)mSelectedObject).Points[0].X > p.X)
						{
							// Swap X axis
							float tempSwap = p.X;
							p.X = ((LVVectorObject)mSelectedObject).Points[0].X;
							((LVVectorObject)mSelectedObject).Points[0].X = tempSwap;
							
							// Exchange top left corner with bottom right corner
							if (mClickedArea == UPPER_LEFT) mClickedArea = LOWER_RIGHT;
								// Exchange top right corner with bottom left corner
							else if (mClickedArea == UPPER_RIGHT) mClickedArea = LOWER_LEFT;
								// Exchange bottom left corner with top right corner
							else if (mClickedArea == LOWER_LEFT) mClickedArea = UPPER_RIGHT;
								// Exchange bottom right corner with top left corner
							else if (mClickedArea == LOWER_RIGHT) mClickedArea = UPPER_LEFT;

							xChanged = true;
						}
						// When both axes flip in the same step, the diagonal remap has already
						// been done once. Doing it again would return the original handle, so it
						// is skipped when xChanged is set.
						if(((LVVectorObject)mSelectedObject).Points[0].Y > p.Y)
						{
							// Swap Y axis
							float tempSwap = p.Y;
							p.Y = ((LVVectorObject)mSelectedObject).Points[0].Y;
							((LVVectorObject)mSelectedObject).Points[0].Y = tempSwap;
							
							// handle case xChanged condition true
							if (!xChanged)
							{
								// Exchange top left corner with bottom right corner
								if (mClickedArea == UPPER_LEFT) mClickedArea = LOWER_RIGHT;
									// Exchange top right corner with bottom left corner
								else if (mClickedArea == UPPER_RIGHT) mClickedArea = LOWER_LEFT;
									// Exchange bottom left corner with top right corner
								else if (mClickedArea == LOWER_LEFT) mClickedArea = UPPER_RIGHT;
									// Exchange bottom right corner with top left corner								 
								else if (mClickedArea == LOWER_RIGHT) mClickedArea = UPPER_LEFT;
							}
						}
						// Update the ellipse
						if(mSelectedObject is LVEllipse)
						{
							((LVEllipse)mSelectedObject).Width = p.X - ((LVVectorObject)mSelectedObject).Points[0].X;
							((LVEllipse)mSelectedObject).Height = p.Y - ((LVVectorObject)mSelectedObject).Points[0].Y;
							// Moves the borders of the ellipse too
							if(((LVEllipse)mSelectedObject).VectorObject != null)
							{	
								((LVEllipse)((LVEllipse)mSelectedObject).VectorObject).Points[0] = new PointF(((LVEllipse)mSelectedObject).Points[0].X+0.05f, ((LVEllipse)mSelectedObject).Points[0].Y+0.05f);
								((LVEllipse)((LVEllipse)mSelectedObject).VectorObject).Width = ((LVEllipse)mSelectedObject).Width;
								((LVEllipse)((LVEllipse)mSelectedObject).VectorObject).Height = ((LVEllipse)mSelectedObject).Height;
							}
						}
							// Update the test point
						else 
							if(mSelectedObject is LVTestPoint)
							((LVTestPoint)mSelectedObject).Radius = (p.X - ((LVVectorObject)mSelectedObject).Points[0].X)/2;
					}
				}
					// Case - Moving a polygon, polyline, curve
				else if(mSelectedObject is LVPolygon || mSelectedObject is LVPolyline || mSelectedObject is LVCurve)
				{
					// Moves the whole selected object
					if(mClickedArea == ((LVVectorObject)mSelectedObject).Points.Length)
					{
						for(int i=0;i<((LVVectorObject)mSelectedObject).Points.Length;i++)
						{
							((LVVectorObject)mSelectedObject).Points[i] = 
								new PointF(((LVVectorObject)mSelectedObject).Points[i].X + ((e.X - mMouseDownX) / mZoomFactor),
								((LVVectorObject)mSelectedObject).Points[i].Y + ((e.Y - mMouseDownY) / mZoomFactor));
						}
					}
						// Resizes a selected point
					else
					{
						((LVVectorObject)mSelectedObject).Points[mClickedArea] = new PointF(((LVVectorObject)mSelectedObject).Points[mClickedArea].X + ((e.X - mMouseDownX) / mZoomFactor),((LVVectorObject)mSelectedObject).Points[mClickedArea].Y + ((e.Y - mMouseDownY) / mZoomFactor));
					}
					// Moves the borders of the selected object too
					if(((LVVectorObject)mSelectedObject).VectorObject != null)
					{
						// Moves whole selected object
						if(mClickedArea == ((LVVectorObject)mSelectedObject).Points.Length)
						{
							// On a whole-object move, every border point is placed 0.05 units off
							// its matching shape point.
							for(int i=0;i<((LVVectorObject)mSelectedObject).Points.Length;i++)
							{
								((LVVectorObject)mSelectedObject).VectorObject.Points[i] = 
									new PointF(((LVVectorObject)mSelectedObject).Points[i].X+0.05f, ((LVVectorObject)mSelectedObject).Points[i].Y+0.05f);
							}
						}
							// Moves only selected point
						else
						{
							((LVVectorObject)mSelectedObject).VectorObject.Points[mClickedArea] = new PointF(((LVVectorObject)mSelectedObject).Points[mClickedArea].X+0.05f, ((LVVectorObject)mSelectedObject).Points[mClickedArea].Y+0.05f);
						}
					}
				}
				// The drag origin moves to the current mouse position after every step, so each
				// MouseMove applies only the change since the previous event. At zoom 2, a 10 px
				// move shifts the object by 5 units, and the next event starts counting from
				// there.
				mMouseDownX = e.X;
				mMouseDownY = e.Y;
				//this is the event to indicate that objects has changed, such that it is able to be edited
				if(ObjectChanged!=null)
					ObjectChanged(mSelectedObject,e);
				// Refresh the display panel
				this.Refresh();
			}
			// The base class always sees the move, including during a drag.
			base.OnMouseMove (e);
		}
		
		/// <summary>
		/// Verify if the user clicked inside or on a corner or on a point of a selected object
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// Check for a selected rectangle (Move or resize)
			if(this.Mode == LVInteractiveDisplayPanel.MouseMode.Select 
				&& e.Button == MouseButtons.Left && mSelectedObject != null )
			{
				// If the user clicked on the selected object allow for moving
				if(CornerClicked(e))
				{
					mIsMovingMode = true;
					// Continuous screen mode is switched off while an object is being dragged, but
					// only when this panel was built with mouse wrap. It is restored on mouse up
					// or on a click outside the handles.
					if (mIsContinousScreenValue)
						mIsContinuousScreen = false;
					mMouseDownX = e.X;
					mMouseDownY = e.Y;
				}
					// If not clicked in the selected object, Scroll mode enable again
				else
				{
					mIsMovingMode = false;
					if (mIsContinousScreenValue)
					mIsContinuousScreen = true;
				}
			}
			else
				base.OnMouseDown (e);
		}
		
		/// <summary>
		/// Select objects with mouse click
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			// Finds objects that the user clicked on by using cycle algorithm
			if(this.Mode == LVInteractiveDisplayPanel.MouseMode.Select 
				&& e.Button == System.Windows.Forms.MouseButtons.Left 
				&& !mIsMovingMode)
			{
				// List of all objects found that was clicked on
				ArrayList newObjectList = new ArrayList();
				// Gets all the objects at the point the user clicks on and add it to the new list
				for(int j = 0; j < this.mLVGraphicLayerColl.Count; j++)
				{
					LVGraphicLayer layer = (LVGraphicLayer)mLVGraphicLayerColl[j];
					for(int i = 0; i < layer.Count; i++)
					{
						if ((layer[i]).IsPointOver(e.X, e.Y, 
							this.ClientRectangle, mZoomFactor, mCurrentX, mCurrentY,
							this.GetGraphics()))
						{
							newObjectList.Add(layer[i]);
						}
					}
				}
				// If vector objects are found, selects one of them and proceed 
				// to selection if there are more then one possibility
				if(newObjectList.Count > 0)
				{
					if(mSelectedObjectList != null)
					{						
						// If the list of objects is the same, Increment the object's index to select
						// the next object at the same location
						if(CompareObject(newObjectList))
						{
							// Clicking the same spot again steps through the objects stacked
							// there. With 3 hits, successive clicks select index 0, 1, 2, 0.
							mSelectedObjectIndex++;
							if(mSelectedObjectIndex >= mSelectedObjectList.Count)
							{
								mSelectedObjectIndex = 0;
							}
						}
						else
						{
							mSelectedObjectList = newObjectList;
							mSelectedObjectIndex = 0;
						}
					}
					else
					{
						mSelectedObjectList = newObjectList;
						mSelectedObjectIndex = 0;				
					}
					// Gets the index of the object that should be selected
					mSelectedObject = (LVVectorObject)mSelectedObjectList[mSelectedObjectIndex];
				}
					// If no vector object clicked (when mSelected is not equals to null), 
					// selects only the layer item
				else
				{
					// When a click hits nothing, the candidate list becomes the layers, enumerated
					// until GetLayer returns null.
					for(int i = 0; this.GetLayer(i) != null; i++)
					{
						newObjectList.Add((LVGraphicLayer)this.GetLayer(i));
					}
					if(mSelectedObjectList == null)
					{
						mSelectedObjectList=newObjectList;
					}
					// Update the selected object and then the selected object list
					// only if no vector objects are found in the area clicked
					if(CompareObject(newObjectList))
					{
						//selected the panel first
						if(mSelectedObject == this && mSelectedObjectList.Count > 0)
						{
							mSelectedObjectIndex = 0;
							mSelectedObject = (LVGraphicLayer)mSelectedObjectList[mSelectedObjectIndex];
						}
						else
						{
							//cycle thru the layer
							mSelectedObjectIndex++;
							if(mSelectedObjectIndex == mSelectedObjectList.Count)
							{
								//reset so that the panel and layers could be cycled thru again
								mSelectedObjectIndex = -1;
								mSelectedObject = this;
							}
							else
								mSelectedObject = (LVGraphicLayer)mSelectedObjectList[mSelectedObjectIndex];
						}
					}
					else
					{
						//When switching between panels, always select the panel first
						mSelectedObjectList = newObjectList;
						// When the set of layers differs, the panel is selected first, unless it
						// is already selected; then the first layer is selected.
						if(mSelectedObject == this && mSelectedObjectList.Count > 0)
						{
							mSelectedObjectIndex = 0;
							mSelectedObject = (LVGraphicLayer)mSelectedObjectList[mSelectedObjectIndex];
						}
						else
						{
							mSelectedObject = this;
							mSelectedObjectIndex = -1;
						}
					}
				}
				// Update the properties sheet for the current selected object
				if(ObjectChanged!=null)
					ObjectChanged(mSelectedObject,e);
				// Refresh the display panel
			this.Refresh();
		}
			// Changes the moving mode to false if the user clicked up
		else
			if (mIsMovingMode)
		{
			// Ending a drag does not raise ObjectChanged here; it was raised on every MouseMove of
			// the drag.
			mIsMovingMode = false;
			if (mIsContinousScreenValue)
				mIsContinuousScreen = true;
			this.Refresh();
		}
		else
		{
			base.OnMouseUp (e);
		}
		}

		/// <summary>
		/// Draws selection rectangles on selected objects
		/// </summary>
		/// <param name="e">Paint event arguments</param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Handles are painted after the base content so they appear on top.
			base.OnPaint (e);
			// Display the corners of the selected object
			if(mSelectedObject != null)
			{
				DrawSelection(e);
			}
		}

		/// <summary>
		/// Event handler that handle actions when a key is pressed by the user
		/// T - Toggle show up tooltips on all vector objects
		/// D - Toggle the enabled state of all vector objects
		/// Del - Deletes selected object or vector point
		/// Ins - Inserts a new vector point
		/// Ctrl-C - Copy an object
		/// Ctrl-V - Paste an object
		/// Ctrl-X - Cut an object
		/// Ctrl-(Left arrow, Right arrow, Up arrow, Down Arrow) - Change the layer of an object
		/// </summary>
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// Toggle Tooltip (make tooltip visible or not)
			if(e.KeyData == Keys.T)
			{
				// Turning tooltips off also clears the current text; otherwise the last tooltip
				// would keep showing.
				if(mToolTipEnabled)
				{
					mToolTipEnabled = false;
					this.toolTip1.SetToolTip(this,"");
				}
				else
				{
					mToolTipEnabled = true;
				}
			}
			// Toggle the enabled state of the objects 
			if(e.KeyData == Keys.D)
			{
				for(int j = 0; j < this.mLVGraphicLayerColl.Count; j++)
				{
					LVGraphicLayer layer = (LVGraphicLayer)mLVGraphicLayerColl[j];
					for(int i = 0; i < layer.Count; i++)
					{
						layer[i].IsEnabled = !layer[i].IsEnabled;
					}
				}
				this.Refresh();
			}
			// Delete event Handling
			if(e.KeyCode == Keys.Delete)
			{
				// Handle Vector points deletion only
				if(this.Mode == LVInteractiveDisplayPanel.MouseMode.Select 
					&& mSelectedObject != null && mSelectedObject is LVVectorObject 
					&& mIsMovingMode && (mSelectedObject is LVPolygon 
					|| mSelectedObject is LVPolyline 
					|| mSelectedObject is LVCurve) 
					&& ((((LVVectorObject)mSelectedObject).Points.Length > 3
					&& mSelectedObject is LVPolygon )
					|| ((((LVVectorObject)mSelectedObject).Points.Length > 2
					&& mSelectedObject is LVPolyline || ((LVVectorObject)mSelectedObject).Points.Length > 2 && mSelectedObject is LVCurve))) 
					&& mClickedArea < ((LVVectorObject)mSelectedObject).Points.Length)
				{
					// The new array is one shorter: points before the removed index keep their
					// slot and later ones shift down by one.
					PointF[] temp = new PointF[((LVVectorObject)mSelectedObject).Points.Length - 1];
					// copy all the points from the original object except the next item
					// selected to be delete
					for(int j = 0; j < ((LVVectorObject)mSelectedObject).Points.Length; j++)
					{
						if(j != mClickedArea)
						{
							if(j < mClickedArea)
							{
								temp.SetValue(((LVVectorObject)mSelectedObject).Points[j], j);
							}
							else if(j > mClickedArea)
							{
								temp.SetValue(((LVVectorObject)mSelectedObject).Points[j], j - 1);
							}
						}
					}
					((LVVectorObject)mSelectedObject).Points = temp;
				}
					// Handle selected object deletion
				else if(this.Mode == LVInteractiveDisplayPanel.MouseMode.Select 
					&& mSelectedObject != null && mSelectedObject is LVVectorObject 
					&& !mIsMovingMode)
				{
					// The panel only raises ObjectEdited; the listener does the actual removal.
					// Afterwards the panel itself becomes the selection.
					if(ObjectEdited!=null)
						ObjectEdited(mSelectedObject, null);					
					mSelectedObject = this;
				}
					// Delete layer that exist in the graphichandle list
				else if(this.Mode == LVInteractiveDisplayPanel.MouseMode.Select 
					&& mSelectedObject != null && mSelectedObject  is LVGraphicLayer)
				{					
					// A layer is removed only after the user confirms with Yes.
					DialogResult result = MessageBox.Show("Are you sure that you want to delete the selected layer and all the objects attached to it?","Deleting A Layer", MessageBoxButtons.YesNo);
					if(result == DialogResult.Yes)
					{
						// Remove the Graphic Layer
						if(ObjectEdited!=null)
							ObjectEdited(mSelectedObject, null);
						// Get rid of any selection							
						mSelectedObject = this;
					}				
				}
			}
				// Insert event handling
			if(e.KeyCode == Keys.Insert)
			{
				// Insert points only
				if(this.Mode == LVInteractiveDisplayPanel.MouseMode.Select 
					&& mSelectedObject != null && mSelectedObject is LVVectorObject 
					&& mIsMovingMode)
				{
					if(mSelectedObject is LVPolygon || mSelectedObject is LVPolyline || mSelectedObject is LVCurve)
					{
						// Check if the point selected is within the selected object's point array index
						if(mClickedArea < ((LVVectorObject)mSelectedObject).Points.Length)
						{
							PointF[] temp = new PointF[((LVVectorObject)mSelectedObject).Points.Length + 1];
							for(int j = 0; j < ((LVVectorObject)mSelectedObject).Points.Length; j++)
							{
								// copies the point until it reaches the array index where
								// it should add the new point
								if(j <= mClickedArea)
								{								
									temp.SetValue(((LVVectorObject)mSelectedObject).Points[j], j);

									// Adds a new point half way between the selected point
									// and the next one
									if(j == mClickedArea)
									{
										PointF newPoint;
										// The new point goes halfway to the next point. After the
										// last point it goes halfway to the first one, closing the
										// loop. Between (0,0) and (10,4) it is placed at (5,2).
										if(j < ((LVVectorObject)mSelectedObject).Points.Length - 1)
										{													
											newPoint = new 
												PointF((((LVVectorObject)mSelectedObject).Points[j].X + ((LVVectorObject)mSelectedObject).Points[j + 1].X) / 2 ,
												(((LVVectorObject)mSelectedObject).Points[j].Y + ((LVVectorObject)mSelectedObject).Points[j + 1].Y) / 2);
										}
										else
										{													
											newPoint = new 
												PointF((((LVVectorObject)mSelectedObject).Points[j].X + ((LVVectorObject)mSelectedObject).Points[0].X) / 2 ,
												(((LVVectorObject)mSelectedObject).Points[j].Y + ((LVVectorObject)mSelectedObject).Points[0].Y) / 2);
										}
										temp.SetValue(newPoint, j + 1);
									}
								}
									// Copies the rest of the points from the selected object array
									// to the new array
								else if(j > mClickedArea)
								{
									// Points after the inserted one shift up by one slot.
									temp.SetValue(((LVVectorObject)mSelectedObject).Points[j], j + 1);
								}
							}
							((LVVectorObject)mSelectedObject).Points = temp;
						}
					}
				}
			}
				// Copy, Cut, Paste event handling
				//There is no cutting and pasting for the panel
				//the panel when clicked for such events would be up to the parent
				//as it is its parent
			else if(e.KeyCode == Keys.C || e.KeyCode == Keys.V || e.KeyCode == Keys.X)
			{
				// Modifiers must be exactly Control, so Ctrl+Shift+C does nothing here.
				if(e.Modifiers == Keys.Control)
				{
					// Copy or Cut object
					if(this.Mode == LVInteractiveDisplayPanel.MouseMode.Select 
						&& mSelectedObject != null && mSelectedObject is LVVectorObject 
						&& !mIsMovingMode && e.KeyCode != Keys.V)
					{						
						if(ObjectEdited!=null)
							ObjectEdited(mSelectedObject, e);
						// Set mSelectedObject to null if user cut the object
						if(e.KeyCode == Keys.X)
						{
							// After a cut, nothing is selected, so no handles are drawn.
							mSelectedObject = null;
							this.Refresh();
						}
					}
					// Paste object
					else if(e.KeyCode == Keys.V)
					{
						// Paste is raised whatever is selected, including nothing; the listener
						// decides where the object goes.
						if(ObjectEdited!=null)
							ObjectEdited(mSelectedObject, e);
						this.Refresh();
					}
				}
			}
				// Change layer
			else if(e.KeyCode == Keys.Up || e.KeyCode == Keys.Down 
				|| e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
			{
				// Ctrl plus an arrow key passes the selection and the key to ObjectEdited, which
				// handles the layer change.
				if(e.Modifiers == Keys.Control)
				{
					if(ObjectEdited!=null)
						ObjectEdited(mSelectedObject,e);
				}
			}
			
			base.OnKeyDown (e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			toolTip1 = new ToolTip(this.components);
		}
		
		/// <summary>
		/// Verify if one of the selected object corners was clicked by the user
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		/// <returns>true if rec corners was clicked, false else</returns>
		private bool CornerClicked(MouseEventArgs e)
		{
			bool pointClicked = false;
			// For rect, ellipse and test point
			if(mSelectedObject is LVDataPoint || mSelectedObject is LVRectangle 
				|| mSelectedObject is LVMultiText || mSelectedObject is LVBanana 
				|| mSelectedObject is LVBmpImage || mSelectedObject is LVImage
				|| mSelectedObject is LVEllipse || mSelectedObject is LVTestPoint)
			{
				// Width and Height use for image, banana and rectangle object
				float width = 0;
				float height = 0;
				// Calculates the width and height of the rectangle
				if(mSelectedObject is LVRectangle)
				{
					width = ((LVRectangle)mSelectedObject).Width;
					height = ((LVRectangle)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVDataPoint)
				{
					width = ((LVDataPoint)mSelectedObject).Width;
					height = ((LVDataPoint)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVMultiText)
				{
					width = ((LVMultiText)mSelectedObject).Width;
					height = ((LVMultiText)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVBanana)
				{
					width = ((LVBanana)mSelectedObject).Width;
					height = ((LVBanana)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVBmpImage)
				{
					width = ((LVBmpImage)mSelectedObject).Width;
					height = ((LVBmpImage)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVImage)
				{
					width = ((LVImage)mSelectedObject).Width;
					height = ((LVImage)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVEllipse)
				{
					width = ((LVEllipse)mSelectedObject).Width;
					height = ((LVEllipse)mSelectedObject).Height;
				}
				// Get the width and heigh of the test point vector object
				else if(mSelectedObject is LVTestPoint)
				{
					width = ((LVTestPoint)mSelectedObject).Radius * 2;
					height = ((LVTestPoint)mSelectedObject).Radius * 2;
				}
				// check if center was clicked
				if(e.X - this.ClientRectangle.Left >= ((((LVVectorObject)mSelectedObject).Points[0].X + (width / 2) +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.X - this.ClientRectangle.Left <= ((((LVVectorObject)mSelectedObject).Points[0].X + (width / 2) +  this.mCurrentX) * mZoomFactor) + OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top >= ((((LVVectorObject)mSelectedObject).Points[0].Y +(height / 2) + this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top <= ((((LVVectorObject)mSelectedObject).Points[0].Y +(height / 2) + this.mCurrentY) * mZoomFactor) + OUTER_SELECTION_SIZE / 2)
				{
					mClickedArea = CENTER;
					pointClicked = true;
				}
				// check if upper left corner was clicked
				else if(e.X - this.ClientRectangle.Left >= ((((LVVectorObject)mSelectedObject).Points[0].X +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.X - this.ClientRectangle.Left <= ((((LVVectorObject)mSelectedObject).Points[0].X +  this.mCurrentX) * mZoomFactor) + OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top >= ((((LVVectorObject)mSelectedObject).Points[0].Y + this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top <= ((((LVVectorObject)mSelectedObject).Points[0].Y + this.mCurrentY) * mZoomFactor) + OUTER_SELECTION_SIZE / 2)
				{
					mClickedArea = UPPER_LEFT;
					pointClicked = true;
				}
				// check if upper right corner was clicked
				else if(e.X - this.ClientRectangle.Left >= (((((LVVectorObject)mSelectedObject).Points[0].X + width) +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.X - this.ClientRectangle.Left <= (((((LVVectorObject)mSelectedObject).Points[0].X + width) +  this.mCurrentX) * mZoomFactor) + OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top >= ((((LVVectorObject)mSelectedObject).Points[0].Y + this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top <= ((((LVVectorObject)mSelectedObject).Points[0].Y + this.mCurrentY) * mZoomFactor) + OUTER_SELECTION_SIZE / 2)
				{
					mClickedArea = UPPER_RIGHT;
					pointClicked = true;
				}
				// check if lower left corner was clicked
				else if(e.X - this.ClientRectangle.Left >= ((((LVVectorObject)mSelectedObject).Points[0].X +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.X - this.ClientRectangle.Left <= ((((LVVectorObject)mSelectedObject).Points[0].X +  this.mCurrentX) * mZoomFactor) + OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top >= (((((LVVectorObject)mSelectedObject).Points[0].Y + height) + this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top <= (((((LVVectorObject)mSelectedObject).Points[0].Y + height) + this.mCurrentY) * mZoomFactor) + OUTER_SELECTION_SIZE / 2)
				{
					mClickedArea = LOWER_LEFT;
					pointClicked = true;
				}
				// check if lower right corner was clicked
				else if(e.X - this.ClientRectangle.Left >= (((((LVVectorObject)mSelectedObject).Points[0].X + width) +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.X - this.ClientRectangle.Left <= (((((LVVectorObject)mSelectedObject).Points[0].X + width) +  this.mCurrentX) * mZoomFactor) + OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top >= (((((LVVectorObject)mSelectedObject).Points[0].Y + height) + this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top <= (((((LVVectorObject)mSelectedObject).Points[0].Y + height) + this.mCurrentY) * mZoomFactor) + OUTER_SELECTION_SIZE / 2)
				{
					mClickedArea = LOWER_RIGHT;
					pointClicked = true;						
				}										
			}
				// Handle moving vector text
			else if(mSelectedObject is LVVectorText)
			{
				// check if center was clicked
				if(e.X - this.ClientRectangle.Left >= ((((LVVectorObject)mSelectedObject).Points[0].X +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.X - this.ClientRectangle.Left <= ((((LVVectorObject)mSelectedObject).Points[0].X +  this.mCurrentX) * mZoomFactor) + OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top >= ((((LVVectorObject)mSelectedObject).Points[0].Y + this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
					&& e.Y - this.ClientRectangle.Top <= ((((LVVectorObject)mSelectedObject).Points[0].Y + this.mCurrentY) * mZoomFactor) + OUTER_SELECTION_SIZE / 2)
				{
					mClickedArea = CENTER;
					pointClicked = true;
				}
			}
				// Handle moving a polygon, polyline or curve
			else
				if(mSelectedObject is LVPolygon || mSelectedObject is LVPolyline || mSelectedObject is LVCurve)
			{
				// Check if any of the selected object's points was clicked
				for(int i = 0; i < ((LVVectorObject)mSelectedObject).Points.Length && !pointClicked; i++)
				{
					// The loop stops at the first point whose handle contains the click, so among
					// overlapping handles the lower index wins.
					if(e.X - this.ClientRectangle.Left >= ((((LVVectorObject)mSelectedObject).Points[i].X +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
						&& e.X - this.ClientRectangle.Left <= ((((LVVectorObject)mSelectedObject).Points[i].X +  this.mCurrentX) * mZoomFactor) + OUTER_SELECTION_SIZE / 2 
						&& e.Y - this.ClientRectangle.Top >= ((((LVVectorObject)mSelectedObject).Points[i].Y + this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
						&& e.Y - this.ClientRectangle.Top <= ((((LVVectorObject)mSelectedObject).Points[i].Y + this.mCurrentY) * mZoomFactor) + OUTER_SELECTION_SIZE / 2)
					{
						mClickedArea = i;
						pointClicked = true;
					}
				}
				// Check if the center of the bounded rectangle drawn around the vector object was clicked
				if(!pointClicked)
				{
					if(e.X - this.ClientRectangle.Left >= ((((LVVectorObject)mSelectedObject).GetBoundingBox().X + (((LVVectorObject)mSelectedObject).GetBoundingBox().Width / 2) +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 
						&& e.X - this.ClientRectangle.Left <= ((((LVVectorObject)mSelectedObject).GetBoundingBox().X + (((LVVectorObject)mSelectedObject).GetBoundingBox().Width / 2) +  this.mCurrentX) * mZoomFactor) + OUTER_SELECTION_SIZE / 2 
						&& e.Y - this.ClientRectangle.Top >= ((((LVVectorObject)mSelectedObject).GetBoundingBox().Y + (((LVVectorObject)mSelectedObject).GetBoundingBox().Height / 2) + this.mCurrentY) * mZoomFactor)  - OUTER_SELECTION_SIZE / 2 
						&& e.Y - this.ClientRectangle.Top <= ((((LVVectorObject)mSelectedObject).GetBoundingBox().Y + (((LVVectorObject)mSelectedObject).GetBoundingBox().Height / 2) + this.mCurrentY) * mZoomFactor) + OUTER_SELECTION_SIZE / 2)
					{
						// The centre of a polyline, polygon or curve is the centre of its bounding
						// box. Points.Length is stored as a sentinel, one past the last point.
						mClickedArea = ((LVVectorObject)mSelectedObject).Points.Length;
						pointClicked = true;
					}
				}
			}
			return pointClicked;
		}
		
		/// <summary>
		/// Verify if the list of selected objects has changed or not
		/// </summary>
		/// <param name="paramNewObjectList">An arraylist that contains the list of 
		/// objects currently selected</param>
		/// <returns>True if the lists are the same, false else</returns>
		private bool CompareObject(ArrayList paramNewObjectList)
		{
			bool isSameObject = false;
			// The lists count as equal when they have the same length and every old item is found
			// somewhere in the new list, so order does not matter. Layers are matched by LayerId
			// and everything else by reference.
			if(mSelectedObjectList.Count == paramNewObjectList.Count)
			{
				// Will be used to go out of the loop if any item in both arrays doesnt match
				bool carryOn = true;
				// Cycle through the list the object selected and compare all 
				for(int j = 0; j < mSelectedObjectList.Count && carryOn != false; j++)
				{
					// carryOn is cleared before each search, so one old item with no match ends
					// the loop and makes the result false.
					carryOn = false;
					for(int i = 0; i < paramNewObjectList.Count; i++)
					{	
						if(mSelectedObjectList[j] is LVGraphicLayer && paramNewObjectList[i] is LVGraphicLayer)
						{
							if(((LVGraphicLayer)mSelectedObjectList[j]).LayerId == ((LVGraphicLayer)paramNewObjectList[i]).LayerId)
							{
								carryOn = true;
								break;
							}
						}
						else if(mSelectedObjectList[j] == paramNewObjectList[i])
						{
							carryOn = true;
							break;
						}
						
					}
				}
				if(carryOn)
				{
					isSameObject = true;
				}
			}
			return isSameObject;
		}
		
		/// <summary>
		/// Paint selection frame of visible objects on the display panel
		/// </summary>
		/// <param name="e"></param>
		private void DrawSelection(PaintEventArgs e)
		{
			bool isAllPointsSelectionNeeded = false;
			PointF[] pointsToDraw = null;
			// Case - Drawing an ellipse, test point, rectangle, multitext, banana, image
			if(mSelectedObject is LVDataPoint || mSelectedObject is LVRectangle ||
				mSelectedObject is LVMultiText || mSelectedObject is LVBanana ||
				mSelectedObject is LVBmpImage || mSelectedObject is LVImage ||
				mSelectedObject is LVEllipse || mSelectedObject is LVTestPoint )
			{
				isAllPointsSelectionNeeded = true;
				// Width and Height use for image, banana and rectangle object
				float width = 0;
				float height = 0;
				// Calculates the width and height of the rectangle
				if(mSelectedObject is LVRectangle)
				{
					width = ((LVRectangle)mSelectedObject).Width;
					height = ((LVRectangle)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVDataPoint)
				{
					width = ((LVDataPoint)mSelectedObject).Width;
					height = ((LVDataPoint)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVMultiText)
				{
					width = ((LVMultiText)mSelectedObject).Width;
					height = ((LVMultiText)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVBanana)
				{
					width = ((LVBanana)mSelectedObject).Width;
					height = ((LVBanana)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVBmpImage)
				{
					width = ((LVBmpImage)mSelectedObject).Width;
					height = ((LVBmpImage)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVImage)
				{
					width = ((LVImage)mSelectedObject).Width;
					height = ((LVImage)mSelectedObject).Height;
				}
				else if(mSelectedObject is LVEllipse)
				{
					width = ((LVEllipse)mSelectedObject).Width;
					height = ((LVEllipse)mSelectedObject).Height;
				}
				// Get the width and heigh of the test point vector object
				else if(mSelectedObject is LVTestPoint)
				{
					width = ((LVTestPoint)mSelectedObject).Radius * 2;
					height = ((LVTestPoint)mSelectedObject).Radius * 2;
				}
				// Set the points of the rectangle or test point to compare
				pointsToDraw = new PointF[5];
				pointsToDraw[0] =
					new PointF(((LVVectorObject)mSelectedObject).Points[0].X,((LVVectorObject)mSelectedObject).Points[0].Y);
				pointsToDraw[1] =
					new PointF(((LVVectorObject)mSelectedObject).Points[0].X + width, ((LVVectorObject)mSelectedObject).Points[0].Y);
				pointsToDraw[2] =
					new PointF(((LVVectorObject)mSelectedObject).Points[0].X,((LVVectorObject)mSelectedObject).Points[0].Y + height);
				pointsToDraw[3] =
					new PointF(((LVVectorObject)mSelectedObject).Points[0].X + width, ((LVVectorObject)mSelectedObject).Points[0].Y + height);
				pointsToDraw[4] =
					new PointF(((LVVectorObject)mSelectedObject).Points[0].X + (width / 2), ((LVVectorObject)mSelectedObject).Points[0].Y + (height / 2));
			}
			else if(mSelectedObject is LVVectorText)
			{
				pointsToDraw = new PointF[1];
				pointsToDraw[0] = new PointF(((LVVectorObject)mSelectedObject).Points[0].X, ((LVVectorObject)mSelectedObject).Points[0].Y);
			}
				// Case - Drawing a polygon, polyline, curve
			else
				if(mSelectedObject is LVPolygon || mSelectedObject is LVPolyline || mSelectedObject is LVCurve)
			{
				isAllPointsSelectionNeeded = true;
				// One extra slot at the end holds the bounding-box centre, so the centre is again
				// the last entry.
				pointsToDraw = new PointF[((LVVectorObject)mSelectedObject).Points.Length + 1];
				// Copy all the points of the selected object
				for(int i = 0; i < ((LVVectorObject)mSelectedObject).Points.Length; i++)
				{
					pointsToDraw.SetValue(((LVVectorObject)mSelectedObject).Points[i], i);
				}
				// Set a point to be drawn in the center of the bounded rectangle drawn in the vector object
				pointsToDraw.SetValue(new PointF(((LVVectorObject)mSelectedObject).GetBoundingBox().X + (((LVVectorObject)mSelectedObject).GetBoundingBox().Width / 2)
					, ((LVVectorObject)mSelectedObject).GetBoundingBox().Y + (((LVVectorObject)mSelectedObject).GetBoundingBox().Height / 2)), ((LVVectorObject)mSelectedObject).Points.Length);
			}
			if(pointsToDraw != null)
			{
				for(int i = 0; i < pointsToDraw.Length; i++)
				{
					// The last entry (the centre), and a vector text's only handle, are drawn as a
					// red square with a small white 4 px dot. All other handles are red rings with
					// a white inside 2 px in from each edge.
					if(isAllPointsSelectionNeeded && i == pointsToDraw.Length - 1 || mSelectedObject is LVVectorText) 
					{
						e.Graphics.FillRectangle(new SolidBrush(Color.Red)
							,((((PointF)pointsToDraw.GetValue(i)).X +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2
							, ((((PointF)pointsToDraw.GetValue(i)).Y +  this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2
							, OUTER_SELECTION_SIZE, OUTER_SELECTION_SIZE);
						e.Graphics.FillRectangle(new SolidBrush(Color.White)
							,((((PointF)pointsToDraw.GetValue(i)).X +  this.mCurrentX) * mZoomFactor) - (INNER_SELECTION_SIZE / 2)
							, ((((PointF)pointsToDraw.GetValue(i)).Y +  this.mCurrentY) * mZoomFactor) - (INNER_SELECTION_SIZE / 2)
							, INNER_SELECTION_SIZE, INNER_SELECTION_SIZE);
					}
					else
					{
						e.Graphics.FillRectangle(new SolidBrush(Color.Red)
							,((((PointF)pointsToDraw.GetValue(i)).X +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2
							, ((((PointF)pointsToDraw.GetValue(i)).Y +  this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2
							, OUTER_SELECTION_SIZE, OUTER_SELECTION_SIZE);
						e.Graphics.FillRectangle(new SolidBrush(Color.White)
							,((((PointF)pointsToDraw.GetValue(i)).X +  this.mCurrentX) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 + 2
							, ((((PointF)pointsToDraw.GetValue(i)).Y +  this.mCurrentY) * mZoomFactor) - OUTER_SELECTION_SIZE / 2 + 2
							, OUTER_SELECTION_SIZE - 4, OUTER_SELECTION_SIZE - 4);
					}
				}
			}
		}
	}
}
