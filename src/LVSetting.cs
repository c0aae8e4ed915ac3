/*
 * Holds one setting value with its validaters, persistors, categories and display texts, and
 * describes it to a property grid as a PropertySpec. Assigning Value runs every validater, stores
 * the value and raises SettingChanged with the old and new values as strings, while SetValue
 * stores the value without either step. Name, Category and Description come from the language
 * tables of the assembly that created the setting, with "!_" before the key when no text is found.
 * LVComboBoxSetting stores a key in mValue and reads and writes Value as the element value paired
 * with that key. LVComboBoxSettingConverter gives the grid its drop-down strings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using RaltaLia.Localization;

namespace RaltaLia
{
	/// <summary>
	/// Summary description for LVSetting.
	/// </summary>
	internal class LVSetting
	{
		#region Class Specifics
		/// <summary>
		/// The LVSettingCategory objects the setting belongs to; IsInCategory matches them by Name,
		/// not by reference.
		/// </summary>
		protected ArrayList mCategories = new ArrayList();
    	protected string mName = string.Empty;
    	protected string mCategory = string.Empty;
    	protected string mDescription = string.Empty;
		/// <summary>
		/// Type converter name handed to PropertySpec; null or empty means the Single and Int32
		/// cases fall back to the library's float or int converter.
		/// </summary>
		protected string mTypeConverter = "";

		protected object mValue;
        protected int mId;
		protected IPersistor[] mSupportedPersistor;
        protected IValidater[] mValidaters;
		protected Type mType;
    	/// <summary>
    	/// Set true only by the constructor taking a type editor and the constructors chaining to
    	/// it; while false, the base PropertySpec gives null.
    	/// </summary>
    	protected bool mSupportGrid;
    	protected Type mUITypeEditor;
    	/// <summary>
    	/// When true, GetGridDefaultValue hands the current value to the grid as its default; the
    	/// constructors shown set it false.
    	/// </summary>
    	protected bool mUseDefaultValueInGrid;
    	protected object mTag;
		/// <summary>
		/// Text appended after the translated name, even when no translation was found.
		/// </summary>
		protected string nameAdd = "";
		/// <summary>
		/// Assembly whose language tables Name, Category and Description are read from.
		/// </summary>
		protected Assembly mAssembly;


		/// <summary>
		/// Leaves every field at its initializer; LVComboBoxSetting uses this and fills the fields
		/// itself.
		/// </summary>
		protected LVSetting()
		{
		}


		public LVSetting(object val, int id, Type type, IValidater[] validationTests)
		{
			// The validaters are stored before Value is assigned, so the initial value already
			// goes through them; no handler can be attached yet, so no SettingChanged is raised.
			mValidaters = validationTests;
			Value = val;
			mId = id;
	    	mType = type;
	    	mSupportGrid = false;
	    	mUseDefaultValueInGrid = false;
			mAssembly = Assembly.GetCallingAssembly();
		}
	
	
		public LVSetting(object val, int id, Type type)
			: this(val, id, type, null)
		{
			// Assigned again here because inside the chained constructor the caller is this class
			// itself; only this call sees the assembly that created the setting.
			mAssembly = Assembly.GetCallingAssembly();
		}


		public LVSetting(object val, int id, string name, string category, string description, Type type, LVSettingCategory[] settingCategory, IPersistor[] supportedPersistor, IValidater[] validationTests)
			: this(val, id, name, category, description, type, settingCategory, null, supportedPersistor, validationTests)
		{
			mAssembly = Assembly.GetCallingAssembly();
		}


		public LVSetting(object val, int id, string name, string category, string description, Type type, LVSettingCategory[] settingCategory, IPersistor[] supportedPersistor, IValidater[] validationTests,string typeConverter)
			: this(val, id, name, category, description, type, settingCategory, null, supportedPersistor, validationTests)
		{
			mAssembly = Assembly.GetCallingAssembly();
			mTypeConverter = typeConverter;

		}


		public LVSetting(object val, int id, string name, string category, string description, Type type, LVSettingCategory[] settingCategory, Type typeEditor, IPersistor[] supportedPersistor, IValidater[] validationTests)
			: this(val, id, type, validationTests)
		{
			mName = name;
			mCategory = category;
			mDescription = description;
			// A null category array leaves the setting in no category.
			if(settingCategory != null)
			{
				for (int i = 0; i < settingCategory.Length; i++)
				{
					mCategories.Add(settingCategory[i]);
				}
			}
			mSupportedPersistor = supportedPersistor;
			mSupportGrid = true;
			mUITypeEditor = typeEditor;
			mAssembly = Assembly.GetCallingAssembly();
		}


		~LVSetting()
		{
		}


		[ComVisible(true)]
		virtual public PropertySpec PropertySpec
		{
			[ComVisible(true)]
			get{
				if (!mSupportGrid)
					return null;
				// Without a declared type the spec takes the runtime type of the current value.
				if (mType == null)
					return new PropertySpec(Name, mValue.GetType(), Category, Description);


                // Single and Int32 settings get the range of the domain validater as Up and
                // Bottom; e.g. a Single with neither editor nor converter gets
                // "RaltaLia.LVFloatTypeConverter, RaltaLia" and no range.
                switch (mType.FullName)
                {
                    case "System.Single":
                        if (mUITypeEditor != null)
                        {
                            return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(), mUITypeEditor,mTypeConverter, Up, Bottom);
                        }
						else if (mTypeConverter!=null && mTypeConverter !="")
						{
							// A converter without an editor passes the base UITypeEditor as the
							// editor so the range can still be given.
							return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(),typeof(UITypeEditor), mTypeConverter,Up, Bottom);
						}
						else
						{
							return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(), "","RaltaLia.LVFloatTypeConverter, RaltaLia");
						}
                    case "System.Int32":
                        if (mUITypeEditor != null)
                        {
                            return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(), mUITypeEditor,mTypeConverter,Up, Bottom);
                        }
						else if (mTypeConverter!=null && mTypeConverter !="")
						{
							return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(), typeof(UITypeEditor),mTypeConverter, Up, Bottom);
						}
						else
						{
							return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(), "", "RaltaLia.LVIntTypeConverter, RaltaLia");
						}

					default:
						// Other types with neither editor nor converter get a plain spec carrying
						// only the grid default.
						if (mUITypeEditor == null)
						{
							if (mTypeConverter!=null && mTypeConverter !="")
							{
								return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(),typeof(UITypeEditor), mTypeConverter, Up, Bottom);
							}
							else
							{
								return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue());
							}
						}
						else if (mUITypeEditor != null)
						{
							return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(), mUITypeEditor,mTypeConverter, Up, Bottom);
						}
						else
						{
							return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue());
						}
				
				}
			}
		}
	
	    [ComVisible(true)]
		public int Id
		{
			[ComVisible(true)]
			get{return mId;}
		}

		[ComVisible(true)]
		public object Tag
		{
			[ComVisible(true)]
			get{return mTag;}
			[ComVisible(true)]
			set{mTag = value;}
		}

		

	
		[ComVisible(true)]
		virtual public Object Value
		{
			[ComVisible(true)]
			get{return mValue;}
			[ComVisible(true)]
			set{
				// The old value is taken before validation so the event can report both values.
				Object oldValue = mValue;
				// Validation comes before the store: a validater that throws leaves mValue
				// unchanged and raises no event.
				ValidateValue(value);
				mValue = value;
				if (SettingChanged!=null)
				{
                    // Handlers receive string forms only; a null value stays null rather than
                    // becoming an empty string.
                    SettingChanged(this, new LVSettingEventArgs(oldValue == null ? null : oldValue.ToString(), value == null ? null : value.ToString()));
                }
			}
		}
	    
        [ComVisible(true)]
        public void SetValue(Object val)
		{
			// Stores the value without running the validaters or raising SettingChanged.
			mValue = val;
		}

		[ComVisible(true)]
		public Object Bottom
		{
			[ComVisible(true)]
			get
			{
				// Reads the first LVDomainValidater in the array; null when there is none.
				if (mValidaters != null)
				{
					for (int i = 0; i < mValidaters.Length; i++)
					{
						if (mValidaters[i] as LVDomainValidater != null)
						return ((LVDomainValidater)mValidaters[i]).Bottom;
					}
				}
				return null;
			}
			[ComVisible(true)]
			set
			{
				if (mValidaters != null)
				{
					// Unlike the getter, the setter writes to every LVDomainValidater in the
					// array.
					for (int i = 0; i < mValidaters.Length; i++)
					{
						if (mValidaters[i] as LVDomainValidater != null)
							((LVDomainValidater)mValidaters[i]).Bottom = value;
					}
				}
			}
		}

		[ComVisible(true)]
		public Object Up
		{
			[ComVisible(true)]
			get
			{
				if (mValidaters != null)
				{
					for (int i = 0; i < mValidaters.Length; i++)
					{
						if (mValidaters[i] as LVDomainValidater != null)
							return ((LVDomainValidater)mValidaters[i]).Up;
					}
				}
				return null;
			}
			[ComVisible(true)]
			set
			{
				if (mValidaters != null)
				{
					for (int i = 0; i < mValidaters.Length; i++)
					{
						if (mValidaters[i] as LVDomainValidater != null)
							((LVDomainValidater)mValidaters[i]).Up = value;
					}
				}
			}
		}
	
		[ComVisible(true)]
		public override string ToString()
		{
			// Goes through the virtual Value, so a combo box setting prints its element value
			// rather than its key.
			return Value == null ? null : Value.ToString();
		}


		[ComVisible(true)]
		virtual public Int32 ToInt()
        {
            // Unboxing cast: a Value boxed as another type, such as a Double, throws
            // InvalidCastException.
            return (Int32)Value;
        }

		[ComVisible(true)]
		virtual public Single ToFloat()
		{
			return (Single)Value;
		}


		[ComVisible(true)]
		public IPersistor[] Persistors
		{
			[ComVisible(true)]
			get{return mSupportedPersistor;}
		}


		[ComVisible(true)]
		public string Name
		{
			[ComVisible(true)]
			get
			{
				// Example: key "Gain" with no translation and NameAdd " 2" gives "!_Gain 2".
				string	txt = LVLanguage.GetText(mName, mAssembly);
				if (txt == "")
					txt = "!_" + mName;
				txt = txt + nameAdd;
				return txt;
			}
		}
		[ComVisible(true)]
		public string NameAdd
		{
			[ComVisible(true)]
			get
			{
				return nameAdd;
			}
			[ComVisible(true)]
			set
			{
				nameAdd = value;
			}
		}

		[ComVisible(true)]
		public string Category
		{
			[ComVisible(true)]
			get
			{
				string txt = LVLanguage.GetText(mCategory, mAssembly);
				if (txt == "")
					txt = "!_" + mCategory;

				return txt;
			}
		}


		[ComVisible(true)]
		public string Description
		{
			[ComVisible(true)]
			get
			{
				string txt = LVLanguage.GetText(mDescription, mAssembly);
				if (txt == "")
					txt = "!_" + mDescription;
				return txt;
			}
		}


        [ComVisible(true)]
        virtual public Object GetValueForUI()
        {
            return Value;
        }


		[ComVisible(true)]
		public void Parse(string val)
		{
			// Enum types are parsed through Enum.Parse, which is case-sensitive here.
			if (mType.IsEnum)
				Value = Enum.Parse(mType, val);
			else
			{
				switch (mType.FullName)
				{
					case "System.String":
						Value = val;
						break;
					case "System.Int32":
						Value = Int32.Parse(val);
						break;
					case "System.Int64":
						Value = Int64.Parse(val);
						break;
					case "System.Single":
						// Both comma and dot become the culture's decimal separator, so "2.5" and
						// "2,5" read as 2.5 in any culture; a thousands separator is turned into a
						// decimal separator too.
						val = val.Replace(",",Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator); 
						val = val.Replace(".",Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator); 
						Value = Single.Parse(val);
						break;
					case "System.Double":
						// Double, unlike Single, is parsed with the current culture as the text
						// stands.
						Value = Double.Parse(val);
						break;
					case "System.Boolean":
						Value = Boolean.Parse(val);
						break;
					default:
						// The message names the setting's own class and the declared type that has
						// no parser.
						throw new NotImplementedException("Assignation of " + GetType().FullName + " of type " + mType.FullName + " from a string representation is not implemented.");
				}
			}
		}


        [ComVisible(true)]
        virtual public void SetValueFromUI(object val)
        {
            Value = val;
        }


		[ComVisible(true)]
		public bool IsInCategory(LVSettingCategory settingCategory)
		{
			for (int i = 0; i < mCategories.Count; i++)
			{
				// Categories match by Name, so two category objects with the same name count as
				// one.
				if (settingCategory.Name == ((LVSettingCategory)mCategories[i]).Name)
					return true;
			}
			return false;
		}


		[ComVisible(true)]
		public static void SetStateSetting(PropertyBag bag, bool disable, LVSetting setting)
		{
			
			for (int i = 0; i < bag.Properties.Count; i++)
			{
				// Properties are matched on the translated Name and Category, and only the first
				// match is changed.
				if (bag.Properties[i].Name == setting.Name && bag.Properties[i].Category == setting.Category)
				{
					// The attribute array is replaced, so any other attribute the property had is
					// dropped.
					if (disable)
						bag.Properties[i].Attributes = new Attribute[]{ System.ComponentModel.ReadOnlyAttribute.Yes };
					else
						bag.Properties[i].Attributes = new Attribute[]{ System.ComponentModel.ReadOnlyAttribute.No};
					return;
				}
			} 
		}


		[method: ComVisible(true)]
		public event EventHandler SettingChanged;
		#endregion



		
		#region Class Specifics
		/// <summary>
		///     Validates the given value and either accepts or rejects it.
		/// </summary>
		/// <remarks>
		///     This is a template method.  If subclassers need to perform specific
		///     validation before any supplied test is done, they override this and
		///     call the base implementation at the end.
		/// </remarks>
		/// <param name="value">The object to validate.</param>
		protected virtual void ValidateValue(object value)
		{
			// Validaters run in array order; a null array means no checks.
			if (mValidaters != null)
			{
				for (int i = 0; i < mValidaters.Length; i++)
				{
					mValidaters[i].Validate(value);
				}
			}
		}


        /// <summary>
        /// Retourne la valeur par défaut pour les grilles de propriétés. La valeur est retournée
        /// <lu>
        ///     <li>
        ///         Null : La valeur par défaut provient du source :  le membre [program]Settings n'implantera pas la méthode DefaultValue et son attribut à
        ///         <c>null</c>.  Ce comportement donnera, pour la majorité, le résultat attendu... à moins que la propriété ne soit pas un type de base.
        ///     </li>
        ///     <li>
        ///         Valeur donnée : Tout autre cas.  mUseDefaultValueInGrid = true pour activer le retour de la valeur compilée en
        ///         <value>dans la variable mValue</value>
        ///         .
        ///     </li>
        /// </lu>
        /// </summary>
        protected object GetGridDefaultValue()
        {
            object temp;
            if (mUseDefaultValueInGrid)
                temp = mValue;
            else
                temp = null;
            return temp;
        }
		#endregion
    }

	[TypeConverter(typeof(LVComboBoxSettingConverter))]
	internal class LVComboBoxSetting : LVSetting
	{
		#region Class Specifics
		/// <summary>
		/// Key and value pairs: mValue holds a key, and Value shows the value paired with it.
		/// </summary>
		protected LVSettingElement[] mElement;

		public LVComboBoxSetting(object value, int id, string name, string category, string description, Type type, LVSettingElement[] element, LVSettingCategory[] settingCategory, IPersistor[] supportedPersistor, IValidater[] validationTests)
		{
			mValidaters = validationTests;
			// mElement is filled before Value is assigned because the Value setter searches it.
			mElement = element;
			Value = value;
			mId = id;
			mName = name;
			mType = type;
			mCategory = category;
			mDescription = description;
			if( settingCategory != null ){
				for (int i = 0; i < settingCategory.Length; i++)
				{
					mCategories.Add( settingCategory[ i ] );
				}
			}
			mSupportedPersistor = supportedPersistor;
			mAssembly = Assembly.GetCallingAssembly();
		}


		public LVComboBoxSetting(object value, int id, string name, string category, string description, Type type, LVSettingCategory[] settingCategory, IPersistor[] supportedPersistor, IValidater[] validationTests)
		{
			mValidaters = validationTests;
			// Each enum member becomes its own key and value.
			mElement = LVComboBoxSettingConverter.ConvertEnumToElementArray(type);
			Value = value;
			mId = id;
			mName = name;
			mType = type;
			mCategory = category;
			mDescription = description;
			if( settingCategory != null ){
				for (int i = 0; i < settingCategory.Length; i++)
				{
					mCategories.Add( settingCategory[ i ] );
				}
			}
			mSupportedPersistor = supportedPersistor;
			mAssembly = Assembly.GetCallingAssembly();
		}


		public LVComboBoxSetting(object value, int id, string name, string category, string description, Type type, string[] str, LVSettingCategory[] settingCategory, IPersistor[] supportedPersistor, IValidater[] validationTests)
		{
			mValidaters = validationTests;
			mElement = new LVSettingElement[str.Length];
			for (int i = 0; i < str.Length; i++)
			{
				// Each string is both key and value.
				mElement[i] = new LVSettingElement(str[i], str[i]);
			}
			Value = value;
			mId = id;
			mName = name;
			mType = type;
			mCategory = category;
			mDescription = description;
			if( settingCategory != null ){
				for (int i = 0; i < settingCategory.Length; i++)
				{
					mCategories.Add( settingCategory[ i ] );
				}
			}
			mSupportedPersistor = supportedPersistor;
			mAssembly = Assembly.GetCallingAssembly();
		}
		#endregion
		
		#region Class Implementation
		[ComVisible(true)]
		virtual public object Key
		{
			[ComVisible(true)]
			get
			{
				// The raw stored key; the setter goes through the base Value, so it is validated
				// and raises SettingChanged.
				return mValue;
			}
			[ComVisible(true)]
			set
			{
				base.Value = value;
			}
		}


		[ComVisible(true)]
		public override object Value
		{
			[ComVisible(true)]
			get
			{
				// Returns the value of the first element whose key equals mValue, or null when
				// none matches.
				object o = null;
				for (int i = 0; i < mElement.Length; i++)
				{
					if( object.Equals( mValue, mElement[ i ].Key ) )
					{
						o = mElement[ i ].Value;
						break;
					}
				}
				return o;
			}
			[ComVisible(true)]
			set
			{
				// The validaters see the element value here and the key again in the base setter;
				// a value that matches no element stores a null key.
				ValidateValue( value );
				base.Value = GetKeyFromValue( value );
			}
		}
	
	
		[ComVisible(true)]
		public int GetIndexFromValue( object val )
		{
			// -1 when no element has that value.
			int i = -1;
			for (int j = 0; j < mElement.Length; j++)
			{
				if (val.Equals(mElement[j].Value))
				{
					i = j;
					break;
				}
			}
			return i;
		}


		[ComVisible(true)]
		public void SetValueFromIndex( int index )
		{
			// An index outside the element list leaves the setting unchanged.
			if( index >= 0 && index < mElement.Length )
			{
				base.Value = mElement[ index ].Key;
			}
		}
		#endregion



		[ComVisible(true)]
		override public PropertySpec PropertySpec
		{
			[ComVisible(true)]
			get
			{
				// Without a declared type the spec uses the key's runtime type and no converter.
				if(mType == null)
					return new PropertySpec(Name, mValue.GetType(), Category, Description, GetGridDefaultValue());

				// The grid's drop-down then comes from LVComboBoxSettingConverter.
				return new PropertySpec(Name, mType, Category, Description, GetGridDefaultValue(), "", "RaltaLia.LVComboBoxSettingConverter, RaltaLia");
			}
		}
	

        [ComVisible(true)]
        public override object GetValueForUI()
        {
            // The drop-down shows the key's translated description, or the key's ToString when no
            // translation exists; a key that matches no element shows as null.
            if (Key == null)
                return null;
            string k = LVDescGetter.GetTranslateDesc(Key);
            if (k == string.Empty)
            {
                k = Key.ToString();
            }
            return k;
        }


        [ComVisible(true)]
        public override void SetValueFromUI(object val)
        {
            // The grid hands back the displayed text, which is turned back into a key.
            Key = FindKeyFromText((string)val);
        }


		/// <summary>
		/// Clear the Categories.
		/// </summary>
		[ComVisible(true)]
		public void ClearCategories()
        { 
            mCategories.Clear(); 
        }


        virtual protected object FindKeyFromText(string text)
        {
            // Translated descriptions are tried first, then each element value's ToString.
            for (int i = 0; i < mElement.Length; i++)
            {   
                if (text == LVDescGetter.GetTranslateDesc(mElement[i].Key))
                {
                    return mElement[i].Key; 
                }
            }

            for (int i = 0; i < mElement.Length; i++)
            {   
                if (text == mElement[i].Value.ToString())
                {
                    return mElement[i].Key; 
                }
            }

            // Text matching neither pass yields string.Empty, which the Key setter then stores as
            // the key.
            return string.Empty;
        }
		

		protected object GetKeyFromValue( object value )
		{
			// Null when no element holds that value.
			object o = null;
			for (int i = 0; i < mElement.Length; i++)
			{
				if( value.Equals( mElement[ i ].Value ) )
				{
					o = mElement[ i ].Key;
					break;
				}
			}
			return o;
		}
	}

	/// <summary>
	/// Summary description for LVComboBoxSettingConverter.
	/// </summary>
	internal class LVComboBoxSettingConverter: StringConverter
	{
		[ComVisible(true)]
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		[ComVisible(true)]
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Property types named List1 and List2 supply their own item lists; every other type
			// is listed as an enum.
			if(context.PropertyDescriptor.PropertyType.Name=="List1")
			{
				return new StandardValuesCollection(List1.listOfItems);
			}
			else if(context.PropertyDescriptor.PropertyType.Name=="List2")
			{
				return new StandardValuesCollection(List2.listOfItems);
			}
			return new StandardValuesCollection(ConvertEnumToStringArray(context.PropertyDescriptor.PropertyType));
		}


		[ComVisible(true)]
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		[ComVisible(true)]
		public static string[] ConvertEnumToStringArray( Type type )
		{
			// Values come in the order Enum.GetValues returns them.
			Array enums = Enum.GetValues( type );
			string[] str = new string[ enums.Length ];
			for (int i = 0; i < enums.Length; i++)
			{
				// Each member shows its translated description, or its name when no translation
				// exists.
				string k = LVDescGetter.GetTranslateDesc(enums.GetValue(i));
				if (k == string.Empty)
					k = enums.GetValue(i).ToString();
				str[ i ] = k;
			}
			return str;
		}


		[ComVisible(true)]
		public static LVSettingElement[] ConvertEnumToElementArray( Type type )
		{
			Array enums = Enum.GetValues( type );
			LVSettingElement[] elem = new LVSettingElement[ enums.Length ];
			for (int i = 0; i < enums.Length; i++)
			{
				// Key and value are the same enum member, as in the enum constructor of
				// LVComboBoxSetting.
				elem[ i ] = new LVSettingElement( enums.GetValue( i ), enums.GetValue( i ) );
			}
			return elem;
		}
	}
}
