/*
 * Property-grid category attribute whose key is turned into display text through ResourceHelper.
 */
using System;
using System.ComponentModel;

namespace WeifenLuo.WinFormsUI.Docking
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string key)
            : base(key)
        {
        }

        /// <summary>
        /// CategoryAttribute calls this with the key, and a null result leaves the key itself as
        /// the category name.
        /// </summary>
        protected override string GetLocalizedString(string key)
        {
            return ResourceHelper.GetString(key);
        }
    }
}
