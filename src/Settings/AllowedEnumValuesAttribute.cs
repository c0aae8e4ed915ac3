/*
 * Attribute carrying an array of allowed values, set by its constructor and readable or
 * replaceable through AllowedValues. The array is kept as passed, so a null argument leaves it
 * null.
 */
using System;

namespace RaltaLia.Settings
{
    class AllowedEnumValuesAttribute : Attribute
    {
        private object[] allowedValues = new object[0];
        public AllowedEnumValuesAttribute(object[] allowedValues)
        {
            this.allowedValues = allowedValues;
        }


        public object[] AllowedValues
        {
            get
            {
                return allowedValues;
            }
            set
            {
                allowedValues = value;
            }
        }
    }
}
