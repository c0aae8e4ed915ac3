using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing.Design;


namespace RaltaLia.Settings
{
    /// <summary>
    /// Converter pour les paramètres de type "Extensible"
    /// </summary>
    internal class ExpandableSettingConverter : ExpandableObjectConverter
    {
        #region Overriden Methods
        /// <summary>
        /// Méthode de conversion d'un object en objet de destination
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
            // Shows the setting's own summary text in the collapsed grid row.
            if (destType == typeof(string) && value is ExpandableSetting)
            {
                ExpandableSetting theValue = (ExpandableSetting)value;
                return theValue.GeneralDisplayValue;
            }

            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion
    }
}
