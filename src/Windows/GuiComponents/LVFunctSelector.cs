namespace RaltaLia.Windows.GuiComponents
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;
	using System.Reflection;
	using RaltaLia.Windows.Forms;
	using RaltaLia.Localization;

	/// <summary>
	/// Summary description for LVFunctSelector.
	/// </summary>
	internal class LVFunctSelector : LVForm,ITranslatableContainer
	{
		private System.Windows.Forms.PictureBox mPictureBox;
		private System.Windows.Forms.Label mLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private RaltaLia.Windows.Forms.LVLabel mFunctLbl;
		private System.Windows.Forms.ListView mFunctList;
		private System.Windows.Forms.ImageList mIconList;
		private RaltaLia.Windows.Forms.LVCheckBox mCheckBox;
		private RaltaLia.Windows.Forms.LVButton mOKBtn;
		private RaltaLia.Windows.Forms.LVButton mCancelBtn;

		private LVModule.ModuleInfo[] mModuleInfos;
		private RaltaLia.Windows.Forms.LVLanguagePropertyProvider lvLanguagePropertyProvider1;

		private bool mOkButton;

		/// <summary>
		/// Initializes a new instance of the <see cref="LVFunctSelector" /> class.
		/// </summary>
		/// <param name="moduleInfos">The module infos.</param>
		public LVFunctSelector(LVModule.ModuleInfo[] moduleInfos)
		{
			// The field initializer sets 0 first, but this line runs after it, so a new selector
			// starts at -1 and SelectedFunctionality returns null until a choice is confirmed.
			mSelection = -1;
            functMode = FunctionnalyMode.Multi;
            // The counts are tested from largest to smallest. For example, 13 modules give
            // MoreThan12, 10 give MoreThan9, 7 give MoreThan6, and 2 to 6 give Multi. An empty
            // array also ends in Multi, with an empty list and OK disabled.
            if (moduleInfos.Length == 1)
            {
                functMode = FunctionnalyMode.Single;
            }
            else if (moduleInfos.Length > 12)
            {
                functMode = FunctionnalyMode.MoreThan12;
            }
            else if (moduleInfos.Length > 9)
            {
                functMode = FunctionnalyMode.MoreThan9;
            }
            else if (moduleInfos.Length > 6)
			{
				functMode = FunctionnalyMode.MoreThan6;
			}
			else
			{
				functMode = FunctionnalyMode.Multi;
			}
			InitializeComponent();
			LVLanguage.LanguagePropertyProviderHashtable.Add(this,lvLanguagePropertyProvider1);
			// Array.Copy copies element references. Later changes to the caller's array do not
			// affect the list, but ConnectionMode written in SelectedFunctionality lands on the
			// same ModuleInfo objects.
			mModuleInfos = new LVModule.ModuleInfo[moduleInfos.Length]; 
			System.Array.Copy(moduleInfos,mModuleInfos,moduleInfos.Length);	
			int i=0;
			if (functMode == FunctionnalyMode.Single)
			{
				mSelection = 0;
				mOKBtn.Enabled = true;
				mFunctList.Visible = false;
				mFunctLbl.Visible = false;
				this.Size = new Size(296,192);
				this.mPictureBox.Visible = true;
				this.mPictureBox.Image = mModuleInfos[0].Icon;
				this.mLabel.Visible = true;
				this.mLabel.Text = mModuleInfos[0].Name;
			}
			else // Multi functionality mode
			{
                if (functMode == FunctionnalyMode.MoreThan6)
                {
                    this.Size = new Size(320, 390);
                }
                else if (functMode == FunctionnalyMode.MoreThan9)
                {
                    this.Size = new Size(400, 390);
                }
                else if (functMode == FunctionnalyMode.MoreThan12)
                {
                    this.Size = new Size(400, 470);
                }
                else
                {
                    this.Size = new Size(320, 305);
                }
				// Image index i follows the array order, so a list item's index is also its index
				// in mModuleInfos, which OnOkClick relies on.
				foreach (LVModule.ModuleInfo module in mModuleInfos)
				{
					mIconList.Images.Add(module.Icon);
					mFunctList.Items.Add(new ListViewItem(module.Name,i++));
				}
			}
			// Icons are drawn at 40x40, the same size as mPictureBox in single mode.
			mIconList.ImageSize = new Size(40,40);

			// Assign ID's to Controls.
			this.mOKBtn.Name = "mOKBtn";
			this.mCancelBtn.Name  = "mCancelBtn";

			SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
		}

		public ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
		}

		private int mSelection = 0;
		private FunctionnalyMode functMode = FunctionnalyMode.Multi;
		/// <summary>
		/// Gets the selected functionality.
		/// </summary>
		/// <value>The selected functionality.</value>
		public LVModule.ModuleInfo SelectedFunctionality
		{
			get
			{
				// Each read writes ConnectionMode from the check box onto the chosen entry. The
				// state of the box at read time decides connect or stand-alone. -1 yields null.
				if (mSelection > -1)
				{
					if (!mCheckBox.Checked)
					{
						mModuleInfos[mSelection].ConnectionMode = ModuleConnectionMode.Connect;
					}
					else
					{
						mModuleInfos[mSelection].ConnectionMode = ModuleConnectionMode.StandAlone;
					}
					return mModuleInfos[mSelection];
				}
				return null;
			}
		}

		private bool mbShouldBeUsedStandaloneFlag;

		/// <summary>
		/// Gets a value indicating whether [should be used standalone].
		/// </summary>
		/// <value>Returns true if the module should be used in stand alone mode</value>
		public bool ShouldBeUsedStandalone
		{
			get { return mbShouldBeUsedStandaloneFlag; }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mFunctLbl = new RaltaLia.Windows.Forms.LVLabel();
			this.mFunctList = new System.Windows.Forms.ListView();
			this.mIconList = new System.Windows.Forms.ImageList(this.components);
			this.mCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.mOKBtn = new RaltaLia.Windows.Forms.LVButton();
			this.mCancelBtn = new RaltaLia.Windows.Forms.LVButton();
			this.lvLanguagePropertyProvider1 = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.mPictureBox = new System.Windows.Forms.PictureBox();
			this.mLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// mFunctLbl
			// 
			this.mFunctLbl.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.mFunctLbl.Location = new System.Drawing.Point(16, 8);
			this.mFunctLbl.Name = "mFunctLbl";
			this.mFunctLbl.Size = new System.Drawing.Size(320, 16);
			this.mFunctLbl.TabIndex = 0;
			this.mFunctLbl.Text = "Functionality 1";
			this.lvLanguagePropertyProvider1.SetTranslationID(this.mFunctLbl, "LKEY_3");
			// 
			// mFunctList
			// 
			this.mFunctList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mFunctList.HideSelection = false;
			this.mFunctList.LargeImageList = this.mIconList;
			this.mFunctList.Location = new System.Drawing.Point(16, 32);
			this.mFunctList.MultiSelect = false;
			this.mFunctList.Name = "mFunctList";
			this.mFunctList.Size = new System.Drawing.Size(280, 168);
			this.mFunctList.TabIndex = 1;
			this.mFunctList.UseCompatibleStateImageBehavior = false;
			this.mFunctList.SelectedIndexChanged += new System.EventHandler(this.mFunctList_SelectedIndexChanged);
			this.mFunctList.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			// 
			// mIconList
			// 
			this.mIconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.mIconList.ImageSize = new System.Drawing.Size(16, 16);
			this.mIconList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// mCheckBox
			// 
			this.mCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mCheckBox.Location = new System.Drawing.Point(16, 208);
			this.mCheckBox.Name = "mCheckBox";
			this.mCheckBox.Size = new System.Drawing.Size(320, 16);
			this.mCheckBox.TabIndex = 2;
			this.mCheckBox.Text = "Work in stand-alone mode 1";
			this.lvLanguagePropertyProvider1.SetTranslationID(this.mCheckBox, "LKEY_4");
			this.mCheckBox.CheckedChanged += new System.EventHandler(this.mCheckBox_CheckedChanged);
			// 
			// mOKBtn
			// 
			this.mOKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOKBtn.Enabled = false;
			this.mOKBtn.Location = new System.Drawing.Point(144, 232);
			this.mOKBtn.Name = "mOKBtn";
			this.mOKBtn.Size = new System.Drawing.Size(75, 23);
			this.mOKBtn.TabIndex = 3;
			this.mOKBtn.Text = "OK 1";
			this.lvLanguagePropertyProvider1.SetTranslationID(this.mOKBtn, "LKEY_5");
			this.mOKBtn.Click += new System.EventHandler(this.OnOkClick);
			// 
			// mCancelBtn
			// 
			this.mCancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelBtn.Location = new System.Drawing.Point(232, 232);
			this.mCancelBtn.Name = "mCancelBtn";
			this.mCancelBtn.Size = new System.Drawing.Size(75, 23);
			this.mCancelBtn.TabIndex = 4;
			this.mCancelBtn.Text = "Cancel 1";
			this.lvLanguagePropertyProvider1.SetTranslationID(this.mCancelBtn, "LKEY_6");
			this.mCancelBtn.Click += new System.EventHandler(this.OnCancelClick);
			// 
			// mPictureBox
			// 
			this.mPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.mPictureBox.Location = new System.Drawing.Point(136, 40);
			this.mPictureBox.Name = "mPictureBox";
			this.mPictureBox.Size = new System.Drawing.Size(40, 40);
			this.mPictureBox.TabIndex = 5;
			this.mPictureBox.TabStop = false;
			this.mPictureBox.Visible = false;
			// 
			// mLabel
			// 
			this.mLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mLabel.Location = new System.Drawing.Point(16, 16);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(280, 23);
			this.mLabel.TabIndex = 6;
			this.mLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.mLabel.Visible = false;
			// 
			// LVFunctSelector
			// 
			this.AcceptButton = this.mOKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.mCancelBtn;
			this.ClientSize = new System.Drawing.Size(314, 273);
			this.Controls.Add(this.mCancelBtn);
			this.Controls.Add(this.mOKBtn);
			this.Controls.Add(this.mCheckBox);
			this.Controls.Add(this.mFunctList);
			this.Controls.Add(this.mFunctLbl);
			this.Controls.Add(this.mLabel);
			this.Controls.Add(this.mPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "LVFunctSelector";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Functionality  Selection 1";
			this.TopMost = true;
			this.lvLanguagePropertyProvider1.SetTranslationID(this, "LKEY_7");
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region events
		/// <summary>
		/// Handles the VisibleChanged event of the LVFunctSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			// Every time the form is shown, the previous choice is dropped and stand-alone is
			// unchecked. That also clears the flag through CheckedChanged when the box was
			// checked.
			if (this.Visible == true)
			{
				switch (functMode)
				{
					case FunctionnalyMode.Single:
						mSelection = 0;
						mOKBtn.Enabled = true;
						break;

					default:
						mSelection = -1;
						mOKBtn.Enabled = false;
						break;
				}
				mOkButton = false;
				mCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Handles the Click event of the mOKBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnOkClick(object sender, EventArgs e)
		{
			// This is set before Hide, so OnClosing keeps the selection when the form is later
			// closed. OK is enabled only while an item is selected, so SelectedIndices[0] exists
			// here.
			mOkButton = true;
			if (functMode == FunctionnalyMode.Single)
				mSelection = 0;
			else
				mSelection = mFunctList.SelectedIndices[0];
			// Hiding ends ShowDialog but keeps the form alive, so the caller can still read
			// SelectedFunctionality.
			this.Hide();
		}

		/// <summary>
		/// Handles the Click event of the mCancelBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnCancelClick(object sender, EventArgs e)
		{
			mSelection = -1;
            this.Close();
		}

		/// <summary>
		/// Handles the Closing event of the form.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		private void OnClosing(object sender, CancelEventArgs e)
		{
			// This covers the title-bar close and any close not preceded by OK or a double click.
			// The selection is dropped, so the caller gets null.
			if (!mOkButton)
				mSelection = -1;
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the mFunctList control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void mFunctList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mFunctList.SelectedItems.Count > 0)
			{
				mOKBtn.Enabled = true;
			}
			else
			{
				mOKBtn.Enabled = false;
				// Deselecting in the list withdraws any earlier pick and disables OK.
				mSelection = -1;
			}
		}
		#endregion

		/// <summary>
		/// Handles the CheckedChanged event of the mCheckBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void mCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (mCheckBox.Checked)
			{
				mbShouldBeUsedStandaloneFlag = true;
			}
			else
			{
				mbShouldBeUsedStandaloneFlag = false;
			}
		}

		/// <summary>
		/// Handles the DoubleClick event of the mFunctList control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnDoubleClick(object sender, EventArgs e)
		{
			// This does the same as OnOkClick, so a double click confirms the item under the
			// cursor.
			mOkButton = true;
			if (functMode == FunctionnalyMode.Single)
				mSelection = 0;
			else
				mSelection = mFunctList.SelectedIndices[0];
			this.Hide();
		}
	}
}
