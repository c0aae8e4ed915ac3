/*
 * Holds ExpandableSetting items and shows each one to a property grid as its own property, through
 * one SettingCollectionModifier per item Id kept in settingTable. The CollectionBase hooks
 * (OnInsertComplete, OnRemoveComplete, OnSetComplete, OnClear) keep settingTable and the item
 * event subscriptions in step with the list. Refresh and deep-refresh events raised by items are
 * re-raised by the collection, and each structural change sends a deep refresh unless the Refresh
 * flag is off. ICustomTypeDescriptor.GetProperties returns the browsable modifiers in list order.
 * SettingCollectionModifier finds its item again by Id.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;

namespace RaltaLia.Settings
{
    public class SettingCollection<T> : CollectionBase, ISettingCollection, ICustomTypeDescriptor, ISetting where T : ExpandableSetting
    {
        /// <summary>
        /// When false, inserted items send no refresh notification and SendDeepRefreshNotification
        /// does nothing, which allows bulk changes without a stream of events.
        /// </summary>
        private bool refresh = true;
        private ISetting mySettingParent;
        /// <summary>
        /// Maps an item Id to its descriptor. An item inserted with an Id that is already present
        /// gets no descriptor and no event subscription.
        /// </summary>
        private Dictionary<string, SettingCollectionModifier<T>> settingTable = new Dictionary<string, SettingCollectionModifier<T>>();

        #region Implementation de l'interface ISetting

        public ISetting GetMySettingParent()
        {
            return (this.mySettingParent);
        }

        public void SetMySettingParent(ISetting parent)
        {
            this.mySettingParent = parent;
        }

        #endregion

        public SettingCollection()
        {
        }

        public void Add(T setting)
        {
            this.List.Add(setting);
        }

        /// <summary>
        /// Any exception from the underlying insert, such as an index out of range, is swallowed,
        /// so the item is simply not added.
        /// </summary>
        public void Insert(int index, T setting)
        {
            try
            {
                this.List.Insert(index, setting);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes only the first item with a matching Id and returns false when none matches.
        /// RemoveAt goes through OnRemoveComplete, which also drops the descriptor.
        /// </summary>
        public bool RemoveWithID(string id)
        {
            for (int i = 0; i < this.List.Count; i++)
            {
                T setting = (T)this.List[i];
                if (setting.Id == id)
                {
                    this.List.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public bool Remove(T setting)
        {
            return RemoveWithID(setting.Id);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the setting is not a T.
        /// </summary>
        public void Add(ExpandableSetting setting)
        {
            this.Add((T)setting);
        }

        public bool Remove(ExpandableSetting setting)
        {
            return RemoveWithID(setting.Id);
        }

        public void PropagateSettingParent()
        {
            // Each element is cast to Setting by the foreach.
            foreach (Setting setting in this.List)
                setting.PropagateSettingParent();
        }

        protected override void OnClear()
        {
            int count = this.List.Count;

            // Listeners are told before anything is removed, so they can still read the items.
            if (this.ClearingAllElements != null)
                this.ClearingAllElements(this, new EventArgs());

            // Items are unhooked and their descriptors disposed by hand because base.OnClear does
            // not call OnRemoveComplete for each element.
            for (int i = 0; i < this.List.Count; i++)
            {

                if (this.List[i] is T || typeof(T).IsAssignableFrom(this.List[i].GetType()))
                {
                    T elem = ((T)(this.List[i]));
                    string id = elem.Id;

                    (elem as Setting).RefreshNotification -= new EventHandler(ItemSetting_RefreshNotification);
                    (elem as ExpandableSetting).DestroyNotification -= new EventHandler(ItemSetting_DestroyNotification);
                    (elem as Setting).DeepRefreshNotification -= new EventHandler(ItemSetting_DeepRefreshNotification);

                    if (this.settingTable.ContainsKey(id))
                    {
                        this.settingTable[id].Dispose();
                        this.settingTable.Remove(id);
                    }
                }
            }
            base.OnClear();
            // Only one deep refresh is sent for the whole clear, after the list is empty.
            this.SendDeepRefreshNotification();
        }

        protected override void OnInsertComplete(int index, object value)
        {

            if (value is T || typeof(T).IsAssignableFrom(value.GetType()))
            {
                T elem = ((T)(value));
                // The item's parent is set even when its Id is a duplicate, although a duplicate
                // is not registered below.
                elem.SetMySettingParent(this);
                if (!(this.settingTable.ContainsKey(elem.Id)))
                {
                    // The descriptor stores the insertion index only for its initial base name;
                    // afterwards it finds the item by Id.
                    this.settingTable.Add(elem.Id, new SettingCollectionModifier<T>(this, index, elem.Id));

                    (elem as Setting).RefreshNotification += new EventHandler(ItemSetting_RefreshNotification);
                    (elem as ExpandableSetting).DestroyNotification += new EventHandler(ItemSetting_DestroyNotification);
                    (elem as Setting).DeepRefreshNotification += new EventHandler(ItemSetting_DeepRefreshNotification);

                    if (refresh)
                        elem.SendRefreshNotification();
                }
            }
            base.OnInsertComplete(index, value);

            // The deep refresh goes out before ElementInsertComplete. ElementInsertComplete is
            // raised for every T item, duplicates included.
            this.SendDeepRefreshNotification();
            if (value is T || typeof(T).IsAssignableFrom(value.GetType()))
            {
                if (this.ElementInsertComplete != null)
                {
                    T elem = ((T)(value));
                    this.ElementInsertComplete(this, new OnInsertEventArgs(elem.Id, index));
                }
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            if (value is T || typeof(T).IsAssignableFrom(value.GetType()))
            {
                T elem = ((T)(value));
                string id = elem.Id;

                (elem as Setting).RefreshNotification -= new EventHandler(ItemSetting_RefreshNotification);
                (elem as ExpandableSetting).DestroyNotification -= new EventHandler(ItemSetting_DestroyNotification);
                (elem as Setting).DeepRefreshNotification -= new EventHandler(ItemSetting_DeepRefreshNotification);

                if (this.settingTable.ContainsKey(id))
                {
                    this.settingTable[id].Dispose();
                    this.settingTable.Remove(id);
                }
            }
            base.OnRemoveComplete(index, value);

            this.SendDeepRefreshNotification();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // A replacement is handled as a removal followed by an insertion. The old Id's
            // descriptor is disposed and a new one is registered, which raises two deep refreshes
            // and one ElementInsertComplete.
            this.OnRemoveComplete(index, oldValue);
            this.OnInsertComplete(index, newValue);
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Raises RemoveElement only and leaves the list unchanged; the actual removal is left to
        /// the caller.
        /// </summary>
        public void OnRemoveElement(object value)
        {
            if (value is T || typeof(T).IsAssignableFrom(value.GetType()))
            {
                if (this.RemoveElement != null)
                {
                    T elem = ((T)(value));
                    this.RemoveElement(this, new OnRemoveEventArgs(elem.Id));
                }
            }
        }

        public T this[int index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing, and the setter silently
                // ignores it.
                if ((index >= 0) && (index < List.Count))
                    return (T)this.List[index];
                return default(T);
            }
            set
            {
                if ((index >= 0) && (index < List.Count))
                    this.List[index] = value;
            }
        }

        /// <summary>
        /// The string is read as a list position, not as an Id: "2" gives the descriptor of the
        /// third item. Non-numeric text throws a FormatException that is caught, so it returns
        /// null. A negative number makes the int indexer return null, and the resulting
        /// NullReferenceException is caught, so it also returns null.
        /// </summary>
        public SettingCollectionModifier<T> this[string index]
        {
            get
            {
                int id = 0;
                try
                {
                    id = Convert.ToInt32(index);

                    if (id < this.Count)
                    {
                        if (this.settingTable.ContainsKey(this[id].Id))
                        {
                            return this.settingTable[this[id].Id];
                        }

                    }
                }
                catch { }
                return null;
            }
        }

        public bool Refresh
        {
            get { return this.refresh; }
            set { this.refresh = value; }
        }

        public event EventHandler RefreshNotification;

        public event EventHandler DeepRefreshNotification;

        public PropertyDescriptor GetModifier(string id)
        {
            // SettingCollectionConverter calls this with i.ToString() to look up descriptors by
            // position.
            return this[id];
        }

        public void Translate()
        {
            for (int i = 0; i < this.Count; i++)
            {
                T elem = (T)(this[i] as T);
                elem.Translate();
            }
        }

        private void ItemSetting_RefreshNotification(object sender, EventArgs e)
        {
            if (this.RefreshNotification != null)
            {
                // The original item is passed on as the sender, so listeners can tell which
                // setting changed.
                this.RefreshNotification(sender, e);
            }
        }

        private void ItemSetting_DeepRefreshNotification(object sender, EventArgs e)
        {
            if (this.DeepRefreshNotification != null)
            {
                this.DeepRefreshNotification(sender, e);
            }
        }

        /// <summary>
        /// Unlike the deep refresh, this plain refresh is not gated by the Refresh flag.
        /// </summary>
        public void SendRefreshNotification()
        {
            if (this.RefreshNotification != null)
            {
                this.RefreshNotification(this, new EventArgs());
            }
        }

        public void SendDeepRefreshNotification()
        {
            if (!this.refresh) return;

            if (this.DeepRefreshNotification != null)
            {
                this.DeepRefreshNotification(this, new EventArgs());
            }
        }

        /// <summary>
        /// A destroyed item unhooks itself from the collection and loses its descriptor, so it no
        /// longer appears in GetProperties. The item itself is not removed from the list.
        /// </summary>
        private void ItemSetting_DestroyNotification(object sender, EventArgs e)
        {
            if (sender is T || typeof(T).IsAssignableFrom(sender.GetType()))
            {
                T elem = ((T)(sender));
                string id = elem.Id;

                (elem as Setting).RefreshNotification -= new EventHandler(ItemSetting_RefreshNotification);
                (elem as ExpandableSetting).DestroyNotification -= new EventHandler(ItemSetting_DestroyNotification);
                (elem as Setting).DeepRefreshNotification -= new EventHandler(ItemSetting_DeepRefreshNotification);

                if (this.settingTable.ContainsKey(id))
                {
                    this.settingTable[id].Dispose();
                    this.settingTable[id] = null;
                    this.settingTable.Remove(id);
                }

                // The item is used as the sender here as well.
                if (this.RefreshNotification != null)
                {
                    this.RefreshNotification(sender, e);
                }
            }
        }

        public event EventHandler ClearingAllElements;

        public event InsertComplete ElementInsertComplete;

        public event RemoveElementHandler RemoveElement;

        #region Statics
        public static SettingCollectionModifier<T> Modify(SettingCollection<T> col, int index)
        {
            // Looks up by position, the same way as the string indexer. It returns null when the
            // index is past the end or the item has no descriptor.
            if (index < col.Count)
            {
                if (col.settingTable.ContainsKey(col[index].Id))
                {
                    return col.settingTable[col[index].Id];
                }
            }
            return null;
        }

        #endregion

        #region Implementation du I.Dispose

        /// <summary>
        /// The disposed flag makes Dispose(bool) run only once: it disposes every descriptor and
        /// empties settingTable.
        /// </summary>
        protected bool disposed = false;

        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If this is s call to dispose,
                // dispose all managed resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    foreach (SettingCollectionModifier<T> modi in this.settingTable.Values)
                        modi.Dispose();
                    this.settingTable.Clear();
                }
                // Note disposing has been done.
                disposed = true;
            }
        }
        #endregion

        #region Implementation ICustomTypeDescriptor
        [DebuggerStepThrough]
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        [DebuggerStepThrough]
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        [DebuggerStepThrough]
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        [DebuggerStepThrough]
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        [DebuggerStepThrough]
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            // Only the first item is examined. Its descriptor is returned, and null is returned
            // when it has none or the list is empty.
            foreach (T o in this)
            {
                if (this.settingTable.ContainsKey(o.Id))
                    return this.settingTable[o.Id];
                return null;
            }
            return null;
        }

        [DebuggerStepThrough]
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        [DebuggerStepThrough]
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        [DebuggerStepThrough]
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor is owned by the collection itself, so the grid passes the
            // collection as the component to SettingCollectionModifier.GetValue.
            return this;
        }

        [DebuggerStepThrough]
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, and the same browsable set is returned.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            List<SettingCollectionModifier<T>> items = new List<SettingCollectionModifier<T>>();

            // Visibility comes from each descriptor's BrowsableAttribute, which
            // SettingCollectionModifier builds from its Visible flag.
            foreach (T setting in (List))
            {
                if (settingTable.ContainsKey(setting.Id))
                {
                    if (settingTable[setting.Id].IsBrowsable)
                        items.Add(settingTable[setting.Id]);
                }
            }
            return new PropertyDescriptorCollection(items.ToArray());
        }
        #endregion
    }

    #region Events
    /// <summary>
    /// Carries the Id of the inserted item and the list position it was inserted at.
    /// </summary>
    public class OnInsertEventArgs : EventArgs
    {
        private string id;
        private int index;

        public OnInsertEventArgs(string id, int index)
        {
            this.id = id;
            this.index = index;
        }

        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }
    }

    /// <summary>
    /// Carries the Id of the item that is about to be removed.
    /// </summary>
    public class OnRemoveEventArgs : EventArgs
    {
        private string id;

        public OnRemoveEventArgs(string id)
        {
            this.id = id;
        }
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
    }
    #endregion
}
