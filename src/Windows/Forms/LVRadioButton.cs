/*
 * A radio button that relabels itself whenever the static LVLanguage.Translate event fires. The
 * translation ID comes from the property provider stored, in the event arguments, for the button's
 * top-level control. The string is then looked up in the nearest resource manager up the parent
 * chain, with an inherited manager as fallback and the event's own manager as last resort. Dispose
 * removes the subscription, so the static event no longer refers to the button.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Runtime.InteropServices;

using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// The constructor subscribes to a static event, so every instance stays referenced by it until
    /// Dispose.
    /// </summary>
    [ToolboxBitmap(typeof(LVRadioButton), "Resources.LVRadioButton.bmp")]
    class LVRadioButton : System.Windows.Forms.RadioButton, ITranslatable
    {
        public LVRadioButton()
        {
            LVLanguage.Translate += new EventHandler(OnTranslate);
        }

        [ComVisible(true)]
        public void OnTranslate(Object paramSender, EventArgs paramEvent)
        {
            // The event arguments must be an LVTranslateEventArgs, or the casts below throw.
            LVLanguagePropertyProvider propertyProvider = null;
            //Translate the control
            if (TopLevelControl != null)
                propertyProvider = (LVLanguagePropertyProvider)(((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[TopLevelControl]);
            else
                System.Console.WriteLine("TRADUCTION : Le parent de " + this.Name + " est null)");

            // With no top-level control, or no provider entry for it, the ID stays empty and the
            // text is left unchanged.
            String translationID = "";

            if (propertyProvider != null)
                translationID = propertyProvider.GetTranslationID(this);
            if (translationID != "")
            {
                //Get parent container ressource manager
                ResourceManager ressManager = GetRessManager(this);
                ResourceManager ressManagerInherited = GetHeritedRessManager(this);

                if (ressManager != null || ressManagerInherited != null)
                {

                    if (ressManager != null)
                    {
                        this.Text = ressManager.GetString(translationID);
                        // If the direct manager yields an empty string for the ID, the inherited
                        // manager is tried instead.
                        if (this.Text == "" && ressManagerInherited != null)
                        {
                            this.Text = ressManagerInherited.GetString(translationID);
                        }
                    }
                    else if (ressManagerInherited != null)
                    {
                        this.Text = ressManagerInherited.GetString(translationID);
                    }
                }
                else
                {
                    // With no container anywhere up the chain, the manager carried by the event is
                    // used.
                    this.Text = ((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(translationID);
                    System.Console.WriteLine("### Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet : " + this.Name);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same instance and method removes the one added in the
            // constructor.
            LVLanguage.Translate -= new EventHandler(OnTranslate);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Checks the control itself before its parents. Returns null when the top is reached
        /// without finding an ITranslatableContainer.
        /// </summary>
        protected ResourceManager GetRessManager(Control c)
        {
            if (c is ITranslatableContainer)
                return ((ITranslatableContainer)c).GetRessMgr();
            else
            {
                if (c.Parent != null)
                    return GetRessManager(c.Parent);
                return null;
            }
        }

        /// <summary>
        /// Walks up the parent chain and returns the first ITranslatableHeritedContainer's manager,
        /// or null once the top is reached.
        /// </summary>
        protected ResourceManager GetHeritedRessManager(Control c)
        {
            if (c is ITranslatableHeritedContainer)
                return ((ITranslatableHeritedContainer)c).GetHeritedRessMgr();
            else if (c.Parent != null)
                return GetHeritedRessManager(c.Parent);
            else
                return null;
        }
    }
}
