namespace RaltaLia.Localization
{	
	using System;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.Globalization;
	using System.Resources;
	using System.Reflection;
	using System.Collections;
	using System.Threading;

	/// <summary>
	/// LVCultureInfo : Mapping de la classe CultureInfo
	/// </summary>
	internal class LVCultureInfo
	{
		/// <summary>
		/// Informations de culture d'un objet
		/// </summary>
		protected CultureInfo mCultureInfo;

		/// <summary>
		/// Keeps the reference as given, and ToString needs it to be non-null.
		/// </summary>
		public LVCultureInfo(CultureInfo aCultureInfo)
		{
			mCultureInfo = aCultureInfo;
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public CultureInfo CultureInfo
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get{ return mCultureInfo; }

			[System.Runtime.InteropServices.ComVisible(true)]
			set{ mCultureInfo = value; }
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public override string ToString()
		{
			// Affichage du nom culturel natif(nom dans sa langue)
			string lText = mCultureInfo.NativeName;

			// Only the first letter is capitalised and the rest is lowercased, e.g. "English
			// (United States)" becomes "English (united states)".
			string lFirstLetter = lText.Substring(0, 1).ToUpper();

			string lOtherLetters = lText.Substring(1, lText.Length - 1).ToLower();

			return lFirstLetter + lOtherLetters;
		}

	}

	/// <summary>
	/// LVLanguage : Element de gestion de la localisation
	/// </summary>
	internal class LVLanguage
	{
		static private System.EventHandler mTranslateHandler;

		/// <summary>
		/// Evenement de translation
		/// Attache la fonction de traduction a l'objet designer qui l'implante
		/// </summary>
		public static event System.EventHandler Translate
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			add
			{
				// Lock-free add. If another thread swapped the delegate between the read and the
				// exchange, CompareExchange returns that other value and the loop combines again
				// from it.
				System.EventHandler oldEventHandler = mTranslateHandler;
				System.EventHandler tmpEventHandler;
				do
				{
					tmpEventHandler = oldEventHandler;
					System.EventHandler newEventHandler = (System.EventHandler)
						System.Delegate.Combine(tmpEventHandler, value);
					oldEventHandler = System.Threading.Interlocked.CompareExchange(ref mTranslateHandler, newEventHandler, tmpEventHandler);
				} while((object)oldEventHandler != (object)tmpEventHandler);

			}

			[System.Runtime.InteropServices.ComVisible(true)]
			remove
			{
				// Same retry loop as add, but using Delegate.Remove.
				System.EventHandler oldEventHandler = mTranslateHandler;
				System.EventHandler tmpEventHandler;
				do
				{
					tmpEventHandler = oldEventHandler;
					System.EventHandler newEventHandler = (System.EventHandler)
						System.Delegate.Remove(tmpEventHandler, value);
					oldEventHandler = System.Threading.Interlocked.CompareExchange(ref mTranslateHandler, newEventHandler, tmpEventHandler);
				} while((object)oldEventHandler != (object)tmpEventHandler);
			}
		}

		/// <summary>
		/// LanguagePropertyProviderHashtable: 
		/// Getter
		/// Hastable correspondant entre les Objets qui implantent l'interface ILVLanguagePropertyProvider 
		/// et de leur nom d'assembly
		/// </summary>
		static private Hashtable mLanguagePropertyProviderHashtable = new Hashtable();
		/// <summary>
		/// SetLanguage raises Translate only while this table holds at least one entry.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static  public Hashtable LanguagePropertyProviderHashtable
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get{return mLanguagePropertyProviderHashtable;}
		}

		static private Hashtable mResMgrHashtableDoc = new Hashtable();
		static private Hashtable mResMgrHashtable = new Hashtable();
		/// <summary>
		/// Ressource Manager de l'application
		/// </summary>
		static private ResourceManager mResourceManager;

		/// <summary>
		/// String contenant la langue d'affichage
		/// </summary>
		static private string mCurrentLanguage = "en";

		/// <summary>
		/// Fonction d'initialisation du Resource Manager a partir d'un nom d'assembly
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public void InitializeResourceManager()
		{
			// Retourne le namespace de l'assembly courant
			Assembly lEntryAssembly = Assembly.GetEntryAssembly();
			
			// The base name is the namespace of the entry assembly's NAMESPACE type plus
			// ".Resources.Translation.Strings". SetLanguage runs this before it first raises
			// Translate in a program, so listeners get the program's table as their fallback.
			string lAssemblyNamespace = GetAssemblyNamespace(lEntryAssembly) + ".Resources.Translation.Strings";		
			mResourceManager = new ResourceManager(lAssemblyNamespace, lEntryAssembly);
		}

