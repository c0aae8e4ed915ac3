/*
 * Checks that a value is text made only of 0 and 1, plus spaces when the constructor enables them.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	internal class BinaryNumberValidator : IValidater
	{
		protected bool acceptSpaces;

		public BinaryNumberValidator()
		{
		}

		public BinaryNumberValidator(bool acceptSpaces)
		{
			this.acceptSpaces = acceptSpaces;
		}

		[ComVisible(true)]
		public bool Validate(Object val)
		{
			bool retVal = false;

			// Null, non-string values and the empty string return false without throwing.
			if (val != null && val is String)
			{
				string strCh = (string) val ;

				if (strCh != "") 
				{
					if (acceptSpaces)
					{
						// Deleting every allowed character leaves only the others: with spaces
						// accepted "10 1" becomes empty and passes; without, the space remains and
						// the exception is thrown.
						strCh = strCh.Replace("0", "");
						strCh = strCh.Replace("1", "");
						strCh = strCh.Replace(" ", "");
					}
					else
					{
						strCh = strCh.Replace("0", "");
						strCh = strCh.Replace("1", "");
					}

					if (strCh.Length == 0) 
						retVal = true;
					else
						throw new LVValidaterException(RaltaLia.Localization.LVLanguage.GetText("LKEY_17", Assembly.GetExecutingAssembly()));
				}
			}

			return retVal;
		}
	}
}
