using System;
using System.Collections;
using System.Windows.Forms;
using RaltaLia.UIComponent;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.GarmeTec.MainWindow
{
	/// <summary>
	/// Main window of the electromechanical systems module: its File menu runs the file commands of
	/// <see cref="LVFileModuleForm"/>, and each open file shows as a document titled with its name.
	/// </summary>
	internal class LVEmsMainForm : LVFileModuleForm
	{
		private LVFileManager mFileManager;
		private LVModuleMenu mMenu;
		/// <summary>The document of each open file, by file id.</summary>
		private Hashtable mDocuments = new Hashtable();
		/// <summary>How the modules are reached and their serial numbers.</summary>
		private StatusBar mStatusBar = new StatusBar();

		public LVEmsMainForm(LVFileManager aFileManager)
		{
			mFileManager = aFileManager;
			// The module's documents are .lvf files: a name typed without an extension gets it.
			mFileManager.NewFileDefaultExt = "lvf";
			this.BrowserDefaultExt = "lvf";
			this.BrowserFilter = "RaltaLia files (*.lvf)|*.lvf";
			this.Text = "RaltaLia";
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.IsMdiContainer = true;

			mMenu = new LVModuleMenu();
			MenuItem file = mMenu.AddItem(mMenu, "File", "&File");
			mMenu.AddItem(file, "New", "&New");
			mMenu.AddItem(file, "Open", "&Open...");
			this.MRUMenuItem = mMenu.AddItem(file, "OpenRecent", "Open &Recent");
			mMenu.AddItem(file, "Save", "&Save");
			mMenu.AddItem(file, "SaveAs", "Save &As...");
			mMenu.AddItem(file, "SaveAll", "Save A&ll");
			mMenu.AddItem(file, "Close", "&Close");
			mMenu.AddItem(file, "CloseAll", "Close All");
			mMenu.AddItem(file, "Import", "&Import...");
			mMenu.AddItem(file, "Export", "&Export...");
			mMenu.AddItem(file, "Exit", "E&xit");
			mMenu.AddItem(mMenu, "RaltaLia", "RaltaLia").OwnerDraw = true;
			this.Menu = mMenu;
			this.Controls.Add(mStatusBar);
			Initialize();
		}

		/// <summary>
		/// Shows the connection mode and the serial numbers of the 9063 and the 8960.
		/// </summary>
		public void ShowModules(ModuleConnectionMode mode, string serialNumber9063, string serialNumber8960)
		{
			mStatusBar.Text = String.Format("{0}    9063: {1}    8960: {2}", mode, serialNumber9063, serialNumber8960);
		}

		protected override void OnMenuItemClick(object sender, EventArgs e)
		{
			int current = mFileManager.CurrentID;
			switch (((LVModuleMenuEventArgs)e).Id)
			{
				case "New": NewFile(mFileManager, new LVFile()); break;
				case "Open": OpenFile(mFileManager); break;
				case "Save": SaveFile(mFileManager, current); break;
				case "SaveAs": SaveFileAs(mFileManager, current); break;
				case "SaveAll": SaveAllFile(mFileManager); break;
				case "Close": CloseFile(mFileManager, current); break;
				case "CloseAll": CloseAllFile(mFileManager); break;
				case "Import": ImportFile(mFileManager); break;
				case "Export": ExportFile(mFileManager); break;
				case "Exit": Close(); return;
				case "RaltaLia": ShowAbout(); return;
				default: return;
			}
			UpdateDocuments();
		}

		/// <summary>The About box: one instance, hidden between showings.</summary>
		private LVAboutForm mAbout;

		private void ShowAbout()
		{
			if (mAbout == null)
			{
				mAbout = new LVAboutForm();
				mAbout.SoftName = "RaltaLia";
				mAbout.Version = GetType().Assembly.GetName().Version.ToString();
				mAbout.Year = DateTime.Now.Year.ToString();
			}
			mAbout.ShowDialog(this);
			// Under Mono a modal box that ends by hiding leaves its owner disabled.
			this.Enabled = true;
		}

		protected override int OpenRecentFile(LVFileManager aFileMgr, string aRecentFileName)
		{
			int fileId = base.OpenRecentFile(aFileMgr, aRecentFileName);
			UpdateDocuments();
			return fileId;
		}

		/// <summary>
		/// Shows a document for each open file, titled with its name, closes the documents of closed
		/// files and activates the manager's current file.
		/// </summary>
		private void UpdateDocuments()
		{
			for (int id = 0; id < mFileManager.NumberOfFiles; id++)
			{
				LVFile file = mFileManager[id];
				LVDocument document = (LVDocument)mDocuments[id];
				if (file != null && document == null)
				{
					document = new LVDocument();
					document.Tag = id;
					document.MdiParent = this;
					mDocuments[id] = document;
				}
				else if (file == null && document != null)
				{
					mDocuments.Remove(id);
					document.Close();
				}
				if (file != null)
				{
					document.Text = file.Name;
					document.Show();
				}
			}
			if (mDocuments[mFileManager.CurrentID] != null)
				((LVDocument)mDocuments[mFileManager.CurrentID]).Activate();
		}

		protected override void OnMdiChildActivate(EventArgs e)
		{
			base.OnMdiChildActivate(e);
			if (ActiveMdiChild is LVDocument && ActiveMdiChild.Tag is int)
			{
				mFileManager.CurrentID = (int)ActiveMdiChild.Tag;
				this.Text = "RaltaLia - " + ActiveMdiChild.Text;
			}
		}
	}
}
