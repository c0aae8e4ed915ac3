/*
 * Builds layered graphic objects from an XML drawing whose root holds a flat list of LAYER
 * elements and object elements, each object naming its layer in a Layer child. XmlExport takes
 * each LAYER in document order and scans all other children for objects on that layer. It builds
 * plain objects directly, choosing the class by element name. Objects linked to a composite or a
 * text container are handed to the private helpers, which build the whole group at once. The ids
 * of composites and containers already built are kept for the whole call, so each group is created
 * only once.
 */
namespace RaltaLia.Drawing
{
	using System;
	using System.Xml;
	using System.Collections;
	using System.Drawing;

	internal class LVXml2LVVectorObject
	{
		/// <summary>
		/// Returns an ArrayList of LVGraphicLayer, one per LAYER element, in document order. A
		/// document without a drawing root, a LAYER without an id or without two children carrying
		/// a value attribute, or an object missing an attribute read below makes the lookup or
		/// parse throw.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public ArrayList XmlExport(XmlDocument paramXmlDoc, float paramZoomFactor)
		{
			// Tableau des TextContainer
			ArrayList mTextContainerArrayList = new ArrayList();
			// Tableau des compositions
			ArrayList mCompositeArrayList = new ArrayList();
			// Tableau des calques
			XmlNodeList mLayerNodeList = paramXmlDoc["drawing"].ChildNodes;
			ArrayList mLayerArrayList = new ArrayList();

			// Boucle de traitement
			for(int i=0;i<mLayerNodeList.Count;i++)
			{
				// Classe un nouveau calque calque
				if(mLayerNodeList[i].Name == "LAYER")
				{
					// The parsed id only builds the layer. Matching at the Layer children below
					// compares trimmed strings, so an object whose value reads 07 does not join
					// layer 7.
					int lId = Int32.Parse(mLayerNodeList[i].Attributes["id"].Value);
					// Scales are read by position: the first child gives X and the second gives Y,
					// whatever their names. They are written with a period whatever the culture.
					float lScaleX = (float) Single.Parse(mLayerNodeList[i].ChildNodes[0].Attributes["value"].Value, System.Globalization.CultureInfo.InvariantCulture);
					float lScaleY = (float) Single.Parse(mLayerNodeList[i].ChildNodes[1].Attributes["value"].Value, System.Globalization.CultureInfo.InvariantCulture);
					LVGraphicLayer mGraphicLayer = new LVGraphicLayer(lScaleX, lScaleY, lId);
					// Boucle d'extraction des objets de chaque calque
					for(int j=0;j<mLayerNodeList.Count;j++)
					{						
						if(mLayerNodeList[j].Name != "LAYER")
						{
							for(int k=0;k<mLayerNodeList[j].ChildNodes.Count;k++)
							{
								// An object joins this layer when one of its children is named
								// Layer and its value, trimmed, equals the LAYER id.
								if(mLayerNodeList[j].ChildNodes[k].Name == "Layer" && mLayerNodeList[j].ChildNodes[k].Attributes["value"].Value.Trim() == mLayerNodeList[i].Attributes["id"].Value.Trim())
								{
									int lCompositeId = -1;
									string lTextContainerId = "";
									// Composite membership is checked first, so an object linked
									// to both a composite and a text container goes into the
									// composite. The text container lookup only runs when
									// VerifyComposite returns -1.
									lCompositeId = VerifyComposite(mLayerNodeList[j].ChildNodes);
									if(lCompositeId == -1) // Si l'objet n'est pas un composite
									{
										lTextContainerId = VerifyTextContainer(mLayerNodeList, j);
									}
									// A group is not added member by member: the first member met
									// builds the whole group, and later members find its id
									// already recorded and add nothing.
									if(lCompositeId != -1 || lTextContainerId != "") // Si l'objet est le fils d'un composite ou d'un text container
									{
										if(lCompositeId != -1)
										{
											// The id list lives for the whole call, not per layer.
											// A composite whose members sit on several layers is
											// therefore built once, into the first LAYER in
											// document order that holds any of them.
											bool mIsWrote = false;
											for(int m=0;m<mCompositeArrayList.Count;m++)
											{
												if(lCompositeId == (int)mCompositeArrayList[m])
												{
													mIsWrote = true;
												}
											}
											if(!mIsWrote)
											{
												// Members are gathered from the whole document,
												// whatever their layer, and sorted by their order
												// attribute.
												XmlNode[] lTempXmlNode = GetComposite(mLayerNodeList, 0, lCompositeId);
												// Only composites receive paramZoomFactor; every
												// other object is built from its XML node alone.
												mGraphicLayer.Add(new LVCommonComposite(lTempXmlNode, paramZoomFactor));
												mCompositeArrayList.Add(lCompositeId);
											}
										}
										else if(lTextContainerId != "")
										{
											bool mIsWrote = false;
											for(int m=0;m<mTextContainerArrayList.Count;m++)
											{
												if(lTextContainerId == mTextContainerArrayList[m].ToString())
												{
													mIsWrote = true;
												}
											}
											if(!mIsWrote)
											{
												XmlNode[] lTempXmlNode = GetTextContainerContent(mLayerNodeList, lTextContainerId);
												XmlNode lTextCont = GetTextContainer(mLayerNodeList, lTextContainerId);
												// The container shape goes at index 0 and its sorted
												// members follow from index 1. For the id
												// RECTANGLE12 with two linked texts, the array holds
												// three nodes: the RECTANGLE with id 12, then the
												// two texts.
												XmlNode[] lTempXmlNodeEnd = new XmlNode[lTempXmlNode.Length+1];
												lTempXmlNodeEnd.SetValue(lTextCont, 0);
												for(int c = 0; c < lTempXmlNode.Length; c++)
												{
													lTempXmlNodeEnd.SetValue(lTempXmlNode.GetValue(c), c+1);
												}
												mGraphicLayer.Add(new LVTextContainer(lTempXmlNodeEnd));
												mTextContainerArrayList.Add(lTextContainerId);
											}
										}											
									}	
									else
									{
										// Verification de l'objet des rectangles, cercles, bananes pas reconnu
										// Objects ne faisant pas parti d'un compositeVerify non recommu
										if(mLayerNodeList[j].Name == "TEXT")
										{
											// Ungrouped objects are dispatched by element name; a
											// name that matches no branch adds nothing.
											mGraphicLayer.Add(new LVVectorText(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "MULTITEXT")
										{
											mGraphicLayer.Add(new LVMultiText(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "RECTANGLE")
										{
											mGraphicLayer.Add(new LVRectangle(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "DATAPOINT")
										{
											mGraphicLayer.Add(new LVDataPoint(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "BANANA")
										{
											mGraphicLayer.Add(new LVBanana(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "CURVE")
										{
											mGraphicLayer.Add(new LVCurve(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "SEGMENT")
										{
											// A TENSION child makes the segment a curve even when
											// an ObjectStyle child is also present. An ObjectStyle
											// child alone makes it a polygon, and neither makes it
											// a polyline.
											bool lTensionTrouve = false;
											bool lStyleTrouve = false;
											for(int n=0;n<mLayerNodeList[j].ChildNodes.Count;n++)
											{
												if(mLayerNodeList[j].ChildNodes[n].Name == "TENSION")
												{
													lTensionTrouve = true;
												}
												if(mLayerNodeList[j].ChildNodes[n].Name == "ObjectStyle")
												{
													lStyleTrouve = true;
												}
											}
											if(lTensionTrouve)
											{
												mGraphicLayer.Add(new LVCurve(mLayerNodeList[j]));
											}
											else if(lStyleTrouve)
											{
												mGraphicLayer.Add(new LVPolygon(mLayerNodeList[j]));
											}
											else
											{
												mGraphicLayer.Add(new LVPolyline(mLayerNodeList[j]));
											}
										}
										else if(mLayerNodeList[j].Name == "TRIANGLE")
										{
											mGraphicLayer.Add(new LVPolygon(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "CIRCLE")
										{
											mGraphicLayer.Add(new LVEllipse(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "IMAGE")
										{
											mGraphicLayer.Add(new LVImage(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "BMPIMAGE")
										{
											mGraphicLayer.Add(new LVBmpImage(mLayerNodeList[j]));
										}
										else if(mLayerNodeList[j].Name == "TESTPOINT")
										{
											mGraphicLayer.Add(new LVTestPoint(mLayerNodeList[j]));
										}
									}
								}
							}
						}
					}
					// Ajoute le calque dans le tableau des calques
					mLayerArrayList.Add(mGraphicLayer);
				}
			}
			return mLayerArrayList;
		}

		/*
		 * Verifie si un objet(Rectangle, Circle,...) est le fils d'un TextContainer.
		 * Si oui, un String contenant le type de l'objet + id est retourne,
		 * sinon, un String vide est retourne.
		 * */
		static private string VerifyTextContainer(XmlNodeList paramNodeList, int paramIndice)
		{
			// The result doubles as the container id. For a shape it is the element name joined to
			// its id, so a RECTANGLE with id 12 gives RECTANGLE12, kept only when some node has a
			// TextContainer child with exactly that id. For a TEXT it is the id of its first
			// TextContainer child. Any other element gives the empty string.
			string mResult = "";
			if(	paramNodeList[paramIndice].Name == "RECTANGLE" ||
				paramNodeList[paramIndice].Name == "CIRCLE" ||
				paramNodeList[paramIndice].Name == "BANANA")
			{
				bool mTextContainerTrouve = false;
				mResult = paramNodeList[paramIndice].Name;
				mResult += paramNodeList[paramIndice].Attributes["id"].Value;
				// Verification s'il y a un TextContainer pour l'objet courant
				for(int i=0;i<paramNodeList.Count && !mTextContainerTrouve;i++)
				{
					for(int j=0;j<paramNodeList[i].ChildNodes.Count;j++)
					{
						if(	paramNodeList[i].ChildNodes[j].Name == "TextContainer" && 
							paramNodeList[i].ChildNodes[j].Attributes["id"].Value == mResult ) 
						{
							mTextContainerTrouve = true;
						}
					}
				}
				if(!mTextContainerTrouve)
				{
					mResult = "";
				}
			}
			else if(paramNodeList[paramIndice].Name == "TEXT") // Si l'objet est un texteVect
			{
				// Verification s'il y a un TextContainer pour l'objet courant
				for(int j=0;j<paramNodeList[paramIndice].ChildNodes.Count && mResult == "";j++)
				{
					if(paramNodeList[paramIndice].ChildNodes[j].Name == "TextContainer")
					{
						mResult = paramNodeList[paramIndice].ChildNodes[j].Attributes["id"].Value;
					}
				}
			}
			return mResult;
		}

		/*
		 * Retourne le contenu d'un TextContainer.
		 */
		static private XmlNode[] GetTextContainerContent(XmlNodeList paramNodeList, string paramTextContainerId)
		{
			ArrayList lTempArray = new ArrayList();
			ArrayList lOrderArray = new ArrayList();
			
			// Collects every node, of any element name and on any layer, that has a TextContainer
			// child with this exact id. If a node has several such children, the order of the last
			// one is used.
			for(int i=0;i<paramNodeList.Count;i++)
			{
				float lOrder = -1;
				bool lIsTextContainer = false;
				for(int j = 0; j < paramNodeList[i].ChildNodes.Count; j ++)
				{
					if(paramNodeList[i].ChildNodes[j].Name == "TextContainer" && paramNodeList[i].ChildNodes[j].Attributes["id"].Value == paramTextContainerId)
					{
						lIsTextContainer = true;
						// Parsed with the current thread culture; a missing order attribute
						// throws.
						lOrder = (float)Single.Parse(paramNodeList[i].ChildNodes[j].Attributes["order"].Value);
					}
				}

				if(lIsTextContainer)
				{
					lTempArray.Add(paramNodeList[i]);
					lOrderArray.Add(lOrder);
				}
			}
			XmlNode[] lTempReturnValue = new XmlNode[lTempArray.Count];
			float[] lTempOrder = new float[lOrderArray.Count];
			for(int i = 0; i < lTempArray.Count; i ++)
			{
				lTempReturnValue.SetValue(lTempArray[i], i);
				lTempOrder.SetValue(lOrderArray[i], i);
			}
			// Array.Sort reorders the nodes along with their order keys, smallest first. The sort
			// is not stable, so members with equal order may come out in any relative order.
			Array.Sort(lTempOrder, lTempReturnValue);
			return lTempReturnValue;
		}

		/*
		 * Retourne le textContainer a partir d'un texteContainerId
		 * */
		static private XmlNode GetTextContainer(XmlNodeList paramNodeList, string paramTextContainerId)
		{
			string lCurrentObject = "";
			ArrayList lTempArray = new ArrayList();
			int mIndice = 0;
			bool mCompositeTrouve = false;
			// Verification du type de l'objet
			if(paramTextContainerId.StartsWith("RECTANGLE".Substring(0, 4)))
			{
				lCurrentObject = "RECTANGLE";
			}
			else if(paramTextContainerId.StartsWith("CIRCLE".Substring(0, 4)))
			{
				lCurrentObject = "CIRCLE";
			}
			else if(paramTextContainerId.StartsWith("BANANA".Substring(0, 4)))
			{
				lCurrentObject = "BANANA";
			}
			// Remet le id de l'objet a sa source
			paramTextContainerId = paramTextContainerId.Remove(0, lCurrentObject.Length);
			while(mIndice < paramNodeList.Count && !mCompositeTrouve)
			{
				if(paramNodeList[mIndice].Name == lCurrentObject)
				{
					if(paramNodeList[mIndice].Attributes["id"].Value == paramTextContainerId)
					{
						mCompositeTrouve = true;
					}
				}
				if(!mCompositeTrouve)
				{
					mIndice ++;
				}
			}
			return paramNodeList[mIndice];
		}

		/*
		 * Verifie si le noeud courant pointe sur un composite, si ce n'est pas un composite, Return(-1)
		 */
		static private int VerifyComposite(XmlNodeList paramNodeList)
		{
			int mResult = -1;
			// Returns the n attribute of the first Composite child, parsed as an integer. -1 means
			// no composite, so a composite numbered -1 cannot be told apart from none.
			for(int i=0;i<paramNodeList.Count && mResult == -1;i++)
			{
				if(paramNodeList[i].Name == "Composite")
				{
					mResult = Int32.Parse(paramNodeList[i].Attributes["n"].Value);
				}
			}
			return mResult;
		}

		/// <summary>
		/// Gathers members the same way as GetTextContainerContent, but matches on the Composite
		/// child's n value as a parsed integer. The scan starts at paramIndice, which XmlExport
		/// passes as 0 so the whole list is searched.
		/// </summary>
		static private XmlNode[] GetComposite(XmlNodeList paramNodeList, int paramIndice, int paramCompositeId)
		{
			ArrayList lTempArray = new ArrayList();
			ArrayList lOrderArray = new ArrayList();
			
			for(int i=paramIndice;i<paramNodeList.Count;i++)
			{
				float lOrder = -1;
				bool lIsComposite = false;
				for(int j = 0; j < paramNodeList[i].ChildNodes.Count; j ++)
				{
					if(paramNodeList[i].ChildNodes[j].Name == "Composite" && Int32.Parse(paramNodeList[i].ChildNodes[j].Attributes["n"].Value) == paramCompositeId)
					{
						lIsComposite = true;
						lOrder = (float)Single.Parse(paramNodeList[i].ChildNodes[j].Attributes["order"].Value);
					}
				}

				if(lIsComposite)
				{
					lTempArray.Add(paramNodeList[i]);
					lOrderArray.Add(lOrder);
				}
			}
			XmlNode[] lTempReturnValue = new XmlNode[lTempArray.Count];
			float[] lTempOrder = new float[lOrderArray.Count];
			for(int i = 0; i < lTempArray.Count; i ++)
			{
				lTempReturnValue.SetValue(lTempArray[i], i);
				lTempOrder.SetValue(lOrderArray[i], i);
			}
			Array.Sort(lTempOrder, lTempReturnValue);
			return lTempReturnValue;
		}
	}
}
