using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Keeps the open files of a file module, by id, and the list of the most recently used files.
	/// An id is the file's slot: a closed file leaves its slot empty (null), so the ids of the
	/// others do not change.
	/// </summary>
	internal class LVFileManager
	{
		private ArrayList mFiles = new ArrayList();
		private ArrayList mMRUFiles = new ArrayList();
		private int mNbRecentFiles;
		private string mPersistName;
		private int mNextDocNumber = 1;
		private int mCurrentID = -1;
		private string mNewFileDefaultExt = "";

		/// <summary>Raised when the list of recent files changes.</summary>
		public event EventHandler MRUListChanged;

		/// <param name="aNbRecentFiles">How many recent files are kept.</param>
		/// <param name="aPersistName">Name the list of recent files is saved under.</param>
		public LVFileManager(int aNbRecentFiles, string aPersistName)
		{
			mNbRecentFiles = aNbRecentFiles;
			mPersistName = aPersistName;
		}

		#region Recent files
		/// <summary>The recent files, the most recent first.</summary>
		[ComVisible(true)]
		public string[] MRUFiles
		{
			[ComVisible(true)]
			get { return (string[])mMRUFiles.ToArray(typeof(string)); }
		}

		/// <summary>File the list of recent files is saved in, under the user's application data.</summary>
		private string MRUListFileName
		{
			get
			{
				return Path.Combine(Path.Combine(Environment.GetFolderPath(
					Environment.SpecialFolder.ApplicationData), "RaltaLia"), mPersistName + ".txt");
			}
		}

		/// <summary>Reads the list of recent files saved by <see cref="SaveMRUList"/>.</summary>
		[ComVisible(true)]
		public void LoadMRUList()
		{
			mMRUFiles.Clear();
			if (File.Exists(MRUListFileName))
			{
				foreach (string line in File.ReadAllLines(MRUListFileName))
				{
					if (line.Length > 0 && mMRUFiles.Count < mNbRecentFiles)
						mMRUFiles.Add(line);
				}
			}
			OnMRUListChanged();
		}

		/// <summary>Saves the list of recent files, so that it survives a restart.</summary>
		[ComVisible(true)]
		public void SaveMRUList()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(MRUListFileName));
			File.WriteAllLines(MRUListFileName, MRUFiles);
		}

		/// <summary>Puts a file at the head of the recent files.</summary>
		protected void AddToMRUList(string aFileName)
		{
			mMRUFiles.Remove(aFileName);
			mMRUFiles.Insert(0, aFileName);
			if (mMRUFiles.Count > mNbRecentFiles)
				mMRUFiles.RemoveRange(mNbRecentFiles, mMRUFiles.Count - mNbRecentFiles);
			OnMRUListChanged();
		}

		protected void OnMRUListChanged()
		{
			if (MRUListChanged != null)
				MRUListChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Files
		/// <summary>Number of file slots (closed files leave an empty slot).</summary>
		[ComVisible(true)]
		public int NumberOfFiles
		{
			[ComVisible(true)]
			get { return mFiles.Count; }
		}

		/// <summary>The file of an id, null for a closed one.</summary>
		[ComVisible(true)]
		public LVFile this[int aFileId]
		{
			[ComVisible(true)]
			get { return (aFileId >= 0 && aFileId < mFiles.Count) ? (LVFile)mFiles[aFileId] : null; }
		}

		/// <summary>Id of the current (active) file, -1 when there is none.</summary>
		[ComVisible(true)]
		public int CurrentID
		{
			[ComVisible(true)]
			get { return mCurrentID; }
			[ComVisible(true)]
			set { mCurrentID = value; }
		}

		/// <summary>Extension given to new files.</summary>
		[ComVisible(true)]
		public string NewFileDefaultExt
		{
			[ComVisible(true)]
			get { return mNewFileDefaultExt; }
			[ComVisible(true)]
			set { mNewFileDefaultExt = value; }
		}

		/// <summary>Number for the name of the next new document, 1 for the first one.</summary>
		[ComVisible(true)]
		public int GetNextDocNumber()
		{
			return mNextDocNumber++;
		}

		/// <summary>Adds a file and makes it the current one.</summary>
		/// <returns>The file's id.</returns>
		[ComVisible(true)]
		public int New(LVFile aFile)
		{
			aFile.Id = mFiles.Add(aFile);
			mCurrentID = aFile.Id;
			return aFile.Id;
		}

		/// <summary>Opens a file written by <see cref="LVFile.Save"/>.</summary>
		/// <returns>The file's id, -1 when the file cannot be read as an LVFile.</returns>
		[ComVisible(true)]
		public int Open(string aFileName)
		{
			return Add(LVFile.Open(aFileName), aFileName);
		}

		/// <summary>Opens a file of an older format through the static OpenOldFile of <paramref name="aFileType"/>.</summary>
		[ComVisible(true)]
		public int OpenObselete(string aFileName, Type aFileType)
		{
			return Add((LVFile)CallStatic(aFileType, "OpenOldFile", aFileName), aFileName);
		}

		/// <summary>Imports a file through the static ImportFile of <paramref name="aFileType"/>.</summary>
		[ComVisible(true)]
		public int Import(string aFileName, Type aFileType)
		{
			return Add((LVFile)CallStatic(aFileType, "ImportFile", aFileName), null);
		}

		/// <summary>Exports to a file through the static ExportFile of <paramref name="aFileType"/>.</summary>
		[ComVisible(true)]
		public void Export(int aFileId, string aFileName, Type aFileType)
		{
			CallStatic(aFileType, "ExportFile", aFileName);
		}

		/// <summary>Saves a file under its own name.</summary>
		[ComVisible(true)]
		public void Save(int aFileId)
		{
			this[aFileId].Save();
			AddToMRUList(this[aFileId].FileName);
		}

		/// <summary>Saves a file under another name, which becomes its name.</summary>
		[ComVisible(true)]
		public void SaveAs(int aFileId, string aFileName)
		{
			this[aFileId].SaveAs(aFileName);
			AddToMRUList(this[aFileId].FileName);
		}

		/// <summary>Closes a file; its slot stays empty.</summary>
		[ComVisible(true)]
		public void Close(int aFileId)
		{
			LVFile file = this[aFileId];
			if (file == null)
				return;
			file.Close();
			mFiles[aFileId] = null;
			if (mCurrentID == aFileId)
				mCurrentID = -1;
		}

		/// <summary>Tells whether a file exists; when it does not, says so to the user if asked.</summary>
		[ComVisible(true)]
		public static bool IsFileExists(string aFileName, bool aShowMessage)
		{
			if (File.Exists(aFileName))
				return true;
			if (aShowMessage)
				MessageBox.Show(String.Format(LVLanguage.GetText("FileNotFound", typeof(LVFileManager)), aFileName));
			return false;
		}
		#endregion

		private int Add(LVFile aFile, string aFileName)
		{
			if (aFile == null)
				return -1;
			if (aFileName != null)
				AddToMRUList(aFileName);
			return New(aFile);
		}

		private static object CallStatic(Type aFileType, string aMethodName, string aFileName)
		{
			MethodInfo method = aFileType.GetMethod(aMethodName, BindingFlags.Public | BindingFlags.Static
				| BindingFlags.FlattenHierarchy, null, new Type[] { typeof(string) }, null);
			return method.Invoke(null, new object[] { aFileName });
		}
	}
}
