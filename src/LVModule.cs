using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using RaltaLia.Instruments;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Drawing;
using RaltaLia.Windows;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Net;
using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;

namespace RaltaLia
{
	/// <summary>
	/// Module abstract class
	/// </summary>
	internal abstract class LVModule : IDisposable
	{
		#region Classes
		/// <summary>
		/// Collection of Control
		/// </summary>
		[ComVisible(true)]
		public class ControlsCollection : System.Collections.CollectionBase
		{
			#region Public Methods
			/// <include file='Doc/LVModule.xml' path='doc/ControlsCollection/Add/*'/>
			[ComVisibleAttribute(true)]
			public int Add(System.ComponentModel.Component c)
			{
				return List.Add(c);
			}
			/// <include file='Doc/LVModule.xml' path='doc/ControlsCollection/Insert/*'/>
			[ComVisibleAttribute(true)]
			public void Insert( int index, System.ComponentModel.Component c )
			{
				List.Insert(index , c);
			}
			/// <include file='Doc/LVModule.xml' path='doc/ControlsCollection/Remove/*'/>
			[ComVisibleAttribute(true)]
			public void Remove(System.ComponentModel.Component c)
			{
				List.Remove(c);
			}
			/// <include file='Doc/LVModule.xml' path='doc/ControlsCollection/Contains/*'/>
			[ComVisibleAttribute(true)]
			public bool Contains( System.ComponentModel.Component c )
			{
				return List.Contains(c); 
			}
			/// <include file='Doc/LVModule.xml' path='doc/ControlsCollection/IndexOf/*'/>
			[ComVisibleAttribute(true)]
			public int IndexOf( System.ComponentModel.Component c )
			{
				return List.IndexOf(c) ; 
			}
			/// <include file='Doc/LVModule.xml' path='doc/ControlsCollection/CopyTo/*'/>
			[ComVisibleAttribute(true)]
			public void CopyTo( System.ComponentModel.Component[] array , int index )
			{
				List.CopyTo(array , index);
			}
			/// <include file='Doc/LVModule.xml' path='doc/ControlsCollection/ControlsCollectionIndexer/*'/>
			[ComVisibleAttribute(true)]
			public System.ComponentModel.Component this[int index]
			{
				[ComVisible(true)]
				get
				{
					return ( System.ComponentModel.Component )this.List[ index ];
				}
				[ComVisible(true)]
				set
				{	
					this.List[ index ] = value;
				}
			}
			#endregion Public Methods
		}
		/// <summary>
		/// ModuleInfo contains generic and visual informations about a module.
		/// </summary>
		[ComVisible(true)]
		public class ModuleInfo
		{
			System.Type mModuleType;
			System.Drawing.Bitmap mIcon;
			string mName;
			
			ModuleConnectionMode mConnectionMode = ModuleConnectionMode.Connect;

			private ModuleInfo()
			{
			}

			/// <summary>
			/// Constructor: Initialized members from parameters
			/// </summary>
			/// <param name="icon"></param>
			/// <param name="t"></param>
			/// <param name="name"></param>
			public ModuleInfo( System.Drawing.Bitmap icon , System.Type t, string name)
			{
				// A new ModuleInfo always starts in Connect mode; only the setter changes it.
				mConnectionMode = ModuleConnectionMode.Connect;
				mIcon = icon;
				mModuleType = t;
				mName = name;
			}
			/// <summary>
			/// Module icon.
			/// </summary>
			[ComVisible(true)]
			public Bitmap Icon
			{
				[ComVisible(true)]
				get	{ return mIcon ;}
			}
			/// <summary>
			/// Type which the module is instance of.
			/// </summary>
			[ComVisible(true)]
			public Type Type
			{
				[ComVisible(true)]
				get	{ return mModuleType ;}
			}
			/// <summary>
			/// Name of module to be displayed on intro form.
			/// </summary>
			[ComVisible(true)]
			public string Name
			{
				// This reads the translation on each call, using the current UI culture. If the
				// lookup fails or finds no entry, the name given to the constructor is used.
				[ComVisible(true)]
				get
				{
					try
					{
						string translated = LVLanguage.GetTranslateResManager(this.Type.Assembly).GetString(this.Type.FullName);
						if (translated != null)
							return translated;
					}
					catch (Exception ) { }
					return mName;
				}
			}

