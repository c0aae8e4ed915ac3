using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Descripción breve de LVAboutForm.
	/// </summary>
	internal class LVAboutForm : RaltaLia.Windows.Forms.LVForm, ITranslatableContainer
	{
		#region Variable(s) globale(s)
		protected System.Windows.Forms.PictureBox mPictureBox;
		protected RaltaLia.Windows.Forms.LVLabel mNameLabel;
		protected RaltaLia.Windows.Forms.LVLabel mVersionLabel;
		protected RaltaLia.Windows.Forms.LVLabel mCopyrightLabel;
		private System.Windows.Forms.LinkLabel mLink;
		/// <summary>
		/// Its DialogResult is Cancel and it is both AcceptButton and CancelButton, so Enter and
		/// Escape both act like a click and hide the box.
		/// </summary>
		private RaltaLia.Windows.Forms.LVButton mOkButton;
		/// <summary>
		/// The constructor registers this provider in LVLanguage's shared table with this form as
		/// the key. Child LVButtons find their translation ID through that entry using their
		/// TopLevelControl. Hashtable.Add throws if the same form is added twice.
		/// </summary>
		protected LVLanguagePropertyProvider mLanguageProvider;
		private System.ComponentModel.IContainer components;
		#endregion
	
		#region Constructor(s) et destructor 
		/// <summary>
		/// Métodos privados
		/// </summary>
		#region InitializeComponent()
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mPictureBox = new System.Windows.Forms.PictureBox();
			this.mNameLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.mVersionLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.mCopyrightLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.mOkButton = new RaltaLia.Windows.Forms.LVButton();
			this.mLink = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
			this.SuspendLayout();
			this.mPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			 | System.Windows.Forms.AnchorStyles.Bottom)));
			this.mPictureBox.Location = new System.Drawing.Point(16, 16);
			this.mPictureBox.Name = "mPictureBox";
			this.mPictureBox.Size = new System.Drawing.Size(88, 187);
			this.mPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.mPictureBox.TabIndex = 0;
			this.mPictureBox.TabStop = false;
			this.mNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mNameLabel.Location = new System.Drawing.Point(120, 24);
			this.mNameLabel.Name = "mNameLabel";
			this.mNameLabel.Size = new System.Drawing.Size(312, 32);
			this.mNameLabel.TabIndex = 1;
			this.mVersionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mVersionLabel.Location = new System.Drawing.Point(128, 64);
			this.mVersionLabel.Name = "mVersionLabel";
			this.mVersionLabel.Size = new System.Drawing.Size(304, 23);
			this.mVersionLabel.TabIndex = 2;
			this.mCopyrightLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mCopyrightLabel.Location = new System.Drawing.Point(128, 104);
			this.mCopyrightLabel.Name = "mCopyrightLabel";
			this.mCopyrightLabel.Size = new System.Drawing.Size(304, 23);
			this.mCopyrightLabel.TabIndex = 4;
			this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOkButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mOkButton.Location = new System.Drawing.Point(371, 182);
			this.mOkButton.Name = "mOkButton";
			this.mOkButton.Size = new System.Drawing.Size(75, 23);
			this.mOkButton.TabIndex = 6;
			this.mOkButton.Text = "OK";
			this.mLanguageProvider.SetTranslationID(this.mOkButton, "LKEY_ABOUT_3");
			this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
			this.mLink.Location = new System.Drawing.Point(128, 144);
			this.mLink.Name = "mLink";
			this.mLink.Size = new System.Drawing.Size(152, 23);
			this.mLink.TabIndex = 7;
			this.mLink.TabStop = true;
			this.mLink.Text = "www.raltalia.com";
			this.mLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mLink_LinkClicked);
			this.AcceptButton = this.mOkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.mOkButton;
			this.ClientSize = new System.Drawing.Size(458, 217);
			this.ControlBox = false;
			this.Controls.Add(this.mLink);
			this.Controls.Add(this.mOkButton);
			this.Controls.Add(this.mCopyrightLabel);
			this.Controls.Add(this.mVersionLabel);
			this.Controls.Add(this.mNameLabel);
			this.Controls.Add(this.mPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVAboutForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
			((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Métodos publicos
		/// </summary>
		#region LVAboutForm ()
		/// <summary>
		/// Constructor
		/// </summary>
		public LVAboutForm() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// On ajoute la form et le languageprovider associé à la Hashtable de LanguageProvider 
			// pour le DispleyHelpEventHandler
			((Hashtable)LVLanguage.LanguagePropertyProviderHashtable).Add(this,this.mLanguageProvider);
		}
		#endregion

		#region GetRessMgr()
		/// <summary>
		/// Methode pour acceder au resource manager
		/// </summary>
		/// <returns>Le ressource manager de l'assembly</returns>
		[ComVisible(true)]
		public System.Resources.ResourceManager GetRessMgr()
		{
			// On retourne le ressource manager de l'assembly
			return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
		}
		#endregion		
		#endregion

		#region Methode(s) privee(s)
		/// <summary>
		/// Evenement appelé sur le clic du bouton "OK", cache la fenetre
		/// </summary>
		/// <param name="sender">Objet envoyant l'event</param>
		/// <param name="e">Args de l'event</param>
		private void mOkButton_Click(object sender, System.EventArgs e)
		{
			// The box is hidden rather than closed, so the same instance, with its table entry and
			// Translate subscription, can be shown again.
			this.Hide();
		}

		/// <summary>
		/// Evenement appelé à la fermeture de la fenetre, cache la fenetre.  Une simple fenetre standard qu'on dispose pas
		/// car nous voulons pouvoir la mettre visuellement en designer
		/// </summary>
		/// <param name="sender">Objet envoyant l'event</param>
		/// <param name="e">Args de l'event</param>
		private void OnClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// An application exit or a system shutdown is let through; every other close request
			// is cancelled, including one from the title bar or Alt+F4, and only hides the window.
			if(e.CloseReason == CloseReason.WindowsShutDown || e.CloseReason == CloseReason.ApplicationExitCall)
				return;
			e.Cancel = true;
			this.Hide();  // Si on clique sur la croix on cache simplement la fenetre
		}

		/// <summary>
		/// Ouverture du site Web
		/// </summary>
		/// <param name="sender">Objet envoyant l'event</param>
		/// <param name="e">Args de l'event</param>
		private void mLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			bool vBolException = false;
			try
			{
				// This opens the address through the shell's default association. If that throws,
				// the code below tries the program named by the htmlfile open command.
				System.Diagnostics.Process.Start("http://www.raltalia.com");
			}
			catch
			{
				vBolException = true;
			}
			   
			// Dans le cas ou une exception c est passe, nous allons chercher
			// le path vers Internet Explorer s'il est installe, et ensuite
			// on demarre IE pour aller sur le site Web
			if(vBolException)
			{
				// Path vers l'executable de IE s'il en a un
				string vStrIE;
				try
				{
					// Lecture dans la base de donnee pour obtenir le fichier de notre navigateur, pour en avoir
					// le natural path (ex. C:\Program Files\Internet Explorer\iexplore.exe)
					Microsoft.Win32.RegistryKey vRegKeyCU = Microsoft.Win32.Registry.ClassesRoot;
					// OpenSubKey returns null when the key is missing. GetValue then throws, and
					// the outer catch gives up without a message.
					vRegKeyCU = vRegKeyCU.OpenSubKey(@"htmlfile\shell\open\command");
					
					//Lecture de la cle du registre
					Object vComObjValue = vRegKeyCU.GetValue("");
					
					vStrIE = vComObjValue.ToString();
					
					// Verification si le path debute par des doubles cotes
					if(vStrIE.Length > 1 && vStrIE[0]=='\u0022')
						vStrIE = vStrIE.Remove(0,1);  // On enleve les doubles cotes
					
					// On enleve tous ce qui suit l'executable
					int vIntPostExe = vStrIE.IndexOf(".exe");
					// Example: once the leading quote is removed, C:\Program Files\Internet
					// Explorer\iexplore.exe" -nohome becomes C:\Program Files\Internet
					// Explorer\iexplore.exe, with the closing quote and the arguments cut off.
					vStrIE = vStrIE.Remove(vIntPostExe+4,vStrIE.Length-vIntPostExe-4);
					
					// Demarrage de la session internet a l'aide de IE
					System.Diagnostics.Process.Start(vStrIE, "http://www.raltalia.com");
				}
				catch
				{
					// Il y a eu probleme avec l'ouverture du site Web, ce n'est pas grave car il y a eu
					// deja deux essais, alors on retourne dans notre implementation, sur ce poste il n'est 
					// tout simplement pas possible d'ouvrir le site Web pour le moment.
					return;
				}
			}
		}
		#endregion

		#region Accesseur(s)
		/// <summary>
		/// Title is the form's Text, which OnTranslate overwrites whenever this form has a
		/// translation ID.
		/// </summary>
		[ComVisible(true)]
		public string Title
		{
			[ComVisible(true)]
			get {return this.Text;}
			[ComVisible(true)]
			set {this.Text = value;}
		}
		/// <summary>
		/// Accesseurs
		/// </summary>
		#region SoftName
		/// <summary>
		/// Attribut Get/Set pour le nom de l'application
		/// </summary>
		[ComVisible(true)]
		public string SoftName
		{
			[ComVisible(true)]
			get {return mNameLabel.Text;}
			[ComVisible(true)]
			set {mNameLabel.Text = value;}
		}
		#endregion

		#region Version
		/// <summary>
		/// Attribut Set pour la version (On fait un set seulement car c'est le seul possible dans les autres formes
		/// civilisees de logiciels)
		/// </summary>
		[ComVisible(true)]
			public string Version
		{
			[ComVisible(true)] 
			set 
			{
				// The "LKEY_1" prefix is looked up once, in the language active when Version is
				// set. A later language change does not rewrite this label.
				mVersionLabel.Text = LVLanguage.GetText("LKEY_1",Assembly.GetExecutingAssembly()) + " " + value;
			}
		}
		#endregion

		#region Year
		/// <summary>
		/// Attribut Set pour l'annee du copyright
		/// </summary>
		[ComVisible(true)]
			public string Year
		{
			[ComVisible(true)]
			set 
			{
				// As with Version, the "LKEY_2" prefix stays in the language active when Year was
				// set.
				mCopyrightLabel.Text = LVLanguage.GetText("LKEY_2",Assembly.GetExecutingAssembly()) + " " + value;
			}
		}
		#endregion

		#region PictureBox
		/// <summary>
		/// Attribut Get pour la picturebox
		/// </summary>
		[ComVisible(true)]
			public System.Windows.Forms.PictureBox PictureBox
		{
			[ComVisible(true)]
			get {return mPictureBox;}
			[ComVisible(true)]
			set {mPictureBox = value;}
		}
		#endregion

		#region NameLabel
		/// <summary>
		/// Attribut Get pour le label contenant le nom de l'application
		/// </summary>
		[ComVisible(true)]
			public LVLabel NameLabel
		{
			[ComVisible(true)]
			get {return mNameLabel;}
			[ComVisible(true)]
			set {mNameLabel = value;}
		}
		#endregion

		#region VersionLabel
		/// <summary>
		/// Attribut Get pour le label contenant la version
		/// </summary>
		[ComVisible(true)]
			public LVLabel VersionLabel
		{
			[ComVisible(true)]
			get {return mVersionLabel;}
			[ComVisible(true)]
			set {mVersionLabel = value;}
		}
		#endregion

		#region CopyrightLabel
		/// <summary>
		/// Attribut Get pour le label contenant la (année du) copyright / droit d'auteur
		/// </summary>
		[ComVisible(true)]
			public LVLabel CopyrightLabel
		{
			[ComVisible(true)]
			get {return mCopyrightLabel;}
			[ComVisible(true)]
			set {mCopyrightLabel = value;}
		}
		#endregion
		#endregion

	}
}
