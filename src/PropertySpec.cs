using System;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	/// <summary>
	/// Describes one property shown by a PropertyBag: its name, type, category, description,
	/// default value, editor and converter. Up and Bottom carry the range the wheel converters
	/// step within.
	/// </summary>
	internal class PropertySpec
	{
		private string mName;
		private Type mType;
		private string mCategory;
		private string mDescription;
		private object mDefaultValue;
		private string mEditorTypeName;
		private string mConverterTypeName;
		private object mUp;
		private object mBottom;
		private Attribute[] mAttributes;

		public PropertySpec(string name, Type type, string category, string description)
			: this(name, type, category, description, null)
		{
		}

		public PropertySpec(string name, Type type, string category, string description, object defaultValue)
			: this(name, type, category, description, defaultValue, "", "")
		{
		}

		/// <summary>
		/// An empty editor or converter type name leaves the grid's default one.
		/// </summary>
		public PropertySpec(string name, Type type, string category, string description, object defaultValue, string editorTypeName, string converterTypeName)
		{
			mName = name;
			mType = type;
			mCategory = category;
			mDescription = description;
			mDefaultValue = defaultValue;
			mEditorTypeName = editorTypeName;
			mConverterTypeName = converterTypeName;
		}

		public PropertySpec(string name, Type type, string category, string description, object defaultValue, Type editor, string converterTypeName, object up, object bottom)
			: this(name, type, category, description, defaultValue, editor.AssemblyQualifiedName, converterTypeName)
		{
			mUp = up;
			mBottom = bottom;
		}

		[ComVisible(true)]
		public string Name { get { return mName; } }

		[ComVisible(true)]
		public Type Type { get { return mType; } }

		[ComVisible(true)]
		public string Category { get { return mCategory; } }

		[ComVisible(true)]
		public string Description { get { return mDescription; } }

		[ComVisible(true)]
		public object DefaultValue { get { return mDefaultValue; } }

		[ComVisible(true)]
		public string EditorTypeName { get { return mEditorTypeName; } }

		[ComVisible(true)]
		public string ConverterTypeName { get { return mConverterTypeName; } }

		/// <summary>
		/// Upper bound, or null when the setting has no domain validater.
		/// </summary>
		[ComVisible(true)]
		public object Up { get { return mUp; } }

		/// <summary>
		/// Lower bound, or null when the setting has no domain validater.
		/// </summary>
		[ComVisible(true)]
		public object Bottom { get { return mBottom; } }

		/// <summary>
		/// Extra attributes given to the grid's property, e.g. ReadOnlyAttribute.Yes.
		/// </summary>
		[ComVisible(true)]
		public Attribute[] Attributes
		{
			get { return mAttributes; }
			set { mAttributes = value; }
		}
	}
}
