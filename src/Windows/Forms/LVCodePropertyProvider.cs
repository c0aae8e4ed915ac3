/*
 * Designer extender that adds a string Code property to MenuItem components, keeping each
 * component's value in a Hashtable keyed by the component itself. GetCode and SetCode are the
 * accessor pair the ProvideProperty attribute binds to the name Code, and CanExtend limits the
 * property to MenuItem targets.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections;

namespace RaltaLia.Windows.Forms
{
      [ToolboxBitmap(typeof(LVCodePropertyProvider), "Resources.LVCodePropertyProvider.bmp")]
      [ProvideProperty("Code", typeof(System.ComponentModel.Component))]
      internal class LVCodePropertyProvider : System.ComponentModel.Component, System.ComponentModel.IExtenderProvider
      {
            private const string DEFAULT_TEXT = "";
            private Hashtable mComponentsTable;

            public LVCodePropertyProvider(System.ComponentModel.IContainer paramContainer)
            {
                  mComponentsTable = new Hashtable();
                  paramContainer.Add(this);
            }

            public LVCodePropertyProvider()
            {
                  mComponentsTable = new Hashtable();
            }

            /// <summary>
            /// Returns the stored string, or the empty DEFAULT_TEXT when the component was never
            /// set or was set to null.
            /// </summary>
            [System.ComponentModel.DefaultValue(DEFAULT_TEXT)]
            [System.ComponentModel.Category("Visibility")]
            [System.ComponentModel.Description("String qui specifie dans quel etat cet item va s'afficher dans le menu.")]
            [System.Runtime.InteropServices.ComVisible(true)]
            public string GetCode(object paramObject)
            {
                  if (mComponentsTable.ContainsKey(paramObject) && mComponentsTable[paramObject] != null)
                        return (string)mComponentsTable[paramObject];
                  else
                        return DEFAULT_TEXT;
            }

            [System.Runtime.InteropServices.ComVisible(true)]
            public void SetCode(object paramObject, string paramString)
            {
                  // Overwrites any earlier value for the same component; the Hashtable rejects a
                  // null key with ArgumentNullException.
                  mComponentsTable[paramObject] = paramString;
            }

            /// <summary>
            /// Only MenuItem instances get the Code property, whatever the broader Component type
            /// named in the ProvideProperty attribute.
            /// </summary>
            bool System.ComponentModel.IExtenderProvider.CanExtend(object paramTarget)
            {
                  return paramTarget is System.Windows.Forms.MenuItem;
            }
      }
}
