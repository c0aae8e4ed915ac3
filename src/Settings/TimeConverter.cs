/*
 * Converts between hour counts held as doubles and "hh:mm:ss" text, and steps such values for
 * wheel input through StepHelper. Parsing reads up to three colon-separated fields, keeps only
 * their digits, carries overflowing seconds and minutes upward, and clamps the result to the
 * property's ValidationAttribute bounds. Formatting rounds to whole seconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace RaltaLia.Settings
{
    class TimeConverter : DoubleConverter, IStepConverter, IValidator
    {
        #region IStepConverter Members

        public void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier modifier)
        {
            StepHelper.MouseWheel(delta, ctrl, modifier, new StepOperation(Step), new ValidateOperation(Validate));
        }

        /// <summary>
        /// Adds step times nbSteps, for example 2.0 + 0.5 × -3 = 0.5; anything other than two boxed
        /// doubles throws.
        /// </summary>
        public object Step(object val, object step, int nbSteps)
        {
            if (val is double && step is double)
            {                
                return (double)val + (double)step * nbSteps;
            }

            throw new Exception("Mauvais Type");
        }

        #endregion

        #region IValidator Members

        /// <summary>
        /// Returns every value unchanged, so GenerateValueChangedEvent never rewrites values for
        /// this converter.
        /// </summary>
        public object Validate(object obj, SettingModifier modifier)
        { 
            return obj;
        }

        #endregion

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                string strValue = (string)value;
                List<int> listInt = new List<int>();                
                string strCreate = "";

                try
                {
                    strValue = strValue.Replace(" ", "");
                    string[] listString = strValue.Split(new string[] {":"}, StringSplitOptions.RemoveEmptyEntries);

                    // Missing fields are filled by inserting zeros at the front, so short input is
                    // read from the right: "5:30" becomes 0 h 5 min 30 s, and "7" becomes 7
                    // seconds. Fields after the third are ignored.
                    for (int i = 0; i < 3; i++)
                    {
                        if (i < listString.Length)
                        {
                            char[] listChar = listString[i].ToCharArray();
                            strCreate = "";

                            // Non-digits are dropped, so "1h" reads as 1 and a minus sign is lost;
                            // a field with no digits makes ToInt32 throw, which falls back to the
                            // base parser.
                            for (int y = 0; y < listChar.Length; y++)
                            {
                                if (listChar[y] == '0' || listChar[y] == '1' || listChar[y] == '2' || listChar[y] == '3' || listChar[y] == '4' || listChar[y] == '5' ||
                                    listChar[y] == '6' || listChar[y] == '7' || listChar[y] == '8' || listChar[y] == '9')
                                {
                                    strCreate = strCreate + listChar[y];
                                }
                            }
                            listInt.Add(Convert.ToInt32(strCreate));
                        }
                        else
                            listInt.Insert(0, 0);
                    }

                    // Carries overflow upward: "0:0:130" becomes 0:2:10, and minutes above 59 then
                    // carry into hours the same way.
                    if (listInt[2] > 59)
                    {
                        int number2 = listInt[2];

                        listInt[2] = listInt[2] % 60;
                        listInt[1] = listInt[1] + (number2 / 60);
                    }

                    if (listInt[1] > 59)
                    {
                        int number1 = listInt[1];
                        listInt[1] = listInt[1] % 60;
                        listInt[0] = listInt[0] + (number1 / 60);
                    }

                    // Hours as a fraction; for example, 1:30:00 gives 1.5.
                    double number = listInt[0] + (listInt[1] / 60.0) + (listInt[2] / 3600.0);
                    // Needs a context with a PropertyDescriptor and bounds boxed as double;
                    // otherwise the exception is caught and the base DoubleConverter parses the
                    // raw text instead.
                    ValidationAttribute val = (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)];

                    if (val != null)
                    {
                        if (number < (double)val.Bottom) { number = (double)val.Bottom; }
                        if (number > (double)val.Up) { number = (double)val.Up; }
                    }

                    return number;
                }
                catch
                {
                    return base.ConvertFrom(context, culture, value);
                }
            }

            return base.ConvertFrom(context, culture, value);
        }


        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            ValidationAttribute val = (context != null && context.PropertyDescriptor != null) ? (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)] : null;

            if (value is double)
            {                
                // Rounds to whole seconds and then splits: 1.5 hours is 5400 s, which gives
                // "01:30:00". Hours print with at least two digits.
                double nombre = Math.Round((double)value * 3600);
                int hour = 0;
                int minute = 0;
                int second = 0;

                second = (int)(nombre % 60);
                minute = (int)(((nombre - second) / 60) % 60);
                hour = (int)(((((nombre - second) / 60) - minute) / 60));

                return hour.ToString("#00") + ":" + minute.ToString("00") + ":" + second.ToString("00");
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
