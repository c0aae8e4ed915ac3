using RaltaLia.Localization;
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
      /// <summary>
      /// A text held by its translation key, shown as an item of an LVComboBox or an
      /// LVCheckedListBox or as an LVColumnHeader. ToString reads the key in the current language
      /// each time, so the control shows the new language once it re-reads its items.
      /// </summary>
      internal class LVTranslatableContent : IDisposable
      {
            protected string mKey;
            protected Assembly mAssembly;
            protected Control mParent;
            protected LVTranslatableContent[] mTranslatableContent;

            /// <summary>
            /// aAssembly holds the table read when no parent gives one. The text of the key may
            /// hold {0}, {1}... which are replaced by the texts of the nested contents.
            /// </summary>
            public LVTranslatableContent(string aKey, Assembly aAssembly, params LVTranslatableContent[] aTranslatableContent)
            {
                  mKey = aKey;
                  mAssembly = aAssembly;
                  mTranslatableContent = aTranslatableContent;
            }

            /// <summary>
            /// The control that shows the content. The table of its first ITranslatableContainer
            /// is read before the assembly's.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public Control Parent
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get { return mParent; }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set { mParent = value; }
            }

            [System.Runtime.InteropServices.ComVisible(true)]
            public LVTranslatableContent[] TranslatableContent
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get { return mTranslatableContent; }
            }

            /// <summary>
            /// The translated text. A key found in no table gives "".
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public override string ToString()
            {
                  string lText = null;
                  for (Control c = mParent; c != null && lText == null; c = c.Parent)
                  {
                        if (c is ITranslatableContainer)
                        {
                              ResourceManager lRessMgr = ((ITranslatableContainer)c).GetRessMgr();
                              lText = lRessMgr != null ? lRessMgr.GetString(mKey) : null;
                        }
                  }
                  if (lText == null)
                        lText = LVLanguage.GetText(mKey, mAssembly) ?? "";
                  if (mTranslatableContent != null && mTranslatableContent.Length > 0)
                        lText = String.Format(lText, (object[])mTranslatableContent);
                  return lText;
            }

            /// <summary>
            /// Releases the parent and disposes the nested contents. The text can still be read
            /// afterwards.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public virtual void Dispose()
            {
                  mParent = null;
                  if (mTranslatableContent != null)
                        for (int i = 0; i < mTranslatableContent.Length; i++)
                              mTranslatableContent[i].Dispose();
            }
      }
}
