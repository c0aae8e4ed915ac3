/*
 * A CheckedListBox whose items can be LVTranslatableContent objects. The item constructor points
 * every content object, nested ones included, at this list box as Parent before adding the
 * top-level array as items, and Dispose disposes every such item before the control itself.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
      /// <summary>
      /// Description résumée de LVCheckedListBox.
      /// </summary>
      [ToolboxBitmap(typeof(LVCheckedListBox), "Resources.LVCheckedListBox.bmp")]
      internal class LVCheckedListBox : System.Windows.Forms.CheckedListBox
      {
            public LVCheckedListBox()
                  : base()
            {
            }

            /// <summary>
            /// Contructeur qui permet de créer directement la CheckedListBox avec
            /// ses items.
            /// </summary>
            public LVCheckedListBox(LVTranslatableContent[] paramLVTranslatableContent)
                  : base()
            {
                  SetParents(paramLVTranslatableContent);
                  Items.AddRange(paramLVTranslatableContent);
            }

            /// <summary>
            /// Disposes each LVTranslatableContent item in turn; items of any other type are left
            /// alone.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                  for (int i = 0; i < this.Items.Count; i++)
                  {
                        if (Items[i] is LVTranslatableContent)
                              ((LVTranslatableContent)Items[i]).Dispose();
                  }
                  base.Dispose(disposing);
            }

            /// <summary>
            /// Recurses into each entry's TranslatableContent array, so nested content also gets
            /// this list box as Parent although only the top level is added as items; aContents
            /// must not be null.
            /// </summary>
            protected void SetParents(LVTranslatableContent[] aContents)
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
