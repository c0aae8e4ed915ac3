/*
 * Gives a module form file handling: four file dialogs, a recent-files submenu, and new, open,
 * save, close, import and export actions that each work on the LVFileManager passed in.
 * LVFileModule.Initialize hands its manager to SetMRUManager and subscribes OnMRUFilesChanged to
 * the manager's list-changed event. Each submenu entry that OnMRUFilesChanged builds calls
 * OnOpenRecentFile, which uses the stored manager, so SetMRUManager must run before a recent item
 * is clicked. Saves fall back to Save As for files never saved or when writing throws
 * UnauthorizedAccessException. Closing prompts only for modified files.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Derived form that add file management functionalities
	/// </summary>
	internal class LVFileModuleForm : LVModuleForm
	{
		protected OpenFileDialog	openFileDialog;
		/// <summary>
		/// Not created by InitializeComponent; a derived form must assign it through MRUMenuItem
		/// before the manager raises its list-changed event, because OnMRUFilesChanged uses it
		/// directly.
		/// </summary>
		private MenuItem			mruMenuItem;
		protected SaveFileDialog	saveFileDialog;

		/// <summary>
		/// Set only by SetMRUManager and read only by OnOpenRecentFile.
		/// </summary>
		private LVFileManager		mruManager;

		// Import/Export functionalities
		protected OpenFileDialog	importFileDialog;
		protected SaveFileDialog	exportFileDialog;

		/// <summary>
		/// File type passed to OpenObselete, Import and Export; it is LVFile unless a derived form
		/// replaces it.
		/// </summary>
		protected System.Type		defaultFileType;

		/// <summary>
		/// Construcor
		/// </summary>
		public LVFileModuleForm()
		{
			defaultFileType = typeof(LVFile);

			// This call is required by the Windows(tm) Form Designer.
			InitializeComponent();
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/BrowserInitialDir/*'/>
		protected string BrowserInitialDir
		{
			// Write-only, and one value goes to all four dialogs.
			set
			{
				openFileDialog.InitialDirectory = value;
				saveFileDialog.InitialDirectory = value;
				importFileDialog.InitialDirectory = value;
				exportFileDialog.InitialDirectory = value;
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/OnMRUFilesChanged/*'/>
		[ComVisible(true)]
		public void OnMRUFilesChanged(object sender, System.EventArgs e)
		{
			// A sender that is not an LVFileManager changes nothing.
			string[] recentFiles = null;

			// Fills an array with the recent opened files
			if (sender is LVFileManager)
			{
				recentFiles = ((LVFileManager)sender).MRUFiles;
				if (recentFiles.Length == 0)
				{
					// An empty list only disables the submenu; its old entries stay until the next
					// non-empty rebuild.
					this.mruMenuItem.Enabled = false;
				}
				else
				{
					this.mruMenuItem.Enabled = true;
					this.mruMenuItem.MenuItems.Clear(); // Clear Menu items
					for (int i=0; i<recentFiles.Length; i++)
					{
						// Each entry's text is the file path, which OnOpenRecentFile later passes
						// back to the manager as the file to open.
						this.mruMenuItem.MenuItems.Add(i, new MenuItem(recentFiles[i],
							new System.EventHandler(OnOpenRecentFile)));
					}
				}
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/SetMRUManager/*'/>
		[ComVisible(true)]
		public void SetMRUManager (ref LVFileManager aFileMgr)
		{
			this.mruManager = aFileMgr;
		}
		/// <include file='Doc/LVFileModuleForm.xml' path='doc/NewFile/*'/>
		protected virtual int NewFile(LVFileManager aFileMgr, LVFile aFile)
		{
			// The name is a translated prefix followed by the manager's next document number, so
			// with a next number of 3 the suffix is "3".
			aFile.Name = LVLanguage.GetText("LKEY_29", System.Reflection.Assembly.GetExecutingAssembly()) + aFileMgr.GetNextDocNumber().ToString();
			aFile.Extension = aFileMgr.NewFileDefaultExt;
			return aFileMgr.New(aFile);
		}
		/// <include file='Doc/LVFileModuleForm.xml' path='doc/OpenFile/*'/>
		protected virtual int OpenFile(LVFileManager aFileMgr)
		{
			if (this.openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// A negative id from Open means the normal open failed, so the file is retried
				// through OpenObselete with defaultFileType.
				int fileId = aFileMgr.Open(this.openFileDialog.FileName);
                if(fileId < 0)
                    fileId= aFileMgr.OpenObselete(this.openFileDialog.FileName,defaultFileType);

				return fileId;
			}
			// -2 marks a cancelled dialog; otherwise the result is whatever Open or OpenObselete
			// returned.
			return -2;
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/OpenRecentFiles/*'/>
		protected virtual int OpenRecentFile(LVFileManager aFileMgr, string aRecentFileName)
		{
			// A missing file gives -1 without touching the manager; OnOpenRecentFile discards this
			// result.
			if (!LVFileManager.IsFileExists(aRecentFileName,true))
				return -1;
			else
            {
				int fileId = aFileMgr.Open(aRecentFileName);
                if(fileId < 0)
                    fileId= aFileMgr.OpenObselete(aRecentFileName,defaultFileType);

				return fileId;
			}

		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/SaveFile/*'/>
		protected virtual void SaveFile(LVFileManager aFileMgr, int fileId)
		{
			// -1 stands for no file; ids not below NumberOfFiles are also ignored.
			if (fileId == -1)
				return;

			if ((aFileMgr.NumberOfFiles > 0)
				&& (fileId < aFileMgr.NumberOfFiles))
			{
				try
				{
					// A never-saved file clears ReadOnly and goes to Save As; if Save throws
					// UnauthorizedAccessException, the file is marked read-only and Save As is
					// offered instead.
					if (!aFileMgr[fileId].NeverBeenSaved)
					{
						// save it
						aFileMgr.Save(fileId);
					}
					else
					{
						aFileMgr[fileId].ReadOnly = false;
						SaveFileAs(aFileMgr,fileId);
					}
				}
				catch (System.UnauthorizedAccessException)
				{
					// Mark file as read-only
					aFileMgr[fileId].ReadOnly = true;

					// save it
					SaveFileAs(aFileMgr,fileId);
				}
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/SaveAllFiles/*'/>
		protected virtual void SaveAllFile(LVFileManager aFileMgr)
		{
			// Null slots are skipped, and every other slot goes through SaveFile, which picks Save
			// or Save As itself.
			for (int i = 0; i<aFileMgr.NumberOfFiles ; i++)
			{
				if (aFileMgr[i] != null)
				{
					if (!aFileMgr[i].NeverBeenSaved)
					{
						SaveFile(aFileMgr, i);
					}
					else
					{
						SaveFile(aFileMgr, i);
					}
				}
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/SaveFileAs/*'/>
		protected virtual void SaveFileAs(LVFileManager aFileMgr, int fileId)
		{
			if ((aFileMgr.NumberOfFiles > 0)
				&& (fileId < aFileMgr.NumberOfFiles))
			{
				// The dialog is shown again after each UnauthorizedAccessException, pre-filled
				// with the file name; cancelling it ends the loop with nothing saved.
				bool retry = false;
				do
				{
					retry = false;

					this.saveFileDialog.FileName = aFileMgr[fileId].Name;
				
					if(this.saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						try
						{
							aFileMgr.SaveAs(fileId, this.saveFileDialog.FileName);
							// Be sure file is write-able
							aFileMgr[fileId].ReadOnly = false;
							aFileMgr[fileId].NeverBeenSaved = false;
						}
						catch (System.UnauthorizedAccessException)
						{
							// The message formats the chosen path into a translated text and uses
							// a translated caption.
							string text = LVLanguage.GetText("LKEY_30", System.Reflection.Assembly.GetAssembly(typeof(LVFileModuleForm)));
							// Unable to save the file. Please correct this problem and save the file again.
							MessageBox.Show(this, string.Format(text, this.saveFileDialog.FileName), LVLanguage.GetText("LKEY_1", System.Reflection.Assembly.GetEntryAssembly()));
							retry = true;
						}
					}
				} while (retry);
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/CloseFile/*'/>
		protected virtual void CloseFile(LVFileManager aFileMgr, int fileId) 
		{
			CloseFileWithResult(aFileMgr, fileId);
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/CloseFileWithResult/*'/>
		protected virtual DialogResult CloseFileWithResult(LVFileManager aFileMgr, int fileId)
		{
			if (fileId == -1)
				return DialogResult.None;

			if ((aFileMgr.NumberOfFiles > 0)
				&& (fileId < aFileMgr.NumberOfFiles))
			{
				// Only a modified file prompts. The user's answer is returned, or Cancel when Yes
				// left the file unsaved (Save As cancelled), and Cancel leaves
				// the file open. An unmodified file closes at once and None is returned.
				if (aFileMgr[fileId].Modified)
				{
					// The prompt formats the file name into a translated text; the caption is the
					// entry assembly's name.
					DialogResult result = MessageBox.Show(this,
						String.Format(
						LVLanguage.GetText( "LKEY_28", System.Reflection.Assembly.GetExecutingAssembly()),
						aFileMgr[fileId].Name),
						System.Reflection.Assembly.GetEntryAssembly().GetName().Name,
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Warning);
					switch (result)
					{
						case DialogResult.Yes   : SaveFile(aFileMgr,fileId);
							// Still modified after SaveFile means Save As was cancelled, so Cancel
							// is returned and the file stays open.
							if (aFileMgr[fileId].Modified)
							{
								result = DialogResult.Cancel;
								break;
							}
							aFileMgr.Close(fileId);
							break;
						case DialogResult.No    : aFileMgr.Close(fileId);
							break;
						case DialogResult.Cancel: break;
					}
					return result;
				}
				else
				{
					aFileMgr.Close(fileId);
				}
			}
			return DialogResult.None;
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/CloseAllFiles/*'/>
		protected virtual void CloseAllFile(LVFileManager aFileMgr)
		{
			// CloseFile discards the dialog result, so cancelling for one file does not stop the
			// loop from prompting for the next.
			for (int i = 0; i<aFileMgr.NumberOfFiles ; i++)
			{
				if (aFileMgr[i] != null)
				{
					CloseFile(aFileMgr, i);
				}
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/ImportFile/*'/>
		protected virtual int ImportFile(LVFileManager aFileMgr)
		{
			if (this.importFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Open is tried first; only a negative id sends the file through Import with
				// defaultFileType. A cancelled dialog returns -1 here, unlike the -2 from
				// OpenFile.
				int fileId = aFileMgr.Open(this.importFileDialog.FileName);
				if (fileId < 0)
					fileId = aFileMgr.Import(this.importFileDialog.FileName, defaultFileType);
				return fileId;
			}
			return -1;
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/ExportFile/*'/>
		protected virtual void ExportFile(LVFileManager aFileMgr)
		{
			// With no open files the dialog is never shown; otherwise the manager's current file
			// is exported as defaultFileType.
			if ((aFileMgr.NumberOfFiles > 0) && (this.exportFileDialog.ShowDialog() == DialogResult.OK ))
			{
				aFileMgr.Export(aFileMgr.CurrentID, this.exportFileDialog.FileName, this.defaultFileType);
			}
		}
		#region Properties

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/MRUMenuItem/*'/>
		protected MenuItem MRUMenuItem
		{
			get { return  this.mruMenuItem; }
			set { this.mruMenuItem = value; }
		}
		
		/// <include file='Doc/LVFileModuleForm.xml' path='doc/BrowserDefaultExt/*'/>
		protected string BrowserDefaultExt
		{
			set
			{
				// Only the open and save dialogs take this extension; import and export dialogs
				// use BrowserImportDefaultExt.
				this.openFileDialog.DefaultExt = value;
				this.saveFileDialog.DefaultExt = value;
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/BrowserImportDefaultExt/*'/>
		protected string BrowserImportDefaultExt
		{
			set
			{
				this.importFileDialog.DefaultExt = value;
				this.exportFileDialog.DefaultExt = value;
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/BrowserFilter/*'/>
		protected string BrowserFilter
		{
			set
			{
				this.openFileDialog.Filter = value;
				this.saveFileDialog.Filter = value;
			}
		}

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/BrowserImportFilter/*'/>
		protected string BrowserImportFilter
		{
			set
			{
				this.importFileDialog.Filter = value;
				this.exportFileDialog.Filter = value;
			}
		}

		#endregion Properties

		#region Windows Form Designer generated code

		/// <include file='Doc/LVFileModuleForm.xml' path='doc/LVFileModuleFormInit/*'/> 
		private void InitializeComponent()
		{ 
			//
			// openFileDialog
			//
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			//
			// saveFileDialog
			//
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			//
			// importFileDialog
			//
			this.importFileDialog = new System.Windows.Forms.OpenFileDialog();
			//
			// exportFileDialog
			//
			this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
			//
			// LVFileModuleForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "LVFileModuleForm";
			this.mHelpProvider.SetShowHelp((Control)this, true);		
		}
		#endregion Windows Form Designer generated code


		private void OnOpenRecentFile(object sender, EventArgs e)
		{
			// The clicked entry's text is the path used to reopen the file.
			if (sender is MenuItem)
			{
				OpenRecentFile(mruManager,
					((MenuItem)sender).Text);
			}	
		}

	}
}
