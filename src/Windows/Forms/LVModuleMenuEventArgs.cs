using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Arguments of a menu item event: the item and the id its menu knows it by.
	/// </summary>
	internal class LVModuleMenuEventArgs : EventArgs
	{
		private string mId;
		private MenuItem mItem;

		public LVModuleMenuEventArgs(string id, MenuItem item)
		{
			mId = id;
			mItem = item;
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public string Id
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get { return mId; }
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public MenuItem Item
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get { return mItem; }
		}
	}

	/// <summary>
	/// Arguments of an owner-drawn menu item that needs to be drawn.
	/// </summary>
	internal class LVModuleMenuDrawEventArgs : LVModuleMenuEventArgs
	{
		private DrawItemEventArgs mDrawArgs;

		public LVModuleMenuDrawEventArgs(string id, MenuItem item, DrawItemEventArgs drawArgs)
			: base(id, item)
		{
			mDrawArgs = drawArgs;
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public Rectangle Bounds
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get { return mDrawArgs.Bounds; }
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public Graphics Graphics
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get { return mDrawArgs.Graphics; }
		}
	}

	/// <summary>
	/// Arguments of an owner-drawn menu item that needs to be measured. The sizes start as the
	/// menu's measurement; the sender copies them back after the subscribers ran.
	/// </summary>
	internal class LVModuleMenuMesureEventArgs : LVModuleMenuEventArgs
	{
		private int mItemWidth;
		private int mItemHeight;

		public LVModuleMenuMesureEventArgs(string id, MenuItem item, MeasureItemEventArgs measureArgs)
			: base(id, item)
		{
			mItemWidth = measureArgs.ItemWidth;
			mItemHeight = measureArgs.ItemHeight;
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public int ItemWidth
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get { return mItemWidth; }
			[System.Runtime.InteropServices.ComVisible(true)]
			set { mItemWidth = value; }
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public int ItemHeight
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get { return mItemHeight; }
			[System.Runtime.InteropServices.ComVisible(true)]
			set { mItemHeight = value; }
		}
	}
}
