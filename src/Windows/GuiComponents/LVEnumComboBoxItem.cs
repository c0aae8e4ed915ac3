/*
 * Wraps an LVEnumComboBoxes group holding one combo box so a form can use it as a single enum
 * picker. The constructor builds and styles the group and subscribes to its change event. Setting
 * EnumType rebuilds the group's boxes, which clears any selection. GetSelectedObject and
 * SetSelectedObject act on box 0, and group changes from box 0 are re-raised as
 * SelectedIndexChanged with this item as sender.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RaltaLia.Windows.Forms;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.GuiComponents
{
    /// <summary>
    /// Static item holding a single enum combo box.
    /// </summary>
    internal class LVEnumComboBoxItem : LVStaticItem
    {
        public LVEnumComboBoxItem(Form paramParentForm)
        {
            mControl = new LVEnumComboBoxes();

            Font fnt = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.World);
            ((LVEnumComboBoxes)mControl).Font = fnt;
            ((LVEnumComboBoxes)mControl).Text = "";
            ((LVEnumComboBoxes)mControl).BackColor = Color.White;
            ((LVEnumComboBoxes)mControl).ComboBoxNumber = 1;
            // Setting ComboBoxNumber just above rebuilds the boxes, so box 0 is fetched afterward;
            // with no enum type set yet, it starts empty.
            LVComboBox Combo = ((LVEnumComboBoxes)mControl).GetComboBox(0);
            if (Combo != null)
                Combo.DropDownStyle = ComboBoxStyle.DropDownList;
            mControl.Enabled = true;
            ((LVEnumComboBoxes)mControl).ComboBoxChanged += new EventHandler(this.ComboBoxChanged);

            mParentForm = paramParentForm;
        }

        public LVEnumComboBoxItem()
        { //needed for resx files
        }

        [ComVisible(true)]
        public System.Type EnumType
        {
            [ComVisible(true)]
            get { return ((LVEnumComboBoxes)mControl).EnumType; }
            [ComVisible(true)]
            set { ((LVEnumComboBoxes)mControl).EnumType = value; }
        }

        public event System.EventHandler SelectedIndexChanged;

        [ComVisible(true)]
        public object GetSelectedObject()
        {
            // GetSelectedObject also returns null when nothing is selected, so callers cannot tell
            // a missing box from an empty selection.
            LVComboBox Combo = ((LVEnumComboBoxes)mControl).GetComboBox(0);
            if (Combo != null)
                return ((LVEnumComboBoxes)mControl).GetSelectedObject(0);
            return null;
        }

        [ComVisible(true)]
        public void SetSelectedObject(object aValue)
        {
            LVComboBox Combo = ((LVEnumComboBoxes)mControl).GetComboBox(0);
            if (Combo != null)
                ((LVEnumComboBoxes)mControl).SetSelectedObject(0, aValue);
        }

        void ComboBoxChanged(object sender, EventArgs e)
        {
            // Only events from box 0 reach SelectedIndexChanged, since the index check drops
            // changes reported for any other box in the group.
            if (((LVEnumCBChangedEventArgs)e).ComboBoxIndex == 0)
            {
                if (SelectedIndexChanged != null)
                {
                    SelectedIndexChanged(this, new EventArgs());
                }
            }
        }
    } //class
} //namespace
