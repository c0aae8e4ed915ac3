/*
 * Context menu that retitles its menu items, submenus included, each time LVLanguage raises
 * Translate. The ParentForm it is given is both the key for finding the form's
 * LVLanguagePropertyProvider in the event args and the starting point for the resource manager
 * lookup, so it has to be set before translation has any effect. Each item's translation ID comes
 * from that provider, and its text from the form's container manager, then its inherited manager,
 * then the event's own manager as a last resort.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using RaltaLia.Localization;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
      [System.Drawing.ToolboxBitmap(typeof(LVContextMenu), "Resources.LVContextMenu.bmp")]
      internal class LVContextMenu : System.Windows.Forms.ContextMenu, ITranslatable
      {
            /// <summary>
            /// Set by the caller; while it is null no provider is found and no item is translated.
            /// </summary>
            private Form mParentForm;
            [System.Runtime.InteropServices.ComVisible(true)]
            public System.Windows.Forms.Form ParentForm
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return mParentForm;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        mParentForm = value;
                  }
            }
            


            public LVContextMenu()
                  :base()
            {
                  LVLanguage.Translate += new EventHandler(OnTranslate);
            }

            /// <summary>
            /// Adds the given items before subscribing, so they are in place for the first
            /// Translate event.
            /// </summary>
            public LVContextMenu(MenuItem[] paramMenuItems)
                  : base()
            {
                  this.MenuItems.AddRange(paramMenuItems);
                  LVLanguage.Translate += new EventHandler(OnTranslate);
            }
            


            [System.Runtime.InteropServices.ComVisible(true)]
            public void OnTranslate(object paramSender, EventArgs paramEvent)
            {
                  TranslateMenuItems(this.MenuItems, paramEvent);
            }

            /// <summary>
            /// Called once for the top collection and again for each submenu; the provider lookup
            /// is repeated at every level.
            /// </summary>
            private void TranslateMenuItems(Menu.MenuItemCollection paramMenuItemCollection, EventArgs paramEvent)
            {
                  // Récupération du LanguagePropertyProvider
                  LVLanguagePropertyProvider lLangProp = null;
                  // With no ParentForm the provider stays null, every ID stays empty, and the
                  // manager lookups below, which take ParentForm, are never reached.
                  if (mParentForm != null)
                        lLangProp = (LVLanguagePropertyProvider)
                              ((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[mParentForm];
                  else
                        System.Console.WriteLine("TRADUCTION : Le parent de LVContextMenu est null)");


                  // Depth first: a parent item's submenu is translated before the item's own text,
                  // and items whose text is "-" are separators whose text is kept.
                  for (int i = 0; i < paramMenuItemCollection.Count; i++)
                  {
                        // dans le cas ou le menu comporte plusieurs submenu
                        if (paramMenuItemCollection[i].IsParent)
                              TranslateMenuItems(paramMenuItemCollection[i].MenuItems, paramEvent);

                        // On ne traduit pas les séparateurs
                        if (paramMenuItemCollection[i].Text != "-")
                        {

                              // Récupération de l'ID du message
                              string lTranslationID = "";
                              if (lLangProp != null)
                                    lTranslationID = lLangProp.GetTranslationID(paramMenuItemCollection[i]);

                              // traduction du texte
                              if (lTranslationID != "")
                              {
                                    // Souvent l'objet sera dans le parent et le language file est
                                    // dans le parent, mais pas toujours. Pour les panels, les groupBox, etc,
                                    // il faudra peut-etre remonter plus loin pour avoir le bon Language File
                                    // pour la traduction.
                                    ResourceManager RessMgr = GetRessManager(this.ParentForm);
                                    ResourceManager heritedRessMgr = GetHeritedRessManager(ParentForm);

                                    // Same preference as the controls use: the form's own manager,
                                    // then its inherited manager when the first is missing or
                                    // gives an empty string, then the event's manager.
                                    if (RessMgr != null || heritedRessMgr != null) // management regulier
                                    {
                                          if (RessMgr != null)
                                          {
                                                paramMenuItemCollection[i].Text = RessMgr.GetString(lTranslationID);
                                                if (paramMenuItemCollection[i].Text == "" && heritedRessMgr != null)
                                                      paramMenuItemCollection[i].Text = heritedRessMgr.GetString(lTranslationID);
                                          }
                                          else
                                                if (heritedRessMgr != null)
                                                      paramMenuItemCollection[i].Text = heritedRessMgr.GetString(lTranslationID);
                                    }
                                    else
                                          // cas speciaux ou on a pas d'objet parent implementant
                                          // ITranslatableContainer et qui peut depanner (ex.: un menu dans une form)
                                    {
                                          paramMenuItemCollection[i].Text = ((LVTranslateEventArgs)paramEvent).ResourceManager.GetString(lTranslationID);
                                          System.Console.WriteLine("### Aucun parent implementant ITranslatableContainer n'a été trouvé pour l'objet MenuItem");
                                    }
                              }
                        }
                  }
            }

            /// <summary>
            /// Unsubscribes the handler added by either constructor; the new delegate matches it
            /// because target and method are the same.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                  LVLanguage.Translate -= new EventHandler(OnTranslate);
                  base.Dispose(disposing);
            }

            /// <summary>
            /// Climbs from the form through Parent; for a top-level form only the form itself is
            /// checked.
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
            /// Unlike GetRessManager, checks only the control passed in and does not climb to its
            /// parents.
            /// </summary>
            protected ResourceManager GetHeritedRessManager(Control c)
            {
                  if (c is ITranslatableHeritedContainer)
                        return ((ITranslatableHeritedContainer)c).GetHeritedRessMgr();
                  else
                        return null;
            }
      }
}
