/*
 * Lets a property grid edit an enum property as a drop-down of translated names. GetStandardValues
 * lists the enum's values and marks the list exclusive, narrowing it to a SettingModifier's
 * AllowedEnumValues when that array is non-empty. ConvertTo shows each value through
 * EnumLocalization. ConvertFrom maps text back by comparing it with the translation of every
 * member.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace RaltaLia.Settings
{
 	internal class EnumerationConverter : StringConverter
	{
		public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
		{
            return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
		{
            TypeConverter.StandardValuesCollection res = null;

            // Without a context there is no property type to enumerate, so the collection stays
            // null.
            if (context != null)
			{
                Array tab = Enum.GetValues(context.PropertyDescriptor.PropertyType);
                Array tab2;
				// A null or empty AllowedEnumValues means no restriction; otherwise the filter
				// keeps the enum's own order.
				if( ( context.PropertyDescriptor is SettingModifier ) || ( typeof( SettingModifier ).IsAssignableFrom( context.PropertyDescriptor.GetType() ) ) )
				{
                    if (((SettingModifier)(context.PropertyDescriptor)).AllowedEnumValues == null)
					{
                        tab2 = tab;
					}
                    else if (((SettingModifier)(context.PropertyDescriptor)).AllowedEnumValues.Length <= 0)
					{
                        tab2 = tab;
					}
					else
					{
						ArrayList list = new ArrayList();
						for( int i = 0; i < tab.Length; i++ )
						{
                            if (IsValueContainedIn(((SettingModifier)(context.PropertyDescriptor)).AllowedEnumValues, tab.GetValue(i)))
							{
								list.Add( tab.GetValue( i ) );
							}
						}
                        tab2 = list.ToArray();
					}
				}
				else
				{
                    tab2 = tab;
				}
                res = new TypeConverter.StandardValuesCollection(tab2);
			}

			return res;
		}

		private bool IsValueContainedIn( object[] array, object value )
		{
			bool bRes = false;
			for( int i = 0; i < array.Length; i++ )
			{
				// Members match by exact type and by name string, so an allowed entry has to be a
				// value of the same enum; a plain integer never matches.
				if( ( array[i].GetType() == value.GetType() ) && ( array[i].ToString() == value.ToString() ) )
				{
					bRes = true;
					break;
				}
			}
			return bRes;
		}

		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			return true;
		}

		public static string[] ConvertEnumToStringArray( Type type )
		{
			Array tab = Enum.GetValues( type );
			string[] res = new string[tab.Length];
			for( int i=0; i< tab.Length; i++ )
			{
				string temp = EnumLocalization.GetTranslatedText( tab.GetValue( i ) );
				// A member without a translation falls back to its identifier, so no entry is
				// empty; e.g. a member Red with no TranslationAttribute yields "Red".
				if( temp == String.Empty )
					temp = tab.GetValue( i ).ToString();
				res[i] = temp;
			}
			return res;
		}

		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			if( value.GetType() == typeof( string ) )
			{
                // This needs a non-null context to find the enum type. Only translated text
                // matches, so an untranslated member cannot be chosen by its identifier, and any
                // unmatched string yields the first enum value.
                Array tab = Enum.GetValues(context.PropertyDescriptor.PropertyType);
				for( int i=0; i< tab.Length; i++ )
				{
					if( EnumLocalization.GetTranslatedText( tab.GetValue( i ) ) == value.ToString() )
					{
						return  tab.GetValue(i);
					}
				}
                return tab.GetValue(0);
			}
            return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
            if (destinationType == typeof(string))
            {
                if (value == null)
                {
                    return "";
                }
                if (value.GetType() == typeof(string))
                {
                    return value;
                }
                if (context != null)
                {
                    if (value.GetType() == context.PropertyDescriptor.PropertyType)
                    {
                        return EnumLocalization.GetTranslatedText(value);
                    }
                }
            }
            // Also reached when context is null or the destination is not string; an enum value
            // still gets its translation, and a non-enum value gives an empty string.
            return EnumLocalization.GetTranslatedText(value);
		}

		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			if( sourceType == typeof( string ) )
			{
				return true;
			}
			if (sourceType.IsEnum)
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
		{
			if( destinationType == typeof( string ) )
			{
				return true;
			}
			return base.CanConvertTo( context, destinationType );
		}
	}
}
