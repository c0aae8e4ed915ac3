using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Xml;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// composite made of several vector objects
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
			[ComVisible(false)]
	internal class LVCommonComposite : LVComposite
	{
		#region public methods
		/// <summary>
		/// constructor creating an instance using an array of LVVectorObject
		/// </summary>
		/// <param name="paramLVVectorObject">the LVVectorObject array contained in the composite</param>
		public LVCommonComposite(LVVectorObject[] paramLVVectorObject)
		{
			mIsVisible = true;
			// The array is stored as given, not copied, so later changes by the caller show up in
			// the composite.
			mLVVectorObjectArray = paramLVVectorObject;
			mIsEnabled=true;
		}

		/// <summary>
		/// constructor creating an instance using an array of xmlNodes(single selection)
		/// </summary>
		/// <param name="paramXmlNode">the xmlNodes represent the common composite</param>
		/// <param name="paramZoomFactor">parameter not used</param>
		public LVCommonComposite(XmlNode[] paramXmlNode, float paramZoomFactor)
		{
			mIsVisible = true;
			// Each XML node maps to one element in the same position, under the names the layer
			// loader reads. An unknown node name leaves a null entry, and Draw or IsPointOver then
			// throws on it.
			LVVectorObject[] tempLVVOA = new LVVectorObject[paramXmlNode.Length];
			for(int i=0;i<paramXmlNode.Length;i++)
			{
				// The composite takes the number its members name in their Composite child.
				if (paramXmlNode[i]["Composite"] != null)
				{
					mId = Int32.Parse(paramXmlNode[i]["Composite"].Attributes["n"].Value);
				}
				if (paramXmlNode[i].Name == "TEXT")
				{
					tempLVVOA.SetValue(new LVVectorText((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "MULTITEXT")
				{
					tempLVVOA.SetValue(new LVMultiText((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "RECTANGLE")
				{
					tempLVVOA.SetValue(new LVRectangle((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "DATAPOINT")
				{
					tempLVVOA.SetValue(new LVDataPoint((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "CURVE")
				{
					tempLVVOA.SetValue(new LVCurve((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "CIRCLE")
				{
					tempLVVOA.SetValue(new LVEllipse((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "SEGMENT")
				{
					// A SEGMENT with ObjectStyle "FULL" (any case) becomes a filled polygon;
					// otherwise it is an open polyline. If several ObjectStyle children are
					// present, any FULL wins.
					bool isFullStyle = false;
					for(int j=0;j<paramXmlNode[i].ChildNodes.Count;j++)
					{
						if((paramXmlNode[i].ChildNodes[j].Name == "ObjectStyle") && 
							paramXmlNode[i].ChildNodes[j].Attributes["value"].Value.ToUpper() == "FULL")
						{
							isFullStyle = true;
						}
					}
					if(isFullStyle)
						tempLVVOA.SetValue(new LVPolygon((XmlNode)paramXmlNode.GetValue(i)),i);
					else
						tempLVVOA.SetValue(new LVPolyline((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "BANANA")
				{
					tempLVVOA.SetValue(new LVBanana((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "IMAGE")
				{
					tempLVVOA.SetValue(new LVImage((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if(paramXmlNode[i].Name == "BMPIMAGE")
				{
					tempLVVOA.SetValue(new LVBmpImage((XmlNode)paramXmlNode.GetValue(i)),i);
				}
				else if (paramXmlNode[i].Name == "TESTPOINT")
				{
					tempLVVOA.SetValue(new LVTestPoint((XmlNode)paramXmlNode.GetValue(i)),i);
				}
                else if (paramXmlNode[i].Name == "TRIANGLE")
                {
                    // TRIANGLE has no class of its own and loads as a polygon.
                    tempLVVOA.SetValue(new LVPolygon((XmlNode)paramXmlNode.GetValue(i)), i);
                }
			}
			mLVVectorObjectArray = tempLVVOA;
			mIsEnabled=true;
		}

		/// <summary>
		/// draws the composite, the method will draw all the components within the composite
		/// </summary>
		/// <param name="paramDrawingEngine">IDrawingEngine instance</param>
		[ComVisible(true)]
		public override void Draw(IDrawingEngine paramDrawingEngine)
		{
			if(mIsVisible)
			{
				// The return value is unused; every child asks the engine for its own Graphics.
				paramDrawingEngine.GetGraphics();
				// Children draw in array order, so later elements paint over earlier ones.
				for(int i=0;i<mLVVectorObjectArray.Length;i++)
				{
					((LVVectorObject)mLVVectorObjectArray.GetValue(i)).Draw(paramDrawingEngine);
				}
			}
		}

		/// <summary>
		/// find whether a specific coordinate/point is located within/over the composite
		/// </summary>
		/// <param name="x">x coordinate</param>
		/// <param name="y">y coordinate</param>
		/// <param name="rect">the rectangle constructed by the left-top point and right-bottom point, used when popup</param>
		/// <param name="zoomFactor">size of the zoom lens</param>
		/// <param name="currentX">horizontal offset of the view</param>
		/// <param name="currentY">vertical offset of the view</param>
		/// <param name="g">graphics passed on to the components</param>
		/// <returns>true if the point is over any component</returns>
		[ComVisible(true)]
		public override bool IsPointOver(int x, int y, Rectangle rect, float zoomFactor, float currentX, float currentY, Graphics g)
		{
			bool overFlag = false;
			// Does not stop at the first hit, so every child's hit test always runs.
			for(int i=0;i<mLVVectorObjectArray.Length;i++)
			{
				if(((LVVectorObject)mLVVectorObjectArray.GetValue(i)).IsPointOver(x,y,rect,zoomFactor,currentX,currentY, g))
				{
					overFlag = true;
				}
			}
			return overFlag;
		}

		/// <summary>
		/// the composite is not exported by itself: each component is written as its own node
		/// with a Composite child giving the composite's number and the component's order
		/// </summary>
		/// <param name="aXmlDoc">xml document</param>
		/// <returns>a fragment holding the components' nodes</returns>
		[ComVisible(true)]
		public override XmlNode Export2Xml(XmlDocument aXmlDoc)
		{
			XmlNode xmlNode = aXmlDoc.CreateDocumentFragment();
			for(int i=0;i<mLVVectorObjectArray.Length;i++)
			{
				XmlNode componentNode = mLVVectorObjectArray[i].Export2Xml(aXmlDoc);
				XmlNode compositeNode = LVVectorObjects2Xml.CreateObjectNode(aXmlDoc, "Composite");
				compositeNode.Attributes.Append(LVVectorObjects2Xml.CreateAttribute(aXmlDoc, "n", mId.ToString()));
				compositeNode.Attributes.Append(LVVectorObjects2Xml.CreateAttribute(aXmlDoc, "order", i.ToString()));
				componentNode.AppendChild(compositeNode);
				xmlNode.AppendChild(componentNode);
			}
			return xmlNode;
		}
		#endregion public methods
	}
}
