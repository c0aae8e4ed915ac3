using System;
using System.Windows.Forms;
using System.Drawing;
using RaltaLia.UIComponent;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// <code>LVModuleForm</code> class which is a base class for specific user interface for a module.
	/// Derived classes can be assigned to a module as an user interface.
	/// </summary>
	internal class LVModuleForm : RaltaLia.Windows.Forms.LVForm
	{
		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.Container components;

		/// <include file='Doc/LVModuleForm.xml' path='doc/ConstructorModuleForm/*'/>
		public LVModuleForm()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "LVModuleForm";
			this.Text = "Some LVModule";
		}

		/// <include file='Doc/LVModuleForm.xml' path='doc/DisposeModuleForm/*'/>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Do the module initialization.
		/// </summary>
		protected virtual void Initialize()
		{
			//
			// Connect the Menu event handlers
			//
			if (this.Menu != null)
			{
				// Menu must be an LVModuleMenu; any other menu type throws InvalidCastException
				// here. Each call subscribes the handlers again, so this should run once per form.
				LVModuleMenu moduleMenu = (LVModuleMenu)this.Menu;
				moduleMenu.ItemClick  += new EventHandler( this.OnMenuItemClick );
				moduleMenu.ItemDraw   += new EventHandler( this.OnMenuItemDraw );
				moduleMenu.ItemMesure += new EventHandler( this.OnMenuItemMesure );
				moduleMenu.ItemPopup  += new EventHandler( this.OnMenuPopUp );
			}
		}


		/// <include file='Doc/LVModuleForm.xml' path='doc/MenuItemClick/*'/>
		protected virtual void OnMenuItemClick( Object sender, EventArgs e )
		{
			string id = ((LVModuleMenuEventArgs) e).Id;

			MessageBox.Show( "Menu non géré");
		}
		/// <include file='Doc/LVModuleForm.xml' path='doc/DrawMenu/*'/>
		protected virtual void OnMenuItemDraw( Object sender, EventArgs e )
		{
			string id = ((LVModuleMenuDrawEventArgs) e).Id; // Get id of the item to draw
			switch (id)
			{
				// Only the branded item is drawn here. Other ids fall through so derived forms can
				// draw them.
				case "RaltaLia" :
				{
					MenuItem mnuitm = ((LVModuleMenuDrawEventArgs) e).Item; // Reference to this Item

					SolidBrush mPsnBrush = new SolidBrush(Color.Black);
					// The text area is moved one pixel down from the item bounds and keeps the
					// same width and height.
					Rectangle mDrawRect = new Rectangle(((LVModuleMenuDrawEventArgs) e).Bounds.X,                // X position
						((LVModuleMenuDrawEventArgs) e).Bounds.Y + 1,            // Y position
						((LVModuleMenuDrawEventArgs) e).Bounds.Width,            // Width
						((LVModuleMenuDrawEventArgs) e).Bounds.Height);          // Height
					string mTxt = mnuitm.Text;
					StringFormat fmt = new StringFormat();
					fmt.Alignment=StringAlignment.Center;
					Font font = new Font("LVSoft", 13, FontStyle.Regular);

					// If the font is not installed, GDI+ substitutes another family. The name
					// check detects that and draws the fixed text in a small monospace font
					// instead.
					if  (font.Name.ToLower() == "lvsoft")
						((LVModuleMenuDrawEventArgs) e).Graphics.DrawString(mTxt,font, mPsnBrush, mDrawRect,fmt);
					else
					{
						mTxt = "RaltaLia";
						((LVModuleMenuDrawEventArgs) e).Graphics.DrawString(mTxt,
							new Font(System.Drawing.FontFamily.GenericMonospace, 8), mPsnBrush, mDrawRect, fmt);
					}
					break;
				}
			}
		}
		/// <include file='Doc/LVModuleForm.xml' path='doc/MesureMenu/*'/>
		protected virtual void OnMenuItemMesure( Object sender, EventArgs e )
		{
			string id = ((LVModuleMenuMesureEventArgs) e).Id; // Get id of the item to draw

			switch (id)
			{
				// The branded item gets a fixed size of 50 by 20. Other ids keep whatever size the
				// menu gives them.
				case "RaltaLia" :
				{
					((LVModuleMenuMesureEventArgs) e).ItemWidth = 50;
					((LVModuleMenuMesureEventArgs) e).ItemHeight = 20;
					break;
				}
			}
		}
        
		/// <include file='Doc/LVModuleForm.xml' path='doc/PopUpMenu/*'/>
		protected virtual void OnMenuPopUp( Object sender, EventArgs e )
		{
		}
	}
}
