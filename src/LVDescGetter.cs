/*
 * Returns the text of the DescriptionAttribute placed on an enum member, either as written or used
 * as a key for a localized string. A non-enum value or a member without the attribute gives an
 * empty string. A null argument fails at GetType.
 */
using System;
using System.Reflection;
using System.ComponentModel;


namespace RaltaLia
{
    internal class LVDescGetter
    {
        #region Constructeur

        protected LVDescGetter()
        {
        }

        #endregion

        //Pour récupérer la description associée à l'énumération
        [System.Runtime.InteropServices.ComVisible(true)]
        public static string GetDesc(object value)
        {

            Type tp = value.GetType();
            if(!tp.IsEnum)
                return "";
            // The member is found through its name. A value with no named member, such as a
            // combination of flags, makes GetName return null.
            FieldInfo fi = tp.GetField(Enum.GetName(tp, value));
            object[] attributes = fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if(attributes.Length > 0)
            {
                DescriptionAttribute da = (DescriptionAttribute)attributes[0];
                return da.Description;
            }
            return "";
        }



        //Pour récupérer la description associée à l'énumération
        //et traduire la chaine grace a la table de description
        [System.Runtime.InteropServices.ComVisible(true)]
        public static string GetTranslateDesc(object Value)
        {

            Type tp = Value.GetType();
            if (!tp.IsEnum)
                return "";
            FieldInfo fi = tp.GetField(Enum.GetName(tp, Value));
            object[] attributes = fi.GetCustomAttributes(typeof(DescriptionAttribute), false);



            if (attributes.Length > 0)
            {
                DescriptionAttribute da = (DescriptionAttribute)attributes[0];
                // The description serves as the translation key and is looked up in the enum's own
                // assembly, not in this one.
                return RaltaLia.Localization.LVLanguage.GetText(da.Description, Value.GetType().Assembly);
            }
            return "";
        }


    }

}
