using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Descripción breve de LVForm.
	/// </summary>
	internal class LVForm : System.Windows.Forms.Form, ITranslatable
	{
		#region Variable(s) globale(s)
		protected System.Windows.Forms.HelpProvider mHelpProvider;
		#endregion
	
		#region Constructor(s) et destructor
		/// <summary>
		/// Base window: it follows LVLanguage.Translate and points its HelpProvider at the help
		/// file for the current language. Each instance stays on the static Translate event until
		/// Dispose removes it.
		/// </summary>
		public LVForm()
		{
			//
			// Requerido para admitir el Diseñador de Windows Forms
			//
			// On initialise la variable avec le nom du fichier
			mHelpFileName = "";
			// This creates mHelpProvider, so it must run before UpdateHelpName or any Help
			// property, since they all use it. mHelpFileName is set to empty first so the
			// UpdateHelpName call below leaves the namespace alone.
			InitializeComponent();
			
			// On associe au delegue Translate l'appel à la methode OnTranslate()
			LVLanguage.Translate += new System.EventHandler(SwitchThreadContext);
				
			// On met à jour le nom de l'aide (s'il y en a une)
			UpdateHelpName();
		}
		#endregion

		#region Accesseur(s)
		protected string mHelpFileName;
		[ComVisible(true)]
		public string HelpNamespace
		{
			[ComVisible(true)]
			get
			{
				return mHelpProvider.HelpNamespace;
			}
			[ComVisible(true)]
			set
			{
				mHelpProvider.HelpNamespace = value;
			}
		}
		
		[ComVisible(true)]
		public HelpNavigator HelpNavigator
		{
			[ComVisible(true)]
			get
			{
				return mHelpProvider.GetHelpNavigator(this);
			}
			[ComVisible(true)]
			set
			{
				mHelpProvider.SetHelpNavigator(this, value);
			}
		}
		
		[ComVisible(true)]
		public string HelpKeyword
		{
			[ComVisible(true)]
			get
			{
				return mHelpProvider.GetHelpKeyword(this);
			}
			[ComVisible(true)]
			set
			{
				mHelpProvider.SetHelpKeyword(this, value);
			}
		}
		
		[ComVisible(true)]
		public string HelpString
		{
			[ComVisible(true)]
			get
			{
				return mHelpProvider.GetHelpString(this);
			}
			[ComVisible(true)]
			set
			{
				mHelpProvider.SetHelpString(this, value);
			}
		}
		
		#region Translate()
		/// <summary>
		/// Methode permettant de changer le context du thread qui appelera les events (on changera le context du thread uniquement
		/// si l'objet appelant le demande, pour ne pas reinvoquer le delagate)
		/// </summary>
		/// <param name="paramSender">Objet envoyeur de l'event</param>
		/// <param name="paramEvent">Parametre de l'event</param>
		private void SwitchThreadContext(object paramSender, System.EventArgs paramEvent)
		{
			// Invoke is synchronous, so the thread raising Translate waits until this form has
			// been retranslated. The delegate calls this method again on the owning thread, where
			// InvokeRequired is false, so there is only one extra call.
			if (InvokeRequired)
			{
				// Calling by another thread
				TranslateThreadSafeDelegate del = new TranslateThreadSafeDelegate(SwitchThreadContext);
				this.Invoke(del,new Object[] {paramSender,paramEvent});
			}
			else
			{
				// Method called from the owning thread.
				OnTranslate(paramSender, paramEvent);
			}
		}

		#endregion
		#endregion
	
		#region Methode(s) publique(s)

		#region Help namespace
		/// <summary>
		/// Envoi le nom du fichier pour l'aide en anglais, sans path et avec l'extension
		/// La methode ajuste le path en fonction de la langue
		/// </summary>
		[Description("Le nom du fichier aide en anglais, sans path et avec l'extension")]
	    [Category("Help File")]
		[ComVisible(true)]
		public string HelpFileName
		{
			[ComVisible(true)]
			get
			{
				return mHelpFileName;
			}

			[ComVisible(true)]
			set 
			{
				mHelpFileName = value;

				// The namespace is rebuilt at once, so a name set after a language change still
				// gets the current language character.
				UpdateHelpName();
			}
		}
		#endregion		
		
		#region SetLanguage
		/// <summary>
		/// Cette methode sera utilisee par le add-in pour changer la langue de l'application
		/// De cette maniere, elle sera facilement accessible par le add-in sans avoir a connaitre l'appartenance
		/// a la classe LVLanguage
		/// </summary>
		/// <param name="paramLanguage">Language to set</param>
		[ComVisible(true)]
		public void SetLanguage(string paramLanguage)
		{
			// This only passes the choice on. The text itself changes when LVLanguage raises
			// Translate and each subscriber's handler runs.
			LVLanguage.SetLanguage(paramLanguage);
		}
		#endregion

		#region OnTranslate()
		/// <summary>
		/// Cette methode est appelee lorsqu il est necessaire de mettre a jour le formulaire pour la langue
		/// </summary>
		/// <param name="paramSender">Envyeur de l event, dans ce cas ce sera la librairie</param>
		/// <param name="paramEvent">Evenement de l event, d'ici on peut recuperer certaines informations utiles</param>
		[ComVisible(true)]
		public virtual void OnTranslate(object paramSender, System.EventArgs paramEvent)
		{
			// paramEvent must be an LVTranslateEventArgs, or the cast throws InvalidCastException.
			// The provider is found by using the top-level form as the table key, so a form
			// missing from that table gets no translation ID.
			LVLanguagePropertyProvider vLanguageProperty = null;
			
			// On determine le ID pour traduite le controle en se faisant envoyer la ID voulue par le Form containeur
			// On determine le parent du controle (Form)
			if (TopLevelControl != null)
			{
				// On recupere le LVLanguagePropertyProvider du parent
				vLanguageProperty = (LVLanguagePropertyProvider)((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[TopLevelControl];
			}
			else
			{
				Console.WriteLine("TRADUCTION : Le parent de " + this.Name + " est null)");
			}

			// On a besoin aussi de recuperer le ResourceManager via le parent
			string vStrTransID = "";
			// An empty ID means this form has no translation key, and its Text is left as it is.
			if(vLanguageProperty != null)
			{
				vStrTransID = vLanguageProperty.GetTranslationID(this);
			}

			// Si le ID est different de vide
			if(vStrTransID != "")
			{	
				// Maintenant il faut recuperer le ResourceManager, on boucle autant qu il le faut jusqu a ce qu'on ai trouve
				// un parent interessant ou qu il ai plus de parent
				ResourceManager vResManager = GetRessManager(this);
				// The container manager, found by walking up the parents, comes first. The
				// inherited manager is used only when no container was found, or when the
				// container manager returns an empty string.
				ResourceManager vResHeritedManager = GetHeritedRessManager(this);

				// Si on a trouve le ResourceManager
				if((vResManager != null ||  vResHeritedManager != null))
				{
					if(vResManager != null)
					{
						SetTextThreadSafe(vResManager.GetString(vStrTransID));
						// When called through SwitchThreadContext, this runs on the owning thread,
						// so SetTextThreadSafe assigns at once and this check reads the new text.
						// When called from another thread, the assignment is only queued and the
						// check sees the old text.
						if(this.Text == "" && vResHeritedManager != null)
							SetTextThreadSafe(vResHeritedManager.GetString(vStrTransID));
					}
					else
					{
						if(vResHeritedManager != null)
							SetTextThreadSafe(vResHeritedManager.GetString(vStrTransID));
					}
				}
				else
				{
					// Sinon on set avec ce qui est recu dans la LVTranslateEventArgs mais peut-etre pas vrai, c'est le privilege que
					// nous offre les parent/enfant
					// Peut etre des erreurs a cet endoit
					SetTextThreadSafe(((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(vStrTransID));
					Console.WriteLine("### Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet : " + this.Name);
				}
			}

			// This runs after the text is set, so a language change also moves the help namespace
			// to the new language's file.
			UpdateHelpName();
		}
		#endregion
		#endregion
		
		#region Methode(s) statique(s)
		/// <summary>
		/// Renvoi le Program File directory de l'operating system. Meme si l operating system est 64 bits, nous voulons
		/// le Program Files (X86) directory, sinon nous aurions une erreur.
		/// </summary>
		#region GetProgramFilesX86Dir()
		///<summary>
		/// Returns the system's x86 program files directory
		///</summary>
		/// <returns>Returns the path to the x86 program files directory.</returns>
		[ComVisible(true)]
		public static string GetProgramFilesX86Dir()
		{
			string vReturnString = "";
      
			// Neither call adds a trailing backslash, which is why UpdateHelpName inserts one
			// before the Helps folder.
			vReturnString = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86); //Works only on x64
  
			if(vReturnString == "") // Not on 64 bit
				vReturnString = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);

			return vReturnString;
		} 
		#endregion

		#endregion
		
		#region Methode(s) protected(s)
		/// <summary>
		/// Cette methode est appelee au debut pour mettre a jour le help name
		/// </summary>
		/// <param name="e">Interface contenant les informations de l'evenement OnLoad</param>
		protected override void OnLoad(EventArgs e) 
		{
			// This runs before base.OnLoad so that Load handlers already see the language-specific
			// namespace.
			UpdateHelpName();
			base.OnLoad(e);
		} 

		/// <summary>
		/// Nous devons nous enlever comme observateur du delegue Translate
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// On enleve l'appel, car le form est en train d'etre disposed
			LVLanguage.Translate -= new System.EventHandler(SwitchThreadContext);
			
			// On appelle la methode de la classe parent
			base.Dispose( disposing );
		}
		#endregion

		#region Methode(s) privee(s)		
		/// <summary>
		/// Cette methode est utilisee lors de la mise a jour d un fichier aide, nous faisons appelle a cette fonction
		/// lorsque la langue est changee ou lorsqu il y a eu chargement au tout debut
		/// </summary>
		protected void UpdateHelpName()
		{
			// Nous reorganisons le path de l'aide en fonction de la langue choisi
			String vProgFileX86Dir = "";
			String vStrHelpPath = "";

			// On verifie si la variable est vide. Dans les modeles, si la propriete 
			// HelpFileName est vide lors de l'utilisation d'exemple, le fichier n'est pas en francais (HelpManager ne fonctionne pas).
			// Avec cette modification, la methode ne change pas le path, ce qui fait afficher l'aide en Anglais.
			if (mHelpFileName != "")
			{
				vProgFileX86Dir = GetProgramFilesX86Dir();

				vStrHelpPath = mHelpFileName;
				// Every "0." in the name becomes the language character followed by a dot. With
				// character 'E', "Lab0.chm" becomes "LabE.chm", and "v10.0.chm" becomes
				// "v1E.E.chm" because both occurrences match.
				vStrHelpPath = vStrHelpPath.Replace("0.",((char)LVLanguage.GetByteLanguage()) + "."); 

				mHelpProvider.HelpNamespace = vProgFileX86Dir + @"\RaltaLia\Helps\" + vStrHelpPath;
			}
		}
		
		/// <summary>
		/// Cette methode permet de faire le tour des controles pour les disposer, elle opere recursivement
		/// </summary>
		/// <param name="c">Controle a disposer</param>
		protected void DisposeControls(Control c)
		{
			if(c.Controls.Count > 0)  // Si c une feuille on revient (on peut facilement disposer cette feuille)
			{
				for(int i=c.Controls.Count-1;i>=0;i--)
				{
					// Nested LVForm subclasses are not descended into. They are disposed directly
					// instead.
					if(!c.Controls[i].GetType().IsSubclassOf((typeof(LVForm))))
					{
						DisposeControls(c.Controls[i]);
					}

					c.Controls[i].Dispose();
				}
			}
		}

		/// <summary>
		/// Cette methode permet de fair differer le RessourceManager, feuille par feuille, elle s arette si le conainer est un Form
		/// </summary>
		/// <param name="c">Feuille pour laquelle on veut le ressource manager</param>
		/// <returns>Le ressource manager du parent s il y a lieu, sinon null</returns>
		protected ResourceManager GetRessManager(Control c)
		{
			// This walks up Parent until it finds a control that implements
			// ITranslatableContainer. It returns null if it reaches the top without finding one.
			if (c is ITranslatableContainer)
			{
				return ((ITranslatableContainer)c).GetRessMgr();
			}
			else
			{
				if(c.Parent != null)
				{
					return GetRessManager(c.Parent);
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Cette methode permet de faire diverger le RessourceManager, feuille par feuille, elle s arette si le conainer est un Form
		/// </summary>
		/// <param name="c">Feuille pour laquelle on veut le ressource manager</param>
		/// <returns>Le ressource manager du parent s il y a lieu, sinon null</returns>
		protected ResourceManager GetHeritedRessManager(Control c)
		{
			// Unlike GetRessManager, this checks only the given control and never its parents.
			// Called with this form, it returns a manager only when the form itself implements
			// ITranslatableHeritedContainer.
			if (c is ITranslatableHeritedContainer)
			{
				return ((ITranslatableHeritedContainer)c).GetHeritedRessMgr();
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Método necesario para admitir el Diseñador, no se puede modificar
		/// el contenido del método con el editor de código.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// LVForm
			//
			this.mHelpProvider = new System.Windows.Forms.HelpProvider();
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 267);
			this.Name = "LVForm";
			this.mHelpProvider.SetShowHelp(this, true);
		}
		#endregion
		
		// Needed to be able to Invoke or BeginInvoke() other Thread of the Owning thread
		protected delegate void TranslateThreadSafeDelegate(object sender, EventArgs e);
		private void SetTextThreadSafe(string newText)
        {  
			if (this.InvokeRequired)
			{
				SetTextDelegate d = new SetTextDelegate(SetTextThreadSafe);
				// BeginInvoke returns before the text changes, so Text read right after this may
				// still hold the old value.
				this.BeginInvoke(d,new object[] {newText});
			}
			else
			{
				this.Text = newText;
			}
		}
		private delegate void SetTextDelegate(string newText);
	}
}