			[ComVisible(true)]
			public ModuleConnectionMode ConnectionMode
			{
				[ComVisible(true)]
				get { return mConnectionMode; }
				[ComVisible(true)]
				set { mConnectionMode = value; }
			}
		}
		/// <summary>
		/// Represents a known instrument type.
		/// This collection is used to keep a list of return objects
		/// of known instrument types.
		/// </summary>
		protected class KnownInstrumentType
		{
			System.Type mInstrumentType;
			System.Collections.ArrayList mRemoteObjects;

			public KnownInstrumentType(System.Type instrumentType)
			{
				this.mName = string.Empty;
				this.mInstrumentType = instrumentType;
				this.mRemoteObjects = new ArrayList();
				// The name is Type.Name, without the namespace.
				this.mName = instrumentType.Name;
			}

			string mName;

			[ComVisible(true)]
			public string Name
			{
				[ComVisible(true)]
				get	{ return this.mName; }
			}

			[ComVisible(true)]
			public Type Type
			{
				[ComVisible(true)]
				get	{ return this.mInstrumentType; }
			}

			[ComVisible(true)]
			public System.Collections.IList RemoteObjects
			{
				[ComVisible(true)]
				get	{ return this.mRemoteObjects; }
			}
		}
		/// <summary>
		/// Remote instrument type collections.
		/// </summary>
		protected class KnownInstrumentTypes : System.Collections.CollectionBase
		{
			/// <summary>
			/// Add a known instrument type.
			/// </summary>
			/// <param name="remoteInstrumentType"></param>
			/// <returns></returns>
			[ComVisible(true)]
			public System.Int32 Add( KnownInstrumentType remoteInstrumentType )
			{
				return List.Add(remoteInstrumentType);
			}

			/// <summary>
			/// Known instrument type indexer.
			/// </summary>
			[ComVisible(true)]
			public KnownInstrumentType this[Int32 index] 
			{
				[ComVisible(true)]	get { return (KnownInstrumentType)this.List[index]; }
			}

			/// <summary>
			/// Known instrument type indexer by name.
			/// </summary>
			[ComVisible(true)]
			public KnownInstrumentType this[String name] 
			{
				[ComVisible(true)]
				get	
				{
					// Returns the first entry whose short name matches, or null if none does.
					// Names come from Type.Name, so two types with the same name in different
					// namespaces collide and the one added first wins.
					KnownInstrumentType type = null;
					foreach (KnownInstrumentType t in this.List)
					{
						if (t.Name == name)
						{
							type = t;
							break;
						}
					}
					return type; 
				}
			}
		}
		#endregion Classes

		protected RaltaLia.AcqInterfaces.IFactory mAcqFactory;

		protected ControlsCollection mControls = new ControlsCollection();

		protected object mFunctionality ;

		[ComVisible(true)]
		public abstract void StartInstrument(System.Type instrument);

		protected abstract void InitializeAcq();

		private const string RESOURCES_NAMESPACE = "Resources";
		protected LVCommonSettings	mSettings = null;

		// Known remote instrument types.
		protected KnownInstrumentTypes		mKnownInstruments = new KnownInstrumentTypes();

		/// <summary>Remoting registration is done in a thread that is supposed
		/// to last the whole life of the application. This variable is set to true
		/// during the remoting registration, so that the main thread must wait.</summary>
		protected bool mRemotingInitializationInProgress = false;
		/// <summary>Called once the remoting relationship between a control 
		/// and anything else has been created so that any initialization can be
		/// made.</summary>
		protected abstract void InitRemotingRelationship(
			Type[] types,
			 string knownInstrumentName, string channelUri);

		protected abstract void OnInstrumentClosing(RaltaLia.Instruments.LVInstrumentEventArgs e);

		protected abstract void OnInstrumentLoaded(RaltaLia.Instruments.LVInstrumentEventArgs e);

		protected ModuleConnectionMode mConnectionMode = ModuleConnectionMode.Connect;

		private bool disposed = false;
		protected RaltaLia.Instruments.LVInstrumentEventSink	mInstrumentEventSink
			= new RaltaLia.Instruments.LVInstrumentEventSink();

		protected int clientPort = -1;
		protected int serverPort = -1;

