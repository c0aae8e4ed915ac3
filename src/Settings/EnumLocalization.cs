/*
 * Resolves display text for an enum value. Reflection finds the TranslationAttribute on the
 * value's enum member: its StringsClass names a resource set and its NameKey names a string in
 * that set. GetTranslatedText then reads that string through a ResourceManager built on the enum's
 * own assembly. Each step returns an empty string when the value is not an enum or its member has
 * no attribute.
 */
using System;

namespace RaltaLia.Settings
{
	internal class EnumLocalization
	{
		public static string GetStringsClass( object value )
		{
			Type t = value.GetType();
			if( t.IsEnum == false )
				return "";
			System.Reflection.FieldInfo fi = t.GetField( Enum.GetName( t, value ) );
			object[] atts = fi.GetCustomAttributes( typeof( TranslationAttribute ), false );
			if( atts.Length > 0 )
			{
				TranslationAttribute att = (TranslationAttribute)atts[0];
				return att.StringsClass;
			}
			return "";
		}

		public static string GetTextKey( object value )
		{
			Type t = value.GetType();
			if( t.IsEnum == false )
				return "";
			System.Reflection.FieldInfo fi = t.GetField( Enum.GetName( t, value ) );
			object[] atts = fi.GetCustomAttributes( typeof( TranslationAttribute ), false );
			if( atts.Length > 0 )
			{
				TranslationAttribute att = (TranslationAttribute)atts[0];
				return att.NameKey;
			}
			return "";
		}

		public static string GetTranslatedText( object Value )
		{
			string res = GetStringsClass( Value );
			string key = GetTextKey( Value );
			if( ( res != "" ) && ( key != "" ) )
				return GetText( Value.GetType(), res, key );
			return "";
		}

		private static string GetText( Type type, string resources, string key )
		{
			// Determine assembly that objects of this type are part of.
			System.Reflection.Assembly a = type.Assembly;

			// Create a new ResourceManager to retrieve resources from that assembly.
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager(
				resources, a );
			// ResourceManager.GetString returns null for a key that is not in the resource set, so
			// callers can get null as well as an empty string.
			return rm.GetString( key );
		}
	}
}
