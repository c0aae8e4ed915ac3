using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using Timer = System.Timers.Timer;
using System.Threading;
using RaltaLia.Localization;

namespace RaltaLia
{
	internal class LVSplashScreen : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Margin in pixels between the labels and the form edges, read by both layout methods.
		/// </summary>
		private int						mFrame;

		public LVSplashScreen(string appName, string appVersion, string appStatus, string appCopyright, string bitmap)
		{
			mTimer = new Timer();
			// Created signaled, so closing does not wait unless SetMinimumTime is called.
			mShouldWait = new ManualResetEvent(true);
	
			if (bitmap != null)
			{
				// An image file that cannot be loaded is ignored and the default background stays.
				try
				{
					BackgroundImage = Image.FromFile(bitmap);
				}
				catch
				{
				
				}
				
			}

			// Set before layout, because PostInitializeComponent and the Resize it can raise both
			// read the margin.
			mFrame = 10;
			
			InitializeComponent();
			// Runs after InitializeComponent because it needs the labels; resizing to the image
			// can raise Resize, which lays the labels out again.
			PostInitializeComponent();

			mAppName.Text = appName;
			// An empty version leaves the label blank; otherwise the localized LKEY_18 text is put
			// in front of it.
			if (appVersion != "")
				mAppVersion.Text = LVLanguage.GetText("LKEY_18", Assembly.GetExecutingAssembly()) + appVersion;
			else
				mAppVersion.Text = appVersion;

			mAppStatus.Text = appStatus;			
			mAppCopyright.Text = appCopyright;
		}

		private Timer	mTimer;

		/// <summary>
		/// The cast picks the Image overload, so a null image skips any file loading.
		/// </summary>
		public LVSplashScreen(string appName, string appVersion, string appStatus, string appCopyright) : this(appName, appVersion, appStatus, appCopyright, (Image)null) 
		{
		}

		public LVSplashScreen(string appName, string appVersion, string appStatus, string appCopyright, Image bitmap)
		{
			mTimer = new Timer();
			mShouldWait = new ManualResetEvent(true);
			
			if (bitmap != null)
			{
				try
				{
					BackgroundImage = bitmap;
				}
				catch
				{

				}
			}

			mFrame = 10;

			InitializeComponent();
			PostInitializeComponent();

			mAppName.Text = appName;
			if (appVersion != "")
				mAppVersion.Text = LVLanguage.GetText("LKEY_18", Assembly.GetExecutingAssembly()) + appVersion;
			else
				mAppVersion.Text = appVersion;

			mAppStatus.Text = appStatus;			
			mAppCopyright.Text = appCopyright;
		}

        [ComVisible(true)]
        public void SetStatus(string newStatus)
        {
            mAppStatus.Text = newStatus;			
        }

        [ComVisible(true)]
        public void SetFont(LVSplasher.Zone zone, Font font)
        {
            switch (zone)
            {
                case LVSplasher.Zone.Name: mAppName.Font = font; break;
                case LVSplasher.Zone.Version: mAppVersion.Font = font; break;
                case LVSplasher.Zone.Status: mAppStatus.Font = font; break;
                case LVSplasher.Zone.Copyright: mAppCopyright.Font = font; break;
                case LVSplasher.Zone.All:
                    mAppName.Font = font;
                    mAppVersion.Font = font;
                    mAppStatus.Font = font;
                    mAppCopyright.Font = font;
                    break;
            }
        }

        [ComVisible(true)]
        public void SetFontColor(LVSplasher.Zone zone, Color color)
        {
            switch (zone)
            {
                case LVSplasher.Zone.Name: mAppName.ForeColor = color; break;
                case LVSplasher.Zone.Version: mAppVersion.ForeColor = color; break;
                case LVSplasher.Zone.Status: mAppStatus.ForeColor = color; break;
                case LVSplasher.Zone.Copyright: mAppCopyright.ForeColor = color; break;
                case LVSplasher.Zone.All:
                    mAppName.ForeColor = color;
                    mAppVersion.ForeColor = color;
                    mAppStatus.ForeColor = color;
                    mAppCopyright.ForeColor = color;
                    break;
            }
        }

