/*
 * Exposes one named property of a Setting object as a PropertyDescriptor whose metadata lives in
 * mutable fields instead of fixed attributes. The constructor reads that property's attributes by
 * reflection into the fields, and Attributes rebuilds a fresh attribute set from them on every
 * read, so changes made through the setters show up at once. Value reads and writes reach the
 * setting through reflection; writes are wrapped or clamped to Bottom and Up, then SetValue fires
 * the registered value-changed handler, which validates and raises SettingsChanged. Copy and Paste
 * move the whole state through a SettingCopy, and StepHelper turns wheel steps into bounded Value
 * writes.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace RaltaLia.Settings
{
    /// <summary>
    /// Describes one property of one setting; the setting and property name fixed at construction
    /// decide which value GetValue and SetValue reach, whatever component argument a caller passes.
    /// </summary>
    public class SettingModifier : PropertyDescriptor, IDisposable
    {
        /// <summary>
        /// Name of the reflected property on setting; also the fallback display name and the key
        /// passed to ShouldWriteSetting.
        /// </summary>
        string propertyName;
        /// <summary>
        /// Set by Dispose; nothing else in this class reads it.
        /// </summary>
        protected bool disposed = false;
        protected string description = "";
        private string category = "";
        private string displayName = "";
        private string stringClass = "";
        private string categoryKey = "";
        private string nameKey = "";
        private string descriptionKey = ""; 
        private string format = "";
        /// <summary>
        /// True makes out-of-range writes wrap to the opposite bound, false clamps them to the
        /// nearer one.
        /// </summary>
        private bool loopStep = true;
        private bool formatAffectInternal = true;
        /// <summary>
        /// Starts as an empty array rather than null, so the Length checks in the setter and in
        /// GetAttributes work before any assignment.
        /// </summary>
        private object[] allowedEnumValues = new object[0];
        /// <summary>
        /// Target object; it must be non-null before any notifying setter runs, because each one
        /// calls its SendRefreshNotification.
        /// </summary>
        private Setting setting;
        private bool readOnly;
        private bool visible;
        private bool localizable;
        private int order;
        /// <summary>
        /// Converter type resolved from TypeConverterAttribute; the Converter property instantiates
        /// it on demand.
        /// </summary>
        private Type typeConverter;
        private Type typeEditor;
        private Type typeEditorBase;
        private Type validationType;
        /// <summary>
        /// Bottom and up are the inclusive bounds for Value; if either is null the IComparable
        /// branch of the Value setter skips range handling, and StepHelper does nothing.
        /// </summary>
        private object bottom;
        private object up;
        /// <summary>
        /// Step sizes used by StepHelper, fine when Ctrl is held and coarse otherwise; both must be
        /// set for stepping to happen.
        /// </summary>
        private object coarseStep;
        private object fineStep;
        private bool reloadable;
        private bool reloadableAttr;
        private bool serializable;
        /// <summary>
        /// Value that ResetValue writes back; null means no reset is offered.
        /// </summary>
        private object defaultValue;

        /// <summary>Bootstrap constructor, uses reflection to get attributes off setting's property.</summary>
        /// <param name="setting"></param>
        /// <param name="name"></param>
        public SettingModifier(Setting setting,  string name)
            : base(name, AttributesFromReflection(name, setting))
        {
            // Assigned before InitFromAttributes, because attribute handlers such as SetCategory
            // call setting.SendRefreshNotification and would fail on a null setting.
            this.setting = setting;
            this.propertyName = name;
            InitFromAttributes();
            // Registers OnValueChanged for the setting, so every SetValue call, which invokes this
            // handler, ends in GenerateValueChangedEvent.
            AddValueChanged(setting, OnValueChanged);
        }

        /// <summary>This creates SettingCopy that is a duplicate of this object that can be serialized.</summary>
        /// <returns></returns>
        public SettingCopy Copy()
        {
            // Value is read live from the setting through reflection rather than from a stored
            // field.
            SettingCopy cp = new SettingCopy(this.propertyName);
            cp.Bottom = this.bottom;
            cp.Category = this.category;
            cp.CategoryKey = this.categoryKey;
            cp.CoarseStep = this.coarseStep;
            cp.DefaultValue = this.defaultValue;
            cp.Description = this.description;
            cp.DescriptionKey = this.descriptionKey;
            cp.DisplayName = this.displayName;
            cp.FineStep = this.fineStep;
            cp.Format = this.format;
            cp.Localizable = this.localizable;
            cp.LoopStep = this.loopStep;
            cp.NameKey = this.nameKey;
            cp.Order = this.order;
            cp.ReadOnly = this.readOnly;
            cp.Reloadable = this.reloadable;
            cp.ReloadableAttr = this.reloadableAttr;
            cp.StringsClass = this.stringClass;            
            cp.TypeConverter = this.typeConverter;            
            cp.Up = this.up;
            cp.ValidationType = this.validationType;
            cp.Visible = this.visible;
            cp.Serializable = this.serializable;
            cp.Value = GetValue(setting);
            cp.AllowedEnumValues = this.allowedEnumValues;
            cp.TypeEditor = this.typeEditor;
            cp.TypeEditorBase = this.typeEditorBase;

            return cp;
        }

        /// <summary>Sets this object setting to the given copy.</summary>
        /// <param name="copyFrom"></param>
        public void Paste(SettingCopy copyFrom)
        {
            // Writes straight to the fields, so none of the per-property refresh notifications
            // fire here; only the SetValue step triggers the change handler and its refresh.
            this.bottom = copyFrom.Bottom;
            this.category = copyFrom.Category;
            this.categoryKey = copyFrom.CategoryKey;
            this.coarseStep = copyFrom.CoarseStep;
            this.defaultValue = copyFrom.DefaultValue;
            this.description = copyFrom.Description;
            this.descriptionKey = copyFrom.DescriptionKey;
            this.displayName = copyFrom.DisplayName;
            this.fineStep = copyFrom.FineStep;
            this.format = copyFrom.Format;
            this.localizable = copyFrom.Localizable;
            this.loopStep = copyFrom.LoopStep;
            this.nameKey = copyFrom.NameKey;
            this.order = copyFrom.Order;
            this.readOnly = copyFrom.ReadOnly;
            this.reloadable = copyFrom.Reloadable;
            this.reloadableAttr = copyFrom.ReloadableAttr;
            this.stringClass = copyFrom.StringsClass;
            this.typeConverter = copyFrom.TypeConverter;
            this.up = copyFrom.Up;
            this.validationType = copyFrom.ValidationType;
            this.visible = copyFrom.Visible;
            this.serializable = copyFrom.Serializable;
            // Runs between the field writes: the handler it fires validates with the converter
            // type already pasted, but still sees the old enum values and editor types that are
            // assigned below.
            SetValue(setting, copyFrom.Value);            
            this.allowedEnumValues = copyFrom.AllowedEnumValues;
            this.typeEditor = copyFrom.TypeEditor;
            this.typeEditorBase = copyFrom.TypeEditorBase;
        }

        /// <summary>
        /// Collects the attributes declared directly on the property (inherit false) to seed the
        /// base descriptor. It must be static because arguments to a base constructor call cannot
        /// use the instance. A setting with no property of that name makes GetCustomAttributes run
        /// on null and throw.
        /// </summary>
        protected static Attribute[] AttributesFromReflection(string name, Setting setting)
        {
            PropertyInfo tempProp = setting.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);

            object[] temp = tempProp.GetCustomAttributes(false);

            List<Attribute> resultingAttributes = new List<Attribute>();

            foreach (object attrobj in temp)
            {
                if (attrobj is Attribute)
                {
                    resultingAttributes.Add((Attribute)attrobj);
                }
            }

            return resultingAttributes.ToArray();
        }

        protected void InitFromAttributes()
        {
            // Repeats the reflection lookup now that setting and propertyName are assigned, and
            // loads the same attributes into the fields.
            PropertyInfo tempProp = setting.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);

            object[] temp = tempProp.GetCustomAttributes(false);

            AssignAttributeToVar(temp);
        }

        private void AssignAttributeToVar(Object[] attributes)
        {
            // Matches by exact runtime type, so subclasses of these attributes are ignored and
            // unknown attributes are skipped; when a type appears twice, the later one wins.
            foreach (object o in attributes)
            {
                if (o.GetType() == typeof(BrowsableAttribute))
                {
                    this.visible = ((BrowsableAttribute)o).Browsable;                    
                }
                else if (o.GetType() == typeof(LocalizableAttribute))
                {
                    this.localizable = ((LocalizableAttribute)o).IsLocalizable;                 
                }
                else if (o.GetType() == typeof(ReadOnlyAttribute))
                {
                    this.readOnly = ((ReadOnlyAttribute)o).IsReadOnly;                    
                }
                else if (o.GetType() == typeof(CategoryAttribute))
                {
                    // Goes through SetCategory, so a differing category also raises a refresh
                    // notification on the setting.
                    SetCategory(((CategoryAttribute)o).Category);                    
                }
                else if (o.GetType() == typeof(DisplayNameAttribute))
                {
                    SetDisplayName(((DisplayNameAttribute)o).DisplayName);                    
                }
                else if (o.GetType() == typeof(DescriptionAttribute))
                {
                    SetDescription(((DescriptionAttribute)o).Description);               
                }
                else if (o.GetType() == typeof(TranslationAttribute))
                {
                    this.stringClass = ((TranslationAttribute)o).StringsClass;
                    this.order = ((TranslationAttribute)o).Order;
                    this.categoryKey = ((TranslationAttribute)o).CategoryKey;
                    this.nameKey = ((TranslationAttribute)o).NameKey;
                    this.descriptionKey = ((TranslationAttribute)o).DescriptionKey;
                }
                else if (o.GetType() == typeof(ValidationAttribute))
                {
                    this.validationType = ((ValidationAttribute)o).Type;                    
                    this.bottom = ((ValidationAttribute)o).Bottom;
                    this.up = ((ValidationAttribute)o).Up;
                    this.format = ((ValidationAttribute)o).Format;
                    // Uses the LoopStep and FormatAffectInternal setters rather than the fields,
                    // so these two also notify when they change.
                    this.LoopStep = ((ValidationAttribute)o).LoopStep;
                    this.FormatAffectInternal = ((ValidationAttribute)o).FormatAffectInternal;
                }
                else if (o.GetType() == typeof(TypeConverterAttribute))
                {                    
                    // Type.GetType returns null when the stored name cannot be resolved, which
                    // leaves Converter null and disables converter-based comparison and
                    // validation.
                    this.typeConverter = Type.GetType(((TypeConverterAttribute)o).ConverterTypeName);                    
                }
                else if (o.GetType() == typeof(StepAttribute))
                {
                    this.CoarseStep = ((StepAttribute)o).CoarseStep;
                    this.FineStep = ((StepAttribute)o).FineStep;
                }
                else if (o.GetType() == typeof(SerializableAttribute))
                {
                    // The attribute carries no flag; its presence alone marks the property
                    // serializable.
                    this.serializable = true;
                }
                else if (o.GetType() == typeof(DefaultValueAttribute))
                {
                    this.defaultValue = ((DefaultValueAttribute)o).Value;
                }
                else if (o.GetType() == typeof(AllowedEnumValuesAttribute))
                {
                    this.allowedEnumValues = ((AllowedEnumValuesAttribute)o).AllowedValues;
                }
                else if (o.GetType() == typeof(EditorAttribute))
                {
                    // GetAttributes emits an EditorAttribute again only if both names resolve to
                    // types.
                    this.typeEditor = Type.GetType(((EditorAttribute)o).EditorTypeName);
                    this.typeEditorBase = Type.GetType(((EditorAttribute)o).EditorBaseTypeName);
                }
                else if (o.GetType() == typeof(ReloadableAttribute))
                {
                    this.reloadable = ((ReloadableAttribute)o).Reloadable;
                    this.reloadableAttr = ((ReloadableAttribute)o).ReloadableAttr;
                }
            }
        }

        /// <summary>
        /// Setting the array loads the given attributes into the fields, as the constructor does;
        /// getting it returns a set rebuilt from the current field values.
        /// </summary>
        protected override Attribute[] AttributeArray
        {
            set
            {
                AssignAttributeToVar(value);
            }
            get
            {
                 return GetAttributes();
            }            
        }

        /// <summary>
        /// Category and Description are added only when non-empty. DisplayName is added in practice
        /// always, because it falls back to propertyName. Browsable, ReadOnly, Localizable,
        /// Translation and Step are always present; Validation, TypeConverter, DefaultValue,
        /// AllowedEnumValues and Editor are added only when their values are set.
        /// </summary>
        private Attribute[] GetAttributes()
        {
            List<Attribute> attributesList = new List<Attribute>();

            if (Category != "")
            {
                attributesList.Add(new CategoryAttribute(category));
            }

            if (DisplayName != "")
            {
                attributesList.Add(new DisplayNameAttribute(DisplayName));
            }

            if (Description != "")
            {
                attributesList.Add(new DescriptionAttribute(description));
            }

            attributesList.Add(new BrowsableAttribute(visible));
            attributesList.Add(new ReadOnlyAttribute(readOnly));
            attributesList.Add(new LocalizableAttribute(localizable));

            if (serializable)
            {
                attributesList.Add(new SerializableAttribute());
            }
            
            attributesList.Add(new TranslationAttribute(stringClass, order, categoryKey, nameKey, descriptionKey));

            if (this.validationType != null)
            {
                attributesList.Add(new ValidationAttribute(this.validationType, this.bottom, this.up, this.format, this.loopStep, this.formatAffectInternal));
            }

            attributesList.Add(new StepAttribute(coarseStep, fineStep));

            if (typeConverter != null)
            {
                attributesList.Add(new TypeConverterAttribute(typeConverter));
            }

            if (defaultValue != null)
            {
                attributesList.Add(new DefaultValueAttribute(defaultValue));
            }

            if (allowedEnumValues != null && allowedEnumValues.Length > 0)
            {
                attributesList.Add(new AllowedEnumValuesAttribute(allowedEnumValues));
            }

            if (typeEditor != null && typeEditorBase != null)
            {
                attributesList.Add(new EditorAttribute(typeEditor, typeEditorBase));
            }

            return attributesList.ToArray();
        }
     
        /// <summary>
        /// Builds a new collection on each read, so setter changes appear on the next query.
        /// </summary>
        public override AttributeCollection Attributes
        {
            get
            {
                AttributeCollection attributeCollection = new AttributeCollection(GetAttributes());

                return attributeCollection;
            }
        }

        /// <summary>
        /// Only flips the flag; the value-changed handler added in the constructor stays
        /// registered.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;                
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Events.
        private SettingsHandler ce;

        // The event.
        public event SettingsHandler SettingsChanged { add { ce += value; } remove { ce -= value; } }

        /// <summary>
        /// Reached through the handler that SetValue invokes after each write; the base class
        /// handles its part first, then the change is validated and announced.
        /// </summary>
        protected override void OnValueChanged(object sender, EventArgs args)
        {
            base.OnValueChanged(sender, args);
            GenerateValueChangedEvent();
        }

        /// <summary>This call is made internal so that the Setting class can decide when to call this.</summary>
        internal void GenerateValueChangedEvent()
        {
            // If the converter implements IValidator and changes the current value, the corrected
            // value is written through Value, whose SetValue re-enters this method. The early
            // return leaves the event and refresh to that nested pass.
            if (Converter != null)
            {
                if (Converter.GetType().GetInterfaces().Contains(typeof(IValidator)))
                {
                    object value = Value; //To make validation address all state in value, which has changed if at this point...
                    object temp = ((IValidator)Converter).Validate(value, this);

                    // Equals compares by content, and the chain ends only once Validate returns a
                    // value equal to its input.
                    if (!temp.Equals(value))
                    {
                        Value = temp;
                        return;
                    }
                }
            }

            if (ce != null)
            {
                // Subscribers receive the setting as sender; this descriptor travels in the event
                // args.
                ce(setting, new SettingEventArgs(this));
            }

            // Marks this property for writing, then asks the setting to refresh.
            setting.ShouldWriteSetting(propertyName);
            setting.SendRefreshNotification();           
        }

        /// <summary>
        /// Returns a new array with newAttribute appended and leaves the input untouched; for
        /// example, two attributes in give three out, with the new one at index 2.
        /// </summary>
        protected Attribute[] AddAttribute(Attribute[] attributes, Attribute newAttribute)
        {
            Attribute[] tempAttr = new Attribute[attributes.Length + 1];

            for (int i = 0; i < attributes.Length; i++)
            {
                tempAttr[i] = attributes[i];
            }

            tempAttr[attributes.Length] = newAttribute;

            return tempAttr;
        }

        /// <summary>Sets whether or not this property is read-only.</summary>
        public bool ReadOnly
        {
            set 
            {
                // Like the other notifying setters below, this raises the setting's refresh only
                // when the stored value actually changes.
                if (this.readOnly != value)
                {
                    this.readOnly = value;
                    this.setting.SendRefreshNotification();
                }                
            }
            get { return readOnly; }
        }

        /// <summary>Sets whether or not this property is visible on the screen.</summary>
        public bool Visible
        {
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    this.setting.SendRefreshNotification();
                }      
            }
            get { return visible; }
        }

        /// <summary>Sets whether or not this property is visible to translation tools.</summary>
        public bool Localizable
        {
            set
            {
                if (this.localizable != value)
                {
                    this.localizable = value;
                    this.setting.SendRefreshNotification();
                } 
            }
            get { return localizable; }
        }

        internal void SetCategory(string category)
        {
            if (this.category != category)
            {
                this.category = category;
                this.setting.SendRefreshNotification();
            }
        }

        /// <summary>Changes the name of the category this property is in.</summary>
        /// <param name="cat"></param>
        /// <param name="key"></param>
        public void ChangeCategory(string cat, string key)
        {
            // Writes both fields directly, without the refresh that SetCategory would raise.
            this.category = cat;
            this.categoryKey = key;            
        }

        /// <summary>Changes the name of the category this property is in.</summary>
        /// <param name="cat"></param>
        /// <param name="key"></param>
        /// <param name="order"></param>
        public void ChangeCategory(string cat, string key, int order)
        {            
            this.order = order;
            string temp = "";

            // Adds one leading carriage return per order step: order 2 and "Display" store
            // "\r\rDisplay", while zero or a negative order adds none. The key is stored without a
            // prefix.
            for (int i = 0; i < order; i++)
            {
                temp = temp + "\r";
            }

            this.category = temp + cat;
            this.categoryKey = key;
        }

        /// <summary>Category this property is in.</summary>
        public override string Category
        {
            get
            {
                return category;
            }
        }

        public void SetDisplayName(string displayName)
        {
            if (this.displayName != displayName)
            {
                this.displayName = displayName;
                this.setting.SendRefreshNotification();
            }
        }

        /// <summary>Readable name displayed to the UI. Defaults to the name of the setting.</summary>
        public override string DisplayName  
        {            
            // An empty display name falls back to propertyName; a property named Speed with no
            // DisplayNameAttribute shows as Speed.
            get { return displayName != "" ? displayName : propertyName; }
        }

        public void SetDescription(string description)
        {
            if (this.description != description)
            {
                this.description = description;
                this.setting.SendRefreshNotification();
            }
        }

        public override string Description
        {
            get { return description; }
        }

        public string StringsClass
        {
            set 
            {
                if (stringClass != value)
                {
                    this.stringClass = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return stringClass; }
        }

        public string CategoryKey
        {
            set
            {
                if (categoryKey != value)
                {
                    this.categoryKey = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return categoryKey; }
        }

        public string NameKey
        {
            set
            {
                if (nameKey != value)
                {
                    this.nameKey = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return nameKey; }
        }

        public string DescriptionKey
        {
            set
            {
                if (descriptionKey != value)
                {
                    this.descriptionKey = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return descriptionKey; }
        }

        public int Order
        {
            set
            {
                if (order != value)
                {
                    this.order = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return order; }
        }

        public Type TypeConverter
        {
            set
            {
                if (typeConverter != value)
                {
                    this.typeConverter = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return typeConverter; }
        }

        public Type TypeEditor
        {
            set
            {
                if (typeEditor != value)
                {
                    this.typeEditor = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return typeEditor; }
        }

        public Type TypeEditorBase
        {
            set
            {
                if (typeEditorBase != value)
                {
                    this.typeEditorBase = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return typeEditorBase; }
        }

        public TypeConverter Converter
        {
            get
            {
                // Creates a fresh converter on every read from its public parameterless
                // constructor, so repeated reads give distinct instances; without such a
                // constructor the result is null.
                if (typeConverter == null)
                {
                    return null;
                }
                else
                {
                    Object converter = null;
                    ConstructorInfo c = typeConverter.GetConstructor(new Type[] { });

                    if (c != null)
                    {
                        converter = c.Invoke(new Object[] { });
                    }

                    // The type must derive from TypeConverter or this cast throws.
                    return (TypeConverter)converter;
                }
            }
        }        

        public Type ValidationType
        {
            set
            {
                if (validationType != value)
                {
                    this.validationType = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return validationType; }
        }

        public object Bottom
        {
            set
            {
                // Uses != on object, which compares references, so two separately boxed equal
                // numbers count as a change and still notify; Up, CoarseStep, FineStep and
                // DefaultValue behave the same way.
                if (bottom != value)
                {
                    this.bottom = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return bottom; }
        }

        public object Up
        {
            set
            {
                if (up != value)
                {
                    this.up = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return up; }
        }

        public String Format
        {
            set
            {
                if (format != value)
                {
                    this.format = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return format; }
        }

        public bool LoopStep
        {
            set
            {
                if (loopStep != value)
                {
                    this.loopStep = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return loopStep; }
        }

        public bool FormatAffectInternal
        {
            set
            {
                if (formatAffectInternal != value)
                {
                    this.formatAffectInternal = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return formatAffectInternal; }
        }

        public Object CoarseStep
        {
            set
            {
                if (coarseStep != value)
                {
                    this.coarseStep = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return coarseStep; }
        }

        public Object FineStep
        {
            set
            {
                if (fineStep != value)
                {
                    this.fineStep = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return fineStep; }
        }

        public object[] AllowedEnumValues
        {
            set
            {
                // The notification is skipped only when both arrays are empty; any other
                // assignment replaces the array and notifies.
                bool same = true;

                if (allowedEnumValues.Length != value.Length)
                {
                    same = false;
                }
                else
                {
                    for (int i = 0; i < value.Length && i < allowedEnumValues.Length; i++)
                    {
                        same = false;
                    }
                }

                if (!same)
                {
                    this.allowedEnumValues = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return allowedEnumValues; }
        }

        public bool Reloadable
        {
            set
            {
                if (reloadable != value)
                {
                    this.reloadable = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return reloadable; }
        }

        public bool ReloadableAttr
        {
            set
            {
                if (reloadableAttr != value)
                {
                    this.reloadableAttr = value;
                    this.setting.SendRefreshNotification();
                }
            }
            get { return reloadableAttr; }
        }

        //Serialization of this property.  Though this is our own serialization attribute.
        public bool Serializable {
            get { return serializable; }
            set
            {
                if (serializable != value)
                {
                    this.serializable = value;
                    this.setting.SendRefreshNotification();
                }
            }
        } 

        // Default Value Property by name is supported by the Property Grid.
        public object DefaultValue
        {
            get { return defaultValue; }
            set
            {
                if (defaultValue != value)
                {
                    this.defaultValue = value;
                    this.setting.SendRefreshNotification();
                }
            }
        }

        public object Value
        {
            get
            {
                return GetValue(setting);
            }
            set
            {
                // Picks a comparator and a validator from the converter when it implements those
                // interfaces; each read of Converter constructs a new instance.
                object temp = value;
                IComparator comparator = null;
                IValidator validator = null;

                if (Converter != null)
                {
                    if (Converter.GetType().GetInterface(typeof(IComparator).FullName) != null)
                    {
                        comparator = (IComparator)Converter;
                    }
                    if (Converter.GetType().GetInterface(typeof(IValidator).FullName) != null)
                    {
                        validator = (IValidator)Converter;
                    }
                }                

                // With a comparator, the bounds are applied through it. With bottom 0 and up 10,
                // writing 12 gives 0 when loopStep wraps and 10 when it clamps; writing -1 gives
                // 10 or 0.
                if (comparator != null)
                {
                    if (loopStep)
                    {
                        if (comparator.Compare(temp, up) > 0) temp = bottom;
                        if (comparator.Compare(temp, bottom) < 0) temp = up;
                    }
                    else
                    {
                        if (comparator.Compare(temp, up) > 0) temp = up;
                        if (comparator.Compare(temp, bottom) < 0) temp = bottom;
                    }

                    if (validator != null) { temp = validator.Validate(temp, this); }

                    // Writes only when the adjusted value differs from the current one, so a write
                    // that lands on the same value fires no handler.
                    if (comparator.Compare(temp, Value) != 0) 
                    { 
                        SetValue(setting, temp);
                        setting.SendRefreshNotification();
                    }
                }
                else if (temp != null && temp.GetType().GetInterface(typeof(IComparable).FullName) != null &&
                         up != null && bottom != null)
                {
                    // Without a comparator, range handling needs an IComparable value and both
                    // bounds set. The value and bounds must share a type, because CompareTo
                    // implementations such as Double's throw for a different boxed type.
                    if (loopStep)
                    {
                        if (CompareComparable((IComparable)temp, (IComparable)up) > 0) temp = bottom;
                        if (CompareComparable((IComparable)temp, (IComparable)bottom) < 0) temp = up;
                    }
                    else
                    {
                        if (CompareComparable((IComparable)temp, (IComparable)up) > 0) temp = up;
                        if (CompareComparable((IComparable)temp, (IComparable)bottom) < 0) temp = bottom;
                    }                    
                    
                    if (validator != null) { temp = validator.Validate(temp, this); }

                    if (CompareComparable((IComparable)temp, (IComparable)Value) != 0) 
                    { 
                        SetValue(setting, temp);
                        setting.SendRefreshNotification();
                    }
                }
                else
                {                    
                    // Any other value is written unbounded and unvalidated here; an IValidator
                    // converter still checks it afterwards through the value-changed handler.
                    SetValue(setting, temp); 
                    setting.SendRefreshNotification();                    
                }
            }
        }

        private static int CompareComparable(IComparable a, IComparable b)
        {
            return a.CompareTo(b);
        }

        public string PropertyName { get { return propertyName; } }

        /// <summary>
        /// The wrapped setting's runtime type, which is also where the property is looked up.
        /// </summary>
        public override Type ComponentType
        {
            get { return setting.GetType(); }
        }

        public override bool IsReadOnly
        {
            get { return readOnly; }
        }

        /// <summary>
        /// Reports the runtime type of the current value, so it follows the value; a null value or
        /// a missing property gives object.
        /// </summary>
        public override Type PropertyType
        {
            get      
            {
                if (GetProperty(setting, propertyName) != null)
                {
                    return GetProperty(setting, propertyName).GetType();
                }

                return typeof(object);                
            }            
        }

        /// <summary>
        /// The comparison is by reference, so for a boxed value type the fresh box from Value never
        /// matches and any non-null default allows a reset; a null default never does.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            if (defaultValue == null)
            {
                return false;
            }
            else if (defaultValue != Value)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores component and always reads from setting.
        /// </summary>
        public override object GetValue(object component)
        {
            return GetProperty(setting, propertyName);
        }

        public override void ResetValue(object component)
        {
            if (CanResetValue(component))
            {
                // SetValue also targets setting, so the default goes to the wrapped setting and
                // fires the change handler.
                SetValue(component, defaultValue);
            }
        }

        public void ApplyDefaultValue()
        {
            ResetValue(setting);
        }

        /// <summary>
        /// Writes through reflection, then invokes the handler registered for setting with this
        /// descriptor as sender; the handler runs even when SetProperty found nothing writable.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            SetProperty(setting, propertyName, value);
            EventHandler eh = GetValueChangedHandler(setting);

            if (eh != null)
            {
                eh(this, new EventArgs());
            }
        }

        /// <summary>
        /// Decided by the serializable flag alone, not by whether the value differs from its
        /// default.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return serializable;
        }

        public override bool IsBrowsable
        {
            get { return visible; }
        }

        public override bool IsLocalizable
        {
            get { return localizable; }
        }

        /// <summary>
        /// Finds a public or non-public, static or instance property; returns null when it is
        /// missing, write-only or indexed, which callers treat like a null value.
        /// </summary>
        protected static Object GetProperty(Object obj, String property)
        {
            PropertyInfo p = obj.GetType().GetProperty(property,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);

            if (p != null && p.CanRead && p.GetIndexParameters().Length <= 0)
            {
                return (Object)p.GetValue(obj, null);
            }

            return null;
        }

        /// <summary>
        /// Does nothing for a missing, read-only or indexed property.
        /// </summary>
        protected static void SetProperty(Object obj, String property, Object val)
        {
            PropertyInfo p = obj.GetType().GetProperty(property,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);

            if (p != null && p.CanWrite && p.GetIndexParameters().Length <= 0)
            {
                p.SetValue(obj, val, null);
            }
        }
    }

    /// <summary>
    /// Turns wheel input into a bounded Value write; callers supply the step arithmetic and,
    /// optionally, comparison and validation delegates.
    /// </summary>
    internal static class StepHelper
    {
        public static void MouseWheel(int delta, bool ctrl, SettingModifier modifier, StepOperation step)
        {
            // A null compare delegate makes the main overload fall back to IComparable comparison.
            StepHelper.MouseWheel(delta, ctrl, modifier, step, null, null);
        }

        public static void MouseWheel(int delta, bool ctrl, SettingModifier modifier, StepOperation step, ValidateOperation validate)
        {
            StepHelper.MouseWheel(delta, ctrl, modifier, step, null, validate);
        }

        public static void MouseWheel(int delta, bool ctrl, SettingModifier modifier, StepOperation step, CompareOperation compare, ValidateOperation validate)
        {
            // Does nothing unless both bounds and both step sizes are set.
            if ((modifier.Up != null && modifier.Bottom != null) && (modifier.FineStep != null && modifier.CoarseStep != null))
            {
                object temp;

                // Delta is passed to step as the step count; for TimeConverter, value 1.0 with
                // coarse step 0.25 and delta 2 gives 1.5.
                if (ctrl)
                {
                    temp = step(modifier.Value, modifier.FineStep, delta);
                }
                else
                {
                    temp = step(modifier.Value, modifier.CoarseStep, delta);
                }

                // Wraps or clamps as the Value setter does, then assigns only a changed result;
                // the Value setter applies its own bounds and validation again.
                if (compare == null)
                {
                    if (modifier.LoopStep)
                    {
                        if (CompareComparable((IComparable)temp, (IComparable)modifier.Up) > 0) temp = modifier.Bottom;
                        if (CompareComparable((IComparable)temp, (IComparable)modifier.Bottom) < 0) temp = modifier.Up;
                    }
                    else
                    {
                        if (CompareComparable((IComparable)temp, (IComparable)modifier.Up) > 0) temp = modifier.Up;
                        if (CompareComparable((IComparable)temp, (IComparable)modifier.Bottom) < 0) temp = modifier.Bottom;
                    }

                    if (validate != null) { temp = validate(temp, modifier); }

                    if (CompareComparable((IComparable)temp, (IComparable)modifier.Value) != 0) { modifier.Value = temp; }
                }
                else
                {
                    // A supplied compare delegate replaces CompareComparable, so the bounds need
                    // not implement IComparable.
                    if (modifier.LoopStep)
                    {
                        if (compare(temp, modifier.Up) > 0) temp = modifier.Bottom;
                        if (compare(temp, modifier.Bottom) < 0) temp = modifier.Up;
                    }
                    else
                    {
                        if (compare(temp, modifier.Up) > 0) temp = modifier.Up;
                        if (compare(temp, modifier.Bottom) < 0) temp = modifier.Bottom;
                    }

                    if (validate != null) { temp = validate(temp, modifier); }

                    if (compare(temp, modifier.Value) != 0) { modifier.Value = temp; }
                }
            }
        }

        public static int CompareComparable(IComparable a, IComparable b)
        {
            return a.CompareTo(b);
        }
    }
}
