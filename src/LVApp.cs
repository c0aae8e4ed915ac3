/*
 * Serves as the base for an application object that lives in a Windows Forms program and is
 * exposed through COM and remoting. Each constructor records the first instance of its concrete
 * type in a static table and counts the live instances of that type in a second table. Dispose
 * lowers that count, and when the last instance goes it removes both entries, so GetApp and
 * InstanceCount only see types that still have an undisposed instance. The class also launches the
 * browser or mail client through the shell or through registry commands, and it reads or writes a
 * per-application language value in an XML file under the roaming application-data folder.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.IO;
using RaltaLia.Util;
using System.Collections;
using RaltaLia.Localization;

namespace RaltaLia
{
	/// <summary>
	/// Summary description for LVApp.
	/// </summary>
	abstract internal class LVApp : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Specifies that the program is being run in quality control mode.
		/// </summary>
		/// <remarks>
		/// If multiple switches are used in conjunction, they are simply separated with space characters.
		/// </remarks>
		[ComVisible(true)]
		public const string QCMODE_ARG = "-lvqcmode";

		protected ApplicationContext ApplicationContext;


		protected System.Windows.Forms.Form mMainForm;


		protected IntPtr mhMainWnd;


		protected LVCommonSettings mSettings;


		/// <summary>
		/// Provides information to any processes executed by the [program]App
		/// as to what kind of execution mode is in effect.
		/// </summary>
		[ComVisible(true)]
		public enum ExecutingMode { [ComVisible(true)] Normal, [ComVisible(true)] QCMode };

		protected ExecutingMode programMode;

		/// <summary>
		/// Maps each concrete LVApp type to the first instance built for it; later instances of the
		/// same type do not replace it.
		/// </summary>
		static Hashtable mAppInstances = new Hashtable();
		
		
		/// <summary>
		/// Maps each concrete type to its InstanceCounter; an entry exists only while at least one
		/// instance of that type has not been disposed.
		/// </summary>
		static Hashtable mAppInstancesCounts = new Hashtable();
		
		/// <summary>
		/// A mutable reference box for a count. The operators change the left operand in place and
		/// return that same object, so `count += 1` on a local updates the object still held in
		/// mAppInstancesCounts.
		/// </summary>
		private sealed class InstanceCounter
		{	
			private int mCount;

			public InstanceCounter()
			{
				mCount = 1;
			}

			
			[ComVisible(true)]
			public int Count
			{
				[ComVisible(true)]
				get { 
					return mCount;
				}
			}


			[ComVisible(true)]
			public static InstanceCounter operator+(InstanceCounter c1, InstanceCounter c2) 
			{
				c1.mCount = c1.mCount + c2.mCount;
				return c1;
			}


			[ComVisible(true)]
			public static InstanceCounter operator+(InstanceCounter c, int n) 
			{
				c.mCount = c.mCount + n;
				return c;
			}


			[ComVisible(true)]
			public static InstanceCounter operator-(InstanceCounter c, int n) 
			{
				c.mCount = c.mCount - n;
				return c;
			}
		}
		
		
		private bool disposed;
		public LVApp() : this(null, null)
		{
		}	


		public LVApp(Form mainForm) : this(mainForm, null)
		{
		}


		public LVApp(Form mainForm, LVCommonSettings settings)
		{
			mMainForm = mainForm;
			mSettings = settings;
			// Registration happens once per type, so GetApp returns the oldest surviving
			// registration rather than the newest instance.
			LVApp app = (LVApp)mAppInstances[GetType()];
			if (app == null)
				mAppInstances.Add(GetType(), this);
			
			InstanceCounter count = (InstanceCounter)mAppInstancesCounts[GetType()];
			if (mAppInstancesCounts[GetType()] != null)
			{
				// This mutates the shared counter in the table: with one instance alive, a second
				// constructor turns Count 1 into 2 without writing back to the table.
				count += 1;
			}
			else
				mAppInstancesCounts.Add(GetType(), new InstanceCounter());
		}


		/// <summary>
		/// The finalizer path and the public Dispose both go through Dispose(bool), so the counter
		/// is released once whichever runs first.
		/// </summary>
		~LVApp()
		{
			Dispose(false);
		}
		
		[ComVisible(true)]
		virtual public void Dispose()
		{
			Dispose(true);
		}
		
		[ComVisible(true)]
		public static LVApp GetApp(Type t)
		{
			if (t != null) {
				if ((LVApp)mAppInstances[t] != null)
					return (LVApp)mAppInstances[t];
				return null;
			}
			return null;
		}
		
		
		/// <summary>
		/// Returns the first registered instance whose type is t or derives from it. Hashtable
		/// enumeration order is not defined, so when several registered types match, which one is
		/// returned is not fixed.
		/// </summary>
		[ComVisible(true)]
		public static LVApp GetDerivedApp(Type t)
		{
			if (t != null) {
				IDictionaryEnumerator it = mAppInstances.GetEnumerator();
				while (it.MoveNext()) {
				if (((LVApp)it.Value).GetType().IsSubclassOf(t))
					return (LVApp)it.Value;
				else if (((LVApp)it.Value).GetType() == t)
					return (LVApp)it.Value;
				}
			}
			return null;
		}
		
		
		[ComVisible(true)]
		public static int InstanceCount(Type t)
		{
			InstanceCounter count = (InstanceCounter)mAppInstancesCounts[t];
			if (count != null)
				return count.Count;
			return 0;
		}


		/// <summary>
		/// This method is overridden to prevent the use of the MarshalByRef lease timeout system.
		/// </summary>
		[ComVisible(true)]
		public override Object InitializeLifetimeService()
		{
			return null;
		}

		
		/// <summary>
		/// Gets the common application settings for this instance.
		/// </summary>
		[ComVisible(true)]
		public LVCommonSettings Settings
		{
			[ComVisible(true)]
			get
			{
				return mSettings;
			}
		}


		[ComVisible(true)]
		public System.Windows.Forms.Form MainForm
		{
			[ComVisible(true)]
			get { return mMainForm; }
			[ComVisible(true)]
			set { mMainForm = value; }
		}


		[ComVisible(true)]
		public ExecutingMode ProgramMode 
		{ 
			[ComVisible(true)]
			get { return programMode; }
			[ComVisible(true)]
			set { programMode = value; }
		}


		[ComVisible(true)]
		public void OpenBrowser(string url)
		{
			try 
			{
				RegistryKey reg = Registry.ClassesRoot;
				// The default value of HKCR\HTTP\shell\open\command holds the command line for the
				// default browser. A missing key or value throws inside the try and the method
				// silently does nothing.
				reg = reg.OpenSubKey(@"HTTP\shell\open\command");
				object obj = reg.GetValue("");
				string temp = obj.ToString();
				// Extracts the executable path: `"C:\b\x.exe" -- "%1"` yields `C:\b\x.exe` (text
				// between the first pair of quotes), and `C:\b\x.exe %1` yields the text before
				// the first space.
				if(temp.Length > 1)
				{
					if(temp[0] == '"')
					{
						temp = temp.Split('"')[1];
					}
					else 
						temp = temp.Split(' ')[0];
				}
				Process.Start(temp, QuoteArgument(url));
			}
			catch(Exception )
			{
				
			}
		}


		/// <summary>
		/// Opens up the current user's email client with the provided parameters.
		/// </summary>
		/// <param name="to">The 'To' parameter of the email client.</param>
		/// <param name="cc">The 'CC' parameter of the email client.</param>
		/// <param name="bcc">The 'BCC' parameter of the email client.</param>
		/// <param name="subject">The 'subject' parameter of the email client.</param>
		/// <param name="body">The 'body' parameter of the email client.</param>
		[ComVisible(true)]
		public void OpenEmailClient(string to, string cc, string bcc, string subject, string body)
		{
			StringBuilder arguments = new StringBuilder();
			Process p = new Process();
			// Despite its name, `first` becomes true once any query parameter has been written, so
			// the next one uses '&' instead of '?'. For example, to="a@b" with subject "Hi there"
			// gives `mailto:a@b?subject=Hi%20there`. Only subject and body are percent-escaped; cc
			// and bcc go in as given.
			bool first = false;

			arguments.Append("mailto:");
			if (to != null)
				arguments.Append(to);
			if (cc != null)
			{
				arguments.Append((!first ? "?" : "&") + "cc=" + cc);
				first = true;
			}
			if (bcc != null)
			{
				arguments.Append((!first ? "?" : "&") + "bcc=" + bcc);
				first = true;
			}
			if (subject != null)
			{
				arguments.Append((!first ? "?" : "&") + "subject=" + Uri.EscapeDataString(subject));
				first = true;
			}
			if (body != null)
			{
				arguments.Append((!first ? "?" : "&") + "body=" + Uri.EscapeDataString(body));
				first = true;
			}

			bool fail = false;
			try
			{
				// Launching the mailto URI through the shell lets Windows pick the registered mail
				// handler. Any exception switches to the registry fallback below.
				p.StartInfo.FileName = arguments.ToString();
				p.StartInfo.UseShellExecute = true;
				p.Start();
				p.Dispose();
			}
			catch (Exception)
			{
				fail = true;
			}
			if (fail)
			{
				try
				{
					RegistryKey reg = Registry.ClassesRoot;
					reg = reg.OpenSubKey(@"mailto\shell\open\command");
					object obj = reg.GetValue("");
					string temp = obj.ToString();
					// Turns the registered command into a bare path. `"C:\m\mail.exe" /m "%1"`
					// loses its leading quote, and then everything after the first ".exe" is cut,
					// leaving `C:\m\mail.exe`. If ".exe" is absent, IndexOf gives -1, Remove
					// throws, and the exception is swallowed.
					if(temp.Length > 1 && temp[0]=='"')
					{
						temp = temp.Remove(0,1);
					}
					int index = temp.IndexOf(@".exe");
					temp = temp.Remove(index+4,temp.Length-index-4);
					Process.Start(temp, QuoteArgument(arguments.ToString()));
				}
				catch (Exception)
				{}
			}
		}


		/// <summary>
		/// Wraps the argument in double quotes and turns any embedded quote into %22 so it cannot
		/// end the quoted argument early: `a"b` becomes `"a%22b"`. Null or empty input is returned
		/// unchanged.
		/// </summary>
		private static string QuoteArgument(string argument)
		{
			if (string.IsNullOrEmpty(argument))
				return argument;
			return "\"" + argument.Replace("\"", "%22") + "\"";
		}
		
		
		[ComVisible(true)]
		public IntPtr GetWndParent()
		{
			return mhMainWnd;
		}


		[ComVisible(true)]
		 virtual public LVXmlFileSettings GetXMLAdminSettings()
		{
			return null;
		}
	

		[ComVisible(true)]
		public static string getLanguageFromFile(string appName)
		{
			string s = null;

			// Find the file.
			string fname = System.Environment.GetFolderPath( 
						Environment.SpecialFolder.ApplicationData );
			// The file is %APPDATA%\RaltaLia\<appName>\Settings.xml, and any read failure returns
			// null.
			fname = fname + @"\RaltaLia\" + appName + @"\Settings.xml";

			try {
				s = LVXmlFileSettings.GetAttribute(fname, 
					"LanguageSettings", 
					"Language", 
					"valeur");
			} catch(Exception ) {

			}
			return s;
		}
	

		[ComVisible(true)]
		public static void setLanguageToFile(string appName, string langue)
		{
			// Find the file.
			string fname = System.Environment.GetFolderPath( 
						Environment.SpecialFolder.ApplicationData );
			fname = fname + @"\RaltaLia\" + appName + @"\Settings.xml";
			
			// If the file doesn't exist, create it
			if (File.Exists(fname) != true) {
				// Create the directory structure first...
				if (Directory.Exists(Environment.GetFolderPath(
						Environment.SpecialFolder.ApplicationData) + @"\RaltaLia") != true)
					Directory.CreateDirectory(Environment.GetFolderPath(
						Environment.SpecialFolder.ApplicationData) + @"\RaltaLia");
				if (Directory.Exists(Environment.GetFolderPath(
						Environment.SpecialFolder.ApplicationData) + @"\RaltaLia\" 
						+ appName) != true)
					Directory.CreateDirectory(Environment.GetFolderPath(
						Environment.SpecialFolder.ApplicationData) 
						+ @"\RaltaLia\" + appName);
				// Create the blank file/structure
				LVXmlFileSettings.CreateNode(fname, "", 
					"LanguageSettings", null);
				LVXmlFileSettings.CreateNode(fname, 
					"LanguageSettings", 
					"Language", 
					new string[] { "valeur" });
			}
			// When ChangeAttribute reports failure, the file is deleted and rebuilt with the same
			// skeleton used for a missing file.
			if (LVXmlFileSettings.ChangeAttribute(fname, 
				"LanguageSettings", 
				"Language", 
				"valeur", langue) != true) {
				// Create the file/structure...
				File.Delete(fname);
				LVXmlFileSettings.CreateNode(fname, "", 
					"LanguageSettings", null);
				LVXmlFileSettings.CreateNode(fname, 
					"LanguageSettings", 
					"Language", 
					new string[] { "valeur" });
			}
		}
		

		protected virtual void Dispose(bool disposing)
		{
			if(!disposed)
			{
				// The instance holding the last count removes both the counter and the registered
				// instance for its type, even if a different object of that type was the one
				// registered.
				InstanceCounter count = (InstanceCounter)mAppInstancesCounts[GetType()];
				if (count.Count > 1)
				{
					count -= 1;
				}
				else
				{
					mAppInstancesCounts.Remove(GetType());
					mAppInstances.Remove(GetType());
				}
				disposed = true;
				if(disposing)
				{
					// Finalization is suppressed only on the explicit Dispose path, since the
					// finalizer calls this method with false.
					GC.SuppressFinalize(this);
				}
			}
		}
	}
}
