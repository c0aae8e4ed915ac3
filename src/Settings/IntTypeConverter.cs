/*
 * Edits an int setting. MouseWheel hands Step to StepHelper. ConvertFrom reads lenient text and
 * clamps it to a ValidationAttribute's Bottom and Up range. ConvertTo formats the value with that
 * attribute's Format.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace RaltaLia.Settings
{
    internal class IntTypeConverter : Int32Converter, IStepConverter
    {
        public void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier modifier)
        {
            StepHelper.MouseWheel(delta, ctrl, modifier, new StepOperation(Step));
        }

        public object Step(object val, object step, int nbSteps)
        {
            if ((val is int) && (step is int))
            {
                // No range check or wrap-around here; Bottom and Up apply only when text is
                // converted.
                return (int)val + (int)step * nbSteps;
            }
            else throw new Exception("Mauvais Type");
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                string sig = (string)value;
                char[] str = sig.ToCharArray();
                sig = "";
                // Keeps a leading '-', keeps digits, drops everything else and stops at the first
                // '.' or ',': "-1a2.7" becomes "-12". Text with no digits becomes "0".
                for (int i = 0; i < str.Length; i++)
                {

                    if ((str[i] == '-') && (i == 0)) sig += str[i];
                    if (str[i] == '0' || str[i] == '1' || str[i] == '2' || str[i] == '3' || str[i] == '4'
                        || str[i] == '5' || str[i] == '6' || str[i] == '7' || str[i] == '8' || str[i] == '9') sig += str[i];
                    if (str[i] == '.' || str[i] == ',') break;
                }

                if (sig == "") sig = "0";
                // A lone "-", a number beyond int range, a Bottom or Up that is not an int, or a
                // null context throws here, and the catch hands the original text to the base
                // parser.
                try
                {
                    int val = int.Parse(sig);
                    ValidationAttribute it = (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)];
                    if (it != null)
                    {
                        if (val < (int)(it.Bottom)) val = (int)(it.Bottom);
                        if (val > (int)(it.Up)) val = (int)(it.Up);
                        sig = val.ToString();
                        return base.ConvertFrom(context, culture, sig);
                    }
                }
                catch
                {
                    return base.ConvertFrom(context, culture, value);
                }
            }
            // Without a ValidationAttribute, control falls through to the base parser with the
            // original, uncleaned text, so "12abc" is not read as 12.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            ValidationAttribute it = (context != null && context.PropertyDescriptor != null) ? (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)] : null;

            if ((value is int) && it != null && (it.Format != null) && (it.Format != ""))
            {
                string ss = ((int)value).ToString(it.Format);
                // Leading spaces that the format string produces are removed.
                return (ss.TrimStart(' '));
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
