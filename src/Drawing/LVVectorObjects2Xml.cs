using System;
using System.Drawing;
using System.Xml;
using System.Collections;
using System.Globalization;

namespace RaltaLia.Drawing
{
 	internal class LVVectorObjects2Xml
	{
		#region Export2Xml
		/// <summary>
		/// Export the vector objects contained within the vector layers to a valid XML drawing document
		/// </summary>
		/// <param name="layerArrayList">The LVGraphicLayer ArrayList</param>
		/// <returns>Drawing XML document</returns>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlDocument Export2Xml(ArrayList layerArrayList)
		{
			// The declaration must come before the root. DocumentElement is still null here, so
			// InsertBefore(declaration, null) appends the declaration as the first child, and
			// "drawing" is then appended after it.
			XmlDocument doc = new XmlDocument();

			// Create the XML declaration
			XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", String.Empty);
			XmlElement root = doc.DocumentElement;
			doc.InsertBefore(declaration, root);

			// Create the document's root node
			XmlElement drawingNode = doc.CreateElement("drawing");
			doc.AppendChild(drawingNode);

			XmlNode vectorObjectNode = null;

			// Go through all the layers in the ArrayList
			for(int i=0; i<layerArrayList.Count; i++)
			{
				// Go through the LVGraphicLayer vector objects..
				for(int j=0; j < ((LVGraphicLayer)(layerArrayList[i])).Count; j++)
				{
					// The type is matched by its short class name, so a subclass of
					// LVTextContainer falls to the else branch. A text container is flattened:
					// each object in its VectorObjectArray becomes its own child of "drawing". The
					// container itself gets no node.
					if (((LVGraphicLayer)(layerArrayList[i]))[j].GetType().Name == "LVTextContainer")
					{
						for (int k=0; k < ((LVTextContainer)(((LVGraphicLayer)(layerArrayList[i]))[j])).VectorObjectArray.Length; k++)
						{
							// Create the LVVectorObject node with a call
							vectorObjectNode = ((LVVectorObject)((LVTextContainer)(((LVGraphicLayer)(layerArrayList[i]))[j])).VectorObjectArray.GetValue(k)).Export2Xml(doc);
							
							// Add the node to the drawing node 
							drawingNode.AppendChild(vectorObjectNode);
						}
					}
					else
					{
						// Create the LVVectorObject node with a call
						vectorObjectNode = ((LVGraphicLayer)(layerArrayList[i]))[j].Export2Xml(doc);
							
						// Add the node to the drawing node 
						drawingNode.AppendChild(vectorObjectNode);
					}
				}
			}

			return doc;
		}
		#endregion

