using System;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace RaltaLia.UIComponent
{
	/// <summary>
	/// Main menu of a module form. Each item carries a string id (held by an
	/// <see cref="LVIdPropertyProvider"/>), and the item events are raised by the menu with that id,
	/// so that the form dispatches on ids.
	/// </summary>
	internal class LVModuleMenu : MainMenu
	{
		/// <summary>Event handler for when a menu item is clicked</summary>
		public event EventHandler ItemClick;
		/// <summary>Event handler for when an owner-drawn item is drawn</summary>
		public event EventHandler ItemDraw;
		/// <summary>Event handler for when an owner-drawn item is measured</summary>
		public event EventHandler ItemMesure;
		/// <summary>Event handler for when a submenu pops up</summary>
		public event EventHandler ItemPopup;

		protected LVIdPropertyProvider mIdProvider = new LVIdPropertyProvider();

		/// <summary>
		/// Adds an item with its id to <paramref name="parent"/> and connects it to the item events.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public MenuItem AddItem(Menu parent, string id, string text)
		{
			MenuItem item = new MenuItem(text);
			mIdProvider.SetId(item, id);
			item.Click += new EventHandler(OnItemClick);
			item.DrawItem += new DrawItemEventHandler(OnItemDrawItem);
			item.MeasureItem += new MeasureItemEventHandler(OnItemMeasureItem);
			item.Popup += new EventHandler(OnItemPopup);
			parent.MenuItems.Add(item);
			return item;
		}

		/// <summary>Id of an item of this menu, "" for an unknown one.</summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public string GetId(MenuItem item)
		{
			return mIdProvider.GetId(item);
		}

		protected void OnItemClick(object sender, EventArgs e)
		{
			if (ItemClick != null)
				ItemClick(this, new LVModuleMenuEventArgs(GetId((MenuItem)sender), (MenuItem)sender));
		}

		protected void OnItemDrawItem(object sender, DrawItemEventArgs e)
		{
			if (ItemDraw != null)
				ItemDraw(this, new LVModuleMenuDrawEventArgs(GetId((MenuItem)sender), (MenuItem)sender, e));
		}

		protected void OnItemMeasureItem(object sender, MeasureItemEventArgs e)
		{
			if (ItemMesure != null)
			{
				LVModuleMenuMesureEventArgs ev = new LVModuleMenuMesureEventArgs(GetId((MenuItem)sender), (MenuItem)sender, e);
				ItemMesure(this, ev);
				e.ItemHeight = ev.ItemHeight;
				e.ItemWidth = ev.ItemWidth;
			}
		}

		protected void OnItemPopup(object sender, EventArgs e)
		{
			if (ItemPopup != null)
				ItemPopup(this, new LVModuleMenuEventArgs(GetId((MenuItem)sender), (MenuItem)sender));
		}
	}
}
