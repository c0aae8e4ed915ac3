/*
 * Replaces the inherited Value with one that reads and writes element index of a
 * SettingCollection<T>. The getter returns null when there is no collection, and the setter
 * ignores writes that are out of range or not of type T.
 */
using System.Drawing.Design;
using System.Windows.Forms;

namespace RaltaLia.Settings
{
	internal class SettingCollectionCopy<T> : SettingCopy where T: ExpandableSetting
	{
        private SettingCollection<T> collection = null;
        private int index;

        public SettingCollectionCopy(string name)
            : base(name)
        {
        }

        public new object Value
        {
            get { if (collection != null) return collection[index]; return null; }
            set { if ((collection != null) && (collection.Count > index) && (value is T)) collection[index] = (T)value; }
        }


	}
}
