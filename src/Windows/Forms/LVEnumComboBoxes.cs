using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;
using RaltaLia.Localization;
using System.Text.RegularExpressions;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Group of combo boxes listing the values of an enum.
	/// </summary>
    [ToolboxBitmap(typeof(LVEnumComboBoxes), "Resources.LVEnumComboBoxes.bmp")]
    internal class LVEnumComboBoxes : LVAntiFlickerPanel, ITranslatable
	{
		// Events
		public event EventHandler ComboBoxChanged;

		// Enum management
		protected Type			mEnumType;
		/// <summary>
		/// mComboBoxes and mSelectedItemsIndex are parallel. Entry i of the second holds box i's
		/// selection as a position in mEnumArray, or -1 for none.
		/// </summary>
		protected ArrayList	mComboBoxes;
		// Contains all the values that are defined in the enum mEnumType.
		protected Array		mEnumArray;
		// Contains the index of the item selected for each combobox.
		protected ArrayList	mSelectedItemsIndex;
		// Number of combobox in the structure.
		protected int			mComboBoxNumber;

		// Automatic exclusion of select item
		protected bool		mAutoExcludeSelection;
		// Set while the group edits its own boxes, whose selection events are then ignored.
		private bool		mExcluding;
		protected bool		mSort;

		/// <summary>
		/// LVEnumComboBoxes constructor.
		/// </summary>
		public LVEnumComboBoxes()
		{
			// Defaults are one box, exclusion on and sorting off.
			mComboBoxNumber = 1;
			mAutoExcludeSelection = true;

			mComboBoxes = new ArrayList();
			mSelectedItemsIndex = new ArrayList();
			
			InitializeComponent();
			// mEnumType is still null here, so the constructor builds empty boxes. Setting
			// EnumType fills them.
			InitializeControl();
		}

        /// <summary>
        /// Get/Set the number of combobox in the structure.
        /// </summary>
        [ComVisible(true)]
        public int ComboBoxNumber
		{
            [ComVisible(true)]
			get{return mComboBoxNumber;}
            [ComVisible(true)]
            set{DestructControl();
			mComboBoxNumber = value;
			InitializeControl();}
		}

		/// <summary>
		/// Get/Set the sort of the combobox list.
		/// </summary>
        [ComVisible(true)]
        public bool Sort
		{
            [ComVisible(true)]
            get { return mSort; }
            [ComVisible(true)]
            set
            {
                // Applied to existing boxes now and, through mSort, to boxes built later.
                for (int i = 0; i < mComboBoxes.Count; i++)
                {
                    ((LVComboBox)mComboBoxes[i]).Sorted = value;
                }

                mSort = value;
            }
		}

        /// <summary>
        /// Get/Set the auto exclusion property.
        ///	If this property is set, an item selected on one of the combobox is automatically
        ///	excluded from the other combobox list.
        /// </summary>
        [ComVisible(true)]
        public bool AutoExcludeSelection
		{
            [ComVisible(true)]
            get { return mAutoExcludeSelection; }
            [ComVisible(true)]
            set { mAutoExcludeSelection = value; }
		}

		/// <summary>
		/// Get/Set the enum type.
		/// </summary>
		[Browsable(false)]
        [ComVisible(true)]
        public Type EnumType
		{
            [ComVisible(true)]
            get { return mEnumType; }
            [ComVisible(true)]
            set
            {
                // Same rebuild as ComboBoxNumber. A Type that is not an enum gives empty boxes.
                DestructControl();
                mEnumType = value;
                InitializeControl();
            }
		}

		/// <summary>
		/// Return the combobox.
		/// </summary>
        [ComVisible(true)]
        public LVComboBox GetComboBox(int aComboBoxIndex)
		{
			if(aComboBoxIndex >= 0 && aComboBoxIndex < mComboBoxes.Count)
			{
				return (LVComboBox)mComboBoxes[aComboBoxIndex];
			}
			return null;
		}
		
		/// <summary>
		/// Return the selected object.
		/// </summary>
        [ComVisible(true)]
        public object GetSelectedObject(int aComboBoxIndex)
		{
			if(aComboBoxIndex >= 0 && aComboBoxIndex < mComboBoxes.Count && ((LVComboBox)mComboBoxes[aComboBoxIndex]).SelectedItem != null)
			{
				return ((LVTransEnumContent)((LVComboBox)mComboBoxes[aComboBoxIndex]).SelectedItem).Object;
			}
			return null;
		}

		/// <summary>
		/// Set the selected object.
		/// </summary>
        [ComVisible(true)]
        public void SetSelectedObject(int aComboBoxIndex, object aValue)
		{
			if(aComboBoxIndex >= 0 && aComboBoxIndex < mComboBoxes.Count)
			{
				// The unboxing casts to int require an enum whose underlying type is int, and an
				// aValue that is a boxed int or such an enum; otherwise they throw
				// InvalidCastException. A value not in the list changes nothing. Setting
				// SelectedIndex raises SelectedIndexChanged, which runs the exclusion logic.
				for(int i=0; i<((LVComboBox)mComboBoxes[aComboBoxIndex]).Items.Count; i++)
				{
					if((int)((LVTransEnumContent)((LVComboBox)mComboBoxes[aComboBoxIndex]).Items[i]).Object == (int)aValue)
					{
						((LVComboBox)mComboBoxes[aComboBoxIndex]).SelectedIndex = i;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Activate controls from components
		/// </summary>
        [ComVisible(true)]
		public void InitializeControl ()
		{
			LVTransEnumContent[] theItems = null;

			// If a previous object was defined, delete it.
			this.DestructControl();

			// If mEnumType is not null set the combobox list values.
			if(mEnumType != null && mEnumType.IsEnum)
			{
				// Get the enum values list.
				mEnumArray = Enum.GetValues(mEnumType);

				theItems = new LVTransEnumContent[mEnumArray.Length];

				// Store each value for each combobox of the grouped combobox structure.
				for(int i=0; i<theItems.Length; i++)
				{
					theItems[i] = new LVTransEnumContent(mEnumArray.GetValue(i));
				}
			}

			for(int i=0; i<mComboBoxNumber; i++)
			{
				LVComboBox theLVComboBox;

				// If the enum list hasn't been defined, create empty combobox.
				if(theItems == null)
					theLVComboBox = new LVComboBox();
				// If it has been define, create a combobox containing those values.
				else
					theLVComboBox = new LVComboBox((LVTranslatableContent[])theItems);

				// Default Text
				theLVComboBox.Text = "";	
		
				// 
				// theLVComboBox
				//
				theLVComboBox.Name = "ComboBox";
				// Boxes are stacked 24 pixels apart with a 1-pixel margin. Box 2 starts at y = 49,
				// so three boxes need about 70 pixels of height. Width follows the panel through
				// the anchor.
				theLVComboBox.Location = new Point(1, 24*i+1);
				theLVComboBox.Size = new Size(this.Width - 2, 21);
				theLVComboBox.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
				theLVComboBox.Sorted = mSort;
				theLVComboBox.TabIndex = i + 1;
				theLVComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				theLVComboBox.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
				theLVComboBox.ActivateOnTranslate();

				this.Controls.Add(theLVComboBox);
				
				// Kept parallel with mSelectedItemsIndex, which gets -1 for this box just below.
				mComboBoxes.Add(theLVComboBox);

				// To indicates there is no current selection on any combobox.
				mSelectedItemsIndex.Add(-1);
			}
		}

		/// <summary>
		/// Delete object.
		/// </summary>
        [ComVisible(true)]
        public void DeleteItem(int aSenderIndex, int aValueIndex)
		{
			// Check if the item index if occurs in the enum list.
			if(aValueIndex >= 0 && aValueIndex < mEnumArray.Length)
			{
				for(int i=0; i<mComboBoxes.Count; i++)
				{
					// Make sure the combo box where the event occured is not deleted.
					if(i != aSenderIndex)
					{
						for(int j=0; j<((LVComboBox)mComboBoxes[i]).Items.Count; j++)
						{
							if((int)((LVTransEnumContent)((LVComboBox)mComboBoxes[i]).Items[j]).Object == (int)mEnumArray.GetValue(aValueIndex))
							{
								((LVTransEnumContent)((LVComboBox)mComboBoxes[i]).Items[j]).Dispose();
								((LVComboBox)mComboBoxes[i]).Items.RemoveAt(j);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Add object.
		/// </summary>
        [ComVisible(true)]
        public void AddItem(int aSenderIndex, int aValueIndex)
		{
			// Check if the item index if occurs in the enum list.
			if(aValueIndex >= 0 && aValueIndex < mEnumArray.Length)
			{
				// Create a list containing the new value that will be added to each comb box.
				LVTransEnumContent[] theItems = new LVTransEnumContent[1];
				theItems[0] = new LVTransEnumContent(mEnumArray.GetValue(aValueIndex));

				for(int i=0; i<mComboBoxes.Count; i++)
				{
					// Make sure that the combo box where the event occured is not affect.
					if(i != aSenderIndex)
					{
						((LVComboBox)mComboBoxes[i]).AddItems(theItems);
					}
				}
			}
		}

		/// <summary>
		/// Destruct control
		/// </summary>
        [ComVisible(true)]
        public void DestructControl()
		{
			// Both lists are cleared together so they stay parallel.
			for(int i=0; i<mComboBoxes.Count; i++)
			{
				((LVComboBox)mComboBoxes[i]).Dispose();
			}
			// Remove every combobox and objects base of each comboboxes.
			this.Controls.Clear();
			// Clear combobox selected items index list.
			mSelectedItemsIndex.Clear();
			// Clear combobox object array list.
			mComboBoxes.Clear();
		}

		/// <summary>
		/// Get the enum index based on the value.
		/// </summary>
		protected int GetEnumIndex(object aValue)
		{
			// Returns the first position whose value matches, or -1 if none does.
			for(int i=0; i<mEnumArray.Length; i++)
			{
				object enumObject = mEnumArray.GetValue(i);
				if((int)enumObject == (int)aValue)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Get the index of the combobox in the structure.
		/// </summary>
		protected int GetComboBoxIndex(LVComboBox aComboBox)
		{
			for(int i=0; i<mComboBoxes.Count; i++)
			{
				if((LVComboBox)mComboBoxes[i] == aComboBox)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Notify the combobox group structure that an item has been selected.
		/// </summary>
		protected void SelectedIndexChanged(object sender, EventArgs e)
		{
			if(mExcluding)
				return;
			// Positions are looked up in mEnumArray, not in the box, because excluded items make
			// each box's own item indexes differ.
			object theSelectedItem = ((LVComboBox)sender).SelectedItem;
			int currentIndex = theSelectedItem == null ? -1 : GetEnumIndex(((LVTransEnumContent)theSelectedItem).Object);
			int ComboBoxIndex = GetComboBoxIndex((LVComboBox)sender);
			// The box's previous selection. It is -1 on the box's first change, which AddItem
			// ignores.
			int previousIndex = (int)mSelectedItemsIndex[ComboBoxIndex];

			// Order matters: the old value goes back to the other boxes before the new one is
			// removed. Switching box 0 from position 2 to 5 gives the other boxes 2 back and takes
			// 5 away. Reselecting the same value adds and removes it, leaving them unchanged.
			if(mAutoExcludeSelection == true)
			{
				mExcluding = true;
				// Add the last seleceted object to the other combo box.
				AddItem(ComboBoxIndex, previousIndex);

				// Delete the current selection from the other combo box.
				DeleteItem(ComboBoxIndex, currentIndex);
				mExcluding = false;
			}
			
			mSelectedItemsIndex[ComboBoxIndex] = currentIndex;
			
			// The event reports old and new enum-array positions, not item indexes in the box.
			if(ComboBoxChanged != null)
				ComboBoxChanged(this, new LVEnumCBChangedEventArgs(previousIndex, currentIndex, ComboBoxIndex));
		}

		private void InitializeComponent()
		{

		}

		#region ITranslatable Members

        [ComVisible(true)]
        public void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			
		}

		#endregion

    }

    /// <summary>
    /// Indexes here are positions in Enum.GetValues of the enum type, or -1 when there was no
    /// earlier selection.
    /// </summary>
    internal class LVEnumCBChangedEventArgs : EventArgs
    {
        private int mOldSelectedItemIndex;
        private int mSelectedItemIndex;
        private int mComboBoxIndex;

        public LVEnumCBChangedEventArgs(int aOldSelectedItemIndex, int aSelectedItemIndex, int aComboBoxIndex)
        {
            mOldSelectedItemIndex = aOldSelectedItemIndex;
            mSelectedItemIndex = aSelectedItemIndex;
            mComboBoxIndex = aComboBoxIndex;
        }

        [ComVisible(true)]
        public int OldSelectedItemIndex
        {
            [ComVisible(true)]
            get { return mOldSelectedItemIndex; }
            [ComVisible(true)]
            set { mOldSelectedItemIndex = value; }
        }

        [ComVisible(true)]
        public int SelectedItemIndex
        {
            [ComVisible(true)]
            get { return mSelectedItemIndex; }
            [ComVisible(true)]
            set { mSelectedItemIndex = value; }
        }

        [ComVisible(true)]
        public int ComboBoxIndex
        {
            [ComVisible(true)]
            get { return mComboBoxIndex; }
            [ComVisible(true)]
            set { mComboBoxIndex = value; }
        }
	}
}
