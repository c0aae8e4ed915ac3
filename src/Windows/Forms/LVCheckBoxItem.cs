/*
 * Wraps a plain WinForms CheckBox, created by the form constructor and kept in the inherited
 * mControl, and exposes its check state and appearance settings as COM-visible properties that
 * pass straight through to that CheckBox. The CheckBox's CheckedChanged is relayed through a
 * private handler that raises this item's own CheckChanged event with the item, not the inner
 * CheckBox, as sender. Every property and the relay reach the control through the cast mControl as
 * CheckBox, so they depend on the form constructor having built it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
      internal class LVCheckBoxItem : LVStaticItem
      {
            /// <summary>
            /// Builds the inner CheckBox unchecked, enabled, with empty text, a white background
            /// and an 11-unit Tahoma font measured in world units, subscribes the relay handler,
            /// and records the owning form in mParentForm.
            /// </summary>
            public LVCheckBoxItem(Form paramParentForm)
                  : base()
            {
                  mControl = new CheckBox();
                  Font lFont = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.World);

                  mControl.Font = lFont;
                  mControl.Text = "";
                  mControl.BackColor = Color.White;
                  mControl.Enabled = true;
                  (mControl as CheckBox).Checked = false;

                  (mControl as CheckBox).CheckedChanged += new EventHandler(LVCheckBoxItem_CheckedChanged);
                  mParentForm = paramParentForm;
            }

            /// <summary>
            /// Leaves mControl as the base constructor set it; no CheckBox is created and no relay
            /// handler is wired here.
            /// </summary>
            public LVCheckBoxItem()
            {
            }



            /// <summary>
            /// Reads and writes the inner CheckBox directly; setting a different value makes it
            /// fire CheckedChanged, which reaches CheckChanged subscribers through the relay below.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public bool Checked
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as CheckBox).Checked;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as CheckBox).Checked = value;
                  }
            }



            /// <summary>
            /// La propriété Appearance (Apparence en Francais) permet au CheckBox de 
            /// modifier son apparence. Par défaut la propriété est en mode Normal mais 
            /// peut-être changé en mode Button pour utiliser le Checkbox sour forme de 
            /// bouton contrôlable.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public System.Windows.Forms.Appearance Appearance
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as CheckBox).Appearance;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as CheckBox).Appearance = value;
                  }
            }



            /// <summary>
            /// FlatStyle.Flat is the style under which the FlatAppearance colors, such as
            /// CheckedBackColor below, take effect on the inner CheckBox.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public System.Windows.Forms.FlatStyle FlatStyle
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as CheckBox).FlatStyle;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as CheckBox).FlatStyle = value;
                  }
            }



            /// <summary>
            /// Kept in the inner CheckBox's FlatAppearance; it is the back color shown while
            /// checked when the CheckBox uses Button appearance with flat style.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public System.Drawing.Color CheckedBackColor
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as CheckBox).FlatAppearance.CheckedBackColor;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as CheckBox).FlatAppearance.CheckedBackColor = value;
                  }
            }



            /// <summary>
            /// La propriété CheckAlign permet de modifier la position du CheckBox.checked.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public System.Drawing.ContentAlignment CheckAlign
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as CheckBox).CheckAlign;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as CheckBox).CheckAlign = value;
                  }
            }



            /// <summary>
            /// La propriété TextAlign permet de modifier l'alignement du texte du 
            /// label du CheckBox.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public System.Drawing.ContentAlignment TextAlign
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as CheckBox).TextAlign;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as CheckBox).TextAlign = value;
                  }
            }




            /// <summary>
            /// Backing delegate for CheckChanged; null while there are no subscribers.
            /// </summary>
            private EventHandler mCheckChanged;
            public event EventHandler CheckChanged
            {
                  // Lock-free subscribe: read the current delegate, combine it with the new
                  // handler, and publish the result with CompareExchange only if the field still
                  // holds what was read; if another thread changed it in between, the loop retries
                  // with the newer value, so no subscription is lost.
                  [System.Runtime.InteropServices.ComVisible(true)]
                  add
                  {
                        EventHandler lExpected;
                        EventHandler lCurrent = this.mCheckChanged;
                        do
                        {
                              lExpected = lCurrent;
                              EventHandler lCombined = (EventHandler)System.Delegate.Combine(lExpected, value);
                              lCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mCheckChanged, lCombined, lExpected);
                        }
                        while ((object)lCurrent != (object)lExpected);
                  }
                  // Same retry loop using Delegate.Remove; removing a handler that is not
                  // subscribed leaves the list unchanged, and removing the last one sets the field
                  // back to null.
                  [System.Runtime.InteropServices.ComVisible(true)]
                  remove
                  {
                        EventHandler lExpected;
                        EventHandler lCurrent = this.mCheckChanged;
                        do
                        {
                              lExpected = lCurrent;
                              EventHandler lReduced = (EventHandler)System.Delegate.Remove(lExpected, value);
                              lCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mCheckChanged, lReduced, lExpected);
                        }
                        while ((object)lCurrent != (object)lExpected);
                  }
            }



            /// <summary>
            /// Passes this item as sender together with the original event args, so subscribers see
            /// the wrapper rather than the WinForms control.
            /// </summary>
            protected void LVCheckBoxItem_CheckedChanged(object sender, EventArgs e)
            {
                  if (this.mCheckChanged != null)
                        this.mCheckChanged((object)this, e);
            }
      }
}
