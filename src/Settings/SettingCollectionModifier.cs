/*
 * Describes one item of a SettingCollection as a PropertyDescriptor, so that a property grid can
 * list the item as a property of the collection. The descriptor keeps the item's Id, not its
 * position. Index finds the item again by a linear scan, so Name, GetValue and the attributes
 * follow the item when others are inserted or removed. Attributes are rebuilt on each read from
 * the item's display texts and the descriptor's flags. Each flag setter raises the collection's
 * refresh notification only when the value actually changes.
 */
using System;
using System.ComponentModel;

namespace RaltaLia.Settings
{
    /// <summary>
    /// Modifier des collections
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SettingCollectionModifier<T> : PropertyDescriptor, IDisposable where T : ExpandableSetting
    {
        #region Fields
        /// <summary>
        /// Collection modifier
        /// </summary>
        private SettingCollection<T> collection;
        /// <summary>
        /// Identifier
        /// </summary>
        private string id = "";
        /// <summary>
        /// Index
        /// </summary>
        private int Index
        {
            get
            {
                // The scan costs O(n) each time Name, GetValue or PropertyType is read, and it
                // returns -1 when no item has this Id.
                for (int i = 0; i < this.collection.Count; i++)
                {
                    T setting = this.collection[i] as T;
                    if (setting.Id == id)
                        return i;
                }
                return -1;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="coll"></param>
        /// <param name="index"></param>
        /// <param name="id"></param>
        public SettingCollectionModifier(SettingCollection<T> coll, int index, string id) : base("#" + index.ToString(), null)
        {
            this.collection = coll;
            this.id = id;
        }
        #endregion

        #region Collection Elements Attributes
        /// <summary>
        /// Attributs de l'élément
        /// </summary>
        /// <returns></returns>
        private Attribute[] GetAttributes()
        {

            System.Collections.Generic.List<Attribute> attributes = new System.Collections.Generic.List<Attribute>();

            int index = this.Index;
            // When the item is no longer found, the descriptor has no attributes at all.
            if (index >= 0 && index < collection.Count)
            {
                // Display name, category and description are added only when non-empty, so the
                // grid's defaults are used otherwise.
                if (((T)(collection[index])).GeneralDisplayName != "")
                    attributes.Add(new DisplayNameAttribute(collection[index].GeneralDisplayName));

                if (((T)(collection[index])).GeneralCategory != "")
                    attributes.Add(new CategoryAttribute(collection[index].GeneralCategory));
                if (((T)(collection[index])).GeneralDescription != "")
                    attributes.Add(new DescriptionAttribute(collection[index].GeneralDescription));
                // An EditorAttribute is added only when both the editor type and its base type are
                // set.
                if (this.typeEditor != null && this.typeEditorBase != null)
                {
                    attributes.Add(new EditorAttribute(this.typeEditor, this.typeEditorBase));
                }

                // SettingCollection.GetProperties reads this value through IsBrowsable to decide
                // whether the item is listed.
                attributes.Add(new BrowsableAttribute(visible));
                attributes.Add(new ReadOnlyAttribute(readOnly));
                attributes.Add(new LocalizableAttribute(localizable));
                if (serializable)
                    attributes.Add(new SerializableAttribute());
                // A TypeConverterAttribute for ExpandableSettingConverter is added only when a
                // TypeConverter type has been set.
                if (this.typeConverter != null)
                    attributes.Add(new TypeConverterAttribute(typeof(ExpandableSettingConverter)));
            }
            return attributes.ToArray();
        }

        public override AttributeCollection Attributes
        {
            get
            {
                return new AttributeCollection(this.GetAttributes());
            }
        }
        #endregion


        #region Implementation de l'Interface I.Dispose
        protected bool disposed = false;

        /// <summary>
        /// Only sets the disposed flag; no resource is released here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // Note disposing has been done.
                disposed = true;
            }
        }
        #endregion

        #region Overriden members
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return this.collection.GetType();
            }
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored. The item is read from the stored collection at
            // its current position, and the collection returns null when the item is not found.
            return this.collection[Index];
        }

        public override bool IsReadOnly
        {
            get { return this.readOnly; }
        }

        public override string Name
        {
            get
            {
                // For example, an item that moves to position 2 after an earlier item is removed
                // becomes "#2".
                return "#" + Index.ToString();
            }
        }

        public override Type PropertyType
        {
            get
            {
                T element = this.collection[Index];
                return element.GetType();
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override void SetValue(object component, object value)
        {
        }


        private bool readOnly = false;
        /// <summary>
        /// Accesseur du champ pour l'élément
        /// </summary>
        public bool ReadOnly
        {
            get { return this.readOnly; }
            set
            {
                if (this.readOnly != value)
                {
                    this.readOnly = value;
                    // The refresh is raised only when the flag changes, which makes the grid
                    // rebuild the descriptor's attributes. The same pattern is used by the setters
                    // below.
                    this.collection.SendRefreshNotification();
                }
            }
        }


        private bool visible = true;

        /// <summary>
        /// Accesseur du champ pour la visibilité de l'attribut
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    this.collection.SendRefreshNotification();
                }
            }
        }

        private bool localizable;

        /// <summary>
        /// Accesseur du champ pour la propriété Localizable de l'élément
        /// </summary>
        public bool Localizable
        {
            get { return this.localizable; }
            set
            {
                if (this.localizable != value)
                {
                    this.localizable = value;
                    this.collection.SendRefreshNotification();
                }
            }
        }

        private Type typeConverter;
        /// <summary>
        /// Accesseur du champ pour le converter de l'élément
        /// </summary>
        public Type TypeConverter
        {
            get { return this.typeConverter; }
            set
            {
                if (this.typeConverter != value)
                {
                    this.typeConverter = value;
                    this.collection.SendRefreshNotification();
                }
            }

        }
        private Type typeEditor;
        /// <summary>
        /// Accesseur du champ pour l'éditeur de l'élément
        /// </summary>
        public Type TypeEditor
        {
            get { return this.typeEditor; }
            set
            {
                if (this.typeEditor != value)
                {
                    this.typeEditor = value;
                    this.collection.SendRefreshNotification();
                }
            }

        }

        private Type typeEditorBase;

        public Type TypeEditorBase
        {
            get { return this.typeEditorBase; }
            set
            {
                if (this.typeEditorBase != value)
                {
                    this.typeEditorBase = value;
                    this.collection.SendRefreshNotification();
                }
            }

        }

        /// <summary>
        /// Accesseur du champ par type de converter de l'élément
        /// </summary>
        public TypeConverter Converter
        {
            // A new converter instance is created through the type's parameterless constructor on
            // each read. It returns null when no type is set or the type has no such constructor.
            get
            {
                if (this.typeConverter == null)
                    return null;

                object val = null;
                System.Reflection.ConstructorInfo CInfo = this.typeConverter.GetConstructor(new Type[] { });
                if (CInfo != null)
                    val = CInfo.Invoke(new object[] { });

                return (TypeConverter)val;
            }
        }

        /// <summary>
        /// When true, GetAttributes adds a SerializableAttribute to the item's attributes.
        /// </summary>
        private bool serializable = false;
        /// <summary>
        /// Accesseur du champ pour la sérialisation de l'élément
        /// </summary>
        public bool Serializable
        {
            get { return this.serializable; }
            set
            {
                if (this.serializable != value)
                {
                    this.serializable = value;
                    this.collection.SendRefreshNotification();
                }
            }

        }
        #endregion
    }
}
