/*
 * Extends the message window with an LVButton below the text and passes its clicks on as the
 * parameterless ButtonClick event. The base constructor sets the message and type first. This
 * class's InitializeComponent then adds the button and enlarges the client area to 440 by 112, and
 * buttonText replaces the default OK caption.
 */
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using System;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	/// <summary>
	/// Extended version of LVMessageWindow, including
	/// a LVButton.
	/// </summary>
	internal class LVMessageWindowEx : LVMessageWindow
	{
		[ComVisible(true)]
		public delegate void LVMessageWindowExEvent();
		
		private LVMessageWindowExEvent mButtonClick;

		public event LVMessageWindowExEvent ButtonClick
		{
			[ComVisible(true)]
			add
			{
				mButtonClick = (LVMessageWindowExEvent)System.Delegate.Combine(
					mButtonClick,
					value);
			}
			[ComVisible(true)]
			remove
			{
				mButtonClick -= value;
			}
		}
		
		private System.ComponentModel.IContainer components;
		private RaltaLia.Windows.Forms.LVButton buttonItem;
		
		/// <summary>
		/// Creates a new LVMessageWindowEx
		/// </summary>
		public LVMessageWindowEx()
		{
			// The default constructor leaves the base label empty and the type as Message.
			InitializeComponent();
		}

		/// <summary>
		/// Creates a new LVMessageWindowEx
		/// </summary>
		public LVMessageWindowEx(string message, string buttonText, LVMessagePopper.Type type) : base (message, type)
		{
			InitializeComponent();
			buttonItem.Text = buttonText;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Forwards the click only when a handler is attached, and passes on no sender or
		/// arguments.
		/// </summary>
		private void OnButtonItemClick(object sender, EventArgs e)
		{
			if (mButtonClick!=null)
				mButtonClick();
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonItem = new RaltaLia.Windows.Forms.LVButton();
            this.SuspendLayout();
            // 
            // buttonItem
            // 
            this.buttonItem.AutoSize = true;
            this.buttonItem.Location = new System.Drawing.Point(186, 77);
            this.buttonItem.Name = "buttonItem";
            this.buttonItem.Size = new System.Drawing.Size(75, 23);
            this.buttonItem.TabIndex = 1;
            this.buttonItem.Text = "OK";
            this.buttonItem.UseVisualStyleBackColor = true;
            this.buttonItem.Click += new System.EventHandler(this.OnButtonItemClick);
            // 
            // LVMessageWindowEx
            // 
            this.ClientSize = new System.Drawing.Size(440, 112);
            this.Controls.Add(this.buttonItem);
            this.Name = "LVMessageWindowEx";
            this.Controls.SetChildIndex(this.buttonItem, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }
}
