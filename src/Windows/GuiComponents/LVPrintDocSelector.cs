namespace RaltaLia.Windows.GuiComponents
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Resources;
	using RaltaLia.Windows.Forms;
	using RaltaLia.Localization;

	/// <summary>
	/// Summary description for LVPrintDocSelector.
	/// </summary>
	internal class LVPrintDocSelector : LVForm,ITranslatableContainer
	{
		private LVButton mOkButton;
		private LVButton mCancelButton;
		private LVGroupBox mGroupBox;
		protected LVLanguagePropertyProvider mLanguageProvider;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// This is the backing delegate for ValuesChanged.
		/// </summary>
		private System.EventHandler ew;

		protected string[] mDocuments;
		/// <summary>
		/// mTable maps a document name to its check box. mValuesTable maps it to the last accepted
		/// value. Box states stay pending until AcceptChanges.
		/// </summary>
		protected Hashtable mTable;
		protected Hashtable mValuesTable;

		/// <summary>
		/// Default constructor
		/// </summary>
		public LVPrintDocSelector()
		{
			InitializeComponent();
			LVLanguage.LanguagePropertyProviderHashtable.Add(this,mLanguageProvider);
			mTable = new Hashtable();
			mValuesTable = new Hashtable();
			// Starting with an empty array makes the first BuildControl create no boxes.
			mDocuments = new string[0];
			BuildControl();
			SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
		}

		public ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
		}
		
		/// <summary>
		/// Change the CheckBoxText
		/// </summary>
		/// <param name="aID">the ID of the control to change</param>
		/// <param name="aTest">the new Text</param>
		public void ChangedCheckBoxText(string aID,string aTest)
		{
			((CheckBox)mTable[aID]).Text = aTest;
		}

		/// <summary>
		/// Change the value of a checkbox according to the document
		/// </summary>
		/// <param name="aID">the ID of the control to change</param>
		/// <param name="aChecked">if the checkbox has to be selected or not</param>
		public void ChangedCheckBoxValue(string aID,bool aChecked)
		{
			((CheckBox)mTable[aID]).Checked = aChecked;
			// This writes both the box and the accepted value, so the change is committed at once
			// and listeners are told.
			mValuesTable[aID] = aChecked;
			if (ew != null)
			{
				ew.Invoke(this,new EventArgs());
			}
		}

		/// <summary>
		/// Search if a document is presently selected
		/// </summary>
		public bool this[string aDoc]
		{
			get 
			{
				// A name not in Documents unboxes null and throws.
				return (bool)mValuesTable[aDoc];
			}
			set
			{
				mValuesTable[aDoc] = value;
			}
		}

		/// <summary>
		/// the documents list presented to the user
		/// </summary>
		public string[] Documents
		{
			get 
			{
				return mDocuments;
			}
			set
			{
				// Rebuilding discards pending and accepted values and resets every document to
				// checked. Duplicate names make Hashtable.Add throw.
				mDocuments = value;
				BuildControl();
			}
		}

		/// <summary>
		/// Fire after the selected documents changed
		/// </summary>
		public event EventHandler ValuesChanged
		{
			add
			{
				System.EventHandler oldHandler, newHandler;
				// Retry until no other thread replaced ew between the read and the swap, so
				// concurrent subscriptions are not lost.
				do{
					oldHandler = ew;
					newHandler= (System.EventHandler) System.Delegate.Combine(oldHandler, value);
				}
				while (oldHandler!=System.Threading.Interlocked.CompareExchange
					(ref ew, newHandler, oldHandler));
			}
			remove
			{
				System.EventHandler oldHandler, newHandler;
				do{
					oldHandler = ew;
					newHandler= (System.EventHandler) System.Delegate.Remove(oldHandler, value);
				}
				while (oldHandler!=System.Threading.Interlocked.CompareExchange
					(ref ew, newHandler, oldHandler));
			}
		}

		/// <summary>
		/// Build the control according to documents
		/// </summary>
		protected void BuildControl()
		{
			mTable.Clear();
			mValuesTable.Clear();
			mGroupBox.Controls.Clear();
			CheckBox temp = null;
			for (int i=0;i<mDocuments.Length;i++)
			{
				temp = new CheckBox();
				mGroupBox.Controls.Add(temp);
				// Rows are 28 px apart from y 24. For example, the third box (i=2) sits at y 80.
				temp.Location = new System.Drawing.Point(20, 24 + i*28);
				temp.Name = "checkBox"+i;
				temp.Size = new System.Drawing.Size(332, 24);
				temp.TabIndex = 0;
				temp.Text = mDocuments[i];
				temp.Checked = true;
				mTable.Add(mDocuments[i],temp);
				mValuesTable.Add(mDocuments[i],true);
			}
			if (temp != null)
			{
				// The height is the last box's bottom plus 120. For example, three documents give
				// 80 + 24 + 120 = 224. With no documents the size is left unchanged.
				this.Size = new Size(this.Size.Width,temp.Location.Y+temp.Size.Height+120);
			}
		}

		/// <summary>
		/// Validate the modification
		/// Allow to change documents with acceptchanges/cancelchanges scheme
		/// </summary>
		protected void AcceptChanges()
		{
			for (int i=0;i<mDocuments.Length;i++)
			{
				mValuesTable[mDocuments[i]] = ((CheckBox)mTable[mDocuments[i]]).Checked;
			}
			// This fires on every accept, even when no box changed.
			if (ew != null)
			{
				ew.Invoke(this,new EventArgs());
			}
		}

		/// <summary>
		/// Cancel the changes in the selection
		/// </summary>
		protected void CancelChanges()
		{
			for (int i=0;i<mDocuments.Length;i++)
			{
				((CheckBox)mTable[mDocuments[i]]).Checked = (bool)mValuesTable[mDocuments[i]];
			}
		}
		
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
			this.mGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.mOkButton = new RaltaLia.Windows.Forms.LVButton();
			this.mCancelButton = new RaltaLia.Windows.Forms.LVButton();
			this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.SuspendLayout();
			// 
			// mGroupBox
			// 
			this.mGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mGroupBox.Location = new System.Drawing.Point(16, 16);
			this.mGroupBox.Name = "mGroupBox";
			this.mGroupBox.Size = new System.Drawing.Size(360, 80);
			this.mGroupBox.TabIndex = 0;
			this.mGroupBox.TabStop = false;
			this.mGroupBox.Text = "Documents to print";
			this.mLanguageProvider.SetTranslationID(this.mGroupBox, "LKEY_PRINT_27");
			// 
			// mOkButton
			// 
			this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOkButton.Location = new System.Drawing.Point(216, 112);
			this.mOkButton.Name = "mOkButton";
			this.mOkButton.TabIndex = 1;
			this.mOkButton.Text = "OK";
			this.mLanguageProvider.SetTranslationID(this.mOkButton, "LKEY_PRINT_24");
			this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
			// 
			// mCancelButton
			// 
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(304, 112);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.TabIndex = 2;
			this.mCancelButton.Text = "Cancel";
			this.mLanguageProvider.SetTranslationID(this.mCancelButton, "LKEY_PRINT_25");
			this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
			// 
			// LVPrintDocSelector
			// 
			this.AcceptButton = this.mOkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(392, 151);
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.mOkButton);
			this.Controls.Add(this.mGroupBox);
			this.Name = "LVPrintDocSelector";
			this.mHelpProvider.SetShowHelp(this, true);
			this.Text = "Print Document Selector";
			this.mLanguageProvider.SetTranslationID(this, "LKEY_PRINT_26");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.ResumeLayout(false);

		}


		/// <summary>
		/// Event occurring on Closing.  Cancel changes then close
		/// </summary>
		private void OnClosing(object sender, CancelEventArgs e)
		{
			// Closing is always cancelled and the form hidden, so one instance is reused. The user
			// cannot close it for good, and unconfirmed ticks are reverted.
			CancelChanges();
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// Apply Changes Button pressed accept changes in the documents selected
		/// </summary>
		private void mOkButton_Click(object sender, EventArgs e)
		{
			AcceptChanges();
			this.Hide();
		}

		/// <summary>
		/// Cancel button is pressed, cancel changes in the true value selected
		/// </summary>
		private void mCancelButton_Click(object sender, EventArgs e)
		{
			CancelChanges();
			this.Hide();
		}
	}
}
