using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	/// <summary>
	/// Window used to display messages and tool tips.
	/// </summary>
	internal class LVMessageWindow : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label mMessageLabel;
		private LVMessagePopper.Type mType;
		private System.Timers.Timer mTimer;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LVMessageWindow ()
		{
			InitializeComponent();
			mType=LVMessagePopper.Type.Message;
		}

		/// <summary>
		/// Creates a new LVMessageWindow
		/// </summary>
		/// <param name="message">Message to display in the popped window.</param>
		public LVMessageWindow (string message, LVMessagePopper.Type type)
		{
			InitializeComponent();
			mMessageLabel.Text=message;
			mType=type;
		}

		/// <summary>
		/// Changes the message displayed in the popped window.
		/// </summary>
		/// <param name="message">New message to display in the popped window.</param>
		[ComVisible(true)]
		public void ChangeMessage (string message)
		{
			if (message==null)
			{
				message="";
			}
			mMessageLabel.Text=message;
		}
		
		/// <summary>
		/// Changes the font (Font property) of the popped window.
		/// </summary>
		/// <param name="font">Font value</param>
		[ComVisible(true)]
		public void ChangeFont (System.Drawing.Font font)
		{
			mMessageLabel.Font = font;
		}

		/// <summary>
		/// Changes the size (Size property) of the popped window.
		/// </summary>
		/// <param name="size">Size value</param>
		[ComVisible(true)]
		public void ChangeSize (Size size)
		{
			// The label is resized with the form so its centred text stays centred in the whole
			// window.
			mMessageLabel.Size = size;
			this.Size = size;
		}

		/// <summary>
		/// Sets the maximum time for which messages can be displayed.
		/// </summary>
		/// <param name="milliseconds">Time in milliseconds</param>
		[ComVisible(true)]
		public void SetMaxExposure (int milliseconds)
		{
			if (mType == LVMessagePopper.Type.Tooltip)
			{
				// Elapsed is raised on a thread-pool thread and closes the window through
				// LVMessagePopper.Close.
				mTimer = new System.Timers.Timer();
				mTimer.Interval=milliseconds;
				mTimer.Enabled=true;
				mTimer.Elapsed+=new System.Timers.ElapsedEventHandler(this.mTimer_Elapsed);
			}
		}

		/// <summary>
		/// Cleans any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne pas modifier 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.mMessageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mMessageLabel
            // 
            this.mMessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.mMessageLabel.Location = new System.Drawing.Point(0, 0);
            this.mMessageLabel.Name = "mMessageLabel";
            this.mMessageLabel.Size = new System.Drawing.Size(440, 64);
            this.mMessageLabel.TabIndex = 0;
            this.mMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LVMessageWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(440, 64);
            this.ControlBox = false;
            this.Controls.Add(this.mMessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LVMessageWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.VisibleChanged += new System.EventHandler(this.LVMessageWindow_VisibleChanged);
            this.ResumeLayout(false);

		}
        #endregion
		
		/// <summary>
		/// Places and sizes a tool tip window when it becomes visible.
		/// </summary>
		private void LVMessageWindow_VisibleChanged(object sender, EventArgs e)
		{
            // Placement and sizing apply only to tooltips, and only when they become visible.
            if (mType == LVMessagePopper.Type.Tooltip && Visible)
            {
                // Displays the window at mouse location
                DesktopLocation = new Point(Cursor.Position.X + 20, Cursor.Position.Y + 10);


                // Cleared so the small client size set below is not clamped.
                MinimumSize = new Size(0, 0);
                Font = new Font("Times New Roman", 10);

                // Width is estimated at 8 pixels per character: a 25-character tip gives a 200x20
                // client area.
                ClientSize = new Size(mMessageLabel.Text.Length * 8, 20);

                BackColor = System.Drawing.Color.Beige;

                mMessageLabel.Size = ClientSize;
                // If the tip runs past the right edge of the screen, it is placed to the left of
                // the cursor instead.
                if (Location.X + Width > Screen.GetBounds(this).Right)
                {
                    DesktopLocation = new Point(Cursor.Position.X - 20 - Width, Cursor.Position.Y + 10);
                }
            }
		}

        private void mTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            mTimer.Enabled = false;
            mTimer = null;
            // Close marshals the window close onto the window's own thread.
            LVMessagePopper.Close();
        }

        const int WM_SETCURSOR = 0x0020;
        const int WM_NCHITTEST = 0x0084;

        protected override void WndProc(ref Message m)
        {
            // These two messages are dropped, leaving Result at 0 (HTNOWHERE). The border then
            // can't be dragged and the form never sets the cursor.
            if (m.Msg != WM_NCHITTEST && m.Msg != WM_SETCURSOR)
            {
                base.WndProc(ref m);
            }

        }
    }
}
