using System;
using System.Reflection;
using RaltaLia.Localization;

namespace RaltaLia
{
	/// <summary>
	/// Summary description for LVTypeValidater.
	/// </summary>
	internal class LVTypeValidater : RaltaLia.IValidater
	{
		#region Constructors
		public LVTypeValidater(Type t) 
		{
			this.mTypeToCheckFor = t;
		}
		#endregion

		#region Public Interfaces

		/// <summary>
		/// Check if the type of the specified val is the same as the one specified in the constructor.
		/// </summary>
		/// <param name="val">Obj to check</param>
		/// <returns>True or False depending if the types are th same or not</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public bool Validate(object val)
		{
			bool valid = false;

			// A null type or a null value skips the check and returns false; only a type mismatch
			// throws.
			if(mTypeToCheckFor != null && val != null)
			{
				// Only the short type name is compared, so types with the same name in different
				// namespaces pass.
				if(val.GetType().Name == mTypeToCheckFor.Name) 
					valid = true;
				else
					throw new LVValidaterException(
						LVLanguage.GetText("LKEY_17",Assembly.GetExecutingAssembly()));
			}
			return valid;
		}

		#endregion

		#region Privates attributes
		private Type mTypeToCheckFor;
		#endregion
	}
}
