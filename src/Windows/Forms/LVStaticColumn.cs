/*
 * Builds a vertical column of LVStaticItem rows on one panel, at a fixed 17-pixel row pitch with
 * items 16 pixels high, leaving a 1-pixel gap. The panel is one pixel wider than the column width.
 * Rows are created in a constructor, appended with AddRow or AddRows, or removed with DeleteRow,
 * which moves later rows up so each row's top stays 17 times its index. Each new item receives the
 * parent form stored at the time it is created.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;

namespace RaltaLia.Windows.Forms
{
    class LVStaticColumn
    {
        /// <summary>
        /// Items in row order; a row's index in this list fixes its vertical position.
        /// </summary>
        protected ArrayList mItems;
        protected Panel mPanel;

        /// <summary>
        /// Changing the form affects only rows created afterwards, since each item receives the
        /// form when it is constructed.
        /// </summary>
        [ComVisible(true)]
        public Form ParentForm
        {
            [ComVisible(true)]
            get
            {
                return mParentForm;
            }
            [ComVisible(true)]
            set
            {
                mParentForm = value;
            }
        }

        protected Form mParentForm;

        /// <summary>
        /// Starts with no rows, a one-row-high anti-flicker panel and no parent form.
        /// </summary>
        public LVStaticColumn(Point aLocation)
        {
            mWidth = 50;
            mWidthPercent = 1;
            mPanel = new LVAntiFlickerPanel();
            mPanel.Location = aLocation;
            mPanel.Size = new Size(mWidth + 1, 17);
            // Disabling the panel also disables every item placed on it.
            mPanel.Enabled = false;

            mItems = new ArrayList();
        }

        protected int mWidth;
        protected float mWidthPercent;

        /// <summary>
        /// Uses a fixed width of 50. Rows get no anchoring, so they keep their size if the panel
        /// width changes later.
        /// </summary>
        public LVStaticColumn(Point aLocation, int aRowCount, Form paramParentForm)
        {
            mWidth = 50;
            mWidthPercent = 1;
            mPanel = new Panel();
            mPanel.Location = aLocation;
            mPanel.Size = new Size(mWidth + 1, aRowCount * 17);
            mPanel.Enabled = false;

            mItems = new ArrayList(aRowCount);
            mParentForm = paramParentForm;

            for (int i = 0; i < aRowCount; i++)
            {
                int j = mItems.Add(new LVStaticItem(mParentForm));
                ((LVStaticItem)mItems[j]).Location = new Point(0, 17 * i);
                ((LVStaticItem)mItems[j]).Size = new Size(mWidth, 16);
                ((LVStaticItem)mItems[j]).Control.Anchor = AnchorStyles.None;

                mPanel.Controls.Add(((LVStaticItem)mItems[j]).Control);
            }
        }

        /// <summary>
        /// mWidth is first set to 50 and then replaced by aWidth. Rows are anchored left and right,
        /// so they stretch when Width resizes the panel.
        /// </summary>
        public LVStaticColumn(Point aLocation, int aRowCount, int aWidth, Form paramParentForm)
        {
            mWidth = 50;
            mWidthPercent = 1;
            mPanel = new Panel();
            mWidth = aWidth;
            mPanel.Location = aLocation;
            mPanel.Size = new Size(mWidth + 1, aRowCount * 17);
            mPanel.Enabled = false;

            mItems = new ArrayList();
            mParentForm = paramParentForm;

            for (int i = 0; i < aRowCount; i++)
            {
                int j = mItems.Add(new LVStaticItem(mParentForm));
                ((LVStaticItem)mItems[j]).Location = new Point(0, 17 * i);
                ((LVStaticItem)mItems[j]).Size = new Size(mWidth, 16);
                ((LVStaticItem)mItems[j]).Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                mPanel.Controls.Add(((LVStaticItem)mItems[j]).Control);
            }
        }

        /// <summary>
        /// Creates one item per entry of aItemTypes, a list of full type names, each of which must
        /// have a public constructor taking a Form. The row count is the larger of aRowCount and
        /// the number of names. When rows outnumber names the last name repeats, so three rows with
        /// names {A, B} give A, B, B.
        /// </summary>
        public LVStaticColumn(Point aLocation, int aRowCount, int aWidth, Form paramParentForm, String[] aItemTypes)
        {
            mWidth = 50;
            mWidthPercent = 1;
            // Types are searched first in the executing assembly, then in the assembly named
            // "RaltaLia".
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Assembly WindowsComponentsAssembly = System.Reflection.Assembly.Load("RaltaLia");
            Type[] parameters = new[] { typeof(Form) };

            ArrayList itemsTypesList = new ArrayList();
            int arrayLength;
            if (aRowCount >= aItemTypes.Length)
                arrayLength = aRowCount;
            else
                arrayLength = aItemTypes.Length;

            for (int i = 0; i < arrayLength; i++)
            {
                // An index past the end of aItemTypes throws, and the catch reuses the last name.
                // When any row is requested aItemTypes needs at least one entry, or the fallback
                // index is -1 and also throws.
                try
                {
                    itemsTypesList.Add(aItemTypes[i]);
                }
                catch
                {
                    itemsTypesList.Add(aItemTypes[aItemTypes.Length - 1]);
                }
            }

            mPanel = new Panel();
            mWidth = aWidth;
            mPanel.Location = aLocation;
            // Unlike the other constructors, this one leaves the panel enabled.
            mPanel.Size = new Size(mWidth + 1, arrayLength * 17);

            mItems = new ArrayList();
            mParentForm = paramParentForm;


            for (int i = 0; i < arrayLength; i++)
            {
                // A name found in neither assembly leaves type null, and the constructor lookup
                // below then throws.
                Type type = executingAssembly.GetType((string)itemsTypesList[i]);
                if (type == null)
                    type = WindowsComponentsAssembly.GetType((string)itemsTypesList[i]);

                if (parameters != null)
                {
                    ConstructorInfo classInfo = type.GetConstructor(parameters);

                    int itemId = mItems.Add(classInfo.Invoke(new object[] { mParentForm }));
                    // Combo box items sit 2 pixels higher and are 18 pixels tall; other types use
                    // the normal 16-pixel slot. Each created object must be an LVStaticItem for
                    // the casts to succeed.
                    if ((string)itemsTypesList[i] == "RaltaLia.Windows.GuiComponents.LVEnumComboBoxItem")
                    {
                        ((LVStaticItem)mItems[itemId]).Location = new Point(0, 17 * i - 2);
                        ((LVStaticItem)mItems[itemId]).Size = new Size(mWidth, 18);
                    }
                    else
                    {
                        ((LVStaticItem)mItems[itemId]).Location = new Point(0, 17 * i);
                        ((LVStaticItem)mItems[itemId]).Size = new Size(mWidth, 16);
                    }
                    ((LVStaticItem)mItems[itemId]).Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                    mPanel.Controls.Add(((LVStaticItem)mItems[itemId]).Control);
                }

            }
        }

        [ComVisible(true)]
        public LVStaticItem this[Int32 index]
        {
            [ComVisible(true)]
            get
            {
                // An index at or past Count reads as null, and the setter ignores it. A negative
                // index passes this check and ArrayList throws. The setter replaces only the list
                // entry; the panel keeps the old control and the new item is not positioned.
                if (mItems.Count > index)
                    return (LVStaticItem)mItems[index];
                else
                    return null;
            }
            [ComVisible(true)]
            set
            {
                if (mItems.Count > index)
                    mItems[index] = value;
            }
        }

        [ComVisible(true)]
        public Int32 Count
        {
            [ComVisible(true)]
            get
            {
                return mItems.Count;
            }
        }

        [ComVisible(true)]
        public void AddRow()
        {
            // Position comes from the new index; deletions move later rows up to keep rows packed.
            int i = mItems.Add(new LVStaticItem(mParentForm));
            ((LVStaticItem)mItems[i]).Location = new Point(0, 17 * i);
            ((LVStaticItem)mItems[i]).Size = new Size(mWidth, 16);
            ((LVStaticItem)mItems[i]).Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            // The panel height is left as it is here.
            mPanel.Controls.Add(((LVStaticItem)mItems[i]).Control);
        }

        [ComVisible(true)]
        public void AddRows(uint aNumber)
        {
            // Each new row is placed from its own list index, so with three rows AddRows(2) puts
            // the new rows at y 51 and 68.
            for (int i = 0; i < aNumber; i++)
            {
                int j = mItems.Add(new LVStaticItem(mParentForm));
                ((LVStaticItem)mItems[j]).Location = new Point(0, 17 * j);
                ((LVStaticItem)mItems[j]).Size = new Size(mWidth, 16);
                ((LVStaticItem)mItems[j]).Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                mPanel.Controls.Add(((LVStaticItem)mItems[j]).Control);
            }
        }

        [ComVisible(true)]
        public void DeleteRow(Int32 aIndice)
        {
            // Out-of-range indexes are ignored. Deleting row 1 of four moves the former rows 2 and
            // 3 from y 34 and 51 to 17 and 34.
            if (mItems.Count > aIndice && aIndice >= 0)
            {
                // The control is taken off the panel and later rows move up one row pitch.
                mPanel.Controls.Remove(((LVStaticItem)mItems[aIndice]).Control);
                mItems.RemoveAt(aIndice);
                for (int k = aIndice; k < mItems.Count; k++)
                    ((LVStaticItem)mItems[k]).Control.Top -= 17;
            }
        }

        internal Point Location
        {
            get
            {
                return mPanel.Location;
            }

            set
            {
                mPanel.Location = value;
            }
        }

        internal Int32 Width
        {
            get
            {
                return mWidth;
            }

            // Only the panel is resized. Anchored rows follow it, and the new width is used for
            // rows added later.
            set
            {
                mWidth = value;
                mPanel.Size = new Size(mWidth + 1, mPanel.Size.Height);
            }
        }

        internal Int32 Height
        {
            get
            {
                return mPanel.Size.Height;
            }
        }

        internal Panel Panel
        {
            get
            {
                return mPanel;
            }
        }

        /// <summary>
        /// This class only stores the value, which starts at 1.
        /// </summary>
        internal float WidthPercentage
        {
            get
            {
                return mWidthPercent;
            }
            set
            {
                mWidthPercent = value;
            }
        }
    }
}
