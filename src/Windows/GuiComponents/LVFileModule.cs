using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RaltaLia.Instruments;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Abstract <code>LVFileModule</code> class which is a base class for Module that have file manager functionanlities.
	/// </summary>
	internal abstract class LVFileModule : LVModule
	{
		protected LVFileManager fileManager;

		/// <summary>
		/// Initialize a new instance of the <code>LVModule</code>.
		/// </summary>
		public LVFileModule()
		{
			//Initialize a file manager here : can be overided
			this.fileManager = new LVFileManager(5,"MRU");
		}

		/// <summary>
		/// Takes the number of recent files to keep and the name the list is persisted under. The
		/// default constructor uses 5 and "MRU".
		/// </summary>
		public LVFileModule(int aNbRecentFiles, string aRecentFilesPersistName)
		{
			//Initialize a file manager with desired recent files number
			this.fileManager = new LVFileManager(aNbRecentFiles, aRecentFilesPersistName);
		}

		/// <include file='Doc/LVFileModule.xml' path='doc/InitializeFileModule/*'/>
		[ComVisibleAttribute(true)]
		public virtual int Initialize()
		{
			if (this.ModuleForm is LVFileModuleForm)
			{
				// The wiring runs only if the module form is already in Controls. It comes before
				// LoadMRUList so any change raised while loading reaches the menu.
				this.fileManager.MRUListChanged += new EventHandler(((LVFileModuleForm)this.ModuleForm).OnMRUFilesChanged);
				((LVFileModuleForm)this.ModuleForm).SetMRUManager(ref this.fileManager);
			}

			// Load MRU list
			this.fileManager.LoadMRUList();
			
			return 0;
		}
		/// <include file='Doc/LVFileModule.xml' path='doc/DisposeFileModule/*'/>
		[ComVisibleAttribute(true)]
		public override void Dispose()
		{
			// Save MRU list
			this.fileManager.SaveMRUList();

			// The MRU list is saved on every Dispose() call, before the base flag is checked, but
			// not on the finalizer path.
			base.Dispose();
		}

		/// <include file='Doc/LVFileModule.xml' path='doc/FileManagerFileModule/*'/>
		[ComVisibleAttribute(true)]
		public LVFileManager FileManager
		{
			[ComVisibleAttribute(true)]
			get {return (this.fileManager); }
		}
	}
}
