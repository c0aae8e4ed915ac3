using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	/// <summary>
	/// An object a PropertyGrid can show whose properties are the PropertySpecs in Properties.
	/// Values are not stored here: reading a property raises GetValue and writing one raises
	/// SetValue, e.g. LVCommonSettings.GetValue and LVCommonSettings.SetValue.
	/// </summary>
	internal class PropertyBag : ICustomTypeDescriptor
	{
		/// <summary>
		/// The PropertySpecs of a bag, in the order they were added.
		/// </summary>
		internal class PropertySpecCollection
		{
			private ArrayList mList = new ArrayList();

			[ComVisible(true)]
			public int Count { get { return mList.Count; } }

			[ComVisible(true)]
			public PropertySpec this[int index] { get { return (PropertySpec)mList[index]; } }

			/// <summary>
			/// A null spec, as given by a setting without grid support, is not added.
			/// </summary>
			[ComVisible(true)]
			public void Add(PropertySpec spec)
			{
				if (spec != null)
					mList.Add(spec);
			}
		}

		/// <summary>
		/// The grid's view of one PropertySpec. The component handed to GetValue and SetValue is
		/// not used, so a converter may pass the spec itself.
		/// </summary>
		private class PropertySpecDescriptor : PropertyDescriptor
		{
			private PropertyBag mBag;
			private PropertySpec mSpec;

			public PropertySpecDescriptor(PropertySpec spec, PropertyBag bag, Attribute[] attrs)
				: base(spec.Name, attrs)
			{
				mBag = bag;
				mSpec = spec;
			}

			public override Type ComponentType { get { return typeof(PropertyBag); } }

			public override bool IsReadOnly { get { return Attributes.Contains(ReadOnlyAttribute.Yes); } }

			public override Type PropertyType { get { return mSpec.Type; } }

			public override bool CanResetValue(object component)
			{
				return mSpec.DefaultValue != null && !mSpec.DefaultValue.Equals(GetValue(component));
			}

			public override object GetValue(object component)
			{
				PropertySpecEventArgs e = new PropertySpecEventArgs(mSpec, null);
				mBag.OnGetValue(e);
				return e.Value;
			}

			public override void ResetValue(object component)
			{
				SetValue(component, mSpec.DefaultValue);
			}

			public override void SetValue(object component, object value)
			{
				mBag.OnSetValue(new PropertySpecEventArgs(mSpec, value));
			}

			public override bool ShouldSerializeValue(object component)
			{
				return CanResetValue(component);
			}
		}

		private PropertySpecCollection mProperties = new PropertySpecCollection();

		[ComVisible(true)]
		public PropertySpecCollection Properties { get { return mProperties; } }

		/// <summary>
		/// Raised when the grid reads a property; the handler sets e.Value.
		/// </summary>
		public event PropertySpecEventHandler GetValue;

		/// <summary>
		/// Raised when the grid writes a property; e.Value holds the new value.
		/// </summary>
		public event PropertySpecEventHandler SetValue;

		protected virtual void OnGetValue(PropertySpecEventArgs e)
		{
			if (GetValue != null)
				GetValue(this, e);
		}

		protected virtual void OnSetValue(PropertySpecEventArgs e)
		{
			if (SetValue != null)
				SetValue(this, e);
		}

		#region ICustomTypeDescriptor

		AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }

		string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }

		string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }

		TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]); }

		/// <summary>
		/// Built anew on each call, so a changed spec (e.g. its Attributes) shows after the grid
		/// refreshes.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			ArrayList props = new ArrayList();
			for (int i = 0; i < mProperties.Count; i++)
			{
				PropertySpec spec = mProperties[i];
				ArrayList attrs = new ArrayList();
				attrs.Add(new CategoryAttribute(spec.Category));
				attrs.Add(new DescriptionAttribute(spec.Description));
				if (spec.EditorTypeName != null && spec.EditorTypeName != "")
					attrs.Add(new EditorAttribute(spec.EditorTypeName, typeof(UITypeEditor)));
				if (spec.ConverterTypeName != null && spec.ConverterTypeName != "")
					attrs.Add(new TypeConverterAttribute(spec.ConverterTypeName));
				if (spec.Attributes != null)
					attrs.AddRange(spec.Attributes);
				props.Add(new PropertySpecDescriptor(spec, this, (Attribute[])attrs.ToArray(typeof(Attribute))));
			}
			return new PropertyDescriptorCollection((PropertyDescriptor[])props.ToArray(typeof(PropertyDescriptor)));
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

		#endregion
	}
}
