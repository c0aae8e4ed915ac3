/*
 * A row item that hosts an LVNumericTextBox instead of a plain text box. It copies the styling of
 * LVTextBoxItem and forwards the numeric settings to the hosted box. It also re-raises the box's
 * LostFocus and EnterKeyPressed events with the item as sender, so listeners see the row item
 * rather than the inner control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
    class LVNumericTextBoxItem : LVTextBoxItem
    {


        /// <summary>
        /// No base constructor is named, so the parameterless LVTextBoxItem constructor runs first
        /// and this one builds the control itself.
        /// </summary>
        public LVNumericTextBoxItem(Form paramParentForm)
        {
            System.Drawing.Font font = new System.Drawing.Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.World);
            mControl = new LVNumericTextBox();
            mControl.Font = font;
            mControl.Text = "";
            mControl.BackColor = System.Drawing.Color.White;
            mControl.Enabled = true;
            ((TextBox)mControl).TextChanged += new EventHandler(LVTextBoxItem_TextChanged);
            ((TextBox)mControl).BorderStyle = BorderStyle.Fixed3D;
            ((TextBox)mControl).AutoSize = false;
            ((LVNumericTextBox)mControl).LostFocus += new EventHandler(LVNumericTextBoxItem_LostFocus);
            ((LVNumericTextBox)mControl).EnterKeyPressed += new EventHandler(LVNumericTextBoxItem_EnterKeyPressed);
            mParentForm = paramParentForm;

            // Subscribes the item's OnTranslate handler to the static Translate event.
            RaltaLia.Localization.LVLanguage.Translate += new EventHandler(OnTranslate);
        }

        [method: ComVisible(true)]
        public event EventHandler LostFocus;

        [method: ComVisible(true)]
        public event EventHandler EnterKeyPressed;

        /// <summary>
        /// Builds no control, yet the properties below cast mControl and need it to be set.
        /// </summary>
        public LVNumericTextBoxItem()
        {
        }

        [ComVisible(true)]
        public float NumericValue
        {
            [ComVisible(true)]
            get
            {
                // Each accessor casts mControl to LVNumericTextBox, so they work on items built by
                // the Form constructor.
                return ((LVNumericTextBox)mControl).NumericValue;
            }
            [ComVisible(true)]
            set
            {
                ((LVNumericTextBox)mControl).NumericValue = value;
            }
        }

        [ComVisible(true)]
        public bool AllowFloat
        {
            [ComVisible(true)]
            get
            {
                return ((LVNumericTextBox)mControl).AllowFloat;
            }
            [ComVisible(true)]
            set
            {
                ((LVNumericTextBox)mControl).AllowFloat = value;
            }
        }

        [ComVisible(true)]
        public bool AllowNegative
        {
            [ComVisible(true)]
            get
            {
                return ((LVNumericTextBox)mControl).AllowNegative;
            }
            [ComVisible(true)]
            set
            {
                ((LVNumericTextBox)mControl).AllowNegative = value;
            }
        }

        private void LVNumericTextBoxItem_LostFocus(object sender, EventArgs e)
        {
            if (LostFocus != null)
            {
                LostFocus(this, new EventArgs());
            }
        }

        private void LVNumericTextBoxItem_EnterKeyPressed(object sender, EventArgs e)
        {
            if (EnterKeyPressed != null)
            {
                EnterKeyPressed(this, new EventArgs());
            }
        }
    }
}