		/// <summary>
		/// Retouner le namespace d'un assembly
		/// Necessaire de retrouver cette namespace pour le new.ResourceManager
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public string GetAssemblyNamespace(Assembly aAssembly)
		{
			// Returns the namespace of the first type named NAMESPACE, whatever namespace it sits
			// in. Without one the result is "", which makes the base name
			// ".Resources.Translation.Strings".
			// Under Mono a type built on a missing DLL makes GetTypes throw: the types that did
			// load are searched.
			Type[] tabType;
			try { tabType = aAssembly.GetTypes(); }
			catch(ReflectionTypeLoadException e) { tabType = e.Types; }
			for(int i=0;i<tabType.Length;i++)
			{
				if(tabType[i] != null && tabType[i].Name == "NAMESPACE")
				{
					return tabType[i].Namespace;
				}
			}				
			return "";
		}

		/// <summary>
		/// Retourner un String de la langue d'affichage
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public string GetLanguage()
		{
			return mCurrentLanguage;
		}
		/// <summary>
		/// SetLanguage : Change la langue d'affichage de l'application
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public void SetLanguage(string asLanguage) 
		{
			// CreateSpecificCulture throws on an unknown name before the stored language changes,
			// so a bad name leaves the old language in place. A neutral name such as "fr" becomes
			// a specific culture like "fr-FR". Only the calling thread's UI culture is changed.
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(asLanguage);
			mCurrentLanguage = asLanguage;	
			// Traduction si des objet sont attache en mode translation automatique
			if(mLanguagePropertyProviderHashtable.Count != 0)
			{
				if(mTranslateHandler != null)
				{
					// An add-in or test host has no entry assembly, hence no program table.
					if(mResourceManager == null && Assembly.GetEntryAssembly() != null)
						InitializeResourceManager();
					// Listeners get a null sender and share the live provider table.
					mTranslateHandler(null, new LVTranslateEventArgs(mResourceManager, mLanguagePropertyProviderHashtable));					
				}
			}
		}

		// ================================================================================================
		// Classe specificite pour traduction localisation de la classe et du projet dans differentes langue
		// ================================================================================================

		/// <summary>
		/// Recuperation d'une ressource texte a partir d'une key
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public string GetText(string resKey, Type t)
		{
			return GetText(resKey, t.Assembly);
		}

