/*
 * Carries translation lookup data for a setting property: a strings-class name, keys for the
 * category, name and description, and a category order. The constructors leave unspecified keys
 * empty and the order at zero; SettingModifier copies these values into its fields and rebuilds
 * the attribute with the five-argument constructor.
 */
using System;

namespace RaltaLia.Settings
{
    class TranslationAttribute : Attribute
    {

        /// <summary>
        /// Category position; only the five-argument constructor sets it to anything other than
        /// zero.
        /// </summary>
        private int order;
        private string stringsClass;
        private string categoryKey;
        private string nameKey;
        private string descriptionKey;

        /// <summary>
        /// Sets only the name key; the category and description keys stay empty.
        /// </summary>
        public TranslationAttribute(string stringsClass, string nameKey)
        {
            this.categoryKey = "";
            this.nameKey = nameKey;
            this.descriptionKey = "";
            this.stringsClass = stringsClass;
            this.order = 0;
        }

        public TranslationAttribute(string stringsClass, string catKey, string nameKey, string descKey)
        {
            this.categoryKey = catKey;
            this.nameKey = nameKey;
            this.descriptionKey = descKey;
            this.stringsClass = stringsClass;
            this.order = 0;
        }

        public TranslationAttribute(string stringsClass, int categoryOrder, string categoryKey, string nameKey, string descKey)
        {            
            this.order = categoryOrder;
            this.categoryKey = categoryKey;
            this.nameKey = nameKey;
            this.descriptionKey = descKey;
            this.stringsClass = stringsClass;
        }
    
        public int Order{
            get { return order; }
            set { order = value; }
        }
        public string StringsClass
        {
            get { return stringsClass; }
            set { stringsClass = value; }
        }
        public string CategoryKey
        {
            get { return categoryKey; }
            set { categoryKey = value; }
        }
        public string NameKey
        {
            get { return nameKey; }
            set { nameKey = value; }
        }
        public string DescriptionKey
        {
            get { return descriptionKey; }
            set { descriptionKey = value; }
        }

    }
}
