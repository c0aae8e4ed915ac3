/*
 * Shows a SettingCollection in a property grid as "[n]", where n counts only the items whose
 * descriptor is browsable; every other value or target type is left to ExpandableObjectConverter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace RaltaLia.Settings
{
    /// <summary>
    /// Converter pour les collection
    /// </summary>
    internal class SettingCollectionConverter : ExpandableObjectConverter
    {

        #region Overriden Methods
        /// <summary>
        /// Conversion en String
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context,
                                        System.Globalization.CultureInfo culture,
                                        object value, Type destType)
        {

            //si conversion en String
            if (destType == typeof(string))
            {
                //si valeur est une SettingCollection
                Type type = value.GetType();
                // The generic type definition is compared so that any SettingCollection<T>
                // matches, whatever its T.
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(SettingCollection<>))
                {
                    int count = 0;
                    for (int i = 0; i < ((CollectionBase)value).Count; i++)
                    {

                        // Descriptors are looked up by position through the collection's string
                        // indexer. An item without a descriptor, such as one with a duplicate Id,
                        // is not counted.
                        PropertyDescriptor item = ((ISetting)value).GetModifier(i.ToString());
                        if (item != null)
                        {
                            if (((ISetting)value).GetModifier(i.ToString()).IsBrowsable)
                                count++;
                        }
                    }
                    // For example, three items with one set to Visible false display as "[2]".
                    return "[" + (count).ToString() + "]";

                }
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion
    }
}