        /// <summary>
        /// There is no All case here, so passing All moves nothing.
        /// </summary>
        [ComVisible(true)]
        public void SetLocation(LVSplasher.Zone zone, Point location)
        {
            switch (zone)
            {
                case LVSplasher.Zone.Name: mAppName.Location = location; break;
                case LVSplasher.Zone.Version: mAppVersion.Location = location; break;
                case LVSplasher.Zone.Status: mAppStatus.Location = location; break;
                case LVSplasher.Zone.Copyright: mAppCopyright.Location = location; break;
            }
        }

        [ComVisible(true)]
        public void SetZoneSize(LVSplasher.Zone zone, Size size)
        {
            switch (zone)
            {
                case LVSplasher.Zone.Name: mAppName.Size = size; break;
                case LVSplasher.Zone.Version: mAppVersion.Size = size; break;
                case LVSplasher.Zone.Status: mAppStatus.Size = size; break;
                case LVSplasher.Zone.Copyright: mAppCopyright.Size = size; break;
                case LVSplasher.Zone.All:
                    mAppName.Size = size;
                    mAppVersion.Size = size;
                    mAppStatus.Size = size;
                    mAppCopyright.Size = size;
                    break;
            }
        }

		[ComVisible(true)]
		public void SetMinimumTime(int milliseconds)
		{
			// System.Timers.Timer throws ArgumentException for an interval of zero or less, before
			// the reset, so closing is then not delayed.
			mTimer.Interval = milliseconds;
			// Resetting before the timer starts makes a Close during the interval wait in the
			// Closing handler until OnTimer signals.
			mShouldWait.Reset();
			mTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimer);
			mTimer.Start();
		}

        [ComVisible(true)]
        public void SetBackgroundImage(string image)
        {
            if (image != null)
            {
                try
                {
                    BackgroundImage = Image.FromFile(image);
                    // The window takes the image size; a size change raises Resize and the labels
                    // are laid out again.
                    this.ClientSize = BackgroundImage.Size;
                }
                catch
                {
                }
            }
        }

        [ComVisible(true)]
        public void SetBackgroundImage(Image image)
        {
            if (image != null)
            {
                try
                {
                    BackgroundImage = image;
                    this.ClientSize = BackgroundImage.Size;	
                }
                catch
                {
                }
            }
        }

        [ComVisible(true)]
        public void SetBackgroundColor(Color color)
        {
            this.BackColor = color;
        }

        [ComVisible(true)]
        public void SetSize(int width, int height)
        {
            // Ignored while a background image is set, since the image decides the window size.
            if (BackgroundImage == null)
                this.Size = new Size(width, height);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mAppName = new System.Windows.Forms.Label();
			this.mAppVersion = new System.Windows.Forms.Label();
			this.mAppStatus = new System.Windows.Forms.Label();
			this.mAppCopyright = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mAppName
			// 
			this.mAppName.BackColor = System.Drawing.Color.Transparent;
			this.mAppName.Location = new System.Drawing.Point(8, 8);
			this.mAppName.Name = "mAppName";
			this.mAppName.TabIndex = 0;
			// 
			// mAppVersion
			// 
			this.mAppVersion.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.mAppVersion.BackColor = System.Drawing.Color.Transparent;
			this.mAppVersion.Font = new System.Drawing.Font("Arial", 10F);
			this.mAppVersion.Location = new System.Drawing.Point(8, 32);
			this.mAppVersion.Name = "mAppVersion";
			this.mAppVersion.TabIndex = 0;
			this.mAppVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// mAppStatus
			// 
			this.mAppStatus.BackColor = System.Drawing.Color.Transparent;
			this.mAppStatus.Font = new System.Drawing.Font("Arial", 12F);
			this.mAppStatus.Location = new System.Drawing.Point(8, 128);
			this.mAppStatus.Name = "mAppStatus";
			this.mAppStatus.TabIndex = 0;
			// 
			// mAppCopyright
			// 
			this.mAppCopyright.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.mAppCopyright.BackColor = System.Drawing.Color.Transparent;
			this.mAppCopyright.Font = new System.Drawing.Font("Arial", 8F);
			this.mAppCopyright.Location = new System.Drawing.Point(400, 272);
			this.mAppCopyright.Name = "mAppCopyright";
			this.mAppCopyright.Size = new System.Drawing.Size(128, 24);
			this.mAppCopyright.TabIndex = 0;
			this.mAppCopyright.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// LVSplashScreen
			// 
			this.AutoScale = false;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(530, 298);
			this.ControlBox = false;
			this.Controls.Add(this.mAppName);
			this.Controls.Add(this.mAppStatus);
			this.Controls.Add(this.mAppVersion);
			this.Controls.Add(this.mAppCopyright);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVSplashScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Resize += new System.EventHandler(this.LVSplashScreen_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.LVSplashScreen_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		protected void PostInitializeComponent()
		{
			if (BackgroundImage != null)
				this.ClientSize = BackgroundImage.Size;

			mAppName.Size = new Size(this.Width*3/5, this.Height/4);
			mAppVersion.Size = new Size(this.Width*2/5, mAppName.Height/2);
			mAppVersion.Location = new Point(this.Width - mFrame - mAppVersion.Width, mFrame);
			mAppStatus.Size = new Size(this.Width*3/4, this.Height/4);
			mAppStatus.Location = new Point(2*mFrame, 2*mFrame + mAppName.Height);
			mAppCopyright.Size = new Size(this.Width*3/4, this.Height/5);
			mAppCopyright.Location = new Point(this.Width - mFrame - mAppCopyright.Width, this.Height - mFrame - mAppCopyright.Height);
		}

		/// <summary>
		/// Raised on a thread-pool thread; stopping first makes the timer fire once, then the event
		/// releases any waiting close.
		/// </summary>
		private void OnTimer(object sender, System.Timers.ElapsedEventArgs e)
		{
			mTimer.Stop();
			mShouldWait.Set();
		}

		private ManualResetEvent	mShouldWait;

		#region Controls members

		private System.Windows.Forms.Label	mAppName;
		private System.Windows.Forms.Label	mAppVersion;
		private System.Windows.Forms.Label	mAppStatus;
		private System.Windows.Forms.Label	mAppCopyright;

		#endregion

		#region Form events members

		/// <summary>
		/// Blocks the closing thread until the event is signaled; it is already signaled when no
		/// minimum time was set, or once the interval has run.
		/// </summary>
		private void LVSplashScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			mShouldWait.WaitOne();
		}

		private void LVSplashScreen_Resize(object sender, System.EventArgs e)
		{
			// Font size is a tenth of the smaller side, capped at 25: a 540x320 form gives 32, cut
			// to 25; a 200x150 form gives 15.
			int _refFontSize = 0;
			if (this.Width > this.Height)
				_refFontSize = (int)(this.Height/10);
			else
				_refFontSize = (int)(this.Width/10);
			
			if (_refFontSize > 25)
				_refFontSize = 25;
			

			mAppName.Font = new Font("Arial", _refFontSize);	
			mAppName.Size = new Size(this.Width*3/5, this.Height/4);
			// Unlike PostInitializeComponent, this also puts the name label back at the margin.
			mAppName.Location = new Point(mFrame, mFrame);
			mAppVersion.Size = new Size(this.Width*2/5, mAppName.Height/2);
			mAppVersion.Location = new Point(this.Width - mFrame - mAppVersion.Width, mFrame);
			mAppStatus.Size = new Size(this.Width*3/4, this.Height/4);
			mAppStatus.Location = new Point(2*mFrame, 2*mFrame + mAppName.Height);
			mAppCopyright.Size = new Size(this.Width*3/4, this.Height/5);
			mAppCopyright.Location = new Point(this.Width - mFrame - mAppCopyright.Width, this.Height - mFrame - mAppCopyright.Height);
		}
		#endregion

	}
}
