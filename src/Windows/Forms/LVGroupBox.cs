using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using RaltaLia.Localization;
using System.Runtime.InteropServices;
using System.Resources;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Cette classe reprend le fonctionnement avec l'objet manager des textes du GroupBox de windows.
	/// </summary>
    [ToolboxBitmap(typeof(LVGroupBox), "Resources.LVGroupBox.bmp")]
    internal class LVGroupBox : GroupBox, ITranslatable
	{
		/// <summary>
		/// Subscribes to a static event, so the language service holds a reference to every box
		/// until Dispose unsubscribes it.
		/// </summary>
		public LVGroupBox()
		{
            LVLanguage.Translate += new EventHandler(OnTranslate);
		}

        [ComVisible(true)]
        public void OnTranslate(object paramSender, EventArgs paramEvent)
        {
           
            LVLanguagePropertyProvider lLanguagePropertyProvider = null;
            if (this.TopLevelControl != null)
            {
                // The provider is looked up by the top-level form, so a box not yet placed on a
                // form gets no translation id and keeps its current text.
                lLanguagePropertyProvider = (LVLanguagePropertyProvider)((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[this.TopLevelControl];
            }
            else
            {
                Console.WriteLine("TRADUCTION : Le parent de "+this.Name+" est null)");
            }
            string lTranslationId = "";

            if (lLanguagePropertyProvider != null)
            {
                lTranslationId = lLanguagePropertyProvider.GetTranslationID(this);
            }

            // An empty id means the box was never tagged and its text is left untouched.
            if (lTranslationId != "")
            {
                //La méthode récursive renvoit le ResourceManager du premier parent ITranslatableContainer
                ResourceManager lRM = GetRessManager(this);
                // The inherited interface is searched up the parent chain, as the container manager
                // is.
                ResourceManager lHeritedRM = GetHeritedRessManager(this);

                if (lRM!= null || lHeritedRM != null)
                {
                    if (lRM != null)
                    {
                        // The container's resources take priority; inherited resources are
                        // consulted only when this lookup yields an empty string.
                        Text = lRM.GetString(lTranslationId);

                        // La string n'a pas été trouvée dans le fichier de langue du container, tente
                        // sur les fichiers de langue heritable
                        if (Text == "" && lHeritedRM != null)
                        {
                            Text = lHeritedRM.GetString(lTranslationId);
                        }
                    }
                    // On tente le fichier de langue du container heritable
                    else if (lHeritedRM != null)
                    {
                        Text = lHeritedRM.GetString(lTranslationId);
                    }
                }

                else
                 // Aucun fichier de langue n'est associé à cet objet, utilise le ResourceManager de l'événement
                {
                    // Fallback when neither manager exists anywhere up the parent chain.
                    Text = ((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(lTranslationId);
                    Console.WriteLine("### Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet : " + this.Name);
                }
            }
        }
        protected  override void Dispose(bool disposing)
        {
            // A new delegate over the same instance method compares equal, so this removes the
            // handler added in the constructor.
            LVLanguage.Translate -= new EventHandler(OnTranslate);
            base.Dispose(disposing);
        }
     
        /// <summary>
        /// Cette méthode récursive renvoit le ResourceManager du premier parent ITranslatableContainer
        /// (en commençant par le contrôle lui-même).
        /// </summary>
        /// <param name="c">Controle parent</param> 
        /// <returns>Objet ResourceManager </returns>

        protected ResourceManager GetRessManager(Control c)
        {
            // The search starts at the control itself, then climbs parents until one supplies a
            // manager or the top is reached.
            if (c is ITranslatableContainer)
            {
                return ((ITranslatableContainer)c).GetRessMgr();
            }
            else if (c.Parent != null)
            {
                return GetRessManager(c.Parent);
            }
            else
            {
                return null;
            }
        }

        protected ResourceManager GetHeritedRessManager(Control c)
        {
            if (c is ITranslatableHeritedContainer)
            {
                return ((ITranslatableHeritedContainer)c).GetHeritedRessMgr();
            }
            if (c.Parent != null)
                return GetHeritedRessManager(c.Parent);
            return null;
        }
	}
}
