/*
 * Converts float settings between text and values for a property grid, and moves them up or down
 * by fixed steps. Text typed by the user goes through ConvertFrom: StringAjusteToFloat calls
 * ValidateString to keep only number characters, then swaps the decimal separator to the current
 * culture's one. The parsed result is clamped to the ValidationAttribute bounds before the base
 * SingleConverter parses it. ConvertTo formats with the attribute's Format, and MouseWheel hands
 * Step and Validate to StepHelper so that wheel changes are stepped and then normalised.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

namespace RaltaLia.Settings
{
    /// <summary>
    /// Converter pour les nombres à virgule
    /// </summary>
    internal class FloatTypeConverter : SingleConverter, IStepConverter, IValidator
    {
        #region Enumeration d'implementations
        /// <summary>
        /// Méthode MouseWheel
        /// </summary>
        /// <param name="delta"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="ctrl"></param>
        /// <param name="modifier"></param>
        public void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier modifier)
        {

            // Step and Validate are passed as delegates so that StepHelper can compute the next
            // value and then normalise it through this converter's own rules.
            StepHelper.MouseWheel(delta, ctrl, modifier, new StepOperation(Step), new ValidateOperation(Validate));
        }

        /// <summary>
        /// Méthode Step
        /// </summary>
        /// <param name="val"></param>
        /// <param name="step"></param>
        /// <param name="nbSteps"></param>
        /// <returns></returns>
        public object Step(object val, object step, int nbSteps)
        {
            // Both the value and the step must be boxed floats; for example val 1.5, step 0.25 and
            // nbSteps 3 give 1.5 + 0.75 = 2.25, and a negative nbSteps steps downward.
            if (val is float && step is float)
                return (float)val + (float)step * nbSteps;
            throw new Exception("Mauvais Type");
        }

        /// <summary>
        /// Validation
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="modifier"></param>
        /// <returns></returns>
        public object Validate(object obj, SettingModifier modifier)
        {
            // Rounding applies only when the modifier asks for the format to affect the stored
            // value; otherwise the value comes back unchanged.
            if (modifier.FormatAffectInternal)
            {
                float val = (float)obj;

                if (obj is float)
                {
                    try
                    {
                        if (modifier.Format != null && modifier.Format != "")
                        {
                            // The value makes a round trip through its display format so that it
                            // keeps only the shown precision, for example 3.14159 with "0.00"
                            // becomes "3.14" and then 3.14.
                            string s = ((float)obj).ToString(modifier.Format);
                            val = float.Parse(s);
                            return val;
                        }
                    }
                    catch
                    {
                    }
                }

            }
            // This is reached when the format is empty or absent, when rounding is not requested,
            // or when the formatted text fails to parse; the empty catch sends that last case here
            // too.
            return obj;
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// Converti repecté en string
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The filtered text is never empty, because StringAjusteToFloat replaces an empty
                // result with "0".
                string newString = StringAjusteToFloat((string)value);

                try
                {
                    float res;
                    try
                    {
                        // Text that survives filtering but is still not a number, such as "1e" or
                        // "-", parses to 0 here.
                        res = float.Parse(newString);

                    }
                    catch
                    {
                        res = 0;
                    }

                    // If reading the attribute throws, for example because there is no context,
                    // the outer catch passes the original, unfiltered input to the base converter.
                    ValidationAttribute attribute = (ValidationAttribute)context.PropertyDescriptor.Attributes[(typeof(ValidationAttribute))];
                    if (attribute != null)
                    {
                        // The value is clamped into [Bottom, Up]; with Bottom 0 and Up 10, an
                        // input of "12" becomes 10 and "-3" becomes 0.
                        if (res < (float)attribute.Bottom)
                            res = (float)attribute.Bottom;
                        if (res > (float)attribute.Up)
                            res = (float)attribute.Up;

                        // The text is rebuilt from the clamped float only when an attribute
                        // exists; without one the base converter parses the filtered text.
                        newString = res.ToString();
                    }
                }
                catch
                {
                    return base.ConvertFrom(context, culture, value);
                }
                return base.ConvertFrom(context, culture, newString);
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Ajuste les chiffres à virgule pour le converter
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private string StringAjusteToFloat(string s)
        {
            string newChaine;
            string newChaine2;
            string separator;

            newChaine = ValidateString(s);
            newChaine2 = "";

            // The separator comes from CurrentCulture, not from the culture argument given to
            // ConvertFrom.
            separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            if (newChaine == "")
                newChaine = "0";

            // Either '.' or ',' typed by the user is mapped to the culture's separator, for
            // example "1,5" becomes "1.5" under a '.' culture. Cultures that use another separator
            // keep the text as filtered.
            if (separator == ".")
            {
                newChaine2 = newChaine.Replace(",", ".");
            }
            else if (separator == ",")
            {
                newChaine2 = newChaine.Replace(".", ",");
            }
            else
            {
                newChaine2 = newChaine;
            }

            return newChaine2;
        }

        /// <summary>
        /// Validation d'une string
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private string ValidateString(string s)
        {
            // The two flags minusZeroPossible and lessCharPossible are never changed below, so a
            // '-' at position 0 is always kept. Every 'e' or 'E' is also always kept.
            bool minusZeroPossible;
            bool exponantCharPossible;
            bool lessCharPossible;
            string retour;
            bool pointUsed;
            char[] charArray;

            minusZeroPossible = true;
            exponantCharPossible = true;
            lessCharPossible = true;
            retour = "";
            pointUsed = false;
            charArray = s.ToCharArray();

            for (int i = 0; i < charArray.Length; i++)
            {
                // A minus is kept only as the very first character; elsewhere it is dropped unless
                // it directly follows an exponent letter, so "5-3" becomes "53".
                if (minusZeroPossible && charArray[i] == '-' && i == 0)
                    retour += charArray[i];
                else if (lessCharPossible && exponantCharPossible && (charArray[i] == 'E' || charArray[i] == 'e'))
                {
                    retour += charArray[i];
                    // A sign right after the exponent letter is copied, and the index is advanced
                    // so that the sign is not looked at again.
                    if (charArray.Length > i + 1 && (charArray[i + 1] == '-' || charArray[i + 1] == '+'))
                    {
                        i++;
                        retour += charArray[i];
                    }

                }
                else if (!pointUsed && exponantCharPossible && (charArray[i] == '.' || charArray[i] == ','))
                {
                    retour += charArray[i];
                    pointUsed = true;
                }
                else if (charArray[i] == '0' || charArray[i] == '1' || charArray[i] == '2' || charArray[i] == '3' ||
                 charArray[i] == '4' || charArray[i] == '5' || charArray[i] == '6' || charArray[i] == '7' || charArray[i] == '8' || charArray[i] == '9')
                {
                    retour += charArray[i];
                }
            }

            return retour;
        }

        /// <summary>
        /// Converti la valeur en une string
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context,
                             CultureInfo culture, object value,
                             Type destinationType)
        {
            // Without a context or property descriptor there is no attribute, so formatting falls
            // back to the base SingleConverter.
            ValidationAttribute attribute = (context != null && context.PropertyDescriptor != null) ? (ValidationAttribute)context.PropertyDescriptor.Attributes[(typeof(ValidationAttribute))] : null;
            if (value is float && attribute != null)
            {
                // When the attribute has a non-empty Format, that formatted string is returned
                // without looking at destinationType. Leading spaces that the format produces are
                // trimmed.
                if (attribute.Format != null && attribute.Format != "")
                {
                    return ((float)value).ToString(attribute.Format).TrimStart(' ');
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);

        }
        #endregion
    }
}
