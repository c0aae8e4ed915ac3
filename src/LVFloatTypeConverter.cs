using System;
using System.Globalization;
using System.Reflection;
using RaltaLia.Localization;

namespace RaltaLia
{
    /// <summary>
    /// Convert Object from or to Float32
    /// </summary>
    internal class LVFloatTypeConverter : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// One message box per converter instance, reused for every failed parse so repeated bad
        /// input does not stack up new windows.
        /// </summary>
        LVErrorMessageBox lvmb;

        /// <summary>
        /// Constructor
        /// </summary>
        public LVFloatTypeConverter()
            : base()
        {
            lvmb = new LVErrorMessageBox("");
        }

        /// <summary>
        /// Convert from given object to float format
        /// </summary>
        /// <param name="context"></param>
        /// <param name="info"></param>
        /// <param name="value"></param>
        /// <returns>Converted object</returns>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo info, object value)
        {
            if (value.GetType() == typeof(string))
            {
                // Text is filtered first, so parsing fails only on leftovers such as a lone "-" or
                // a lone "." that contain no digits.
                string str = StringAjusteToFloat((string)value);
                float temp = 0;

                try
                {
                    // float.Parse uses the current culture, which is why the separator was
                    // rewritten to that culture's one beforehand.
                    temp = float.Parse(str);
                }
                catch
                {
                    // On failure the previous value is read back through the context's property
                    // descriptor, so the grid keeps the old float. The property must hold a float.
                    object previousValue = context.PropertyDescriptor.GetValue(context.Instance);

                    temp = (float)previousValue;

                    // Once the user closes the box it is disposed, so a fresh one is built.
                    if (lvmb.IsDisposed)
                    {
                        lvmb = new LVErrorMessageBox("");
                    }
                    // Skipped while a box is already showing, keeping a single error window.
                    if (!lvmb.Visible)
                    {
                        lvmb.Message = LVLanguage.GetText("LKEY_SET_2", Assembly.GetExecutingAssembly());
                        lvmb.Show();
                    }

                }

                return temp;

            }
            else
            {
                return base.ConvertFrom(context, info, value);
            }
        }

        /// <summary>
        /// Determine if we can convert the object
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Analyser les données en entrée et n'en garder que les caractères d'un float,
        /// avec le séparateur décimal de la culture courante.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private string StringAjusteToFloat(string s)
        {
            string validated = ValidateString(s);
            string decimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Text with no digits or sign at all, such as "abc", becomes "0" and sets the value to
            // zero instead of showing the error.
            if (validated == "")
            {
                validated = "0";
            }

            // Either separator may be typed; it is mapped to the culture's one, e.g. "3,5" becomes
            // "3.5" under a "." culture.
            if (decimalSeparator == ".")
            {
                validated = validated.Replace(",", ".");
            }
            else if (decimalSeparator == ",")
            {
                validated = validated.Replace(".", ",");
            }

            return validated;
        }

        /// <summary>
        /// Keeps '-' only as the first character, all digits, and only the first '.' or ','. Later
        /// separators are dropped, e.g. "-1.2,3x" gives "-1.23".
        /// </summary>
        private string ValidateString(string s)
        {
            bool negativOn = true;
            bool PointBeAllowed = true;

            string valide = "";

            bool pointisDone = false;

            char[] s2 = s.ToCharArray();

            for (int i = 0; i < s2.Length; i++)
            {
                if (negativOn && s2[i] == '-' && i == 0)
                {
                    valide = valide + s2[i];
                }
                else
                {
                    if (!pointisDone)
                    {
                        if (PointBeAllowed)
                        {
                            if (s2[i] == '.' || s2[i] == ',')
                            {
                                valide = valide + s2[i];
                                pointisDone = true;
                            }
                            else if (s2[i] == '0' || s2[i] == '1' || s2[i] == '2' || s2[i] == '3' || s2[i] == '4' || s2[i] == '5' || s2[i] == '6' || s2[i] == '7' || s2[i] == '8' || s2[i] == '9')
                            {
                                valide = valide + s2[i];
                            }
                        }
                    }
                    else if (s2[i] == '0' || s2[i] == '1' || s2[i] == '2' || s2[i] == '3' || s2[i] == '4' || s2[i] == '5' || s2[i] == '6' || s2[i] == '7' || s2[i] == '8' || s2[i] == '9')
                    {
                        valide = valide + s2[i];
                    }
                }
            }
            return valide;
        }
    }
}
