/*
 * ComboBox that translates its own text and re-renders its LVTranslatableContent items whenever
 * LVLanguage raises Translate, but only once ActivateOnTranslate has subscribed it. The
 * translation ID comes from the LVLanguagePropertyProvider registered for the top-level form; the
 * string comes from the nearest container's resource manager, falling back to an inherited manager
 * and then to the manager carried in the event args. Items passed in get this combo box as Parent,
 * recursively, and are disposed with it.
 */
using RaltaLia.Localization;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
      /// <summary>
      /// Description résumée de LVComboBox.
      /// </summary>
      [ToolboxBitmap(typeof(LVComboBox), "Resources.LVComboBox.bmp")]
      internal class LVComboBox : System.Windows.Forms.ComboBox, ITranslatable
      {
            public LVComboBox()
                  : base()
            {
            }

            /// <summary>
            /// Contructeur qui permet de créer directement la ComboBox avec
            /// ses items.
            /// </summary>
            public LVComboBox(LVTranslatableContent[] paramLVTranslatableContent)
                  : base()
            {
                  SetParents(paramLVTranslatableContent);
                  Items.AddRange(paramLVTranslatableContent);
            }

            [System.Runtime.InteropServices.ComVisible(true)]
            public void AddItems(LVTranslatableContent[] paramLVTranslatableContent)
            {
                  SetParents(paramLVTranslatableContent);
                  Items.AddRange(paramLVTranslatableContent);
            }

            /// <summary>
            /// Neither constructor subscribes to Translate, so this call is what turns translation
            /// on; each call adds one more subscription.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public void ActivateOnTranslate()
            {
                  LVLanguage.Translate += new EventHandler(OnTranslate);
            }

            /// <summary>
            /// Casts paramEvent to LVTranslateEventArgs, so the event must be raised with that
            /// type.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public void OnTranslate(object paramSender, EventArgs paramEvent)
            {
                  // The control's own text is retranslated only while nothing is selected; with a
                  // selection, Text shows the selected item and is left as is.
                  if (this.SelectedIndex == -1)
                  {
                        // Récupération du LanguagePropertyProvider
                        LVLanguagePropertyProvider lLangProp = null;
                        // The provider is looked up by the top-level form; a form with no entry
                        // gets null from the Hashtable, which leaves the ID empty and skips text
                        // translation.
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

                              // Order of preference: the nearest ITranslatableContainer's manager,
                              // then the nearest ITranslatableHeritedContainer's manager when the
                              // first is missing or yields an empty string, and only when neither
                              // exists, the event's own manager.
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
                                    this.Text = ((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(lTranslationID);
                                    System.Console.WriteLine("### Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet : "
                                          + Name);
                              }
                        }
                  }

                  // Runs whether or not an item is selected; RefreshItem makes the list re-read
                  // each item's display text, so LVTranslatableContent items show the new
                  // language.
                  for (int i = 0; i < Items.Count; i++)
                        this.RefreshItem(i);
            }

            /// <summary>
            /// Removing the handler is a no-op if ActivateOnTranslate was never called; the new
            /// EventHandler matches the one added because target and method are the same.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                  LVLanguage.Translate -= new EventHandler(OnTranslate);

                  for (int i = 0; i < this.Items.Count; i++)
                  {
                        if (Items[i] is LVTranslatableContent)
                              ((LVTranslatableContent)Items[i]).Dispose();
                  }
                  base.Dispose(disposing);
            }

            /// <summary>
            /// Walks up Parent starting from c itself; the first ITranslatableContainer found
            /// answers even if its GetRessMgr returns null, so containers higher up are not
            /// consulted. Example: for a combo in a GroupBox on a container Form, the combo and the
            /// GroupBox are checked first, then the Form returns its manager.
            /// </summary>
            protected ResourceManager GetRessManager(Control c)
            {
                  if (c is ITranslatableContainer)
                        return ((ITranslatableContainer)c).GetRessMgr();
                  else
                        if (c.Parent != null)
                              return GetRessManager(c.Parent);
                        else
                              return null;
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

            /// <summary>
            /// A null array is ignored; nested TranslatableContent arrays also get this combo box
            /// as Parent although only the top level is added to Items.
            /// </summary>
            protected void SetParents(LVTranslatableContent[] aContents)
            {
                  if (aContents != null)
                  {
                        for (int i = 0; i < aContents.Length; i++)
                        {
                              aContents[i].Parent = this;
                              if (aContents[i].TranslatableContent != null
                              && aContents[i].TranslatableContent.Length > 0)
                                    SetParents(aContents[i].TranslatableContent);
                        }
                  }
            }
      }
}
