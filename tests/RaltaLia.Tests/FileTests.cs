/*
 * Runs the file manager through disk: a new document is saved to a temporary path, closed and
 * reopened from the recent-files list, and that list is saved under a persistence name and read
 * back by a second manager. Each test builds its directory and persistence name with a fresh GUID,
 * so runs never share files or recent lists. A foreign file is shown to fail Open, and then to
 * load through OpenObselete with a file type of its own.
 */
using System;
using System.IO;
using Xunit;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Tests
{
	public class FileTests
	{
		/// <summary>
		/// Builds a unique directory under the system temp path; the GUID in "N" form is 32 hex
		/// digits with no dashes.
		/// </summary>
		static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "RaltaLiaFileTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>New, Save As, Close, then Open (as Open Recent does) gives the file back.</summary>
		[Fact]
		public void SavedFileReopensWithItsNameAndJoinsTheRecentFiles()
		{
			LVFileManager manager = new LVFileManager(5, "FileTests" + Guid.NewGuid().ToString("N"));
			LVFile file = new LVFile();
			file.Name = "Document" + manager.GetNextDocNumber();
			int id = manager.New(file);
			Assert.Equal(id, manager.CurrentID);
			// The Name property and the Name parameter are separate. The parameter is still empty
			// right after New, and after the save and reopen below it starts with "Document".
			Assert.Equal("", file[(int)LVFile.ParamId.Name]);

			manager.SaveAs(id, Path.Combine(TempDir(), "Bench.lvf"));
			manager.Close(id);
			Assert.Null(manager[id]);
			Assert.Equal(-1, manager.CurrentID);

			// The reopened file gets a new id rather than the closed one. Its name and extension,
			// "Bench" and "lvf", come from the saved path.
			int reopened = manager.Open(manager.MRUFiles[0]);
			Assert.NotEqual(id, reopened);
			Assert.Equal("Bench", manager[reopened].Name);
			Assert.Equal("lvf", manager[reopened].Extension);
			Assert.False(manager[reopened].NeverBeenSaved);
			Assert.False(manager[reopened].Modified);
			Assert.StartsWith("Document", (string)manager[reopened][(int)LVFile.ParamId.Name]);
		}

		/// <summary>The recent files survive a reload, the newest first, cut to the number kept.</summary>
		[Fact]
		public void RecentFilesSurviveAReloadAndKeepTheNewest()
		{
			// Both managers get the same persistence name, so the second one reads the list the
			// first saved. Only two entries are kept, so of the three saves "a" drops out.
			string dir = TempDir(), persist = "FileTests" + Guid.NewGuid().ToString("N");
			LVFileManager manager = new LVFileManager(2, persist);
			foreach (string name in new string[] { "a", "b", "c" })
			{
				LVFile file = new LVFile();
				manager.SaveAs(manager.New(file), Path.Combine(dir, name + ".lvf"));
			}
			manager.SaveMRUList();

			LVFileManager reloaded = new LVFileManager(2, persist);
			int changes = 0;
			reloaded.MRUListChanged += delegate { changes++; };
			reloaded.LoadMRUList();
			// Two entries are loaded, yet MRUListChanged is raised once for the whole load.
			Assert.Equal(1, changes);
			Assert.Equal(manager.MRUFiles, reloaded.MRUFiles);
			Assert.Equal(2, reloaded.MRUFiles.Length);
			Assert.EndsWith("c.lvf", reloaded.MRUFiles[0]);
		}

		/// <summary>A file that is not an LVFile fails to open and takes the obsolete path of the file type.</summary>
		[Fact]
		public void ForeignFileTakesTheObsoletePath()
		{
			string path = Path.Combine(TempDir(), "old.txt");
			File.WriteAllText(path, "not a serialized file");
			LVFileManager manager = new LVFileManager(5, "FileTests" + Guid.NewGuid().ToString("N"));

			Assert.Equal(-1, manager.Open(path));
			// A stream of another serializable type is refused before any of it is built.
			using (FileStream stream = File.Create(path + ".lvf"))
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new Counted());
			// Counted's serialization constructor increments Built, so Built staying 0 shows that
			// Open never rebuilt the object. Built is static, so it is shared across the process.
			Assert.Equal(-1, manager.Open(path + ".lvf"));
			Assert.Equal(0, Counted.Built);
			// OldFormatFile's static OpenOldFile hides LVFile's and forwards to LVFile.OpenExt.
			// The opened file's name comes from the path, "old".
			int id = manager.OpenObselete(path, typeof(OldFormatFile));
			Assert.Equal("old", manager[id].Name);
			Assert.False(LVFileManager.IsFileExists(path + ".missing", false));
		}

		/// <summary>
		/// BinaryFormatter rebuilds an ISerializable type through its (SerializationInfo,
		/// StreamingContext) constructor, so Built counts deserializations.
		/// </summary>
		[Serializable]
		class Counted : System.Runtime.Serialization.ISerializable
		{
			public static int Built;
			public Counted() { }
			Counted(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { Built++; }
			public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { }
		}

		class OldFormatFile : LVFile
		{
			public static new LVFile OpenOldFile(string aFileName)
			{
				return LVFile.OpenExt(aFileName);
			}
		}
	}
}