		/// <summary>
		/// Recuperation d'une ressource texte a partir d'une cle
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public string GetText(string resKey, Assembly a)
		{
			// Mise a jour de la langue en cas de changement cote .Net(Si le lang.cs n'est pas appellÈÈ mais que le thread a changee)
			if(Thread.CurrentThread.CurrentUICulture.Name != CultureInfo.CreateSpecificCulture(mCurrentLanguage).Name)
			{
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(mCurrentLanguage);
			}

			// Modification pour cache de stockage des ressources manager pour accelerer la traduction
			ResourceManager lRM = (ResourceManager)mResMgrHashtable[a.FullName];
			if(lRM == null)
			{
				string lAssemblyNamespace = GetAssemblyNamespace(a) + ".Resources.Translation.Strings";
				lRM = new ResourceManager(lAssemblyNamespace, a);					
				mResMgrHashtable.Add(a.FullName, lRM);
			}
			try
			{
				// A missing key gives null, while a missing resource set throws and is turned into
				// "".
				return lRM.GetString(resKey);
			}
			catch(Exception)
			{
				return "";
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		static public string GetText(string resKey, Assembly a, CultureInfo culture)
		{
			// Mise a jour de la langue en cas de changement cote .Net(Si le lang.cs n'est pas appellÈÈ mais que le thread a changee)
			if(Thread.CurrentThread.CurrentUICulture.Name != CultureInfo.CreateSpecificCulture(mCurrentLanguage).Name)
			{
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(mCurrentLanguage);
			}

			// Modification pour cache de stockage des ressources manager pour accelerer la traduction
			ResourceManager lRM = (ResourceManager)mResMgrHashtable[a.FullName];
			if(lRM == null)
			{
				string lAssemblyNamespace = GetAssemblyNamespace(a) + ".Resources.Translation.Strings";
				lRM = new ResourceManager(lAssemblyNamespace, a);					
				mResMgrHashtable.Add(a.FullName, lRM);
			}
			try
			{
				// Failures here return the marker "!/$%?&*" rather than "". The thread's UI
				// culture is still resynced above, even though the lookup uses the given culture.
				return lRM.GetString(resKey, culture);
			}
			catch(Exception)
			{
				return "!/$%?&*";
			}
		}

		/// <summary>
		/// GetText : Recuperation d'une ressource texte a partir d'une key et d'un doc
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public string GetText(string resKey, Assembly a, string doc)
		{
            if (Thread.CurrentThread.CurrentUICulture != CultureInfo.CreateSpecificCulture(mCurrentLanguage))
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(mCurrentLanguage);
			}
			// Modification pour cache de stockage des ressources manager pour accelerer la traduction
			ResourceManager lRM = (ResourceManager)mResMgrHashtableDoc[doc];
			if(lRM == null)
			{
				string lAssemblyNamespace = GetAssemblyNamespace(a) + ".Resources.Translation." + doc;				
				lRM = new ResourceManager(lAssemblyNamespace, a);					
				mResMgrHashtableDoc.Add(doc, lRM);
			}
			try
			{
				return lRM.GetString(resKey);
			}
			catch(Exception) 
			{
				return "!/$%?&*";
			}
		}
		/// <summary>
		/// GetTranslateResManager : Retourne Resource manager pour le test!
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public ResourceManager GetTranslateResManager(Assembly a)
		{
			// Modification pour cache de stockage des ressources manager pour accelerer la traduction
			ResourceManager lRM = (ResourceManager)mResMgrHashtable[a.FullName];
			if(lRM == null)
			{
				string lAssemblyNamespace = GetAssemblyNamespace(a) + ".Resources.Translation.Strings";
				lRM = new ResourceManager(lAssemblyNamespace, a);					
				mResMgrHashtable.Add(a.FullName, lRM);
			}
			return lRM;
		}

		/// <summary>
		/// GetByteLanguage: Retourner un byte the Language
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public byte GetByteLanguage()
		{
			// 0x30 = '0', 0x31 = '1', 0x32 = '2'
			byte lByteLanguage = 0x30; // '0'

			// Only the first two letters count, lowercased, so "PT-br" gives 52 and "fr-CA" gives
			// 49. Unlisted codes and names shorter than two letters give 48.
			string lLanguage = GetLanguage();

			if(lLanguage.Length >= 2)
				lLanguage = lLanguage.Substring(0, 2).ToLower();

			switch(lLanguage)
			{
				case "en":
					lByteLanguage = 48; //'0';
					break;
				case "fr":
					lByteLanguage = 49; // '1';
					break;
				case "es":
					lByteLanguage = 50;//'2';
					break;
				case "pt":
					lByteLanguage = 52; // '4';
					break;
				case "it":
					lByteLanguage = 100; // 'd';
					break;
                case "id":
                    lByteLanguage = 98; // 'b';
                    break;
                default:
					lByteLanguage = 48; //'0';
					break;
			}
			return lByteLanguage;
		}
		
	}
	/// <summary>
	/// LVTranslateEventArgs
	/// </summary>
	internal class LVTranslateEventArgs : System.EventArgs
	{
		/// <summary>
		/// ResourceManager de L'objet : Manipulation des fichiers de ressources
		/// </summary>
		private ResourceManager mResourceManager;

		/// <summary>
		/// Hastable correspondant entre les Objets qui implantent l'interface ILVLanguagePropertyProvider 
		/// et de leur nom d'assembly
		/// </summary>
		private Hashtable mLanguagePropertyProviderHashtable;

		/// <summary>
		/// ResourceManager de L'objet : Manipulation des fichiers de ressources
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public ResourceManager ResourceManager
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get{return mResourceManager;}
		}

		/// <summary>
		/// Cache des liens entre les controls et leur assembly dans la machine utilisateur
		/// Utilisation de la reflection au lieu du GetManifestResourceStream pour cassage de l'application
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public Hashtable  LanguagePropertyProviderHashtable
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get{return mLanguagePropertyProviderHashtable;}
		}

		/// <summary>
		/// Keeps references, so handlers read and change the same hashtable that LVLanguage holds.
		/// </summary>
		public LVTranslateEventArgs(ResourceManager paramResourceManager, Hashtable paramLanguagePropertyProviderHashtable)
		{
			mResourceManager = paramResourceManager;
			mLanguagePropertyProviderHashtable = paramLanguagePropertyProviderHashtable;
		}
	}
}