		/// <summary>
		/// The handlers bind to virtual and abstract members. A subclass changes the behaviour by
		/// overriding them, not by subscribing again.
		/// </summary>
		public LVModule()
		{
			this.mInstrumentEventSink.InstrumentClosing += new RaltaLia.Instruments.InstrumentClosingHandler(this.OnInstrumentClosing);
			this.mInstrumentEventSink.InstrumentLoaded += new RaltaLia.Instruments.InstrumentLoadedHandler(this.OnInstrumentLoaded);
			this.mInstrumentEventSink.DataTableAskingData += new  RaltaLia.Instruments.InstrumentAskingHandler(this.OnDataTableAskingData);
			this.mInstrumentEventSink.DataTableModifyingSettings += new RaltaLia.Instruments.InstrumentModifyingSettingsHandler(this.OnDataTableModifyingSettings);
			this.mInstrumentEventSink.DataTableModifyingData += new RaltaLia.Instruments.InstrumentModifyingHandler(this.OnDataTableModifyingData);
			this.mInstrumentEventSink.DataTableOpeningGraph += new RaltaLia.Instruments.InstrumentOpeningGraphHandler(this.OnDataTableOpeningGraph);
			this.mInstrumentEventSink.SettingRFPower += new RaltaLia.Instruments.InstrumentSettingRFPowerHandler(this.OnSettingRFPower);
			this.mInstrumentEventSink.SettingsForDataTableChanged += new RaltaLia.Instruments.InstrumentSettingsForDataTableChangedHandler(this.OnSettingsForDataTableChanged);
			this.mInstrumentEventSink.OpModeChanged += new RaltaLia.Instruments.Instrument8960CtrlOpModeChangedHandler(this.On8960CtrlOpModeChanged);
			this.mInstrumentEventSink.ChangeUnits += new RaltaLia.Instruments.InstrumentModifyingHandler(this.OnChangeUnits);
			this.mInstrumentEventSink.AskingAI += new InstrumentAskingAI(OnAskingAI);
			this.mInstrumentEventSink.InstrumentSavingState += new RaltaLia.Instruments.InstrumentSavingStateHandler(this.OnInstrumentSavingState);
			this.mInstrumentEventSink.RangeUpdateNeeded += new RaltaLia.Instruments.InstrumentRangeUpdateNeededHandler(this.OnRangeUpdateNeeded);

			// The client port is picked once per module. serverPort stays -1 until ServerPort is
			// set, so reading ServerPort before then throws.
			clientPort = RaltaLia.Net.LVTcpBase.FindAvailablePort();
		}

		/// <summary>
		/// Finalizer path: false is passed so no managed objects are touched.
		/// </summary>
		~LVModule()
		{
			this.Dispose(false);
		}

		[ComVisible(true)]
		public static ModuleInfo GetModuleInfo(System.Type t)
		{
			// Default Name
			string name = "Unnamed Module";
			
			Assembly moduleAssembly = t.Assembly;

			// The resource name is the type's namespace, then "Resources", then the type name plus
			// ".ico". For example, type RaltaLia.Mod.Scope gives
			// "RaltaLia.Mod.Resources.Scope.ico". The icon must be embedded under exactly this
			// name.
			string name2 = t.FullName.Substring(0, t.FullName.Length - t.Name.Length)
				+ RESOURCES_NAMESPACE + "." + t.Name + ".ico";
			// If no resource has that name, GetManifestResourceStream returns null and
			// Bitmap.FromStream throws. The try block below covers only the name lookup, so a
			// missing icon is not caught.
			Stream iconStream = moduleAssembly.GetManifestResourceStream(name2);
			Bitmap icon = (Bitmap) Bitmap.FromStream(iconStream);

			ResourceManager rm = null;
			// A failed lookup keeps the default name. A missing key makes GetString return null,
			// which is passed on as is.
			try
			{
				rm = RaltaLia.Localization.LVLanguage.GetTranslateResManager(moduleAssembly);
				name = rm.GetString(t.FullName);
			}
			catch (Exception ) { }

			ModuleInfo moduleInfo = new ModuleInfo(icon, t, name);
			return moduleInfo;
		}
		[ComVisible(true)]
		public static string GetModuleName(System.Type t, CultureInfo culture)
		{
			// Default Name
			string name = "Unnamed Module";
			
			Assembly moduleAssembly = t.Assembly;

			ResourceManager rm = null;
			try
			{
				rm = RaltaLia.Localization.LVLanguage.GetTranslateResManager(moduleAssembly);
				// Reads the name for the given culture rather than the current UI culture. Any
				// failure keeps the default name.
				name = rm.GetString(t.FullName, culture);
			}
			catch (Exception ) { }

			return name;
		}
		[ComVisible(true)]
		public LVModuleForm ModuleForm
		{
			[ComVisible(true)]
			get
			{
				// Returns the first LVModuleForm in Controls, or null if none has been added.
				for ( int i = 0 ; i < this.Controls.Count ; i++ )
				{
					if (this.Controls[i] is LVModuleForm)
					{ 
						return (LVModuleForm)this.Controls[i]; 
					}
				}
				return null;
			}
		}

