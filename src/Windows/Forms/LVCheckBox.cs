using RaltaLia.Localization;
using System;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
      /// <summary>
      /// The toolbox icon is an embedded resource looked up under this name.
      /// </summary>
      [ToolboxBitmap(typeof(LVCheckBox), "Resources.LVCheckBox.bmp")]
      internal class LVCheckBox : System.Windows.Forms.CheckBox, ITranslatable 
      {
            /// <summary>
            /// Translate is a static event, so it keeps this control reachable until Dispose
            /// removes the handler.
            /// </summary>
            public LVCheckBox()
                  :base()
            {
                  LVLanguage.Translate += new EventHandler(OnTranslate);
            }
            
            /// <summary>
            /// Sets Text from the resource string whose ID the form's LVLanguagePropertyProvider
            /// holds for this control. paramEvent must be an LVTranslateEventArgs or the cast
            /// throws. With no top-level control, no provider or an empty ID, Text is left as it
            /// was.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public void OnTranslate(object paramSender, EventArgs paramEvent)
            {
                  // Récupération du LanguagePropertyProvider
                  LVLanguagePropertyProvider lLangProp = null;
                  if (this.TopLevelControl != null)
                        lLangProp = (LVLanguagePropertyProvider)
                              ((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[this.TopLevelControl];
                  else
                        System.Console.WriteLine("TRADUCTION : Le parent de " + Name + " est null)");

                  // Récupération de l'ID du message
                  string lTranslationID = "";
                  if (lLangProp != null)
                        lTranslationID = lLangProp.GetTranslationID(this);

                  // traduction du texte
                  if (lTranslationID != "")
                  {
                        // Souvent l'objet sera dans le parent et le language file est
                        // dans le parent, mais pas toujours. Pour les panels, les groupBox, etc,
                        // il faudra peut-etre remonter plus loin pour avoir le bon Language File
                        // pour la traduction.
                        ResourceManager RessMgr = GetRessManager(this);
                        ResourceManager heritedRessMgr = GetHeritedRessManager(this);

                        // The control's own manager chain is tried first. An empty result falls
                        // back to the herited manager.
                        if (RessMgr != null || heritedRessMgr != null) // management regulier
                        {
                              if (RessMgr != null)
                              {
                                    this.Text = RessMgr.GetString(lTranslationID);
                                    if (this.Text == "" && heritedRessMgr != null)
                                          this.Text = heritedRessMgr.GetString(lTranslationID);
                              }
                              else
                                    if (heritedRessMgr != null)
                                          this.Text = heritedRessMgr.GetString(lTranslationID);
                        }
                        else
                              // cas speciaux ou on a pas d'objet parent implementant
                              // ITranslatableContainer et qui peut depanner (ex.: un menu dans une form)
                        {
                              // This is the last resort: the manager carried by the event itself.
                              this.Text = ((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(lTranslationID);
                              System.Console.WriteLine("### Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet : "
                                    + Name);
                        }
                  }
            }

            protected override void Dispose(bool disposing)
            {
                  // A new delegate on the same method and target compares equal, so this removes
                  // the handler added in the constructor.
                  LVLanguage.Translate -= new EventHandler(OnTranslate);
                  base.Dispose(disposing);
            }

            protected ResourceManager GetRessManager(Control c)
            {
                  // Walks up Parent until it meets an ITranslatableContainer. Returns null at the
                  // top of the tree.
                  if (c is ITranslatableContainer)
                        return ((ITranslatableContainer) c).GetRessMgr();
                  else
                        if (c.Parent != null)
                              return GetRessManager(c.Parent);
                        else
                              return null;
            }

            /// <summary>
            /// Like GetRessManager, this walks up the parent chain; it returns the first
            /// ITranslatableHeritedContainer's manager, or null once the top is reached.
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
