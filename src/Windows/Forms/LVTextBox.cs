/*
 * A text box that relabels itself on each static LVLanguage.Translate event, using the same lookup
 * as LVRadioButton. It takes a translation ID from the provider keyed by the top-level control,
 * then uses the nearest ITranslatableContainer's resource manager, an inherited manager as
 * fallback, and the event's manager as last resort. Text is assigned through the virtual property,
 * so a derived box such as LVNumericTextBox filters the translated string through its own Text
 * override.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;

using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
    [ToolboxBitmap(typeof(LVTextBox), "Resources.LVTextBox.bmp")]
    class LVTextBox : System.Windows.Forms.TextBox, ITranslatable
    {
        public LVTextBox()
        {
            // Every instance stays referenced by the static event until Dispose removes the
            // handler.
            LVLanguage.Translate += new EventHandler(OnTranslate);
        }

        [ComVisible(true)]
        public void OnTranslate(Object paramSender, EventArgs paramEvent)
        {
            LVLanguagePropertyProvider propertyProvider = null;
            //Translate the control
            if (TopLevelControl != null)
                propertyProvider = (LVLanguagePropertyProvider)(((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[TopLevelControl]);
            else
                System.Console.WriteLine("TRADUCTION : Le parent de " + Name + " est null)");

            // A null top-level control or a missing hashtable key leaves this empty, so the text
            // is not changed.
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
                        Text = ressManager.GetString(translationID);
                        // If the direct manager yields an empty string, the inherited one is tried
                        // instead.
                        if (Text == "" && ressManagerInherited != null)
                        {
                            Text = ressManagerInherited.GetString(translationID);
                        }
                    }
                    else if (ressManagerInherited != null)
                    {
                        Text = ressManagerInherited.GetString(translationID);
                    }
                }
                else
                {
                    // This cast, like the ones above, requires the arguments to be an
                    // LVTranslateEventArgs.
                    Text = ((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(translationID);
                    System.Console.WriteLine("### Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet : " + Name);
                }
            }

        }

        protected override void Dispose(bool disposing)
        {
            // Removes the handler added in the constructor, since delegates for the same instance
            // and method compare equal.
            LVLanguage.Translate -= new EventHandler(OnTranslate);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Starts with the control itself and climbs Parent until an ITranslatableContainer is
        /// found, returning null at the top.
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
            else
            {
                if (c.Parent != null)
                    return GetHeritedRessManager(c.Parent);
                return null;
            }
        }
    }
}
