using System;
using System.Windows.Forms;
namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// A derived class of LVContextMenu, to use with LVDrawing
    /// </summary>
    /// <remarks> 
    /// Contains an array of codes (see LVCodePropertyProvider), and the possibility to set that codes defined 
    /// in the current configuration.
    /// </remarks>
    internal class LVDrawingContextMenu : LVContextMenu
    {
        #region Public Events


        /// <summary>
        /// Event handler for when menu item is poping up
        /// </summary>
        public event EventHandler ItemPopup;
        /// <summary>
        /// Event handler for when menu item is clicked
        /// </summary>
        public event EventHandler ItemClick;
        /// <summary>
        /// Event handler for when menu item is selected
        /// </summary>
        public event EventHandler ItemSelect;
        /// <summary>
        /// Event handler for when menu is measuring item
        /// </summary>
        public event EventHandler ItemMesure;
        /// <summary>
        /// Event handler for when menu is drawing item
        /// </summary>
        public event EventHandler ItemDraw;
        /// <summary>
        /// Event handler for when menu is disposing item
        /// </summary>
        public event EventHandler ItemDispose;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor, default
        /// </summary>
        public LVDrawingContextMenu()
        {
        }

        #endregion

        #region Memvar

        /// <summary>
        /// Codes are matched by position: index 0 maps to no bit (0), index i above 0 maps to bit
        /// 2^(i-1).
        /// </summary>
        protected string[] mCodes;
        protected LVCodePropertyProvider mCodeProvider;
        protected LVIdPropertyProvider mIdProvider;

        #endregion

        #region Public members

        /// <summary>
        /// Set the current codes
        /// </summary>
        /// <param name="code"></param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void SetCode(string code)
        {
            // Without a code provider or a codes array nothing is changed, and item visibility
            // stays as it was.
            if ((mCodeProvider != null) && (mCodes != null))
            {
                
                // A null code string would throw here; an empty one yields finalCode 0, which
                // hides every top-level item.
                char[] codes = code.ToCharArray();
                string currentCode = "";
                int finalCode = 0;
                //Cut the code to get the current environment settings
                for (int i = 0; i < codes.Length; i++)
                {
                    // Spaces are dropped wherever they occur, so "A, B" and "A,B" give the same
                    // result.
                    if (codes[i] != ' ')
                    {
                        if (codes[i] == ',')
                        {
                            // Each comma-separated code adds its bit; with codes {"X","A","B"},
                            // "A,B" gives 1 + 2 = 3. A duplicate adds its bit twice and so can
                            // carry into another bit.
                            finalCode += GetStringIndice(currentCode);
                            currentCode = "";
                        }
                        else
                        {
                            currentCode += codes[i].ToString();
                        }
                    }
                }
                // The last code has no trailing comma, so it is added after the loop.
                finalCode += GetStringIndice(currentCode);

                // Only top-level items are passed; submenus are handled by the recursion in
                // SetVisibility.
                SetVisibility(MenuItems, finalCode);
            }
        }

        /// <summary>
        /// Getter/setter on the code provider
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVCodePropertyProvider CodeProvider
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return mCodeProvider; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { mCodeProvider = value; }
        }

        /// <summary>
        /// Setter/getter on the id provider
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVIdPropertyProvider IdProvider
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return mIdProvider; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { mIdProvider = value; }
        }

        /// <summary>
        /// Getter/setter on the codes
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string[] Codes
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return mCodes; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { mCodes = value; }
        }

        /// <summary>
        /// Connect the menu items to the item events (when propagated, the item event will call the ItemEvent)
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void EnableItemEvents()
        {
            // Calling this twice attaches every handler twice, so each item event would be
            // forwarded twice.
            ConnectToEvents(MenuItems);
        }

        #endregion

        #region Protected members

        /// <summary>
        /// Set the visibility of the menu items, depending on the code
        /// </summary>
        /// <param name="itemCollection"></param>
        /// <param name="code"></param>
        protected void SetVisibility(Menu.MenuItemCollection itemCollection, int code)
        {
            for (int i = 0; i < itemCollection.Count; i++)
            {
                // Items are hidden first and shown only on a matching bit, so an item whose code
                // is unknown or maps to index 0 stays hidden.
                itemCollection[i].Visible = false;
                if ((GetStringIndice(this.mCodeProvider.GetCode(itemCollection[i])) & code) != 0)
                {
                    itemCollection[i].Visible = true;
                    // Children are only visited under a visible parent; children of a hidden item
                    // keep whatever visibility they had.
                    SetVisibility(itemCollection[i].MenuItems, code);
                }
            }
        }

        /// <summary>
        /// Get a code and return the indice with bit set to one depending on the codes array
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        protected int GetStringIndice(string str)
        {
            // The first match wins, so a duplicate entry in the codes array never gets its own
            // bit.
            for (int i = 0; i < mCodes.Length; i++)
            {
                if (mCodes[i] == str)
                {
                    if (i == 0)
                        return 0;
                    else
                        return (int)Math.Pow(2, i - 1);
                }
            }
            return 0;
        }

        /// <summary>
        /// Connect the menu items to the item events (when propagated, the item event will call the ItemEvent)
        /// </summary>
        /// <param name="aItems"></param>
        protected void ConnectToEvents(Menu.MenuItemCollection aItems)
        {

            for (int i = 0; i < aItems.Count; i++)
            {
                // Submenu items are wired before their parent, so the whole tree forwards events.
                if (aItems[i].IsParent)
                {
                    ConnectToEvents(aItems[i].MenuItems);
                }
                aItems[i].Click += new EventHandler(OnItemClick);
                aItems[i].Disposed += new EventHandler(OnItemDisposed);
                aItems[i].DrawItem += new DrawItemEventHandler(OnItemDrawItem);
                aItems[i].MeasureItem += new MeasureItemEventHandler(OnItemMeasureItem);
                aItems[i].Popup += new EventHandler(OnItemPopup);
                aItems[i].Select += new EventHandler(OnItemSelect);
            }
        }

        /// <summary>
        /// Called when an item is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnItemClick(object sender, EventArgs e)
        {
            if( ItemClick != null )
                ItemClick(this, new LVModuleMenuEventArgs(mIdProvider.GetId((MenuItem)sender), (MenuItem)sender));
        }

        /// <summary>
        /// Called when an item is about to be disposed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnItemDisposed(object sender, EventArgs e)
        {
            if (ItemDispose != null)
                ItemDispose(this, new LVModuleMenuEventArgs(mIdProvider.GetId((MenuItem)sender), (MenuItem)sender));
        }

        /// <summary>
        /// Called when the item needs to be drawn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnItemDrawItem(object sender, DrawItemEventArgs e)
        {
            if (ItemDraw != null)
                ItemDraw(this, new LVModuleMenuDrawEventArgs(mIdProvider.GetId((MenuItem)sender), (MenuItem)sender, e));
        }

        /// <summary>
        /// Called when the item needs to be measured
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnItemMeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (ItemMesure != null)
            {
                // The subscriber sizes the item through the wrapper args; the sizes are copied
                // back because the wrapper is a separate object.
                LVModuleMenuMesureEventArgs ev = new LVModuleMenuMesureEventArgs(mIdProvider.GetId((MenuItem)sender), (MenuItem)sender, e);
                ItemMesure(this, ev);
                // The sizes are copied back only when a subscriber exists; otherwise the default
                // measurement stays.
                e.ItemHeight = ev.ItemHeight;
                e.ItemWidth = ev.ItemWidth;
            }
        }

        /// <summary>
        /// Called when the item is about to be displayed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnItemPopup(object sender, EventArgs e)
        {
            if (ItemPopup != null)
                ItemPopup(this, new LVModuleMenuEventArgs(mIdProvider.GetId((MenuItem)sender), (MenuItem)sender));
        }

        /// <summary>
        /// Called when the item is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnItemSelect(object sender, EventArgs e)
        {
            if (ItemSelect != null)
                ItemSelect(this, new LVModuleMenuEventArgs(mIdProvider.GetId((MenuItem)sender), (MenuItem)sender));
        }


        #endregion
    }
}
