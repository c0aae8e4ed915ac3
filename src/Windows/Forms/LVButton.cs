using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	// On cree le bitmap pour la boite a icone
	[ToolboxBitmap(typeof(LVButton), "Resources.LVButton.bmp")]
		
	/// <summary>
	/// Descripción breve de LVButton.
	/// </summary>
	internal class LVButton : System.Windows.Forms.Button, ITranslatable
	{
		#region Constructor(s) et destructor
		/// <summary>
		/// The static Translate event keeps a reference to this button until Dispose removes it.
		/// Removing with a new delegate works because delegates compare equal by target and method.
		/// </summary>
		public LVButton() : base()
		{
			//On associe au delegue Translate l'appel a la methode OnTranslate()
			LVLanguage.Translate += new System.EventHandler(OnTranslate);
		}
		#endregion

		#region Methode(s) publique(s)
		/// <summary>
		/// Cette methode sera automatiquement appelee par la librairie a chaque fois que l'utilisateur
		/// selectionnera une nouvelle langue.  Ainsi on connaitra l'evenement
		/// </summary>
		/// <param name="paramSender">Qui a envoye l'event (dans ce cas-ci [LVLanguage] qui est dans la librairie)</param>
		/// <param name="paramEvent">Evenement de l'event (normalement rien pour les prochaines langues, aucune info personalisee a transmettre)</param>
		[ComVisible(true)]
		public void OnTranslate(object paramSender, System.EventArgs paramEvent)
		{
			// Translate must carry an LVTranslateEventArgs. The table is keyed by the top-level
			// form, so a button not yet placed on a registered form gets an empty ID and keeps its
			// text.
			LVLanguagePropertyProvider vLanguageProperty = null;
			
			// On determine le ID pour traduite le controle en se faisant envoyer la ID voulue par le Form containeur
			// On determine le parent du controle (Form)
			if (this.TopLevelControl != null)
            {
				// On recupere le LVLanguagePropertyProvider du parent
				vLanguageProperty = (LVLanguagePropertyProvider)((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[this.TopLevelControl];
			}
			else
			{
				Console.WriteLine("TRADUCTION : Le parent de " + this.Name + " est null)");
			}

			// On a besoin aussi de recuperer le ResourceManager via le parent
			string vStrTransID = "";
			if(vLanguageProperty != null)
			{
				vStrTransID = vLanguageProperty.GetTranslationID(this);
			}
			else
			{
				Console.WriteLine("TRADUCTION : Le parent de " + this.Name + " n'a surement pas été ajouté dans la hashtable pour la traduction.");
			}

			// Si le ID est different de vide
			if(vStrTransID != "")
			{
				// Maintenant il faut recuperer le ResourceManager, on boucle autant qu il le faut jusqu a ce qu'on ai trouve
				// un parent interessant ou qu il ai plus de parent
				ResourceManager vResManager = GetRessManager(this);
				// The first ITranslatableHeritedContainer up the parent chain, if any; otherwise only
				// the container manager is used.
				ResourceManager vResHeritedManager = GetHeritedRessManager(this);

				// Si on a trouve le ResourceManager heriter ou non
				if((vResManager != null ||  vResHeritedManager != null))
				{
					// Si nous avons trouver un ressource manager
					if(vResManager != null)
					{
						// Text is assigned directly with no Invoke, so Translate must be raised on
						// the thread that created this button.
						this.Text = vResManager.GetString(vStrTransID);
						if(this.Text == "" && vResHeritedManager != null)
							this.Text = vResHeritedManager.GetString(vStrTransID);
					}
					else
					{
						// Si nous avons trouver un ressource manager heriter
						if(vResHeritedManager != null)
							this.Text = vResHeritedManager.GetString(vStrTransID);
					}
				}
				else
				{
					// Sinon on set avec ce qui est recu dans la LVTranslateEventArgs mais peut-etre pas vrai, c'est le privilege que
					// nous offre les parent/enfant
					// Peut etre des erreurs a cet endoit
					this.Text = ((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(vStrTransID);
					Console.WriteLine("TRADUCTION : Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet : " + this.Name);
				}
			}	
		}
		#endregion

		#region Methode(s) protected(s)
		/// <summary>
		/// Nous devons nous enlever comme observateur du delegue Translate
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// On enleve l'appel, car le form est en train d'etre disposed
			LVLanguage.Translate -= new System.EventHandler(OnTranslate);

			// On appelle la methode de la classe parent
			base.Dispose( disposing );
		}
		#endregion

		#region Methode(s) privee(s)
		/// <summary>
		/// Cette methode permet de faire differer le RessourceManager, feuille par feuille, elle s arette si le conainer est un Form
		/// </summary>
		/// <param name="c">Feuille pour laquelle on veut le ressource manager</param>
		/// <returns>Le ressource manager du parent s il y a lieu, sinon null</returns>
		protected ResourceManager GetRessManager(Control c)
		{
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
			if (c is ITranslatableHeritedContainer)
			{
				return ((ITranslatableHeritedContainer)c).GetHeritedRessMgr();
			}
			else if (c.Parent != null)
			{
				return GetHeritedRessManager(c.Parent);
			}
			else
			{
				return null;
			}
		}
		#endregion
	}
}
