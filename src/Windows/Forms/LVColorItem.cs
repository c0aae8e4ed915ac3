/*
 * Color picker row built on a Panel: a small swatch label shows the color and a second label shows
 * it as R,G,B text. Clicking either label opens a ColorDialog, writes the chosen color back
 * through ItemColor, which keeps swatch and text in step, and raises ColorChanged with this item
 * as sender. The index field gates the click: it starts at -1, and while it stays -1 clicks do
 * nothing, so a caller must set Index before the item reacts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
      internal class LVColorItem : LVStaticItem
      {
            /// <summary>
            /// Builds the panel and both labels and wires their Click to OnClick; the swatch is 15
            /// by 12 at (2,2), so its Right is 17 and the text label starts at x = 19.
            /// </summary>
            public LVColorItem(Form paramParentForm)
                  : base()
            {
                  index = -1;
                  mControl = new Panel();
                  Font lFont = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.World);

                  mControl.Font = lFont;
                  mControl.Text = "";
                  mControl.BackColor = Color.White;
                  mControl.Enabled = true;

                  colorLabel = new LVLabel();
                  mControl.Controls.Add(colorLabel);
                  colorLabel.Location = new System.Drawing.Point(2, 2);
                  colorLabel.Name = "colorLabel";
                  colorLabel.Size = new System.Drawing.Size(15, 12);
                  colorLabel.BackColor = Color.White;
                  colorLabel.Text = "";
                  colorLabel.Click += new System.EventHandler(OnClick);

                  txtColorLabel = new LVLabel();
                  mControl.Controls.Add(txtColorLabel);
                  txtColorLabel.Location = new System.Drawing.Point(colorLabel.Right + 2, 0);
                  txtColorLabel.Name = "txtColorLabel";
                  txtColorLabel.Size = new System.Drawing.Size(mControl.Width, mControl.Height);
                  txtColorLabel.Text = "";
                  txtColorLabel.BackColor = Color.White;
                  txtColorLabel.Click += new System.EventHandler(OnClick);

                  mParentForm = paramParentForm;
            }

            /// <summary>
            /// Creates neither the panel nor the labels; ItemColor, BorderStyle and TextVisible use
            /// the labels directly, while Dispose checks them for null.
            /// </summary>
            public LVColorItem()
                  :base()
            {
                  index = -1;
            }



            /// <summary>
            /// The swatch's BackColor holds the color. Setting it also rewrites the text label, for
            /// example Color.FromArgb(255, 128, 0) shows as 255,128,0; the alpha channel is not
            /// shown and ColorChanged is not raised from here.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public System.Drawing.Color ItemColor
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return colorLabel.BackColor;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        colorLabel.BackColor = value;
                        txtColorLabel.Text =value.R.ToString("0") +
                        "," +
                        value.G.ToString("0") +
                        "," +
                        value.B.ToString("0");
                  }
            }



            /// <summary>
            /// -1 disables the click-to-pick behavior in OnClick; any other value enables it.
            /// </summary>
            private int index;
            [System.Runtime.InteropServices.ComVisible(true)]
            public int Index
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get
                  {
                        return index;
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        index = value;
                  }
            }



            /// <summary>
            /// Write-only; applies to the swatch label only.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public BorderStyle BorderStyle
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        colorLabel.BorderStyle = value;
                  }
            }



            /// <summary>
            /// Write-only; hides or shows the R,G,B text while the swatch stays visible.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public bool TextVisible
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  set
                  {
                        txtColorLabel.Visible = value;
                  }
            }



            /// <summary>
            /// Disposes the labels it created, skipping them when the parameterless constructor
            /// left them null, then lets the base class release the rest.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public override void Dispose()
            {
                  if (colorLabel != null)
                        colorLabel.Dispose();
                  if (txtColorLabel != null)
                        txtColorLabel.Dispose();
                  base.Dispose();
            }



            /// <summary>
            /// Backing delegate for ColorChanged, raised from OnClick; add and remove use a
            /// CompareExchange retry loop so concurrent subscriptions are not lost.
            /// </summary>
            private EventHandler mColorChanged;
            public event EventHandler ColorChanged
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  add
                  {
                        EventHandler lExpected;
                        EventHandler lCurrent = this.mColorChanged;
                        do
                        {
                              lExpected = lCurrent;
                              EventHandler lCombined = (EventHandler)System.Delegate.Combine(lExpected, value);
                              lCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mColorChanged, lCombined, lExpected);
                        }
                        while ((object)lCurrent != (object)lExpected);
                  }
                  [System.Runtime.InteropServices.ComVisible(true)]
                  remove
                  {
                        EventHandler lExpected;
                        EventHandler lCurrent = this.mColorChanged;
                        do
                        {
                              lExpected = lCurrent;
                              EventHandler lReduced = (EventHandler)System.Delegate.Remove(lExpected, value);
                              lCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mColorChanged, lReduced, lExpected);
                        }
                        while ((object)lCurrent != (object)lExpected);
                  }
            }



            /// <summary>
            /// Label qui affiche la couleur
            /// </summary>
            private LVLabel colorLabel;
            /// <summary>
            /// Label qui affiche l'expression du code de couleur
            /// </summary>
            private LVLabel txtColorLabel;



            /// <summary>
            /// Shared Click handler for both labels. The dialog is preloaded with the current
            /// swatch color and its result is not checked, so ItemColor is reassigned and
            /// ColorChanged fires after every close; the click event args are passed on unchanged.
            /// </summary>
            private void OnClick(object sender, EventArgs e)
            {
                  ColorDialog lgDialog = new ColorDialog();

                  if (index != -1)
                  {
                        lgDialog.Color = colorLabel.BackColor;
                        lgDialog.ShowDialog();

                        this.ItemColor = lgDialog.Color;
                        if (mColorChanged != null)
                              mColorChanged(this, e);
                  }
            }
      }
}
