using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Provider de propriétés <em>Id</em> pour les composants <b>MenuItem</b>. 
	/// L'attribut <em>Id</em> sert de référence pour la traduction dans le fichier resx pour le composant.
	/// </summary>
	[ProvideProperty("Id", typeof(Component))]
	[ToolboxBitmap(typeof(LVCodePropertyProvider), "Resources.LVIdPropertyProvider.bmp")]
	internal class LVIdPropertyProvider : System.ComponentModel.Component, IExtenderProvider 
	{
		private const string DEFAULT_TEXT = "";
		public LVIdPropertyProvider (System.ComponentModel.IContainer paramContainer)
		{
			mComponentsTable = new Hashtable();
			// Registering with the designer container lets it dispose this provider along with the
			// form's other components.
			paramContainer.Add(this);
		}
        private Hashtable mComponentsTable;
        public LVIdPropertyProvider()
        {
            mComponentsTable = new Hashtable();

        }
      
        [Category("Misc")]
        [Description("String qui identifit le MenuItem dans le Menu.")]
        [DefaultValue("")]
        [ComVisible(true)]
		public string GetId(object paramObject)
		{
			// Unknown or null-valued entries both read as the empty default, matching the
			// DefaultValue attribute.
			if (mComponentsTable.ContainsKey(paramObject) && mComponentsTable[paramObject]!= null)
			{
				return (string)mComponentsTable[paramObject];
			}
			else
			{
				return ("");
			}
		}
        [ComVisible(true)]
        public void SetId(object paramObject, string paramString)
		{
			// Keys are compared by reference for menu items; setting null stores null, which GetId
			// reports as empty.
			mComponentsTable[paramObject] = paramString;
		}
		
		bool IExtenderProvider.CanExtend(object paramTarget)
		{
			// Only MenuItem instances show the Id property in the designer, despite the broader
			// component type declared above.
			return ((paramTarget is MenuItem));
		}
	}

    internal class LVIndexEventArgs : EventArgs
    {
        protected int mIndex = new int();

        public LVIndexEventArgs()
        {
        }

        public LVIndexEventArgs(int aIndex)
        {
            mIndex = aIndex;
        }

        /// <summary>
        /// Index du formulaire appelant (Ex : A partir d'un bouton via une popup contenant un UserControl).
        /// </summary>
        [ComVisible(true)]
        public int Index
        {
            [ComVisible(true)]
            get { return mIndex; }
            [ComVisible(true)]
            set { mIndex = value; }
        }
    }
}
