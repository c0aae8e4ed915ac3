namespace RaltaLia.Settings
{
    /// <summary>
    /// Collection of ExpandableSetting items. After adding items, call PropagateSettingParent so
    /// each child gets its parent.
    /// </summary>
    interface ISettingCollection
    {
        /// <summary>
        /// Add Setting
        /// </summary>
        /// <param name="setting"></param>
        void Add(ExpandableSetting setting);
        
        /// <summary>
        /// Remove Setting with ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool RemoveWithID(string id);

        /// <summary>
        /// Remove setting
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        bool Remove(ExpandableSetting setting);

        /// <summary>
        /// Propagate the setting Parent
        /// </summary>
        void PropagateSettingParent();
    }
}
