/*
 * Wraps a WinForms ComboBox held in the inherited mControl and exposes its item list and selection
 * as COM-visible pass-through properties. Only the form constructor creates the combo, in
 * DropDownList style, so the user can pick from Items but cannot type free text. Its
 * SelectedIndexChanged and SelectedValueChanged events are relayed through private handlers that
 * re-raise this item's events of the same names with the item as sender, so subscribers never see
 * the inner ComboBox.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
      internal class LVComboBoxItem : LVStaticItem
      {
            

            /// <summary>
            /// Sets the font, empty text, white background and DropDownList style before enabling,
            /// subscribes both relays to the inner control, and stores the owning form.
            /// </summary>
            public LVComboBoxItem(Form paramParentForm) 
                  : base()
            {
                  mControl = new ComboBox();
                  Font lFont = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.World);

                  mControl.Font = lFont;
                  mControl.Text = "";
                  mControl.BackColor = Color.White;
                  (mControl as ComboBox).DropDownStyle = ComboBoxStyle.DropDownList;
                  mControl.Enabled = true;
                  
                  (mControl as ComboBox).SelectedIndexChanged += new EventHandler(LVComboBoxItem_SelectedIndexChanged);
                  (mControl as ComboBox).SelectedValueChanged += new EventHandler(LVComboBoxItem_SelectedValueChanged);

                  mParentForm = paramParentForm;
            }

            /// <summary>
            /// Creates no ComboBox and wires no relay; every property below casts mControl and so
            /// depends on the form constructor having run.
            /// </summary>
            public LVComboBoxItem()
                  :base()
            {
            }


            /// <summary>
            /// Backing delegate for SelectedIndexChanged; null until the first subscriber.
            /// </summary>
            private EventHandler mSelectedIndexChanged;
            public event EventHandler SelectedIndexChanged
            {
                  // Lock-free subscribe: combine with the value last read and publish with
                  // CompareExchange, looping until no other thread has changed the field in
                  // between.
                  [System.Runtime.InteropServices.ComVisible(true)]
                  add
                  {
                        EventHandler lExpected;
                        EventHandler lCurrent = this.mSelectedIndexChanged;
                        do
                        {
                              lExpected = lCurrent;
                              EventHandler lCombined = (EventHandler)System.Delegate.Combine(lExpected, value);
                              lCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mSelectedIndexChanged, lCombined, lExpected);
                        }
                        while ((object)lCurrent != (object)lExpected);
                  }
                  // Same loop with Delegate.Remove; removing an unknown handler changes nothing,
                  // and removing the last one leaves null.
                  [System.Runtime.InteropServices.ComVisible(true)]
                  remove
                  {
                        EventHandler lExpected;
                        EventHandler lCurrent = this.mSelectedIndexChanged;
                        do
                        {
                              lExpected = lCurrent;
                              EventHandler lReduced = (EventHandler)System.Delegate.Remove(lExpected, value);
                              lCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mSelectedIndexChanged, lReduced, lExpected);
                        }
                        while ((object)lCurrent != (object)lExpected);
                  }
            }



            /// <summary>
            /// Backing delegate for SelectedValueChanged, managed with the same CompareExchange
            /// loop as SelectedIndexChanged.
            /// </summary>
            private EventHandler mSelectedValueChanged;
            public event EventHandler SelectedValueChanged
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  add
                  {
                        EventHandler lExpected;
                        EventHandler lCurrent = this.mSelectedValueChanged;
                        do
                        {
                              lExpected = lCurrent;
                              EventHandler lCombined = (EventHandler)System.Delegate.Combine(lExpected, value);
                              lCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mSelectedValueChanged, lCombined, lExpected);
                        }
                        while ((object)lCurrent != (object)lExpected);
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  remove
                  {
                        EventHandler lExpected;
                        EventHandler lCurrent = this.mSelectedValueChanged;
                        do
                        {
                              lExpected = lCurrent;
                              EventHandler lReduced = (EventHandler)System.Delegate.Remove(lExpected, value);
                              lCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mSelectedValueChanged, lReduced, lExpected);
                        }
                        while ((object)lCurrent != (object)lExpected);
                  }
            }



            /// <summary>
            /// The inner ComboBox's own collection; adding or removing through it changes the shown
            /// list immediately.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public ComboBox.ObjectCollection Items
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as ComboBox).Items;
                  }
            }



            /// <summary>
            /// Changing the selection here makes the inner ComboBox raise its change events, which
            /// then reach this item's subscribers through the relays.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public object SelectedItem
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as ComboBox).SelectedItem;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as ComboBox).SelectedItem = value;
                  }
            }



            /// <summary>
            /// The ComboBox accepts only values from 1 to 100 and throws
            /// ArgumentOutOfRangeException otherwise.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public int MaxDropDownItems
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as ComboBox).MaxDropDownItems;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as ComboBox).MaxDropDownItems = value;
                  }
            }



            /// <summary>
            /// Passes through to the inner ComboBox's SelectedText, the highlighted part of its
            /// edit text.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public string SelectedText
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as ComboBox).SelectedText;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as ComboBox).SelectedText = value;
                  }
            }



            /// <summary>
            /// Taken from the ValueMember of bound data; without a data source, reading it gives
            /// null.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public object SelectedValue
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as ComboBox).SelectedValue;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as ComboBox).SelectedValue = value;
                  }
            }



            /// <summary>
            /// -1 clears the selection; values below -1 or at or above Items.Count make the
            /// ComboBox throw ArgumentOutOfRangeException.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public int SelectedIndex
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as ComboBox).SelectedIndex;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as ComboBox).SelectedIndex = value;
                  }
            }



            /// <summary>
            /// When true the ComboBox sorts its items alphabetically, so an item's index can change
            /// as others are added.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public bool Sorted
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return (mControl as ComboBox).Sorted;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        (mControl as ComboBox).Sorted = value;
                  }
            }



            /// <summary>
            /// Relays the inner SelectedIndexChanged with this item as sender and the original
            /// args.
            /// </summary>
            private void LVComboBoxItem_SelectedIndexChanged(object sender, EventArgs e)
            {
                  if (this.mSelectedIndexChanged != null)
                        this.mSelectedIndexChanged((object)this, e);
            }


            /// <summary>
            /// Same relay for SelectedValueChanged, again with this item as sender.
            /// </summary>
            private void LVComboBoxItem_SelectedValueChanged(object sender, EventArgs e)
            {
                  if (this.mSelectedValueChanged != null)
                        this.mSelectedValueChanged((object)this, e);
            }

      }
}
