/*
 * A row item that hosts a plain TextBox and exposes its alignment, read-only flag and border style
 * through properties that forward to the hosted box. The box's TextChanged is re-raised from the
 * item, with the item as sender and the original event arguments.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace RaltaLia.Windows.Forms
{
    class LVTextBoxItem : LVStaticItem
    {
        /// <summary>
        /// Borders are 3D, and AutoSize is off so the item's Size, not the font, decides the box
        /// height.
        /// </summary>
        public LVTextBoxItem(Form paramParentForm)
        {
            System.Drawing.Font font = new System.Drawing.Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.World);
            mControl = new TextBox();
            mControl.Font = font;
            mControl.Text = "";
            mControl.BackColor = System.Drawing.Color.White;
            mControl.Enabled = true;
            ((TextBox)mControl).TextChanged += new EventHandler(LVTextBoxItem_TextChanged);
            ((TextBox)mControl).BorderStyle = BorderStyle.Fixed3D;
            ((TextBox)mControl).AutoSize = false;
            mParentForm = paramParentForm;
        }

        /// <summary>
        /// Runs for derived constructors that name no base constructor, such as
        /// LVNumericTextBoxItem's, and builds no control.
        /// </summary>
        public LVTextBoxItem()
        {
        }

        [method: ComVisible(true)]
        public event EventHandler TextChanged;
		
		[ComVisible(true)]
		public HorizontalAlignment TextAlign
        {
            [ComVisible(true)]
            get
            {
                return ((TextBox)mControl).TextAlign;
            }
            [ComVisible(true)]
            set
            {
                ((TextBox)mControl).TextAlign = value;
            }
        }
		
		[ComVisible(true)]
		public bool ReadOnly
        {
            [ComVisible(true)]
            get
            {
                return ((TextBox)mControl).ReadOnly;
            }
            [ComVisible(true)]
            set
            {
                ((TextBox)mControl).ReadOnly = value;
            }
        }
		
		[ComVisible(true)]
		public BorderStyle BorderStyle
		{
			[ComVisible(true)]
			get
			{
				return ((TextBox)mControl).BorderStyle;
			}
			[ComVisible(true)]
			set
			{
				((TextBox)mControl).BorderStyle = value;
			}
		}

        /// <summary>
        /// Protected so that derived items can hook it to their own hosted control.
        /// </summary>
        protected void LVTextBoxItem_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }
    }
}