		#region TextObject Private Node Creation
		/// <summary>
		/// Creates an xml drawing node for the LVTextObject
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlNode CreateTextObjectNode(XmlDocument paramDoc, string paramObjectIdentity, string paramId, PointF[] paramCoordArray, 
			string paramText, string paramJustification, string paramFontName, float paramFontSize, string paramFontColor, string paramFontStyle, 
			bool paramIsShadowed, string paramLayer, string paramDrawingOrder, string paramTraductionkey, string paramTextContainerId, string paramOrder)
		{
			// Creates an LVTextObject Xml Node

			// Create the LVVectorObject node
			XmlNode vectorObjNode = CreateObjectNode(paramDoc, paramObjectIdentity);

			vectorObjNode.Attributes.Append(CreateAttribute(paramDoc, "id",paramId));
			
			// Create the PointF Nodes
			for(int i = 0; i < paramCoordArray.Length; i++)
			{
				// Y is negated, so a point (3.5, 10) is written as x="3.5" y="-10". The
				// "####0.######" format keeps up to six decimals and drops trailing zeros, e.g.
				// 1.2500000 -> "1.25". The format follows the current culture, and CreateCoordNode
				// turns any comma into a period.
				vectorObjNode.AppendChild(CreateCoordNode(paramDoc, 
					((PointF)paramCoordArray.GetValue(i)).X.ToString("####0.######"), 
					(-((PointF)paramCoordArray.GetValue(i)).Y).ToString("####0.######"), i.ToString()));
			}

			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"Text",paramText));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"Justification",paramJustification));
			// The font size is written twice, as TextHeight and as the Font size attribute. Both
			// use six fixed decimals with a period, e.g. 12 -> "12.000000", whatever the current
			// culture, as the readers parse them.
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"TextHeight",paramFontSize.ToString("####0.000000", CultureInfo.InvariantCulture)));
			
			string[] namesArray = {"name","size","color","style"};
			string[] valuesArray = {paramFontName, paramFontSize.ToString("####0.000000", CultureInfo.InvariantCulture), paramFontColor, paramFontStyle};
			vectorObjNode.AppendChild(CreateNodeWithXAttributes(paramDoc,"Font",namesArray,valuesArray));

			// Written "TRUE" or "FALSE", the upper case the readers compare with.
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "IsShadowed", paramIsShadowed.ToString().ToUpper()));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "Layer", paramLayer));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "DrawingOrder", paramDrawingOrder));
			// TraductionKey is emitted only when a key is given, and TextContainer only when a
			// container id is given. A null paramOrder is written as -1, the order of a text
			// with none set, which the readers parse back.
			if (paramTraductionkey != null)
			{
				vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "TraductionKey",paramTraductionkey));
			}
			if (paramTextContainerId != null)
			{
				string[] namesArray2 = {"id","order"};
				string[] valuesArray2 = {paramTextContainerId, paramOrder != null ? paramOrder : "-1"};
				vectorObjNode.AppendChild(CreateNodeWithXAttributes(paramDoc,"TextContainer",namesArray2,valuesArray2));
			}

			return vectorObjNode;
		}
		#endregion
		
		#region Various Object Private Node Creation
		/// <summary>
		/// Creates an xml drawing nodes for the LVRectangleObject, LVPolyLineObject or LVPolygonObject
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlNode CreateVariousObjectNode(XmlDocument paramDoc, string paramObjectIdentity, string paramId, PointF[] paramCoordArray, 
			string paramLineStyle, float paramLineWidth, string paramObjectStyle, 
			string paramPenColor, string paramBrushColor, string paramBrushType, bool paramIsShadowed, string paramLayer, string paramDrawingOrder )
		{
			// Create the object node
			XmlNode vectorObjNode = CreateObjectNode(paramDoc, paramObjectIdentity);

			vectorObjNode.Attributes.Append(CreateAttribute(paramDoc, "id",paramId));

			// Create the PointF Nodes
			for(int i = 0; i < paramCoordArray.Length; i++)
			{
				vectorObjNode.AppendChild(CreateCoordNode(paramDoc, 
					((PointF)paramCoordArray.GetValue(i)).X.ToString("####0.######"), 
					(-((PointF)paramCoordArray.GetValue(i)).Y).ToString("####0.######"), i.ToString()));
			}
			
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"LineStyle",paramLineStyle));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"LineWidth",paramLineWidth.ToString("####0.000000", CultureInfo.InvariantCulture)));
			
			// Only objects whose identity is exactly "SEGMENT" get StartArrow and EndArrow nodes
			// here, always set to "FALSE". Segments with real arrow values go through
			// CreateSegmentObjectNode.
			if (paramObjectIdentity == "SEGMENT")
			{
				vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"StartArrow","FALSE")); // Default value
				vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"EndArrow","FALSE")); // Default value
			}

			string[] namesArray = {"color","width"};
			string[] valuesArray = {paramPenColor, paramLineWidth.ToString("####0.000000", CultureInfo.InvariantCulture)};
			vectorObjNode.AppendChild(CreateNodeWithXAttributes(paramDoc,"Pen",namesArray,valuesArray));

			string[] namesArray2 = {"color","brushType"};
			string[] valuesArray2 = {paramBrushColor, paramBrushType};
			vectorObjNode.AppendChild(CreateNodeWithXAttributes(paramDoc,"Brush",namesArray2,valuesArray2));

			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"ObjectStyle",paramObjectStyle));

			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "IsShadowed", paramIsShadowed.ToString().ToUpper()));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "Layer", paramLayer));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "DrawingOrder", paramDrawingOrder));

			return vectorObjNode;
		}
		#endregion

		#region SegmentObject Private Node Creation
		/// <summary>
		/// Creates an xml drawing node for the LVSegmentObject
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlNode CreateSegmentObjectNode(XmlDocument paramDoc, string paramObjectIdentity, string paramId, PointF[] paramCoordArray,
			string paramLineStyle, float paramLineWidth, string paramHasStartArrow, string paramHasEndArrow, string paramPenColor, 
			bool paramIsShadowed, string paramLayer, string paramDrawingOrder)
		{
			// Create the segment node
			XmlNode vectorObjNode = CreateObjectNode(paramDoc, paramObjectIdentity);

			vectorObjNode.Attributes.Append(CreateAttribute(paramDoc, "id",paramId));

			// Create the PointF Nodes
			for(int i = 0; i < paramCoordArray.Length; i++)
			{
				vectorObjNode.AppendChild(CreateCoordNode(paramDoc, 
					((PointF)paramCoordArray.GetValue(i)).X.ToString("####0.######"), 
					(-((PointF)paramCoordArray.GetValue(i)).Y).ToString("####0.######"), i.ToString()));
			}
			
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"LineStyle",paramLineStyle));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"LineWidth",paramLineWidth.ToString("####0.000000", CultureInfo.InvariantCulture)));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"StartArrow",paramHasStartArrow));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"EndArrow",paramHasEndArrow));

			string[] namesArray = {"color","width"};
			string[] valuesArray = {paramPenColor, paramLineWidth.ToString("####0.000000", CultureInfo.InvariantCulture)};
			vectorObjNode.AppendChild(CreateNodeWithXAttributes(paramDoc,"Pen",namesArray,valuesArray));

			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "IsShadowed", paramIsShadowed.ToString().ToUpper()));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "Layer", paramLayer));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "DrawingOrder", paramDrawingOrder));

			return vectorObjNode;
		}
		#endregion
		
		#region CurveObject Private Node Creation
		/// <summary>
		/// Creates an xml drawing node for the LVCurveObject
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlNode CreateCurveObjectNode(XmlDocument paramDoc, string paramObjectIdentity, string paramId, PointF[] paramCoordArray,
			string paramLineStyle, float paramLineWidth, float paramTension, string paramPenColor, 
			bool paramIsShadowed, string paramLayer, string paramDrawingOrder)
		{
			// Create the curve node
			XmlNode vectorObjNode = CreateObjectNode(paramDoc, paramObjectIdentity);

			vectorObjNode.Attributes.Append(CreateAttribute(paramDoc, "id",paramId));

			// Create the PointF Nodes
			for(int i = 0; i < paramCoordArray.Length; i++)
			{
				vectorObjNode.AppendChild(CreateCoordNode(paramDoc, 
					((PointF)paramCoordArray.GetValue(i)).X.ToString("####0.######"), 
					(-((PointF)paramCoordArray.GetValue(i)).Y).ToString("####0.######"), i.ToString()));
			}
			
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"LineStyle",paramLineStyle));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"LineWidth",paramLineWidth.ToString("####0.000000", CultureInfo.InvariantCulture)));
			// Tension uses the default float format, not the fixed one, with a period.
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"TENSION",paramTension.ToString(CultureInfo.InvariantCulture)));

			string[] namesArray = {"color","width"};
			string[] valuesArray = {paramPenColor, paramLineWidth.ToString("####0.000000", CultureInfo.InvariantCulture)};
			vectorObjNode.AppendChild(CreateNodeWithXAttributes(paramDoc,"Pen",namesArray,valuesArray));

			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "IsShadowed", paramIsShadowed.ToString().ToUpper()));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "Layer", paramLayer));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "DrawingOrder", paramDrawingOrder));

			return vectorObjNode;
		}
		#endregion

		#region CircleObject Private Node Creation
		/// <summary>
		/// Creates an xml drawing node for the LVCircleObject
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlNode CreateCircleObjectNode(XmlDocument paramDoc, string paramObjectIdentity, string paramId, PointF paramCoord, 
			string paramLineStyle, float paramLineWidth, string paramObjectStyle, float paramRadius,
			string paramPenColor, float paramPenWidth, string paramBrushColor, string paramBrushType, bool paramIsShadowed, string paramLayer, string paramDrawingOrder)
		{
			// Create the ellipse node
			XmlNode vectorObjNode = CreateObjectNode(paramDoc, paramObjectIdentity);

			vectorObjNode.Attributes.Append(CreateAttribute(paramDoc, "id",paramId));

			// Create the PointF Nodes
			vectorObjNode.AppendChild(CreateCoordNode(paramDoc, 
				paramCoord.X.ToString(), 
				(-paramCoord.Y).ToString(), "0"));

			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"LineStyle",paramLineStyle));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"LineWidth",paramLineWidth.ToString("####0.000000", CultureInfo.InvariantCulture)));
			
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"ObjectStyle",paramObjectStyle));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"Radius",paramRadius.ToString("####0.######", CultureInfo.InvariantCulture)));
			
			string[] namesArray = {"color","width"};
			string[] valuesArray = {paramPenColor, paramPenWidth.ToString("####0.######", CultureInfo.InvariantCulture)};
			vectorObjNode.AppendChild(CreateNodeWithXAttributes(paramDoc,"Pen",namesArray,valuesArray));

			string[] namesArray2 = {"color","brushType"};
			string[] valuesArray2 = {paramBrushColor, paramBrushType};
			vectorObjNode.AppendChild(CreateNodeWithXAttributes(paramDoc,"Brush",namesArray2,valuesArray2));

			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "IsShadowed", paramIsShadowed.ToString().ToUpper()));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "Layer", paramLayer));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "DrawingOrder", paramDrawingOrder));

			return vectorObjNode;
		}
		#endregion

		#region ImageObject Private Node Creation
		/// <summary>
		/// Creates an xml drawing node for the LVImageObject
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlNode CreateImageObjectNode(XmlDocument paramDoc, string paramObjectIdentity, string paramId, PointF[] paramCoordArray, string paramPath, 
			string paramLayer, string paramDrawingOrder)
		{
			// Create the image node
			XmlNode vectorObjNode = CreateObjectNode(paramDoc, paramObjectIdentity);

			vectorObjNode.Attributes.Append(CreateAttribute(paramDoc, "id",paramId));


			// Create the PointF Nodes
			for(int i = 0; i < paramCoordArray.Length; i++)
			{
				// Image corners use the default float ToString rather than the fixed six-decimal
				// format used for shapes.
				vectorObjNode.AppendChild(CreateCoordNode(paramDoc, 
					((PointF)paramCoordArray.GetValue(i)).X.ToString(), 
					(-((PointF)paramCoordArray.GetValue(i)).Y).ToString(), i.ToString()));
			}
			
			
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc,"Path",paramPath));

			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "Layer", paramLayer));
			vectorObjNode.AppendChild(CreateNodeWithAttribute(paramDoc, "DrawingOrder", paramDrawingOrder));

			return vectorObjNode;
		}
		#endregion

		#region Generic Private Node Creation
		/// <summary>
		/// Creates a generic drawing object node
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlNode CreateObjectNode(XmlDocument paramDoc, string paramObjectIdentity)
		{
			// An empty namespace URI puts the element in no namespace, under the given identity as
			// its name.
			XmlNode vectorObjNode = paramDoc.CreateNode(XmlNodeType.Element, paramObjectIdentity, string.Empty);
			return vectorObjNode;
		}

		/// <summary>
		/// Creates an Xml Attribute
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlAttribute CreateAttribute(XmlDocument paramDoc, string paramId, string paramValue)
		{
			XmlAttribute attribute = paramDoc.CreateAttribute(paramId);
			attribute.Value = paramValue;
			return attribute;		
		}
		#endregion

		#region PointF, View Generic Private Nodes
		/// <summary>
		/// Creates a node with one attribute
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlNode CreateNodeWithAttribute(XmlDocument paramDoc, string paramNode, string paramValue)
		{
			// Create a node with one attribute named "value"
			XmlNode xmlNode = paramDoc.CreateNode(XmlNodeType.Element, paramNode, string.Empty);
				
			// Every simple property node holds its content in a single "value" attribute, e.g.
			// <Layer value="..."/>.
			xmlNode.Attributes.Append(CreateAttribute(paramDoc, "value",paramValue));

			return xmlNode;
		}

		/// <summary>
		/// Creates a node with many attributes
		/// </summary>
		private static XmlNode CreateNodeWithXAttributes(XmlDocument paramDoc, string paramNode, string[] paramNameArray, string[] paramValueArray)
		{
			// Create a node with many attribute as specified
			XmlNode xmlNode = paramDoc.CreateNode(XmlNodeType.Element, paramNode, string.Empty);

			// Create the many attributes and append them to the parentNode
			for(int i=0; i < paramNameArray.Length ; i++)
			{
				// The two arrays are paired by index, so names must not outnumber values. A null
				// value throws on ToString.
				xmlNode.Attributes.Append(CreateAttribute(paramDoc,paramNameArray.GetValue(i).ToString(), paramValueArray.GetValue(i).ToString()));
			}

			return xmlNode;
		}

		/// <summary>
		/// Creates a Coordinate node
		/// </summary>
		private static XmlNode CreateCoordNode(XmlDocument paramDoc, string paramX, string paramY, string paramIndex)
		{
			// Creates a 'Coordinate' node with 3 attributes
			XmlNode coordNode = paramDoc.CreateNode(XmlNodeType.Element, "Coordinate", string.Empty);

			// If there is a comma permute it with a period
			paramX = paramX.Replace(",", ".");
			paramY = paramY.Replace(",", ".");
			
			// Attach all the attributes to the "Coordinate" node
			coordNode.Attributes.Append(CreateAttribute(paramDoc, "n", paramIndex));
			coordNode.Attributes.Append(CreateAttribute(paramDoc, "x", paramX));
			coordNode.Attributes.Append(CreateAttribute(paramDoc, "y", paramY));

			return coordNode;
		}
		#endregion

		/// <summary>
		/// Sorts the xml document by DrawingOrder
		/// </summary>
		/// <param name="paramXmlDocument"></param>
		/// <returns>Sorted xmldocument</returns>
		[System.Runtime.InteropServices.ComVisible(true)]
		public static XmlDocument SortNodes(XmlDocument paramXmlDocument)
		{
			// Parsing uses a fixed en-US format with "." as the decimal separator, so "2.5" reads
			// as 2.5 under any thread culture once commas have been turned into periods.
			NumberFormatInfo usFormat = new CultureInfo("en-US", false).NumberFormat;
			usFormat.NumberDecimalSeparator = ".";

			// Both arrays are sized to the number of children of "drawing". Index i in
			// t_orderArray holds the sort key for the node at index i in t_nodeArray. If the
			// document has no "drawing" element, this throws.
			XmlNode[] t_nodeArray = new XmlNode[paramXmlDocument["drawing"].ChildNodes.Count];
			float[] t_orderArray = new float[paramXmlDocument["drawing"].ChildNodes.Count];

			// go through the drawing node child nodes (vector objects)
			for (int i = 0; i < paramXmlDocument["drawing"].ChildNodes.Count; i++)
			{
				t_nodeArray[i] = paramXmlDocument["drawing"].ChildNodes[i];

				// go through the vector object child nodes
				for (int j = 0; j < paramXmlDocument["drawing"].ChildNodes[i].ChildNodes.Count; j++)
				{
					// if this node is the DrawingOrder..
					if (paramXmlDocument["drawing"].ChildNodes[i].ChildNodes[j].Name == "DrawingOrder")
					{
						// Permute the comma with a period
						int comma = -1;
						// A DrawingOrder node without a "value" attribute makes this throw.
						string value = paramXmlDocument["drawing"].ChildNodes[i].ChildNodes[j].Attributes["value"].Value.Trim();
						comma = value.IndexOf(",");
						if (comma != -1)								
						{
							value = value.Replace(",", ".");
						}

						// The normalised value is written back into the document, so the
						// DrawingOrder attribute is changed even where the caller only wanted a
						// sort.
						paramXmlDocument["drawing"].ChildNodes[i].ChildNodes[j].Attributes["value"].Value = value;

						// Write down the drawing order (float)
						t_orderArray[i] = float.Parse(paramXmlDocument["drawing"].ChildNodes[i].ChildNodes[j].Attributes["value"].Value.Trim(), usFormat);
					}
				}
			}

			// Sort the XmlNodes
			Array.Sort(t_orderArray, t_nodeArray);

			// Go trough the arrays and put the nodes in their rightful place
			for (int i = 0; i < t_nodeArray.Length; i++)
			{
				// Each sorted node is imported and swapped in for whatever child now sits at
				// position i. Later positions are still untouched when replaced, so every original
				// child ends up exactly once in sorted order. ImportNode copies a node from the
				// same document, and a node that is already in place replaces itself with its
				// copy.
				paramXmlDocument["drawing"].ReplaceChild(paramXmlDocument.ImportNode(t_nodeArray[i], true), paramXmlDocument["drawing"].ChildNodes[i]);
			}

			return paramXmlDocument;
		}
	}
}
