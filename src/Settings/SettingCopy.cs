/*
 * Holds one setting's metadata and value. This covers display and localization strings, converter
 * and editor types, validation range and format, step sizes, allowed enum values, reload and
 * serialization flags, and the default and current value. Each member except PropertyName is a
 * plain read-write property over its own field with no checks, so nothing keeps the fields
 * consistent with one another.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace RaltaLia.Settings
{
	public class SettingCopy
	{
        private bool readOnly = false;
        private bool visible = false;
        private bool localizable = false;
        /// <summary>
        /// String members start as empty strings rather than null.
        /// </summary>
        private string category = "";
        private string displayName = "";
        protected string description = "";
        private int order = 0;
        private string stringClass = "";
        private string categoryKey = "";
        private string nameKey = "";
        private string descriptionKey = "";
        private Type typeConverter = null;
        private Type typeEditor = null;
        private Type typeEditorBase = null;
        private Type validationType = null;
        /// <summary>
        /// Bottom, Up and the step sizes are typed object so one holder fits any property type;
        /// readers must cast them to that type.
        /// </summary>
        private object bottom = null;
        private object up = null;
        private string format = "";
        /// <summary>
        /// loopStep is the only flag that starts true.
        /// </summary>
        private bool loopStep = true;
        private object coarseStep = null;
        private object fineStep = null;
        /// <summary>
        /// Starts as an empty array rather than null; EnumerationConverter treats an empty
        /// AllowedEnumValues on a SettingModifier as allowing every enum value.
        /// </summary>
        private object[] allowedEnumValues = new object[0];
        private bool reloadable = false;
        private bool reloadableAttr = false;
        private bool serializable = false;
        private object defaultValue = null;
        /// <summary>
        /// The current value is kept apart from defaultValue; setting one never changes the other.
        /// </summary>
        private object val = null;
        /// <summary>
        /// Only the constructor assigns propertyName, and its property has no setter.
        /// </summary>
        private string propertyName;

        public SettingCopy(string name)
        {
            this.propertyName = name;
        }

		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}		
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}		
		public bool Localizable
		{
			get { return localizable; }
			set { localizable = value; }
		}
		public string Category
		{
			get { return category; }
			set { category = value; }
		}		
		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}		
		public string Description
		{
            get { return description; }
            set { description = value; }
		}
		public int Order
		{
			get { return order; }
			set { order = value; }
		}		
		public string StringsClass
		{
			get { return stringClass; }
			set { stringClass = value; }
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
		public Type TypeConverter
		{
			get { return typeConverter; }
			set { typeConverter = value; }
		}		
		public Type TypeEditor
		{
			get { return typeEditor; }
			set { typeEditor = value; }
		}		
		public Type TypeEditorBase
		{
			get { return typeEditorBase; }
			set { typeEditorBase = value; }
		}		
		public Type ValidationType
		{
			get { return validationType; }
			set { validationType = value; }
		}		
		public object Bottom
		{
			get { return bottom; }
			set { bottom = value; }
		}		
		public object Up
		{
			get { return up; }
			set { up = value; }
		}		
		public string Format
		{
			get { return format; }
			set { format = value; }
		}		
		public bool LoopStep
		{
			get { return loopStep; }
			set { loopStep = value; }
		}		
		public object CoarseStep
		{
			get { return coarseStep; }
			set { coarseStep = value; }
		}		
		public object FineStep
		{
			get { return fineStep; }
			set { fineStep = value; }
		}		
		public object[] AllowedEnumValues
		{
			get { return allowedEnumValues; }
			set { allowedEnumValues = value; }
		}		
		public bool Reloadable
		{
			get { return reloadable; }
			set { reloadable = value; }
		}		
		public bool ReloadableAttr
		{
			get { return reloadableAttr; }
			set { reloadableAttr = value; }
		}		
		public bool Serializable
		{
			get { return serializable; }
			set { serializable = value; }
		}		
		public object DefaultValue
		{
            get { return defaultValue; }
            set { defaultValue = value; }
		}
		/// <summary>
		/// SettingCollectionCopy hides this property with new, so which Value runs depends on the
		/// static type of the reference.
		/// </summary>
		public object Value
		{
            get { return val; }
            set { val = value; }
		}
		public string PropertyName
		{
			get { return propertyName; }
		}
	}
}
