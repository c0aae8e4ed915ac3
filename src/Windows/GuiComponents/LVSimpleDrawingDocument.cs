/*
 * Shows one drawing read from XML in an LVAdvancedDisplayPanel and keeps its texts in the current
 * language. InitializeControl loads the XML from an embedded resource or a file, reads a zoom
 * factor, places the panel and adds the layers built from the XML. A derived class must assign
 * mSchemasDisplayPanel and one of the two sources before calling it. The constructor subscribes to
 * LVLanguage.Translate and Dispose unsubscribes; each translation rewrites the texts of
 * translatable LVMultiText objects and refreshes the view.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Globalization;
using RaltaLia.Windows;
using RaltaLia.Drawing;
using RaltaLia.Localization;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Description résumée de LVSimpleDrawingDocument.
	/// </summary>
	internal class LVSimpleDrawingDocument : LVDocument
	{
		protected string mXmlRessource;	
		protected string mXmlPath;
		protected LVAdvancedDisplayPanel mSchemasDisplayPanel;
		protected XmlDocument mXml;
		protected string mRessourcesFile;
		private object mTag;

		public LVSimpleDrawingDocument()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows.Forms
			//
			mXmlPath = "";
			mXmlRessource = "";
			InitializeComponent();
			LVLanguage.Translate += new EventHandler(OnTranslate);
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// A new delegate for the same method and instance compares equal, so this removes the
			// handler added in the constructor.
			LVLanguage.Translate -= new EventHandler(OnTranslate);

			base.Dispose( disposing );
		}
		#region Code généré par le Concepteur Windows Form

		#endregion
		[System.Runtime.InteropServices.ComVisible(true)]
		public object Tag
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mTag;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				mTag = value;
			}
		}

		// Properties
		[System.Runtime.InteropServices.ComVisible(true)]
		public LVAdvancedDisplayPanel PanelControl
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return mSchemasDisplayPanel;
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public virtual void AutoFitDrawing()
		{
			mSchemasDisplayPanel.FitToWindow();
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public virtual void AutoFitDrawing(object paramObject)
		{
			mSchemasDisplayPanel.FitToWindow(paramObject);
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public virtual void AutoFitDrawingFirstTime()
		{
			mSchemasDisplayPanel.FitToWindow();
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public LVVectorObject GetObject(Type aType, int aId)
		{
			return mSchemasDisplayPanel.GetObject(aType, aId);
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public LVVectorObject GetObject(string aName)
		{
			return mSchemasDisplayPanel.GetObject(aName);
		}
		protected void SetDoTranslation(string aName, bool aDoTranslation)
		{
			// A name that belongs to an object of another type throws InvalidCastException, while
			// a missing name does nothing.
			LVMultiText tObj = (LVMultiText)mSchemasDisplayPanel.GetObject(aName);
			if(tObj != null)
			{
				tObj.DoTranslation = aDoTranslation;
			}
		}
		protected void SetDoTranslation(int aId, bool aDoTranslation)
		{
			LVMultiText tObj = (LVMultiText)mSchemasDisplayPanel.GetObject(typeof(LVMultiText), aId);
			if(tObj != null)
			{
				tObj.DoTranslation = aDoTranslation;
			}
		}
		protected virtual void InitializeControl()
		{
			ArrayList tLayersColl = new ArrayList();
			mXml = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			mXml.XmlResolver = null;
			Stream tMS;
			// The embedded resource takes precedence over the path, and GetManifestResourceStream
			// returns null when no resource has that name.
			if(mXmlRessource != "")
			{
				tMS = null;
				tMS = this.GetType().Assembly.GetManifestResourceStream(mXmlRessource);
				mXml.Load(tMS);
			}
			else if(mXmlPath != "")
			{
				mXml.Load(mXmlPath);
			}
			else
			{
				throw new Exception("Xml Diagram file not found !");
			}
			float tZoomFactor;
			tZoomFactor = FindInXml(mXml, "zoomFactor");
			mSchemasDisplayPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			mSchemasDisplayPanel.BackColor = Color.White;
			mSchemasDisplayPanel.Parent = this;
			Point tPos;
			// Insets the panel by 5 pixels on each side. Setting Size can refit through
			// OnSizeChanged, but no layers have been added yet, so that fit returns early and the
			// first paint does the fitting.
			tPos = new Point(this.ClientRectangle.Location.X + 5, this.ClientRectangle.Location.Y + 5 );
			Size tSize;
			tSize = new Size(ClientSize.Width - 10, this.ClientSize.Height - 10);
			mSchemasDisplayPanel.Location = tPos;
			mSchemasDisplayPanel.Size = tSize;
			tLayersColl = new ArrayList();
			tLayersColl = LVXml2LVVectorObject.XmlExport(mXml, tZoomFactor);
			// Layers are drawn in the order they are added here, so later layers paint over
			// earlier ones.
			for(int k =0;k<tLayersColl.Count;k++)
			{
				mSchemasDisplayPanel.AddLayer((LVGraphicLayer)tLayersColl[k]);
			}
			mSchemasDisplayPanel.Show();
		}
		/// <summary>
		/// Searches only two levels below the root drawing element and returns the first matching
		/// element's value attribute, parsed with a '.' decimal separator whatever the current
		/// culture, or -1 when none matches. For example, a zoomFactor element with value "1.5"
		/// inside any child of drawing gives 1.5.
		/// </summary>
		protected float FindInXml(XmlDocument paramXmlDoc, string paramString)
		{
			NumberFormatInfo tNumberFormatInfo;
			tNumberFormatInfo = new CultureInfo("en-US", false).NumberFormat;
			tNumberFormatInfo.NumberDecimalSeparator = ".";
			float tRetVal = -1f;
			XmlNodeList tNodeList;
			tNodeList = (XmlNodeList)paramXmlDoc["drawing"].ChildNodes;
			for(int i = 0; (i < tNodeList.Count) && (tRetVal == -1f); i++)
			{
				for(int j = 0; (j < tNodeList[i].ChildNodes.Count) && (tRetVal == -1f); j++)
				{
					if(tNodeList[i].ChildNodes[j].Name == paramString)
					{
						tRetVal = float.Parse(tNodeList[i].ChildNodes[j].Attributes["value"].Value, tNumberFormatInfo);
					}
				}
			}
			return tRetVal;
		}
		/// <summary>
		/// Offsets are in drawing units; a rectangle-based text keeps its size, and a missing name
		/// does nothing.
		/// </summary>
		protected void MoveText(string aLogoName, float aXDecal, float aYDecal)
		{
			LVMultiText aObj = (LVMultiText)GetObject(aLogoName);
			if(aObj == null) return;
			if(aObj.IsRectangleF)
			{
				aObj.RectangleF = new RectangleF(new PointF(aObj.RectangleF.X + aXDecal, aObj.RectangleF.Y + aYDecal), new SizeF(aObj.RectangleF.Width ,aObj.RectangleF.Height ));
			}
			else
			{
				aObj.Location = new PointF(aObj.PointF.X + aXDecal, aObj.PointF.Y + aYDecal);
			}
		}
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.DockPadding.All = 2;
			this.Name = "LVSimpleDrawingDocument";
			this.Text = "Drawing Document";

		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public override void OnTranslate(object sender, EventArgs e)
		{
			// Ends at the first null from GetLayer, which comes once iLayer reaches the layer
			// count.
			for(int iLayer = 0; mSchemasDisplayPanel.GetLayer(iLayer) != null; iLayer++)
			{
				LVGraphicLayer layer = mSchemasDisplayPanel.GetLayer(iLayer);
				System.Collections.IEnumerator enumer = layer.GetEnumerator();
				enumer.Reset();
				while(enumer.MoveNext())
				{
					// The type-name test matches only objects whose exact type is LVMultiText, not
					// subclasses. The text comes from mRessourcesFile in the assembly of this
					// document's runtime type, with each backslash-P pair turned into a newline.
					if(((LVVectorObject)enumer.Current).GetType().ToString() == "RaltaLia.Drawing.LVMultiText" && 
						((LVMultiText)enumer.Current).DoTranslation)
					{
						((LVMultiText)enumer.Current).Text = LVLanguage.GetText(
							((LVMultiText)enumer.Current).TranslationId,
							this.GetType().Assembly,
							mRessourcesFile).Replace("\\P", "\n");
					}
				}
			}
			// Refresh repaints at once so the new texts appear.
			this.Refresh();
		}
	}
}
