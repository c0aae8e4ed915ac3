using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Xml;
using System.Globalization;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents.Debug;
using RaltaLia.Drawing;
using RaltaLia.Localization;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Document displaying an interactive vector drawing loaded from XML.
	/// </summary>
    internal class LVDrawingDocument : LVDocument
	{
		protected LVInteractiveDisplayPanel		mSchemasDisplayPanel;
		protected XmlDocument					mXml;
		protected bool							mbGotPreviousViews;
		protected string						mRessourcesFile;

		protected string						mXmlPath;
		protected string						mXmlRessource;

		public LVDrawingDocument()
		{
			// Path to XML Diagram
			mXmlPath = "";
			mXmlRessource = "";

			InitializeComponent();
			// Subscribes to the static LVLanguage.Translate event. The matching removal in Dispose
			// lets the document be collected and stops OnTranslate running on a disposed window.
			LVLanguage.Translate += new EventHandler(OnTranslate);
		}

		protected override void Dispose( bool disposing )
		{
			// A new delegate over the same instance and method compares equal, so this removes the
			// one added in the constructor.
			LVLanguage.Translate -= new EventHandler(OnTranslate);
			base.Dispose(disposing);
		}

		// Public accessor
        private object mTag;
        [ComVisible(true)]
        public object Tag
        {
            [ComVisible(true)]
            get { return mTag; }
            [ComVisible(true)]
            set { mTag = value; }
        }

        /// <summary>
        /// Get the panel of control that handle the drawing
        /// </summary>
        [ComVisible(true)]
        public LVInteractiveDisplayPanel PanelControl
		{
            [ComVisible(true)]
            get { return mSchemasDisplayPanel; }
		}

        /// <summary>
        /// Fit drawing to the clientArea of application.
        /// The zoom factor saved in the XML file shouldn't be used.
        /// </summary>
        [ComVisible(true)]
        public virtual void AutoFitDrawing()
        {
            mSchemasDisplayPanel.FitToWindowSaveView();
        }
        /// <summary>
        /// Fit drawing to the clientArea od the application and do the fit on the specified object.
        /// If paramObject is null or respresents the LVInteractiveDisplayPanel as a sender the fit is done on the whole panel.
        /// The zoom factor saved in the XML file shouldn't be used.
        /// </summary>
        /// <param name="paramObject">Object which you want to fit or null or LVInteractiveDisplayPanel.</param>
        [ComVisible(true)]
        public virtual void AutoFitDrawing(object paramObject)
        {
            // Null, or the panel itself (for instance passed as an event sender), fits the whole
            // drawing.
            if (paramObject != null && !(paramObject is LVInteractiveDisplayPanel))
                mSchemasDisplayPanel.FitToWindow(paramObject);
            else
                mSchemasDisplayPanel.FitToWindowSaveView();
        }

        /// <summary>
        /// Fit drawing to the clientArea of the application for the first time.
        /// The zoom factor saved in the XML file should be used.
        /// </summary>
        [ComVisible(true)]
        public virtual void AutoFitDrawingFirstTime()
		{
			mSchemasDisplayPanel.FitToWindow();
		}

		/// <summary>
		/// Put the drawing panel on pan mode.
		/// </summary>
        [ComVisible(true)]
		public void PanMode()
		{
			mSchemasDisplayPanel.Mode = LVInteractiveDisplayPanel.MouseMode.Pan;
		}

		/// <summary>
		/// Put the drawing panel on zoom mode.
		/// </summary>
        [ComVisible(true)]
		public void ZoomMode()
		{
			mSchemasDisplayPanel.Mode = LVInteractiveDisplayPanel.MouseMode.Zoom;
		}

		/// <summary>
		/// Put the drawing panel on zoom window mode.
		/// </summary>
        [ComVisible(true)]
		public void ZoomWindowMode()
		{
			mSchemasDisplayPanel.Mode = LVInteractiveDisplayPanel.MouseMode.ZoomWindow;
		}

		/// <summary>
		/// Put the drawing panel on select mode.
		/// </summary>
        [ComVisible(true)]
		public void SelectMode()
		{
			mSchemasDisplayPanel.Mode = LVInteractiveDisplayPanel.MouseMode.Select;
		}

		/// <summary>
		/// Restore the previous state of the vector drawing.
		/// </summary>
        [ComVisible(true)]
		public void PreviousView()
		{
			mSchemasDisplayPanel.PreviousView();
		}

		/// <summary>
		/// Verify if there is previous state left.
		/// </summary>
        [ComVisible(true)]
		public bool GotPreviousViews
		{
            [ComVisible(true)]
            get{return mbGotPreviousViews;}
		}

		/// <summary>
		/// Check if at the point x,y there is the object specified by Name.
		/// </summary>
        [ComVisible(true)]
        public bool IsPointInObject(string aName, int x, int y)
		{	
			LVVectorObject temp = GetObject(aName);
			if(temp != null)
			{
				// The hit test uses the panel's current zoom factor and offsets, so the same x,y
				// can hit or miss depending on the view. An unknown name returns false.
				return temp.IsPointOver(x, y, mSchemasDisplayPanel.ClientRectangle, mSchemasDisplayPanel.ZoomFactor, mSchemasDisplayPanel.CurrentX, mSchemasDisplayPanel.CurrentY, mSchemasDisplayPanel.GetGraphics());
			}
			return false;
		}

		/// <summary>
		/// Return the object as specifies by his type and id.
		/// </summary>
        [ComVisible(true)]
        public LVVectorObject GetObject(Type aType, int aId)
		{
			return mSchemasDisplayPanel.GetObject(aType, aId);
		}

		/// <summary>
		/// Return the object as specified by his name.
		/// </summary>
        [ComVisible(true)]
        public LVVectorObject GetObject(string aName)
		{
			return mSchemasDisplayPanel.GetObject(aName);
		}

		/// <summary>
		/// Set the property DoTranslation of the drawing object as specified by his name to aDoTranslation.
		/// </summary>
		protected void SetDoTranslation(string aName, bool aDoTranslation)
		{
			// The direct cast throws InvalidCastException if the named object is not an
			// LVMultiText. Only a missing object is ignored.
			LVMultiText multiText = (LVMultiText)mSchemasDisplayPanel.GetObject(aName);
			if(multiText != null)
				multiText.DoTranslation = aDoTranslation;
		}

		/// <summary>
		/// Set the property DoTranslation of the drawing object as specified by his id to aDoTranslation.
		/// </summary>
		protected void SetDoTranslation(int aId, bool aDoTranslation)
		{
			LVMultiText multiText = (LVMultiText)mSchemasDisplayPanel.GetObject(typeof(LVMultiText), aId);
			if(multiText != null)
				multiText.DoTranslation = aDoTranslation;
		}

		/// <summary>
		/// Initialize the control w/ the XML file.
		/// </summary>
		protected virtual void InitializeControl()
		{
			ArrayList layers = new ArrayList();

			mXml = new XmlDocument();

			// The embedded resource takes precedence over the file path. It is looked up in the
			// assembly of the runtime type, so a derived document in another assembly must embed
			// the drawing there under its full manifest name.
			if(mXmlRessource != "")
			{
				Stream XmlSchema = null;
				XmlSchema = this.GetType().Assembly.GetManifestResourceStream(mXmlRessource);
				mXml.Load(XmlSchema);
			}
			else if(mXmlPath != "")
			{
				mXml.Load(mXmlPath);
			}
			else
			{
				throw(new Exception("Xml Diagram file not found !"));
			}

			// Read before the layers are built because XmlExport takes it. The value is -1 when
			// the drawing has no zoomFactor element.
			float factor = FindInXml(mXml, "zoomFactor");

			// This class never creates mSchemasDisplayPanel. A derived class must assign it before
			// calling InitializeControl.
			mSchemasDisplayPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			mSchemasDisplayPanel.BackColor = Color.White;

			// Add the panel to the document panel.
			mSchemasDisplayPanel.Parent = this;
			Point pt;
			// A 5-pixel margin on every side: with the 640x480 client size set in
			// InitializeComponent, the panel sits at (5,5) and measures 630x470.
			pt = new Point(ClientRectangle.Location.X + 5, ClientRectangle.Location.Y + 5);
			Size size;
			size = new Size(ClientSize.Width - 10, ClientSize.Height - 10);
			mSchemasDisplayPanel.Location = pt;
			mSchemasDisplayPanel.Size = size;

			layers = new ArrayList();
			layers = LVXml2LVVectorObject.XmlExport(mXml, factor);
			
			// Layers are added in the order XmlExport returns them.
			for(int i=0; i<layers.Count; i++)
			{
				mSchemasDisplayPanel.AddLayer((LVGraphicLayer)layers[i]);
			}

			// Handlers are attached on every call, so a second InitializeControl on the same panel
			// delivers each event twice.
			mSchemasDisplayPanel.PreviousViewsEmpty		+= new EventHandler(mSchemasDisplayPanel_PreviousViewsEmpty);
			mSchemasDisplayPanel.PreviousViewsNotEmpty	+= new EventHandler(mSchemasDisplayPanel_PreviousViewsNotEmpty);
            mSchemasDisplayPanel.ViewModeChanged        += new ViewModeChangedEventHandler(OnViewModeChanged);

			// Show the panel
			mSchemasDisplayPanel.Show();
		}

		/// <summary>
		/// Find a specific string in xml.
		/// </summary>
		protected float FindInXml(XmlDocument paramXmlDoc, string paramString)
		{
			// A fixed culture with user overrides off makes "1.5" parse as 1.5 whatever the
			// machine's regional settings. A comma-decimal culture would read it otherwise.
			NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
			nfi.NumberDecimalSeparator = ".";
			// -1 means not found. Only elements two levels below the root "drawing" are searched,
			// and the first match wins. A stored value of exactly -1 cannot be told apart and lets
			// the search go on.
			float retval = -1;

			XmlNodeList nl = paramXmlDoc["drawing"].ChildNodes;

			for(int i=0; (i<nl.Count) && (retval==-1); i++)
			{
				for(int j=0; (j<nl[i].ChildNodes.Count) && (retval==-1); j++)
				{
					if(nl[i].ChildNodes[j].Name == paramString)
					{
						// A matching element without a "value" attribute throws
						// NullReferenceException, and a non-numeric value throws FormatException.
						retval = float.Parse(nl[i].ChildNodes[j].Attributes["value"].Value, nfi);
					}
				}
			}
			return retval;
		}

		// !!! PROTECTED METHOD TO USE MORE EASLIY !!!
		protected void MoveText(string aLogoName, float aXDecal, float aYDecal)
		{
			// A missing name is ignored, but an object that is not an LVMultiText throws on the
			// cast.
			LVMultiText theText = (LVMultiText)GetObject(aLogoName);
			if(theText == null)
				return;

			// Rectangle-placed text keeps its size and only its origin shifts: offsets (10, -5)
			// move a box at (100, 40) to (110, 35).
			if(theText.IsRectangleF == true)
				theText.RectangleF = new RectangleF(new PointF(theText.RectangleF.X + aXDecal, theText.RectangleF.Y + aYDecal), new SizeF(theText.RectangleF.Width, theText.RectangleF.Height));
			else
				theText.Location = new PointF(theText.PointF.X + aXDecal, theText.PointF.Y + aYDecal);

		}
		#region Virtual Methods
        /// <summary>
        /// Empty hook for derived documents, raised through the panel's ViewModeChanged once
        /// InitializeControl has run.
        /// </summary>
        protected virtual void OnViewModeChanged(object sender, LVInteractiveDisplayPanel.MouseMode mM)
        {

        }
		#endregion

		void InitializeComponent()
		{
			// 
			// LVDrawingDocument
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.DockPadding.All = 2;
			this.Name = "LVDrawingDocument";
			this.Text = "Drawing Document";
		}

		/// <summary>
		/// These two handlers keep GotPreviousViews in step with the panel's history. It stays
		/// false until the panel raises PreviousViewsNotEmpty.
		/// </summary>
		private void mSchemasDisplayPanel_PreviousViewsEmpty(object sender, EventArgs e)
		{
			mbGotPreviousViews = false;
		}

		private void mSchemasDisplayPanel_PreviousViewsNotEmpty(object sender, EventArgs e)
		{
			mbGotPreviousViews = true;
		}

        /// <summary>
        /// Translate the texts of the drawing according to the current culture.
        /// </summary>
        [ComVisible(true)]
		public override void OnTranslate(object sender, System.EventArgs e)
		{
            int i = 0;
            // Layers are walked by index from 0 until GetLayer returns null.
            while (mSchemasDisplayPanel.GetLayer(i) != null)
            {
                LVGraphicLayer graphicLayer = mSchemasDisplayPanel.GetLayer(i);

                System.Collections.IEnumerator sequenceEnum = graphicLayer.GetEnumerator();

                System.Type MultiTextType;

                sequenceEnum.Reset();
                while (sequenceEnum.MoveNext())
                {
                    MultiTextType = ((LVVectorObject)sequenceEnum.Current).GetType();
                    // The exact type-name comparison skips subclasses of LVMultiText, because
                    // GetType returns the runtime type. Texts come from mRessourcesFile in the
                    // runtime type's assembly; this class never assigns it, so a derived class
                    // sets it. Each "\P" in a translated text becomes a line break.
                    if ((MultiTextType.ToString() == "RaltaLia.Drawing.LVMultiText") && (((LVMultiText)sequenceEnum.Current).DoTranslation == true))
                    {
                        ((LVMultiText)sequenceEnum.Current).Text = LVLanguage.GetText(((LVMultiText)sequenceEnum.Current).TranslationId, this.GetType().Assembly, mRessourcesFile).Replace("\\P", "\n");
                    }
                }

                i++;
            }

			// Repaints with the new texts before the base class handles the event.
			this.Refresh();
			
			base.OnTranslate(sender, e);
		}
	}
}
