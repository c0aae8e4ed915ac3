/*
 * ListView column header whose caption comes from an LVTranslatableContent it owns: the content's
 * Parent is cleared on construction, each Translate event copies its ToString() into Text, and
 * Dispose unsubscribes and disposes the content. The header shows no text until the first
 * Translate event.
 */
using RaltaLia.Localization;
using System;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
      internal class LVColumnHeader : System.Windows.Forms.ColumnHeader, ITranslatable 
      {
            private LVTranslatableContent mLVTranslatableContent;

            public LVColumnHeader(LVTranslatableContent paramLVTranslatableContent)
                  : base()
            {
                  mLVTranslatableContent = paramLVTranslatableContent;
                  mLVTranslatableContent.Parent = null;
                  LVLanguage.Translate += new EventHandler(OnTranslate);
            }

            
            [System.Runtime.InteropServices.ComVisible(true)]
            public void OnTranslate(object paramSender, EventArgs paramEvent)
            {
                  this.Text = mLVTranslatableContent.ToString();
            }

            protected override void Dispose(bool disposing)
            {
                  LVLanguage.Translate -= new EventHandler(OnTranslate);
                  mLVTranslatableContent.Dispose();
                  base.Dispose(disposing);
            }
      }
}
