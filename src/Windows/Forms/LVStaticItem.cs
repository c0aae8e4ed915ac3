using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RaltaLia.Localization;
using System.Resources;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Informations statiques d'un item
	/// </summary>
	internal class LVStaticItem : ITranslatable
	{
		#region Delagates
		// Needed to be able to Invoke or BeginInvoke() other Thread of the Owning thread
		// This delegate enables asynchronous calls for setting
		// the text property on a System.Windows.Forms.Control.
		private delegate void SetTextCallback(string text);
		#endregion

		#region Variables globales
		/// <summary>
		/// This is set by the public constructor or by a derived constructor. Every property uses
		/// it, so a derived class must assign it before use. The caller adds it to a form; this
		/// class never does.
		/// </summary>
		protected Control mControl;
		/// <summary>
		/// Translation is keyed by this form, not by the control's TopLevelControl, so it must be
		/// the form registered in LVLanguage's provider table.
		/// </summary>
		protected Form mParentForm;
		#endregion

		#region ParentForm
		/// <summary>
		/// Attribut Get/Set pour le form parent
		/// </summary>
		[ComVisible(true)]
		public System.Windows.Forms.Form ParentForm
		{
			[ComVisible(true)]
			get
			{
				return mParentForm;
			}
			[ComVisible(true)]
			set
			{
				mParentForm = value;
			}
		}
		#endregion

		#region Constructor(s)
		/// <summary>
		/// Constructeur qui utilise un Label comme element pour gerer un item
		/// </summary>
		public LVStaticItem(Form paramParentForm)
		{
			mShowItem = true;
			mControl = new Label();

			// On met le design general du texte
			Font vFont = new Font("Tahoma",11,FontStyle.Regular,GraphicsUnit.World);
			mControl.Font = vFont;
			mControl.Text = "";
			mControl.BackColor = Color.White;
			// A plain item's label starts disabled, while button items start enabled.
			mControl.Enabled = false;

			// Only this constructor subscribes to Translate. Items built through the protected
			// constructor, LVButtonItem included, get no Translate calls unless a derived class
			// subscribes.
			mParentForm = paramParentForm;

			//On associe au delegue Translate l'appel à la methode OnTranslate()
			LVLanguage.Translate += new System.EventHandler(OnTranslate);
		}
		#endregion

		#region Variable(s) protegees
		/// <summary>
		/// This initializer runs before either constructor body, so ShowItem starts true for every
		/// item.
		/// </summary>
		protected bool mShowItem = true;
		#endregion
	
		#region Constructor(s) protected(s)
		/// <summary>
		/// Constructeur qui utilise un element libre (non un Label ou autre)
		/// </summary>
		protected LVStaticItem()
		{
			// A qui appelle pour affecter l'objet
		}
		#endregion
		
		#region Property(ies) publique(s)
		#region BackColor
		/// <summary>
		/// Accesseur pour la couleur de fond
		/// </summary>   
		[ComVisible(true)]
		public Color BackColor
		{
			[ComVisible(true)]
			get
			{
				return mControl.BackColor;
			}
			[ComVisible(true)]
			set
			{
				mControl.BackColor = value;
			}
		}
		#endregion

		#region ForeColor
		/// <summary>
		/// Accesseur pour la couleur du texte
		/// </summary>   
		[ComVisible(true)]
		public Color ForeColor
		{
			[ComVisible(true)]
			get
			{
				return mControl.ForeColor;
			}
			[ComVisible(true)]
			set
			{
				mControl.ForeColor = value;
			}
		}
		#endregion
		
		#region Enabled
		/// <summary>
		/// Accesseur indiquant si l'item est enabled ou disable
		/// </summary>   
		[ComVisible(true)]
		public bool Enabled
		{
			[ComVisible(true)]
			get
			{
				return mControl.Enabled;
			}
			[ComVisible(true)]
			set
			{
				mControl.Enabled = value;
			}
		}
		#endregion
		
		#region Focused
		/// <summary>
		/// Accesseur (en lecture) indiquant si l'item a le focus
		/// </summary>   
		[ComVisible(true)]
		public bool Focused
		{
			[ComVisible(true)]
			get
			{
				return mControl.Focused;
			}
		}
		#endregion
		
		#region TextAlign
		/// <summary>
		/// Accesseur pour l'alignement du texte
		/// </summary>   
		[ComVisible(true)]
		public System.Drawing.ContentAlignment TextAlign
		{
			[ComVisible(true)]
			get
			{
				ContentAlignment vAlignment;

				// Only a Label has an alignment. For any other control the getter reports
				// MiddleCenter whatever the control shows, and the setter does nothing.
				if (mControl is Label)
					vAlignment = ((Label)mControl).TextAlign;
				else
					vAlignment = ContentAlignment.MiddleCenter;

				return vAlignment;
			}
			[ComVisible(true)]
			set
			{
				if (mControl is Label)
					((Label)mControl).TextAlign = value;
			}
		}
		#endregion
		
		#region Texte
		/// <summary>
		/// Accesseur pour le texte
		/// </summary>   
		[ComVisible(true)]
		public string Text
		{
			[ComVisible(true)]
			get
			{
				return mControl.Text;
			}
			[ComVisible(true)]
			set
			{
				SetTextThreadSafe(value);
			}
		}
		#endregion
		
		#region SetTextSafeThread
		/// <summary>
		/// Methode qui set le texte avec un appel valide avec un delegue
		/// </summary>   
		[ComVisible(true)]
		public  void SetTextThreadSafe(string text)  
		{
			// Any exception is swallowed. For example, BeginInvoke on a control whose handle has
			// not been created throws, and the text is then dropped.
			try
			{
				// InvokeRequired required compares the thread ID of the
				// calling thread to the thread ID of the creating thread.
				// If these threads are different, it returns true.
				if (mControl.InvokeRequired)  
				{    
					// The call is only queued, so Text read right after this returns may still
					// give the old value.
					SetTextCallback d = new SetTextCallback(SetTextThreadSafe);
					mControl.BeginInvoke(d, new object[]{text}); // Needed because if we use Invoke instead, some dead lock goes on the main application
				}  
				else  
				{    
					mControl.Text = text;  
				}
			}
			catch
			{
				;
			}    
		}
		#endregion
		
		#region Bold
		/// <summary>
		/// Accesseur pour mettre le texte en bold
		/// </summary>   
		[ComVisible(true)]
		public  bool Bold
		{
			[ComVisible(true)]
			get
			{
				return mControl.Font.Bold;
			}
			[ComVisible(true)]
			set
			{
				// The style becomes exactly Bold or exactly Regular, so any Italic or Underline
				// set earlier is lost either way.
				if(value == true)
					mControl.Font = new Font(mControl.Font.Name,mControl.Font.Size,FontStyle.Bold,GraphicsUnit.World);
				else
					mControl.Font = new Font(mControl.Font.Name,mControl.Font.Size,FontStyle.Regular,GraphicsUnit.World);
			}
		}
		#endregion
		
		#region FontSize
		/// <summary>
		/// Accesseur pour la fonte du texte
		/// </summary>   
		[ComVisible(true)]
		public  float FontSize
		{
			[ComVisible(true)]
			get
			{
				return mControl.Font.Size;
			}
			[ComVisible(true)]
			set
			{
				// This keeps the font name and style but always uses GraphicsUnit.World, whatever
				// unit the current font had.
				mControl.Font = new Font(mControl.Font.Name,value,mControl.Font.Style,GraphicsUnit.World);
			}
		}
		#endregion
		#endregion

		#region Property(ies) protegee(s)
		#region Control
		/// <summary>
		/// Accesseur sur le Control associe a notre item
		/// </summary>  
		internal Control Control
		{
			get
			{
				return mControl;
			}
			set
			{
				mControl = value;
			}
		}
		#endregion
		
		#region Location
		/// <summary>
		/// Accesseur pour la Location de notre item
		/// </summary>  
		internal virtual Point Location
		{
			get
			{
				return mControl.Location;
			}
			set
			{
				mControl.Location = value;
			}
		}
		#endregion
		
		#region Size
		/// <summary>
		/// Accesseur pour la dimension de notre item
		/// </summary>  
		internal virtual Size Size
		{
			get
			{
				return mControl.Size;
			}
			set
			{
				mControl.Size = value;
			}
		}
		#endregion
		
		#region ShowItem
		/// <summary>
		/// Accesseur indiquant si l'item est dynamic (on doit le showdialog) ou static
		/// </summary>  
		internal bool ShowItem
		{
			get
			{
				return mShowItem;;
			}
			set
			{
				mShowItem = value;
			}
		}
		#endregion
		#endregion

		#region Methode(s) publique(s)
		/// <summary>
		/// Appelee lors de la destruction d'un item
		/// </summary>  
		[ComVisible(true)]
		public virtual void Dispose()
		{
			// This only ends the Translate subscription; mControl is not disposed here. Removing a
			// handler that was never added, as for items from the protected constructor, leaves
			// the event unchanged.
			LVLanguage.Translate -= new System.EventHandler(OnTranslate);
		}
		#endregion

		#region Methode(s) privee(s)
		/// <summary>
		/// Cette methode sera automatiquement appelee par la librairie a chaque fois que l'utilisateur
		/// selectionnera une nouvelle langue.  Ainsi on connaitra l'evenement
		/// </summary>
		/// <param name="paramSender">Qui a envoye l'event (dans ce cas-ci [LVLanguage] qui est dans la librairie)</param>
		/// <param name="paramEvent">Evenement de l'event (normalement rien pour les prochaines langues, aucune info personalisee a transmettre)</param>
		[ComVisible(true)]
		public virtual void OnTranslate(object paramSender, System.EventArgs paramEvent)
		{
			LVLanguagePropertyProvider vLanguageProperty = null;

			// On determine le ID pour traduite le controle en se faisant envoyer la ID voulue par le Form containeur
			// On determine le parent du controle (Form)
			if(mParentForm != null)
			{
				// On recupere le LVLanguagePropertyProvider du parent
				vLanguageProperty = (LVLanguagePropertyProvider)((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[mParentForm];
			}
			else
			{
				Console.WriteLine("TRADUCTION : Le parent de (LVStaticItem) est null)");
			}

			// On a besoin aussi de recuperer le ResourceManager via le parent
			string vStrTransID = "";
			if(vLanguageProperty != null)
			{
				// The item itself, not its control, is the key passed to the provider.
				vStrTransID = vLanguageProperty.GetTranslationID(this);
			}

			// Si le ID est different de vide
			if(vStrTransID != "")
			{
				// Maintenant il faut recuperer le ResourceManager, on boucle autant qu il le faut jusqu a ce qu'on ai trouve
				// un parent interessant ou qu il ai plus de parent
				ResourceManager vResManager = GetRessManager(mParentForm);
				// This checks only mParentForm itself, without walking up its parents.
				ResourceManager vResHeritedManager = GetHeritedRessManager(mParentForm);

				// Si on a trouve le ResourceManager
				if((vResManager != null ||  vResHeritedManager != null))
				{
					// Si nous avons trouver un ressource manager
					if(vResManager != null)
					{
						// The text is assigned directly, not through SetTextThreadSafe, so
						// Translate must be raised on the control's thread.
						mControl.Text = vResManager.GetString(vStrTransID);
						if(mControl.Text == "" && vResHeritedManager != null)
							mControl.Text = vResHeritedManager.GetString(vStrTransID);
					}
					else
					{
						// Si nous avons trouver un ressource manager heriter
						if(vResHeritedManager != null)
							mControl.Text = vResHeritedManager.GetString(vStrTransID);
					}
				}
				else
				{
					// Sinon on set avec ce qui est recu dans la LVTranslateEventArgs mais peut-etre pas vrai, c'est le privilege que
					// nous offre les parent/enfant
					// Peut etre des erreurs a cet endoit
					mControl.Text = ((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(vStrTransID);
					Console.WriteLine("### Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet (LVStaticItem)");
				}
			}
		}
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
			else
			{
				return null;
			}
		}
		#endregion
	}

	/// <summary>
	/// Informations statiques d'un bouton item
	/// </summary>
	internal class LVButtonItem : LVStaticItem
	{
		#region Variables globales
		/// <summary>
		/// Event pour le callback sur le click
		/// </summary>
		private EventHandler mClickEvent;
		#endregion

		#region Constructor(s)
		/// <summary>
		/// Constructeur avec un bouton 
		/// </summary>
		public LVButtonItem(Form paramParentForm)
		{
			// The implicit base call goes to the protected constructor, which creates no control,
			// so the control and its font are set up here instead.
			mControl = new Button();

			// On met le design general du texte
			Font vFont = new Font("Tahoma",11,FontStyle.Regular,GraphicsUnit.World);
			mControl.Font = vFont;
			mControl.Text = "";
			mControl.BackColor = Color.White;
			mControl.Enabled = true;

			((Button)mControl).Click += new System.EventHandler(LVButtonItem_Click);

			mParentForm = paramParentForm;
		}

		/// <summary>
		/// Constructeur sans bouton, utilise par les classes derivees
		/// </summary>
		public LVButtonItem()
		{
		}
		#endregion

		#region Event(s)
		/// <summary>
		/// Appel du click
		/// </summary>  
		[method: ComVisible(true)]
		public event System.EventHandler Click
		{
			[ComVisible(true)]
			add
			{
				// A thread-safe way of adding Clicked event
				EventHandler Ci;
				// This is a compare-and-swap loop. The combined delegate is stored only if
				// mClickEvent still holds the value that was read; if another thread changed it,
				// the merge is redone on the new value.
				EventHandler CiCur = mClickEvent;
				do 
				{
					Ci = CiCur;
					EventHandler Ci2 = (EventHandler)System.Delegate.Combine(Ci, value);
					CiCur = System.Threading.Interlocked.CompareExchange(ref mClickEvent, Ci2, Ci);
				} 
				while (CiCur != Ci); // End Do While
			}
			[ComVisible(true)]
			remove
			{
				// A thread-safe way of removing Clicked event
				EventHandler Ci;
				EventHandler CiCur = mClickEvent;
				do 
				{
					Ci = CiCur;
					// Delegate.Remove returns the list unchanged when value is not in it, so
					// removing an unknown handler does nothing.
					EventHandler Ci2 = (EventHandler)System.Delegate.Remove(Ci, value);
					CiCur = System.Threading.Interlocked.CompareExchange(ref mClickEvent, Ci2, Ci);
				} 
				while (CiCur != Ci); // End Do While                
			}
		}
		#endregion

		#region Methode(s) prive(s)
		/// <summary>
		/// Element delegue appele lors du Click
		/// </summary>  
		private void LVButtonItem_Click(object sender, EventArgs e)
		{
			// Subscribers receive the item as sender, not the inner Button.
			if(mClickEvent != null) mClickEvent(this,e);
		}
		#endregion
	}
}