		[ComVisible(true)]
		public virtual void Dispose()
		{
			this.Dispose(true);
		}

		[ComVisible(true)]
		public virtual void ResetInstrumentsSettings()
		{
		}

		[ComVisible(true)]
		public RaltaLia.AcqInterfaces.IFactory AcqFactory
		{
			[ComVisible(true)]
			get { return this.mAcqFactory; }
		}

		[ComVisible(true)]
		public LVCommonSettings Settings
		{
			[ComVisible(true)]
			get { return this.mSettings; }
		}

		[ComVisible(true)]
		public ControlsCollection Controls
		{
			[ComVisible(true)]
			get { return mControls; }
		}

		[ComVisible(true)]
		public ModuleConnectionMode ConnectionMode
		{
			[ComVisible(true)]
			get { return this.mConnectionMode; }
			[ComVisible(true)]
			set { this.mConnectionMode = value; }
		}

		[ComVisible(true)]
		public int ClientPort
		{
			[ComVisible(true)]
			get
			{
				// Valid ports are 1 to 65535. The initial -1 marks an unset port and makes the
				// getter throw.
				if (clientPort > 0 && clientPort < 65536)
					return clientPort;
				else
				{
					throw new Exception("Invalid port number: " + clientPort.ToString());
				}
			}
			[ComVisible(true)]
			set
			{
				// Out-of-range values throw and leave the previous port in place.
				if (value > 0 && value < 65536)
					clientPort = value;
				else
				{
					throw new Exception("Invalid port number: " + value.ToString());
				}
			}
		}

		[ComVisible(true)]
		public int ServerPort
		{
			[ComVisible(true)]
			get
			{
				if (serverPort > 0 && serverPort < 65536)
					return serverPort;
				else
				{
					throw new Exception("Invalid port number: " + serverPort.ToString());
				}
			}
			[ComVisible(true)]
			set
			{
				if (value > 0 && value < 65536)
					serverPort = value;
				else
				{
					throw new Exception("Invalid port number: " + value.ToString());
				}
			}
		}

		/// <summary>
		/// Provide interface for derived classes to the Dispose framework method.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// The flag turns repeated calls into no-ops. SuppressFinalize runs only on the
			// explicit path, so the finalizer does not call Dispose(false) afterwards.
			if (!this.disposed)
			{
				this.disposed = true;

				if (disposing)
				{
					System.GC.SuppressFinalize(this);
				}
			}
		}

		protected virtual void OnDataTableAskingData(RaltaLia.Instruments.LVInstrumentEventArgs e)
		{
		}

		protected virtual void OnDataTableModifyingSettings(RaltaLia.Instruments.LVInstrumentEventArgs e)
		{
		}

		protected virtual void OnDataTableModifyingData(RaltaLia.Instruments.LVInstrumentEventArgs e)
		{
		}

		protected virtual void OnDataTableOpeningGraph(RaltaLia.Instruments.LVInstrumentEventArgs e)
		{			
		}

		protected virtual void OnSettingRFPower(RaltaLia.Instruments.LVInstrumentEventArgs e, bool rfPowerState)
		{
		}

		protected virtual void OnSettingsForDataTableChanged()
		{
		}
		protected virtual void On8960CtrlOpModeChanged()
		{
		}
		protected virtual void OnChangeUnits(RaltaLia.Instruments.LVInstrumentEventArgs e)
		{
		}
		protected virtual void OnAskingAI(RaltaLia.Instruments.LVInstrumentEventArgs e)
		{ }
		protected virtual void OnInstrumentSavingState(RaltaLia.Instruments.LVSavedStateEventArgs e)
		{
		}
		protected virtual void OnRangeUpdateNeeded(int value, int module9063Index)
		{
		}
	}
}
