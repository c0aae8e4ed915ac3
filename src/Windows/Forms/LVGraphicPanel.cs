/*
 * Lays out a user control as five drawing panels (north, south, west, east and a main area) and
 * paints the drawable objects registered on each one. The north, south and main panels sit inside
 * an auto-scrolling container: when scrolling is on they are widened together and shifted as one
 * block, while the west and east panels stay fixed. Each panel's paint handler walks its own
 * object list. ReAllocateSizes, run after every layout change or scroll, pushes each panel's full
 * size and its visible slice into every object. Axes can raise an out-of-bound event that extends
 * their range and widens the scrolling panels. The Print variants render the same lists to a
 * bitmap or to an external Graphics.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Owns the five panels and their object lists, and re-raises mouse activity on each panel
	/// through the public events below.
	/// </summary>
	[ToolboxBitmap(typeof(LVDomainUpDown), "Resources.LVGraphicPanel.bmp")]
	internal class LVGraphicPanel : UserControl, ITranslatable
	{
		#region Events
        /// <summary>
        /// Win32 call that freezes drawing of one window at a time; passing zero releases the lock.
        /// Panel_OutOfBoundPoint and ReFitPanel lock the main panel while they resize it, and
        /// OnMainDraw releases the lock at the end of every paint.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        private static extern IntPtr LockWindowUpdate32(IntPtr intPtr);
        // user32.dll exists only on Windows; elsewhere painting is not frozen.
        private static IntPtr LockWindowUpdate(IntPtr intPtr) { return Environment.OSVersion.Platform == PlatformID.Win32NT ? LockWindowUpdate32(intPtr) : IntPtr.Zero; }

		/// <summary>
		/// Plain click notifications are raised for any mouse button before the object variants are
		/// considered.
		/// </summary>
		public event MouseEventHandler CenterPanelClick;
		/// <summary>
		/// ObjectClick handlers receive the click coordinates and an array of drawables. They fire
		/// only on a left-button press and only when at least one drawable exists.
		/// </summary>
		public event ObjectClick CenterPanelObjMouseDown;
		public event MouseEventHandler LeftPanelClick;
		public event ObjectClick LeftPanelObjMouseDown;
		public event MouseEventHandler RightPanelClick;
		public event ObjectClick RightPanelObjMouseDown;
		public event MouseEventHandler TopPanelClick;
		public event MouseEventHandler BottomPanelClick;
		public event ObjectClick BottomPanelObjMouseDown;
		/// <summary>
		/// ObjectMove handlers receive only the coordinates and fire only while the left button is
		/// held during a move.
		/// </summary>
		public event ObjectMove CenterPanelObjMove;
		public event ObjectMove BottomPanelObjMove;
		public event ObjectMove RightPanelObjMove;
		public event ObjectMove LeftPanelObjMove;
		/// <summary>
		/// ObjectMouseUp handlers take no arguments and fire on a left-button release.
		/// </summary>
		public event ObjectMouseUp CenterPanelObjMouseUp;
		public event ObjectMouseUp BottomPanelObjMouseUp;
		public event ObjectMouseUp RightPanelObjMouseUp;
        public event ObjectMouseUp LeftPanelObjMouseUp;
        /// <summary>
        /// Raised at the end of Panel_OutOfBoundPoint and ReFitPanel, after the scroll extent or
        /// position may have changed.
        /// </summary>
        public event EventHandler ScrollChanged;
        /// <summary>
        /// Lets RefreshBaseThreadSafe queue itself onto the UI thread.
        /// </summary>
        private delegate void RefreshCallback();

        #endregion
		#region Declarations
        /// <summary>
        /// Created in the constructor and handed out read-only through GraphicObject.
        /// </summary>
        protected LVGraphic mGraphic;
		/// <summary>
		/// When true, axes in the north, main and south lists are subscribed to OutOfBoundPoint,
		/// and the scroll and refit methods move or widen the panels. Set it through
		/// ScrollablePanel so that the subscriptions stay in step with it.
		/// </summary>
		protected bool mScrollablePanel = false;
        /// <summary>
        /// West and east are direct children of the control. North, south and main are children of
        /// mScrollPanel, so their Location is relative to it and becomes negative as the view moves
        /// toward the end.
        /// </summary>
        private LVAntiFlickerPanel mWestPanel;
		private LVAntiFlickerPanel mNorthPanel;
		private LVAntiFlickerPanel mEastPanel;
		private LVAntiFlickerPanel mSouthPanel;
        private LVAntiFlickerPanel mMainPanel;
		/// <summary>
		/// Untyped lists, one per panel. Every entry is cast to LVGraphicDrawable when painted or
		/// resized, so only such objects may be stored.
		/// </summary>
		private System.Collections.ArrayList mWestObjectList;
		private System.Collections.ArrayList mNorthObjectList;
		private System.Collections.ArrayList mEastObjectList;
		private System.Collections.ArrayList mSouthObjectList;
		/// <summary>
		/// Clipping viewport for the three scrolling panels; its width is the visible width behind
		/// every scroll percentage.
		/// </summary>
		private System.Windows.Forms.Panel mScrollPanel;
		private System.Collections.ArrayList mMainObjectList;
		/// <summary>
		/// Thickness in pixels of each border panel. The north and south values are used as
		/// heights.
		/// </summary>
		private int westPanelWidth;
		private int eastPanelWidth;
		private int northPanelWidth;
		private int southPanelWidth;
		/// <summary>
		/// Divisor in the scrolling width formula: width = visible width × (axis Max − Min) /
		/// mScalePanel. A value of zero raises a divide-by-zero exception as soon as an axis is
		/// present.
		/// </summary>
		private int mScalePanel;
        private bool selectableCurve = false;
		/// <summary>
		/// Set by Panel_OutOfBoundPoint after axis ranges change. The main paint loops consume it
		/// by clearing the surface and drawing every object again from the first one.
		/// </summary>
		private bool bMainPanelNeedRedraw = false;
        #endregion
		#region Constructor
		/// <summary>
		/// Border sizes are set before InitializeComponent because that method's final control
		/// resize runs AdjustPanels, which reads them. The object lists are created only
		/// afterwards.
		/// </summary>
		public LVGraphicPanel()
		{
			westPanelWidth = 40;
			eastPanelWidth = 40;
			northPanelWidth = 24;
			southPanelWidth = 24;
			mScalePanel = 1;

			// Double buffering with all painting done in WM_PAINT keeps the control from flashing;
			// ResizeRedraw repaints the whole surface on every resize.
			SetStyle(ControlStyles.DoubleBuffer, true); 
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);// exerce l'autodessiner actif
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);	// ignore background painting (better solution to avoid blinking)

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// Init objects
			mGraphic = new LVGraphic();

			mWestObjectList = new ArrayList();
			mNorthObjectList = new ArrayList();
			mEastObjectList = new ArrayList();
			mSouthObjectList = new ArrayList();
			mMainObjectList = new ArrayList();
		}
		#endregion
		#region Properties
		/// <summary>
		/// Each border-size setter lays out again at once through AdjustPanels. No range check is
		/// made against the client size.
		/// </summary>
		[ComVisible(true)]
		public int WestPanelWidth
		{
			get{return westPanelWidth;}
			set
			{
				westPanelWidth = value;
				AdjustPanels();
			}
		}
		/// <summary>
		/// Recomputes the layout once the control is loaded, using the client size it has at that
		/// point.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// Ajuste les dimensions des panels
			AdjustPanels();
		}
		/// <summary>
		/// Places the panels from the client size and the four border sizes, then resizes objects
		/// and repaints. With the defaults (280 × 232 control, borders 40/40/24/24), the viewport
		/// sits at (40,0) at 200 × 232, west at (0,24) at 40 × 184, east at (240,24) at 40 × 184,
		/// and inside the viewport north is at (0,0) at 200 × 24, main at (0,24) at 200 × 184 and
		/// south at (0,208) at 200 × 24. This resets the scroll offset to zero and the scrolling
		/// width to the viewport width; only ReFitPanel widens it again.
		/// </summary>
		[ComVisible(true)]
		public void AdjustPanels()
		{
			mScrollPanel.Location = new Point(ClientRectangle.Left + westPanelWidth, ClientRectangle.Top);
			mScrollPanel.Size = new Size(ClientRectangle.Width - westPanelWidth - eastPanelWidth, ClientRectangle.Height);
			mWestPanel.Location=new Point(ClientRectangle.Left, ClientRectangle.Top + northPanelWidth);
			mWestPanel.Size=new Size(westPanelWidth, ClientRectangle.Height - northPanelWidth - southPanelWidth);
			mEastPanel.Location=new Point(ClientRectangle.Left + ClientRectangle.Width - eastPanelWidth, ClientRectangle.Top + northPanelWidth);
			mEastPanel.Size=new Size(eastPanelWidth, ClientRectangle.Height - northPanelWidth - southPanelWidth);
			mNorthPanel.Location=new Point(ClientRectangle.Left, ClientRectangle.Top);
			mNorthPanel.Size=new Size(ClientRectangle.Width - westPanelWidth - eastPanelWidth, northPanelWidth);
			mSouthPanel.Location=new Point(ClientRectangle.Left, ClientRectangle.Top + ClientRectangle.Height - southPanelWidth);
			mSouthPanel.Size=new Size(ClientRectangle.Width - westPanelWidth - eastPanelWidth, southPanelWidth);
			mMainPanel.Location = new Point(ClientRectangle.Left, ClientRectangle.Top + northPanelWidth);
			mMainPanel.Size=new Size(ClientRectangle.Width - westPanelWidth - eastPanelWidth, ClientRectangle.Height - northPanelWidth - southPanelWidth);
			// Runs after the moves because objects take their visible slice from the panel
			// locations just set.
			ReAllocateSizes();

			Refresh();
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			AdjustPanels();
		}
		[ComVisible(true)]
		public Color WestPanelcolor
		{
			get{return mWestPanel.BackColor;}
			set
			{
				mWestPanel.BackColor = value;
			}
		}
		/// <summary>
		/// Changing the scale refits the scrolling width. For example, with a visible width of 199
		/// and an axis range of 0 to 10, scale 1 gives 1990 px and scale 2 gives 995 px.
		/// </summary>
		[ComVisible(true)]
		public int ScalePanel
		{
			get{return mScalePanel;}
			set
			{
				mScalePanel = value;
				ReFitPanel();
			}
		}
		[ComVisible(true)]
		public Color EastPanelcolor
		{
			get{return mEastPanel.BackColor;}
			set
			{
				mEastPanel.BackColor = value;
			}
		}
		[ComVisible(true)]
		public Color NorthPanelcolor
		{
			get{return mNorthPanel.BackColor;}
			set
			{
				mNorthPanel.BackColor = value;
			}
		}
		[ComVisible(true)]
		public Color SouthPanelcolor
		{
			get{return mSouthPanel.BackColor;}
			set
			{
				mSouthPanel.BackColor = value;
			}
		}
		[ComVisible(true)]
		public Color MainPanelcolor
		{
			get{return mMainPanel.BackColor;}
			set
			{
				mMainPanel.BackColor = value;
			}
		}
		/// <summary>
		/// Adds or removes this control's OutOfBoundPoint handler on every axis already in the
		/// north, main and south lists. Axes added later are not hooked until the property is set
		/// again. Setting true twice adds the handler twice, and each false removes one of those
		/// subscriptions.
		/// </summary>
		[ComVisible(true)]
		public bool ScrollablePanel
		{
			get{return mScrollablePanel;}
			set
			{
				mScrollablePanel = value;
				if(mScrollablePanel)
				{
					for(int i = 0 ; i < mNorthObjectList.Count ; i++)
					{
						if(mNorthObjectList[i] is LVGraphicAxis)
						{
							((LVGraphicAxis)mNorthObjectList[i]).OutOfBoundPoint += new EventHandler(this.Panel_OutOfBoundPoint);
						}
					}

					for(int i = 0 ; i < mMainObjectList.Count ; i++)
					{
						if(mMainObjectList[i] is LVGraphicAxis)
						{
							((LVGraphicAxis)mMainObjectList[i]).OutOfBoundPoint += new EventHandler(this.Panel_OutOfBoundPoint);
						}
					}

					for(int i = 0 ; i < mSouthObjectList.Count ; i++)
					{
						if(mSouthObjectList[i] is LVGraphicAxis)
						{
							((LVGraphicAxis)mSouthObjectList[i]).OutOfBoundPoint += new EventHandler(this.Panel_OutOfBoundPoint);
						}
					}
				}
				else
				{
					for(int i = 0 ; i < mNorthObjectList.Count ; i++)
					{
						if(mNorthObjectList[i] is LVGraphicAxis)
						{
							((LVGraphicAxis)mNorthObjectList[i]).OutOfBoundPoint -= new EventHandler(this.Panel_OutOfBoundPoint);
						}
					}

					for(int i = 0 ; i < mMainObjectList.Count ; i++)
					{
						if(mMainObjectList[i] is LVGraphicAxis)
						{
							((LVGraphicAxis)mMainObjectList[i]).OutOfBoundPoint -= new EventHandler(this.Panel_OutOfBoundPoint);
						}
					}

					for(int i = 0 ; i < mSouthObjectList.Count ; i++)
					{
						if(mSouthObjectList[i] is LVGraphicAxis)
						{
							((LVGraphicAxis)mSouthObjectList[i]).OutOfBoundPoint -= new EventHandler(this.Panel_OutOfBoundPoint);
						}
					}
				}
			}
		}
		[ComVisible(true)]
		public int EastPanelWidth
		{
			get{return eastPanelWidth;}
			set
			{
				eastPanelWidth = value;
				AdjustPanels();
			}
		}
		[ComVisible(true)]
		public int NorthPanelWidth
		{
			get{return northPanelWidth;}
			set
			{
				northPanelWidth = value;
				AdjustPanels();
			}
		}
		[ComVisible(true)]
		public int SouthPanelWidth
		{
			get{return southPanelWidth;}
			set
			{
				southPanelWidth = value;
				AdjustPanels();
			}
		}
        [ComVisible(true)]
        public LVGraphic GraphicObject
        {
            get { return mGraphic; }
        }
		[ComVisible(true)]
		public bool SelectableCurve
		{
			get{return selectableCurve;}
			set
			{
				selectableCurve = value;
			}
		}
        #endregion
        #region Methods
        /// <summary>
        /// Appends the object to the chosen list, gives it a size one pixel smaller than the panel,
        /// and gives it a Graphics created from that panel. The visible-window values are not set
        /// here; they arrive with the next ReAllocateSizes call or panel resize. An orientation
        /// matched by none of the five cases adds nothing, and OutOfBoundPoint is not wired here
        /// even when scrolling is on.
        /// </summary>
        [ComVisible(true)]
        public void AddDrawableToPanel(LVGraphicDrawable aObject, Orientation aPanel)
		{
			switch(aPanel)
			{
				case(Orientation.East):				
					mEastObjectList.Add(aObject);
					// For example, a 40 × 184 east panel yields a 39 × 183 window.
					aObject.WindowSize = new Size(mEastPanel.Size.Width - 1, mEastPanel.Size.Height - 1);
					aObject.ParentGraphics=mEastPanel.CreateGraphics();
					break;
				case(Orientation.West):
					mWestObjectList.Add(aObject);
					aObject.WindowSize = new Size(mWestPanel.Size.Width - 1, mWestPanel.Size.Height - 1);
					aObject.ParentGraphics=mWestPanel.CreateGraphics();
					break;
				case(Orientation.North):
					mNorthObjectList.Add(aObject);
					aObject.WindowSize = new Size(mNorthPanel.Size.Width - 1, mNorthPanel.Size.Height - 1);
					aObject.ParentGraphics=mNorthPanel.CreateGraphics();
					break;
				case(Orientation.South):					
					mSouthObjectList.Add(aObject);
					aObject.WindowSize = new Size(mSouthPanel.Size.Width - 1, mSouthPanel.Size.Height - 1);
					aObject.ParentGraphics=mSouthPanel.CreateGraphics();
					break;
				case(Orientation.Middle):
					mMainObjectList.Add(aObject);
					aObject.WindowSize = new Size(mMainPanel.Size.Width - 1, mMainPanel.Size.Height - 1);
					aObject.ParentGraphics=mMainPanel.CreateGraphics();
					break;
			}
		}
		/// <summary>
		/// Removes matching objects from all five lists.
		/// </summary>
		[ComVisible(true)]
		public void RemoveDrawableFromPanel(Type aType)
		{
			RemoveDrawableFromPanel(aType, Orientation.East);
			RemoveDrawableFromPanel(aType, Orientation.Middle);
            RemoveDrawableFromPanel(aType, Orientation.North);
			RemoveDrawableFromPanel(aType, Orientation.South);
			RemoveDrawableFromPanel(aType, Orientation.West);
		}
		/// <summary>
		/// IsInstanceOfType also matches subclasses of aType. Walking from the end keeps the
		/// remaining indices valid while RemoveAt shifts the later items down.
		/// </summary>
		[ComVisible(true)]
		public void RemoveDrawableFromPanel(Type aType, Orientation aPanel)
		{
			switch(aPanel)
			{
				case(Orientation.East):
					for(int i=(mEastObjectList.Count-1);i>=0;i--)
					{
						if((aType.IsInstanceOfType(mEastObjectList[i])))
							mEastObjectList.RemoveAt(i);
					}
					break;
					
				case(Orientation.West):
					for(int i=(mWestObjectList.Count-1);i>=0;i--)
					{
						if((aType.IsInstanceOfType(mWestObjectList[i])))
							mWestObjectList.RemoveAt(i);
					}
					break;
				
				case(Orientation.North):
					for(int i=(mNorthObjectList.Count-1);i>=0;i--)
					{
						if((aType.IsInstanceOfType(mNorthObjectList[i])))
							mNorthObjectList.RemoveAt(i);
					}
					break;
				
				case(Orientation.South):
					for(int i=(mSouthObjectList.Count-1);i>=0;i--)
					{
						if((aType.IsInstanceOfType(mSouthObjectList[i])))
							mSouthObjectList.RemoveAt(i);
					}
					break;
				
				case(Orientation.Middle):
					for(int i=(mMainObjectList.Count-1);i>=0;i--)
					{
						if((aType.IsInstanceOfType(mMainObjectList[i])))
							mMainObjectList.RemoveAt(i);
					}
					break;
			}
		}
		/// <summary>
		/// Moves the three scrolling panels right by aAmount percent of the viewport width, toward
		/// X = 0. With a 200 px viewport and aAmount 10 the step is 20 px: from X −50 the panels go
		/// to −30; from −15 the first test fails and they snap to 0; at 0 nothing moves.
		/// </summary>
		[ComVisible(true)]
		public void ScrollRight(int aAmount)
		{
			if(mScrollablePanel)
			{
				// Calculate the scroll amount in pixels
				int theScrollAmount = (int)(mScrollPanel.Width * (aAmount/100f));
			
				if((mMainPanel.Location).X <= (-1*theScrollAmount))
				{
					mMainPanel.Location = new Point(mMainPanel.Location.X + theScrollAmount, mMainPanel.Location.Y);
					mNorthPanel.Location = new Point(mNorthPanel.Location.X + theScrollAmount, mNorthPanel.Location.Y);
					mSouthPanel.Location = new Point(mSouthPanel.Location.X + theScrollAmount, mSouthPanel.Location.Y);
				}
				else if((mMainPanel.Location).X < 0)
				{
					mMainPanel.Location = new Point(0, mMainPanel.Location.Y);
					mNorthPanel.Location = new Point(0, mNorthPanel.Location.Y);
					mSouthPanel.Location = new Point(0, mSouthPanel.Location.Y);
				}
			}
			// Still adjust the panels even if the graph is not scrollable
			ReAllocateSizes();
		}
		/// <summary>
		/// Moves the panels left while the main panel's right edge stays at or beyond the
		/// viewport's right edge. With a 200 px viewport, main width 500 and aAmount 10: at X −250,
		/// −250 + 500 − 20 = 230 ≥ 200, so X becomes −270. At X −290 the result is 190 &lt; 200 but
		/// 210 ≥ 200, so the panels snap to 200 − 500 = −300, the last position.
		/// </summary>
		[ComVisible(true)]
		public void ScrollLeft(int aAmount)
		{
			if(mScrollablePanel)
			{
				int theScrollAmount = (int)(mScrollPanel.Width * (aAmount/100f));
				if((mMainPanel.Location).X + mMainPanel.Size.Width - theScrollAmount >= mScrollPanel.Size.Width)
				{
					mMainPanel.Location = new Point(mMainPanel.Location.X - theScrollAmount, mMainPanel.Location.Y);
					mNorthPanel.Location = new Point(mNorthPanel.Location.X - theScrollAmount, mNorthPanel.Location.Y);
					mSouthPanel.Location = new Point(mSouthPanel.Location.X - theScrollAmount, mSouthPanel.Location.Y);
				}
				else if((mMainPanel.Location).X + mMainPanel.Size.Width >= mScrollPanel.Size.Width)
				{
					mMainPanel.Location = new Point(mScrollPanel.Size.Width - mMainPanel.Size.Width, mMainPanel.Location.Y);
					mNorthPanel.Location = new Point(mScrollPanel.Size.Width - mNorthPanel.Size.Width, mNorthPanel.Location.Y);
					mSouthPanel.Location = new Point(mScrollPanel.Size.Width - mSouthPanel.Size.Width, mSouthPanel.Location.Y);
				}
			}
			// Still adjust the panels even if the graph is not scrollable
			ReAllocateSizes();
		}
		/// <summary>
		/// Returns the viewport width as a percentage of the main width, for example 200 / 500 →
		/// 40. It returns −1 when either width is zero and exceeds 100 if the main panel is
		/// narrower than the viewport.
		/// </summary>
		[ComVisible(true)]
		public float GetScrollVisiblePercentage()
		{
			if((mScrollPanel.Width == 0) 
				|| (mMainPanel.Width == 0))
				return -1f;
			return (((float)mScrollPanel.Width / (float)mMainPanel.Width) * 100f);
		}
		/// <summary>
		/// Maps the offset to 0 at the start and 100 at the end: −X / (main width − viewport width)
		/// × 100. For example, X −150 with widths 500 and 200 gives 50. It returns 100 when nothing
		/// can scroll, so callers testing &gt; 99 treat an unscrollable panel as already at the
		/// end.
		/// </summary>
		[ComVisible(true)]
		public float GetScrollPosition()
		{
			if(mMainPanel.Width <= mScrollPanel.Width)
				return 100f;

			return (((-1f)*(float)mMainPanel.Location.X / (float)(((float)mMainPanel.Width - (float)mScrollPanel.Width))) * 100f);
		}
		/// <summary>
		/// Inverse of GetScrollPosition: X = −round((main width − viewport width) × p / 100). For
		/// example, p 50 with widths 500 and 200 gives X −150. Only values above 100 are clamped,
		/// and all three panels take the offset computed from the main width.
		/// </summary>
		[ComVisible(true)]
		public void SetScrollPosition(float aPosition)
		{
			float theAmount = aPosition;
			
			if(theAmount > 100f)
				theAmount = 100f;

			float theClamp = ((float)mMainPanel.Width - (float)mScrollPanel.Width) * ((float)(theAmount)/100f); 
			mMainPanel.Location = new Point((int)System.Math.Round((-1f)*theClamp), mMainPanel.Location.Y);
			mNorthPanel.Location = new Point((int)System.Math.Round((-1f)*theClamp), mNorthPanel.Location.Y);
			mSouthPanel.Location = new Point((int)System.Math.Round((-1f)*theClamp), mSouthPanel.Location.Y);

			// Realloue les différents espaces de propriétés affiché à l'utilisateur
			ReAllocateSizes();
            // Repaints with layout suspended; ResumeLayout(false) does not run any pending layout.
            SuspendLayout();
			Refresh();
            ResumeLayout(false);
        }

		#endregion
		#region Public methods
		/// <summary>
		/// Refreshes each child panel through LVThreadSafe, then the control itself. AdjustPanels,
		/// SetScrollPosition and ReFitPanel all end up here.
		/// </summary>
		[ComVisible(true)]
		public override void Refresh()
		{
			LVThreadSafe.Refresh(mMainPanel);
			LVThreadSafe.Refresh(mNorthPanel);
			LVThreadSafe.Refresh(mSouthPanel);
			LVThreadSafe.Refresh(mEastPanel);
			LVThreadSafe.Refresh(mWestPanel);
			RefreshBaseThreadSafe();
		}
		/// <summary>
		/// On a non-UI thread it queues itself with BeginInvoke and returns without waiting; on the
		/// UI thread it calls the base Refresh. Any exception is swallowed, for example BeginInvoke
		/// throwing before the window handle exists.
		/// </summary>
		[ComVisible(true)]
		public void RefreshBaseThreadSafe()
		{
			try
			{
				if (this.InvokeRequired)
				{
					RefreshCallback cb = new RefreshCallback(this.RefreshBaseThreadSafe);
					this.BeginInvoke(cb);
				}
				else
				{
					base.Refresh();
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Builds a screenshot the size of the client area by painting each panel's list into its
		/// own bitmap and pasting that bitmap where the panel sits. In scrolling mode only the
		/// visible slice of north, south and main is copied: the source X is −Location.X, so with
		/// main at X −150 the copy starts 150 px into the main bitmap and spans the viewport width.
		/// The caller owns the returned bitmap.
		/// </summary>
		[ComVisible(true)]
		public Bitmap Print()
		{
			Bitmap theScreenShot = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
			Graphics theTotalGraphics = Graphics.FromImage(theScreenShot);
			Bitmap theBitmap;
			Graphics theGraph;

			if(ScrollablePanel)
			{
				// Create the bitmap of north part
				theBitmap = new Bitmap(mNorthPanel.Size.Width, mNorthPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnNorthDraw(this, new PaintEventArgs(theGraph, mNorthPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap,
											new Rectangle(
														mScrollPanel.Location.X, 
														mNorthPanel.Location.Y+mScrollPanel.Location.Y,
														mScrollPanel.Size.Width,
														mNorthPanel.Size.Height), 
											-1 * mNorthPanel.Location.X, 0, 
											mScrollPanel.Width, mNorthPanel.Height,
											GraphicsUnit.Pixel);
				// Create the bitmap of south part
				theBitmap = new Bitmap(mSouthPanel.Size.Width, mSouthPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnSouthDraw(this, new PaintEventArgs(theGraph, mSouthPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
											new Rectangle(
														mScrollPanel.Location.X, 
														mSouthPanel.Location.Y+mScrollPanel.Location.Y,
														mScrollPanel.Size.Width,
														mSouthPanel.Size.Height), 
											-1 * mSouthPanel.Location.X, 0, 
											mScrollPanel.Width, mSouthPanel.Height,
											GraphicsUnit.Pixel);

				// Create the bitmap of east part
				theBitmap = new Bitmap(mEastPanel.Size.Width, mEastPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnEastDraw(this, new PaintEventArgs(theGraph, mEastPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
											mEastPanel.Location.X , 
											mEastPanel.Location.Y, 
											theBitmap.Width,
											theBitmap.Height);

				// Create the bitmap of west part
				theBitmap = new Bitmap(mWestPanel.Size.Width, mWestPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnWestDraw(this, new PaintEventArgs(theGraph, mWestPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
					mWestPanel.Location.X, 
					mWestPanel.Location.Y, 
					theBitmap.Width,
					theBitmap.Height);

				// Create the bitmap of main part
				theBitmap = new Bitmap(mMainPanel.Size.Width, mMainPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnMainDraw(this, new PaintEventArgs(theGraph, mMainPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
												new Rectangle(
															mScrollPanel.Location.X,
															mMainPanel.Location.Y + mScrollPanel.Location.Y,
															mScrollPanel.Size.Width,
															mMainPanel.Size.Height), 
											  -1 * mMainPanel.Location.X, 0,
											  mScrollPanel.Width, mMainPanel.Height, 
											  GraphicsUnit.Pixel);
			}
			else
			{
				// Create the bitmap of north part
				theBitmap = new Bitmap(mNorthPanel.Size.Width, mNorthPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnNorthDraw(this, new PaintEventArgs(theGraph, mNorthPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
											mNorthPanel.Location.X  + mScrollPanel.Location.X, 
											mNorthPanel.Location.Y + mScrollPanel.Location.Y, 
											theBitmap.Width,
											theBitmap.Height);

				// Create the bitmap of south part
				theBitmap = new Bitmap(mSouthPanel.Size.Width, mSouthPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnSouthDraw(this, new PaintEventArgs(theGraph, mSouthPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
											mSouthPanel.Location.X + mScrollPanel.Location.X, 
											mSouthPanel.Location.Y + mScrollPanel.Location.Y, 
											theBitmap.Width,
											theBitmap.Height);

				// Create the bitmap of east part
				theBitmap = new Bitmap(mEastPanel.Size.Width, mEastPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnEastDraw(this, new PaintEventArgs(theGraph, mEastPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
											mEastPanel.Location.X, 
											mEastPanel.Location.Y, 
											theBitmap.Width,
											theBitmap.Height);
				
				// Create the bitmap of west part
				theBitmap = new Bitmap(mWestPanel.Size.Width, mWestPanel.Size.Height);
				theGraph = Graphics.FromImage(theBitmap);
				OnWestDraw(this, new PaintEventArgs(theGraph, mWestPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
											mWestPanel.Location.X, 
											mWestPanel.Location.Y, 
											theBitmap.Width,
											theBitmap.Height);

				// Create the bitmap of main part
				theBitmap = new Bitmap(mScrollPanel.Size.Width, mScrollPanel.Size.Height);
				// In non-scrolling mode main is painted into a bitmap sized to the viewport rather
				// than to the main panel.
				theGraph = Graphics.FromImage(theBitmap);
				OnMainDraw(this, new PaintEventArgs(theGraph, mScrollPanel.ClientRectangle));
				theTotalGraphics.DrawImage(theBitmap, 
											mMainPanel.Location.X + mScrollPanel.Location.X, 
											mMainPanel.Location.Y + mScrollPanel.Location.Y, 
											theBitmap.Width,
											theBitmap.Height);
			}
			theTotalGraphics.Dispose();
			theGraph.Dispose();
			return theScreenShot;
		}
		/// <summary>
		/// Temporarily resizes the panels to fit a page-sized target, draws every list through the
		/// print handlers at their layout offsets, then restores the sizes. newSize is the shorter
		/// visible side minus 100, and each panel keeps its share of the control. For example, a
		/// main panel 200 × 184 in a 280 × 232 control, printed on a 700 × 1000 clip, becomes 428 ×
		/// 475. The resizes fire the panels' SizeChanged handlers, so objects receive print sizes
		/// and then their screen sizes again.
		/// </summary>
		[ComVisible(true)]
		public void Print(Graphics g)
		{
			Size theNorthSize = mNorthPanel.Size;
			Size theSouthSize = mSouthPanel.Size;
			Size theEastSize = mEastPanel.Size;
			Size theWestSize = mWestPanel.Size;
			Size theMainSize = mMainPanel.Size;
			
			GraphicsContainer state = g.BeginContainer();

			float scaleXMainToThis =  (float)(mMainPanel.ClientSize.Width)/(float)(this.Size.Width);
			float scaleYMainToThis = (float)(mMainPanel.ClientSize.Height)/(float)(this.Size.Height);

			int newSize;

			if((g.VisibleClipBounds.Width < g.VisibleClipBounds.Height))
			{
				newSize = (int)g.VisibleClipBounds.Width - 100;

				float scaleXNorthToThis =  (float)(mNorthPanel.ClientSize.Width)/(float)(this.Size.Width);
				float scaleYNorthToThis = scaleYMainToThis;

				float scaleXSouthToThis =  (float)(mSouthPanel.ClientSize.Width)/(float)(this.Size.Width);
				float scaleYSouthToThis = scaleYMainToThis;

				mNorthPanel.Size = new Size((int)(scaleXNorthToThis*(float)newSize), mNorthPanel.Height);
				mSouthPanel.Size = new Size((int)(scaleXSouthToThis*(float)newSize), mSouthPanel.Height);
				// In this branch east and west heights reuse the main panel's height ratio.
				mEastPanel.Size = new Size(mEastPanel.Width, (int)(scaleYSouthToThis*(float)(newSize)));
				mWestPanel.Size = new Size(mWestPanel.Width, (int)(scaleYSouthToThis*(float)(newSize)));

				mMainPanel.Size = new Size((int)(scaleXMainToThis*(float)newSize), (int)(scaleYMainToThis*(float)newSize));
			}
			else
			{
				newSize = (int)g.VisibleClipBounds.Height - 100;

				// In this branch east and west heights use their own ratios to the control height.
				float scaleXEastToThis =  (float)mEastPanel.ClientSize.Height/(float)this.Size.Height;
				float scaleXWestToThis =  (float)mWestPanel.ClientSize.Height/(float)this.Size.Height;

				mNorthPanel.Size = new Size((int)(scaleXMainToThis*(float)(newSize)), mNorthPanel.Height);
				mSouthPanel.Size = new Size((int)(scaleXMainToThis*(float)(newSize)), mSouthPanel.Height);
				mEastPanel.Size = new Size(mEastPanel.Width, (int)(scaleXEastToThis*(float)(newSize)));
				mWestPanel.Size = new Size(mWestPanel.Width, (int)(scaleXWestToThis*(float)(newSize)));

				mMainPanel.Size = new Size((int)(scaleXMainToThis*(float)newSize), (int)(scaleYMainToThis*(float)newSize));
			}

			// Draw each panels
			OnNorthDrawPrint(this, new PaintEventArgs(g, mNorthPanel.ClientRectangle));
			OnSouthDrawPrint(this, new PaintEventArgs(g, mSouthPanel.ClientRectangle));
			OnEastDrawPrint(this, new PaintEventArgs(g, mEastPanel.ClientRectangle));
			OnWestDrawPrint(this, new PaintEventArgs(g, mWestPanel.ClientRectangle));
			OnMainDrawPrint(this, new PaintEventArgs(g, mMainPanel.ClientRectangle));

			g.EndContainer(state);
			mNorthPanel.Size = theNorthSize;
			mSouthPanel.Size = theSouthSize;
			mEastPanel.Size = theEastSize;
			mWestPanel.Size = theWestSize;
			mMainPanel.Size = theMainSize;

			// Set Translation of printer back in order to allow print in several pages
			g.TranslateTransform(-50f,(float)newSize);

		}
		/// <summary>
		/// Draws at offset by resizing the whole control to dims, which lays out again through
		/// OnResize and OnSizeChanged, then clips each panel's area and finally resizes back. Both
		/// resizes relayout and refit the live control, so the scroll position afterwards is
		/// whatever AdjustPanels and ReFitPanel produce.
		/// </summary>
		[ComVisible(true)]
		public void Print(Graphics g, Point offset, Size dims)
		{
			GraphicsContainer gc = g.BeginContainer();

			//translate and scale the graphics
			g.ResetTransform();
			g.TranslateTransform(offset.X, offset.Y);
			Size currentSize = Size;
			this.Size = new Size(dims.Width, dims.Height);

			// let's get ready to draw this thing
			g.ResetClip();
			// The north, south and main clips add the viewport's X (the west width) to the panel
			// location. Y needs no offset because the viewport sits at Y 0.
			g.SetClip(new Rectangle(mNorthPanel.Location.X + mScrollPanel.Location.X, 
				mNorthPanel.Location.Y, 
				mNorthPanel.Size.Width, 
				mNorthPanel.Size.Height));
			OnNorthDrawPrint(this, new PaintEventArgs(g, mNorthPanel.ClientRectangle));

			g.ResetClip();
			g.SetClip(new Rectangle(mSouthPanel.Location.X + mScrollPanel.Location.X, 
				mSouthPanel.Location.Y, 
				mSouthPanel.Size.Width, 
				mSouthPanel.Size.Height));
			OnSouthDrawPrint(this, new PaintEventArgs(g, mSouthPanel.ClientRectangle));
            
			g.ResetClip();
			g.SetClip(new Rectangle(mEastPanel.Location, mEastPanel.Size));
			OnEastDrawPrint(this, new PaintEventArgs(g, mEastPanel.ClientRectangle));

			g.ResetClip();
			g.SetClip(new Rectangle(mWestPanel.Location, mWestPanel.Size));
			OnWestDrawPrint(this, new PaintEventArgs(g, mWestPanel.ClientRectangle));

			g.ResetClip();
			g.SetClip(new Rectangle(mMainPanel.Location.X + mScrollPanel.Location.X, mMainPanel.Location.Y, mMainPanel.Size.Width, mMainPanel.Size.Height));
			OnMainDrawPrint(this, new PaintEventArgs(g, mMainPanel.ClientRectangle));

			// restore the graphic settings
			g.ResetClip();
			// Clip and transform are cleared before the container restores the state saved by
			// BeginContainer.
			g.ResetTransform();
			Size = currentSize;

            g.EndContainer(gc);
		}
		#endregion
		#region Events related to graphic rendering
		/// <summary>
		/// Paint handler: draws each object whose DoDraw is true, in list order, so later objects
		/// paint over earlier ones.
		/// </summary>
		private void OnNorthDraw(object sender, PaintEventArgs e) 
		{
			for (int i = 0; i<mNorthObjectList.Count; i++)
				if (((LVGraphicDrawable)mNorthObjectList[i]).DoDraw)
					((LVGraphicDrawable)mNorthObjectList[i]).Draw(e.Graphics);
		}
		/// <summary>
		/// Shifts the origin right by the west width so north objects land where the panel sits in
		/// the layout, clips to the panel's display rectangle in those shifted coordinates, draws,
		/// then restores the clip and undoes the shift. The restored clip is e.ClipRectangle, which
		/// the caller set to the panel's client rectangle.
		/// </summary>
		private void OnNorthDrawPrint(object sender, PaintEventArgs e) 
		{

			Rectangle oldClip = e.ClipRectangle;
			e.Graphics.TranslateTransform((float)mWestPanel.Size.Width, 0);
			e.Graphics.SetClip(mNorthPanel.DisplayRectangle);
			for (int i = 0; i<mNorthObjectList.Count; i++)
				if (((LVGraphicDrawable)mNorthObjectList[i]).DoDraw)
					((LVGraphicDrawable)mNorthObjectList[i]).Draw(e.Graphics);
			e.Graphics.SetClip(oldClip);
			e.Graphics.TranslateTransform((float)-mWestPanel.Size.Width, 0);
		}
		private void OnWestDraw(object sender, PaintEventArgs e) 
		{
			for (int i = 0; i<mWestObjectList.Count; i++)
				if (((LVGraphicDrawable)mWestObjectList[i]).DoDraw)
					((LVGraphicDrawable)mWestObjectList[i]).Draw(e.Graphics);
		}
		/// <summary>
		/// Same pattern as the north print, with the origin shifted down by the north height.
		/// </summary>
		private void OnWestDrawPrint(object sender, PaintEventArgs e) 
		{
			Rectangle oldClip = e.ClipRectangle;
			e.Graphics.TranslateTransform(0, (float)mNorthPanel.Size.Height);
			e.Graphics.SetClip(mWestPanel.DisplayRectangle);
			for (int i = 0; i<mWestObjectList.Count; i++)
				if (((LVGraphicDrawable)mWestObjectList[i]).DoDraw)
					((LVGraphicDrawable)mWestObjectList[i]).Draw(e.Graphics);
			e.Graphics.SetClip(oldClip);
			e.Graphics.TranslateTransform(0, (float)-mNorthPanel.Size.Height);
		}
		private void OnSouthDraw(object sender, PaintEventArgs e) 
		{
			for (int i = 0; i<mSouthObjectList.Count; i++)
				if (((LVGraphicDrawable)mSouthObjectList[i]).DoDraw)
					((LVGraphicDrawable)mSouthObjectList[i]).Draw(e.Graphics);
		}
		/// <summary>
		/// The shift is (west width, north height + main height), for example (40, 208) in the
		/// default layout.
		/// </summary>
		private void OnSouthDrawPrint(object sender, PaintEventArgs e) 
		{
			Rectangle oldClip = e.ClipRectangle;
			e.Graphics.TranslateTransform(mWestPanel.Size.Width, mNorthPanel.Size.Height + mMainPanel.Size.Height);
			e.Graphics.SetClip(mSouthPanel.DisplayRectangle);
			for (int i = 0; i<mSouthObjectList.Count; i++)
				if (((LVGraphicDrawable)mSouthObjectList[i]).DoDraw)
					((LVGraphicDrawable)mSouthObjectList[i]).Draw(e.Graphics);
			e.Graphics.SetClip(oldClip);
			e.Graphics.TranslateTransform(-mWestPanel.Size.Width, -(mNorthPanel.Size.Height + mMainPanel.Size.Height));

		}
		private void OnEastDraw(object sender, PaintEventArgs e) 
		{
			for (int i = 0; i<mEastObjectList.Count; i++)
				if (((LVGraphicDrawable)mEastObjectList[i]).DoDraw)
					((LVGraphicDrawable)mEastObjectList[i]).Draw(e.Graphics);
		}
		/// <summary>
		/// The shift is (west width + main width, north height), for example (240, 24) in the
		/// default layout.
		/// </summary>
		private void OnEastDrawPrint(object sender, PaintEventArgs e) 
		{
			Rectangle oldClip = e.ClipRectangle;
			e.Graphics.TranslateTransform(mWestPanel.Size.Width + mMainPanel.Size.Width, (float)mNorthPanel.Size.Height);
			e.Graphics.SetClip(mEastPanel.DisplayRectangle);
			for (int i = 0; i<mEastObjectList.Count; i++)
				if (((LVGraphicDrawable)mEastObjectList[i]).DoDraw)
					((LVGraphicDrawable)mEastObjectList[i]).Draw(e.Graphics);
			e.Graphics.SetClip(oldClip);
			e.Graphics.TranslateTransform(-(mWestPanel.Size.Width + mMainPanel.Size.Width), (float)-mNorthPanel.Size.Height);
		}
		/// <summary>
		/// After each drawn object the loop checks bMainPanelNeedRedraw. If it is set, the loop
		/// clears the flag, clears the surface to the back colour and sets i to −1, so drawing
		/// restarts at the first object once for each time the flag is set. At the end it releases
		/// any window-update lock taken by Panel_OutOfBoundPoint or ReFitPanel.
		/// </summary>
		private void OnMainDraw(object sender, PaintEventArgs e) 
		{
			for (int i = 0; i<mMainObjectList.Count; i++) 
			{
				if (((LVGraphicDrawable)mMainObjectList[i]).DoDraw) 
				{
					((LVGraphicDrawable)mMainObjectList[i]).Draw(e.Graphics);				
					if(bMainPanelNeedRedraw)
					{
						bMainPanelNeedRedraw = false;
                        e.Graphics.Clear(mMainPanel.BackColor);
						i = -1;
					}
				}
			}
			LockWindowUpdate((IntPtr)0);
		}
		/// <summary>
		/// Draws at an origin shifted by (west width, north height), using the same restart-on-flag
		/// loop as the main paint handler.
		/// </summary>
		private void OnMainDrawPrint(object sender, PaintEventArgs e) 
		{
			Rectangle oldClip = e.ClipRectangle;
			e.Graphics.TranslateTransform(mWestPanel.Size.Width, (float)mNorthPanel.Size.Height);
			e.Graphics.SetClip(mMainPanel.DisplayRectangle);
			for (int i = 0; i<mMainObjectList.Count; i++) 
			{
				if (((LVGraphicDrawable)mMainObjectList[i]).DoDraw) 
				{
					((LVGraphicDrawable)mMainObjectList[i]).Draw(e.Graphics);				
					if(bMainPanelNeedRedraw)
					{
						bMainPanelNeedRedraw = false;
						e.Graphics.Clear(mMainPanel.BackColor);
						i = -1;
					}
				}
			}
			LockWindowUpdate((IntPtr)0);
			e.Graphics.SetClip(oldClip);
			e.Graphics.TranslateTransform(-mEastPanel.Size.Width, (float)-mNorthPanel.Size.Height);
		}
		/// <summary>
		/// When the panel's size changes, gives each object its full size minus one pixel, a
		/// visible slice starting at −Location.X, and the viewport width minus one. For example, a
		/// 500 × 24 panel at X −150 in a 200 px viewport gives a 499 × 23 window and a slice
		/// starting at 150 that is 199 wide.
		/// </summary>
		private void OnNorthResize(object sender, EventArgs e)
		{
			for (int i = 0; i<mNorthObjectList.Count; i++)
			{
				((LVGraphicDrawable)mNorthObjectList[i]).WindowSize = new Size(mNorthPanel.Size.Width - 1, mNorthPanel.Size.Height - 1);
				((LVGraphicDrawable)mNorthObjectList[i]).VisibleWindowLocation = new Point(-1*mNorthPanel.Location.X, 0);
				((LVGraphicDrawable)mNorthObjectList[i]).VisibleWindowSize = new Size(mScrollPanel.Size.Width - 1, mNorthPanel.Size.Height - 1);
			}
		}
		private void OnSouthResize(object sender, EventArgs e)
		{
			for (int i = 0; i<mSouthObjectList.Count; i++)
			{
				((LVGraphicDrawable)mSouthObjectList[i]).WindowSize = new Size(mSouthPanel.Size.Width - 1, mSouthPanel.Size.Height - 1);
				((LVGraphicDrawable)mSouthObjectList[i]).VisibleWindowLocation = new Point(-1*mSouthPanel.Location.X, 0);
				((LVGraphicDrawable)mSouthObjectList[i]).VisibleWindowSize = new Size(mScrollPanel.Size.Width - 1, mSouthPanel.Size.Height - 1);
			}
		}
		/// <summary>
		/// Fixed side panels never scroll, so the visible slice is the whole panel at the origin,
		/// without the one-pixel reduction.
		/// </summary>
		private void OnWestResize(object sender, EventArgs e)
		{
			for (int i = 0; i<mWestObjectList.Count; i++)
			{
				((LVGraphicDrawable)mWestObjectList[i]).WindowSize = new Size(mWestPanel.Size.Width - 1, mWestPanel.Size.Height - 1);
				((LVGraphicDrawable)mWestObjectList[i]).VisibleWindowLocation = new Point(0, 0);
				((LVGraphicDrawable)mWestObjectList[i]).VisibleWindowSize = new Size(mWestPanel.Size.Width, mWestPanel.Size.Height);
			}
		}
		private void OnEastResize(object sender, EventArgs e)
		{
			for (int i = 0; i<mEastObjectList.Count; i++)
			{
				((LVGraphicDrawable)mEastObjectList[i]).WindowSize = new Size(mEastPanel.Size.Width - 1, mEastPanel.Size.Height - 1);
				((LVGraphicDrawable)mEastObjectList[i]).VisibleWindowLocation = new Point(0, 0);
				((LVGraphicDrawable)mEastObjectList[i]).VisibleWindowSize = new Size(mEastPanel.Size.Width, mEastPanel.Size.Height);
			}
		}
		/// <summary>
		/// Same sizing as the north handler, using the main panel's height.
		/// </summary>
		private void OnMainResize(object sender, EventArgs e)
		{
			for (int i = 0; i<mMainObjectList.Count; i++)
			{
				((LVGraphicDrawable)mMainObjectList[i]).WindowSize = new Size(mMainPanel.Size.Width - 1, mMainPanel.Size.Height - 1);
				((LVGraphicDrawable)mMainObjectList[i]).VisibleWindowLocation = new Point(-1*mMainPanel.Location.X, 0);
				((LVGraphicDrawable)mMainObjectList[i]).VisibleWindowSize = new Size(mScrollPanel.Size.Width - 1, mMainPanel.Size.Height - 1);
			}
		}
		/// <summary>
		/// Applies the same updates as the five resize handlers to all lists at once. It is needed
		/// after scrolling, which changes Location without changing size, so no SizeChanged event
		/// fires.
		/// </summary>
		private void ReAllocateSizes()
		{
			// The null checks matter because AdjustPanels can run from OnResize while
			// InitializeComponent sets the control size, before the lists exist.
			if(mNorthObjectList != null)
			{
				for(int i = 0 ; i < mNorthObjectList.Count ; i++)
				{
					((LVGraphicDrawable)(mNorthObjectList[i])).WindowSize = new Size(mNorthPanel.Size.Width - 1, mNorthPanel.Size.Height - 1);
					((LVGraphicDrawable)(mNorthObjectList[i])).VisibleWindowLocation = new Point(-1*mNorthPanel.Location.X, 0);
					((LVGraphicDrawable)(mNorthObjectList[i])).VisibleWindowSize = new Size(mScrollPanel.Size.Width - 1, mNorthPanel.Size.Height - 1);
				}
			}
			if(mMainObjectList != null)
			{
				for(int i = 0 ; i < mMainObjectList.Count ; i++)
				{
					((LVGraphicDrawable)(mMainObjectList[i])).WindowSize = new Size(mMainPanel.Size.Width - 1, mMainPanel.Size.Height - 1);
					((LVGraphicDrawable)(mMainObjectList[i])).VisibleWindowLocation = new Point(-1*mMainPanel.Location.X, 0);
					((LVGraphicDrawable)(mMainObjectList[i])).VisibleWindowSize = new Size(mScrollPanel.Size.Width - 1, mMainPanel.Size.Height - 1);
				}
			}
			if(mSouthObjectList != null)
			{
				for(int i = 0 ; i < mSouthObjectList.Count ; i++)
				{
					((LVGraphicDrawable)(mSouthObjectList[i])).WindowSize = new Size(mSouthPanel.Size.Width - 1, mSouthPanel.Size.Height - 1);
					((LVGraphicDrawable)(mSouthObjectList[i])).VisibleWindowLocation = new Point(-1*mSouthPanel.Location.X, 0);
					((LVGraphicDrawable)(mSouthObjectList[i])).VisibleWindowSize = new Size(mScrollPanel.Size.Width - 1, mSouthPanel.Size.Height - 1);
				}
			}
			if(mWestObjectList != null)
			{
				for(int i = 0 ; i < mWestObjectList.Count ; i++)
				{
					((LVGraphicDrawable)(mWestObjectList[i])).WindowSize = new Size(mWestPanel.Size.Width - 1, mWestPanel.Size.Height - 1);
					((LVGraphicDrawable)(mWestObjectList[i])).VisibleWindowLocation	= new Point(0, 0);
					((LVGraphicDrawable)(mWestObjectList[i])).VisibleWindowSize = new Size(mWestPanel.Size.Width, mWestPanel.Size.Height);
				}
			}
			if(mEastObjectList != null)
			{
				for(int i = 0 ; i < mEastObjectList.Count ; i++)
				{
					((LVGraphicDrawable)(mEastObjectList[i])).WindowSize = new Size(mEastPanel.Size.Width - 1, mEastPanel.Size.Height - 1);
					((LVGraphicDrawable)(mEastObjectList[i])).VisibleWindowLocation = new Point(0, 0);
					((LVGraphicDrawable)(mEastObjectList[i])).VisibleWindowSize	= new Size(mEastPanel.Size.Width, mEastPanel.Size.Height);
				}
			}
		}
		#endregion
		#region Events for the mouse
		/// <summary>
		/// Raises CenterPanelClick for any button. On a left-button press it then passes every
		/// drawable in the main list together with the click point in main-panel coordinates, which
		/// include the scroll offset since the panel itself moves. Objects are not filtered by
		/// position.
		/// </summary>
		private void OnCenterMouseDown(object sender, MouseEventArgs e) 
		{
			ArrayList objectList = new ArrayList();
			if (CenterPanelClick != null) 
			{
				CenterPanelClick(sender, e);
			}
			if(CenterPanelObjMouseDown != null && e.Button == MouseButtons.Left)
			{
				for (int i = 0; i<mMainObjectList.Count; i++) 
				{
					if (mMainObjectList[i] is LVGraphicDrawable) 
					{
						objectList.Add(mMainObjectList[i]);
					}
				}
				if (objectList.Count > 0)
				{
					CenterPanelObjMouseDown(sender, e.X, e.Y, (LVGraphicDrawable[])objectList.ToArray(typeof(LVGraphicDrawable)));
				}
			}
		}
		/// <summary>
		/// Same pattern for the west panel. The array is built from the main list and the
		/// coordinates are relative to the west panel.
		/// </summary>
		private void OnLeftMouseDown(object sender, MouseEventArgs e) 
		{
			ArrayList objectList = new ArrayList();
			if (LeftPanelClick != null) 
			{
				LeftPanelClick(sender, e);
			}
			if(LeftPanelObjMouseDown != null && e.Button == MouseButtons.Left)
			{
				for (int i = 0; i<mMainObjectList.Count; i++) 
				{
					if (mMainObjectList[i] is LVGraphicDrawable) 
					{
						objectList.Add(mMainObjectList[i]);
					}
				}
				if (objectList.Count > 0)
				{
					LeftPanelObjMouseDown(sender, e.X, e.Y, (LVGraphicDrawable[])objectList.ToArray(typeof(LVGraphicDrawable)));
				}
			}
		}
		/// <summary>
		/// Same pattern for the east panel. The array is built from the main list and the
		/// coordinates are relative to the east panel.
		/// </summary>
		private void OnRightMouseDown(object sender, MouseEventArgs e) 
		{
			ArrayList objectList = new ArrayList();
			if (RightPanelClick != null) 
			{
				RightPanelClick(sender, e);
			}
			if(RightPanelObjMouseDown != null && e.Button == MouseButtons.Left)
			{
				for (int i = 0; i<mMainObjectList.Count; i++) 
				{
					if (mMainObjectList[i] is LVGraphicDrawable) 
					{
						objectList.Add(mMainObjectList[i]);
					}
				}
				if (objectList.Count > 0)
				{
					RightPanelObjMouseDown(sender, e.X, e.Y, (LVGraphicDrawable[])objectList.ToArray(typeof(LVGraphicDrawable)));
				}
			}
		}
		/// <summary>
		/// The north panel raises only the plain click and never passes objects.
		/// </summary>
		private void OnTopMouseDown(object sender, MouseEventArgs e) 
		{
			if (TopPanelClick != null) 
			{
				TopPanelClick(sender, e);
			}
		}
		/// <summary>
		/// Same pattern for the south panel. The array is built from the main list and the
		/// coordinates are relative to the south panel.
		/// </summary>
		private void OnBottomMouseDown(object sender, MouseEventArgs e) 
		{
			ArrayList objectList = new ArrayList();
			if (BottomPanelClick != null) 
			{
				BottomPanelClick(sender, e);
			}
			if(BottomPanelObjMouseDown != null && e.Button == MouseButtons.Left)
			{
				for (int i = 0; i<mMainObjectList.Count; i++) 
				{
					if (mMainObjectList[i] is LVGraphicDrawable) 
					{
						objectList.Add(mMainObjectList[i]);
					}
				}
				if (objectList.Count > 0)
				{
					BottomPanelObjMouseDown(sender, e.X, e.Y, (LVGraphicDrawable[])objectList.ToArray(typeof(LVGraphicDrawable)));
				}
			}
		}
		/// <summary>
		/// The move events carry the panel as sender and its client coordinates, and fire only
		/// during a left-button drag.
		/// </summary>
		private void OnCenterMouseMove(object sender, MouseEventArgs e) 
		{
			if(CenterPanelObjMove != null && e.Button == MouseButtons.Left) 
			{
				CenterPanelObjMove(sender, e.X, e.Y);
			}
		}
		private void OnBottomMouseMove(object sender, MouseEventArgs e) 
		{
			if(BottomPanelObjMove != null && e.Button == MouseButtons.Left) 
			{
				BottomPanelObjMove(sender, e.X, e.Y);
			}
		}
		private void OnRightMouseMove(object sender, MouseEventArgs e) 
		{
			if(RightPanelObjMove != null && e.Button == MouseButtons.Left) 
			{
				RightPanelObjMove(sender, e.X, e.Y);
			}
		}
		private void OnLeftMouseMove(object sender, MouseEventArgs e) 
		{
			if(LeftPanelObjMove != null && e.Button == MouseButtons.Left) 
			{
				LeftPanelObjMove(sender, e.X, e.Y);
			}
		}
		/// <summary>
		/// The release events fire only for the left button.
		/// </summary>
		private void OnCenterMouseUp(object sender, MouseEventArgs e) 
		{
			if(CenterPanelObjMouseUp != null && e.Button == MouseButtons.Left) 
			{
				CenterPanelObjMouseUp();
			}
		}
		private void OnBottomMouseUp(object sender, MouseEventArgs e) 
		{
			if(BottomPanelObjMouseUp != null && e.Button == MouseButtons.Left) 
			{
				BottomPanelObjMouseUp();
			}
		}
		private void OnRightMouseUp(object sender, MouseEventArgs e) 
		{
			if(RightPanelObjMouseUp != null && e.Button == MouseButtons.Left) 
			{
				RightPanelObjMouseUp();
			}
		}
		private void OnLeftMouseUp(object sender, MouseEventArgs e) 
		{
			if(LeftPanelObjMouseUp != null && e.Button == MouseButtons.Left) 
			{
				LeftPanelObjMouseUp();
			}
		}
		#endregion
        #region ITranslatable

        [ComVisible(true)]
        public void OnTranslate(System.Object paramSender, EventArgs paramEvent)
        {
        }
        #endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mWestPanel = new LVAntiFlickerPanel();
			this.mNorthPanel = new LVAntiFlickerPanel();
			this.mEastPanel = new LVAntiFlickerPanel();
			this.mSouthPanel = new LVAntiFlickerPanel();
			this.mMainPanel = new LVAntiFlickerPanel();
			this.mScrollPanel = new System.Windows.Forms.Panel();
			this.mScrollPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mWestPanel
			// 
			this.mWestPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left));
			this.mWestPanel.Location = new System.Drawing.Point(0, 24);
			this.mWestPanel.Name = "mWestPanel";
			this.mWestPanel.Size = new System.Drawing.Size(40, 184);
			this.mWestPanel.TabIndex = 0;
			this.mWestPanel.SizeChanged += new System.EventHandler(this.OnWestResize);
			this.mWestPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnWestDraw);
			this.mWestPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnLeftMouseMove);
			this.mWestPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnLeftMouseDown);
			this.mWestPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnLeftMouseUp);
			// 
			// mNorthPanel
			// 
			this.mNorthPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.mNorthPanel.Location = new System.Drawing.Point(0, 0);
			this.mNorthPanel.Name = "mNorthPanel";
			this.mNorthPanel.Size = new System.Drawing.Size(200, 24);
			this.mNorthPanel.TabIndex = 1;
			this.mNorthPanel.SizeChanged += new System.EventHandler(this.OnNorthResize);
			this.mNorthPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnNorthDraw);
			this.mNorthPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTopMouseDown);
			// 
			// mEastPanel
			// 
			this.mEastPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
			this.mEastPanel.Location = new System.Drawing.Point(240, 24);
			this.mEastPanel.Name = "mEastPanel";
			this.mEastPanel.Size = new System.Drawing.Size(40, 184);
			this.mEastPanel.TabIndex = 1;
			this.mEastPanel.SizeChanged += new System.EventHandler(this.OnEastResize);
			this.mEastPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnEastDraw);
			this.mEastPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnRightMouseMove);
			this.mEastPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnRightMouseDown);
			this.mEastPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnRightMouseUp);
			// 
			// mSouthPanel
			// 
			this.mSouthPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.mSouthPanel.Location = new System.Drawing.Point(0, 208);
			this.mSouthPanel.Name = "mSouthPanel";
			this.mSouthPanel.Size = new System.Drawing.Size(200, 24);
			this.mSouthPanel.TabIndex = 2;
			this.mSouthPanel.SizeChanged += new System.EventHandler(this.OnSouthResize);
			this.mSouthPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSouthDraw);
			this.mSouthPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnBottomMouseMove);
			this.mSouthPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnBottomMouseDown);
			this.mSouthPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnBottomMouseUp);
			// 
			// mMainPanel
			// 
			this.mMainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.mMainPanel.BackColor = System.Drawing.Color.White;
			this.mMainPanel.Location = new System.Drawing.Point(0, 24);
			this.mMainPanel.Name = "mMainPanel";
			this.mMainPanel.Size = new System.Drawing.Size(200, 184);
			this.mMainPanel.TabIndex = 3;
			this.mMainPanel.SizeChanged += new System.EventHandler(this.OnMainResize);
			this.mMainPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnCenterMouseUp);
			this.mMainPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnMainDraw);
			this.mMainPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnCenterMouseMove);
			this.mMainPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnCenterMouseDown);
			// 
			// mScrollPanel
			// 
			this.mScrollPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mScrollPanel.AutoScroll = true;
			this.mScrollPanel.Controls.Add(this.mNorthPanel);
			this.mScrollPanel.Controls.Add(this.mSouthPanel);
			this.mScrollPanel.Controls.Add(this.mMainPanel);
			this.mScrollPanel.Location = new System.Drawing.Point(40, 0);
			this.mScrollPanel.Name = "mScrollPanel";
			this.mScrollPanel.Size = new System.Drawing.Size(200, 232);
			this.mScrollPanel.TabIndex = 4;
			// 
			// LVGraphicPanel
			// 
			this.Controls.Add(this.mScrollPanel);
			this.Controls.Add(this.mWestPanel);
			this.Controls.Add(this.mEastPanel);
			this.Name = "LVGraphicPanel";
			this.Size = new System.Drawing.Size(280, 232);
			this.mScrollPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Move and zoom
		/// <summary>
		/// Reacts to an axis reporting a point beyond its range, but only while scrolling is on.
		/// For a width event it extends the Max (or Min) of each north and south axis in Spacing
		/// steps until the point fits. It then takes the new panel width and division count from
		/// the last axis processed, passes the count to the grids in the main list and widens the
		/// three scrolling panels. Finally it flags a full main repaint and keeps the view at the
		/// end if it was already there.
		/// </summary>
		private void Panel_OutOfBoundPoint(object sender, EventArgs e)
		{
			float mMax, mMin;
			int	mWidthMainPan;
			int	mNbDiv;
			mMax = 0;
			mWidthMainPan = 0;
			mMin = 0;
			bool theScrollAtEnd = false;
			mNbDiv = 0;

			if(mScrollablePanel)
			{
				// Other orientations skip the range update; ScrollChanged is still raised.
				if(((OutOfBoundAxisEventArgs)e).Orientation == OutOfBoundOrientation.Width)
				{
					// See if previous position is at the end of the scroll bar
					if(GetScrollPosition() > 99)
						theScrollAtEnd = true;

					// Point at or past Bound grows the range upward; the else-if branch below
					// takes the remaining points and grows it downward.
					if(((OutOfBoundAxisEventArgs)e).Point >= ((OutOfBoundAxisEventArgs)e).Bound)
					{
                        // Freezes main-panel drawing until OnMainDraw unlocks it after the next
                        // paint.
                        LockWindowUpdate(mMainPanel.Handle);
						bMainPanelNeedRedraw = true;
						for(int i = 0 ; i < mNorthObjectList.Count ; i++)
						{
							if(mNorthObjectList[i] is LVGraphicAxis)
							{
								// For example, with Max 10 and Spacing 2, a point mapping to 11.3
								// gives a target of 11.4: 10 ≤ 11.4 steps to 12, and 12 ≤ 11.4 is
								// false, so Max becomes 12. With Min 0 and a visible width of 199
								// this gives a width of 2388 and 6 divisions. Spacing must be
								// positive or the loop never ends.
								mMax = ((LVGraphicAxis)mNorthObjectList[i]).GetAxisDataFromImgData(((OutOfBoundAxisEventArgs)e).Point) + .1f;
								mMin = ((LVGraphicAxis)mNorthObjectList[i]).Max;											
								while(mMin <= mMax)
									mMin +=((LVGraphicAxis)mNorthObjectList[i]).Spacing;
								((LVGraphicAxis)mNorthObjectList[i]).Max = mMin;
								// The float product is truncated to int before the integer
								// division by ScalePanel.
								mWidthMainPan = (int)(((LVGraphicAxis)mNorthObjectList[i]).VisibleWindowSize.Width * (((LVGraphicAxis)mNorthObjectList[i]).Max - ((LVGraphicAxis)mNorthObjectList[i]).Min))/ScalePanel;
								mNbDiv = (int)Math.Round((((LVGraphicAxis)mNorthObjectList[i]).Max - ((LVGraphicAxis)mNorthObjectList[i]).Min)/((LVGraphicAxis)mNorthObjectList[i]).Spacing);
							}
						}
						for(int i = 0 ; i < mSouthObjectList.Count ; i++)
						{
							if(mSouthObjectList[i] is LVGraphicAxis)
							{
								mMax = ((LVGraphicAxis)mSouthObjectList[i]).GetAxisDataFromImgData(((OutOfBoundAxisEventArgs)e).Point) + .1f;
								mMin = ((LVGraphicAxis)mSouthObjectList[i]).Max;											
								while(mMin <= mMax)
									mMin +=((LVGraphicAxis)mSouthObjectList[i]).Spacing;
								((LVGraphicAxis)mSouthObjectList[i]).Max = mMin;
								mWidthMainPan = (int)(((LVGraphicAxis)mSouthObjectList[i]).VisibleWindowSize.Width * (((LVGraphicAxis)mSouthObjectList[i]).Max - ((LVGraphicAxis)mSouthObjectList[i]).Min))/ScalePanel;
								mNbDiv = (int)Math.Round((((LVGraphicAxis)mSouthObjectList[i]).Max - ((LVGraphicAxis)mSouthObjectList[i]).Min)/((LVGraphicAxis)mSouthObjectList[i]).Spacing);
							}
						}
						for(int i = 0 ; i < mMainObjectList.Count ; i++)
						{
                            // LVGraphicGrid and LVGraphicOrLogGrid objects get the new division
                            // count; objects matching LVGraphicAbLogGrid but not LVGraphicGrid are
                            // left unchanged.
                            if (mMainObjectList[i] is LVGraphicGrid)
                            {
								((LVGraphicGrid)mMainObjectList[i]).VerticalDivisionNb = mNbDiv; 
							}
							else if(mMainObjectList[i] is LVGraphicAbLogGrid)
                            { 
							}
							else if(mMainObjectList[i] is LVGraphicOrLogGrid)
							{   
								((LVGraphicOrLogGrid)mMainObjectList[i]).VerticalDivisionNb=mNbDiv;
							}
						}
						
						// A width of zero means no axis was found or the computed width truncated
						// to 0, and the panel sizes are then kept.
						if (mWidthMainPan!=0)
						{
							mMainPanel.Size = new Size(mWidthMainPan,mMainPanel.Size.Height);
							mNorthPanel.Size = new Size(mWidthMainPan,mNorthPanel.Size.Height);
							mSouthPanel.Size = new Size(mWidthMainPan,mSouthPanel.Size.Height);
						}
					}
					else if (((OutOfBoundAxisEventArgs)e).Point <= ((OutOfBoundAxisEventArgs)e).Bound)
					{ 
                        LockWindowUpdate(mMainPanel.Handle);
						bMainPanelNeedRedraw = true;
						for(int i = 0 ; i < mNorthObjectList.Count ; i++)
						{
							if(mNorthObjectList[i] is LVGraphicAxis)
							{
									 // For example, with Min 0 and Spacing 2, a point mapping to
									 // −0.7 gives a target of −0.8: 0 ≥ −0.8 steps to −2, and −2 ≥
									 // −0.8 is false, so Min becomes −2.
									 mMax = ((LVGraphicAxis)mNorthObjectList[i]).GetAxisDataFromImgData(((OutOfBoundAxisEventArgs)e).Point) - .1f;
									 mMin = ((LVGraphicAxis)mNorthObjectList[i]).Min;											
									 while(mMin >= mMax)
											mMin -= ((LVGraphicAxis)mNorthObjectList[i]).Spacing;
									 ((LVGraphicAxis)mNorthObjectList[i]).Min = mMin;
									 mWidthMainPan = (int)(((LVGraphicAxis)mNorthObjectList[i]).VisibleWindowSize.Width * (((LVGraphicAxis)mNorthObjectList[i]).Max - ((LVGraphicAxis)mNorthObjectList[i]).Min))/ScalePanel;
									 mNbDiv = (int)Math.Round((((LVGraphicAxis)mNorthObjectList[i]).Max - ((LVGraphicAxis)mNorthObjectList[i]).Min)/((LVGraphicAxis)mNorthObjectList[i]).Spacing);
							}
						}
						for(int i = 0 ; i < mSouthObjectList.Count ; i++)
						{
							if(mSouthObjectList[i] is LVGraphicAxis)
							{
								mMax = ((LVGraphicAxis)mSouthObjectList[i]).GetAxisDataFromImgData(((OutOfBoundAxisEventArgs)e).Point) - .1f;
								mMin = ((LVGraphicAxis)mSouthObjectList[i]).Min;											
								while(mMin >= mMax)
									mMin -= ((LVGraphicAxis)mSouthObjectList[i]).Spacing;
								((LVGraphicAxis)mSouthObjectList[i]).Min = mMin;
								mWidthMainPan = (int)(((LVGraphicAxis)mSouthObjectList[i]).VisibleWindowSize.Width * (((LVGraphicAxis)mSouthObjectList[i]).Max - ((LVGraphicAxis)mSouthObjectList[i]).Min))/ScalePanel;
								mNbDiv = (int)Math.Round((((LVGraphicAxis)mSouthObjectList[i]).Max - ((LVGraphicAxis)mSouthObjectList[i]).Min)/((LVGraphicAxis)mSouthObjectList[i]).Spacing);
							}
						}
						for(int i = 0 ; i < mMainObjectList.Count ; i++)
						{
							if(mMainObjectList[i] is LVGraphicGrid)
							{
								((LVGraphicGrid)mMainObjectList[i]).VerticalDivisionNb=mNbDiv; 
							}
							else if(mMainObjectList[i] is LVGraphicAbLogGrid)
							{ 
							}
							else if(mMainObjectList[i] is LVGraphicOrLogGrid)
							{   
								((LVGraphicOrLogGrid)mMainObjectList[i]).VerticalDivisionNb=mNbDiv;
							}
						}
						
						if (mWidthMainPan!=0)
						{
							mMainPanel.Size = new Size(mWidthMainPan,mMainPanel.Size.Height);
							mNorthPanel.Size = new Size(mWidthMainPan,mNorthPanel.Size.Height);
							mSouthPanel.Size = new Size(mWidthMainPan,mSouthPanel.Size.Height);
						}
					}
				}
				// Scroll the bar at the end of the scroll panel
				if(theScrollAtEnd == true)
					SetScrollPosition(100f);

				if(ScrollChanged != null)
					ScrollChanged(this, new EventArgs());
			}
		}
		/// <summary>
		/// Recomputes the scrolling width from the axes' current range and ScalePanel without
		/// changing the range itself. It does nothing for a zero-sized or non-scrollable control.
		/// </summary>
		[ComVisible(true)]
		public void ReFitPanel()
		{
			int	mWidthMainPan;
			bool theScrollAtEnd = false;

			mWidthMainPan = 0;

			if ((Width > 0) && (Height > 0) && (mScrollablePanel))
			{
				// See if previous position is at the end of the scroll bar
				if(GetScrollPosition() > 99)
					theScrollAtEnd = true;
				for (int i = 0; i<mNorthObjectList.Count; i++)
				{
					if(mNorthObjectList[i] is LVGraphicAxis)
					{
						// Relies on VisibleWindowSize already set by ReAllocateSizes. When several
						// axes exist, the last one wins, with south lists taking precedence over
						// north.
						mWidthMainPan = (int)(((LVGraphicAxis)mNorthObjectList[i]).VisibleWindowSize.Width * (((LVGraphicAxis)mNorthObjectList[i]).Max - ((LVGraphicAxis)mNorthObjectList[i]).Min))/ScalePanel;
					}
				}
				for (int i = 0; i<mSouthObjectList.Count; i++)
				{
					if(mSouthObjectList[i] is LVGraphicAxis)
					{
						mWidthMainPan = (int)(((LVGraphicAxis)mSouthObjectList[i]).VisibleWindowSize.Width * (((LVGraphicAxis)mSouthObjectList[i]).Max - ((LVGraphicAxis)mSouthObjectList[i]).Min))/ScalePanel;
					}
				}
                // The lock is released again after the repaint below.
                LockWindowUpdate(mMainPanel.Handle);
				if (mWidthMainPan!=0)
				{
					mMainPanel.Size = new Size(mWidthMainPan,mMainPanel.Size.Height);
					mNorthPanel.Size = new Size(mWidthMainPan,mNorthPanel.Size.Height);
					mSouthPanel.Size = new Size(mWidthMainPan,mSouthPanel.Size.Height);
				}

				// A width one pixel less than the viewport means the range fits exactly, for
				// example a range of 1 at scale 1 giving 199 px in a 200 px viewport; the view
				// then returns to the start.
				if(mMainPanel.Size.Width + 1 == mScrollPanel.Size.Width)
					SetScrollPosition(0);
				else
				{
					if(theScrollAtEnd == true)
						SetScrollPosition(100f);
				}

				if (ScrollChanged != null)
					ScrollChanged(this, new EventArgs());
				Refresh();
                LockWindowUpdate((IntPtr)0);
			}
		}
		/// <summary>
		/// The base call runs OnResize and thus AdjustPanels, which sets the main width to the
		/// viewport width. GetScrollPosition then returns 100 inside ReFitPanel, so after a resize
		/// the widened view is placed at the end unless the range fits exactly.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			ReFitPanel();
		}
		#endregion
	}
}
