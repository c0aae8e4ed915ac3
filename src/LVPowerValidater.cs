using System.Reflection;
using System.Runtime.InteropServices;
using RaltaLia.Localization;

namespace RaltaLia
{
	/// <summary>
	/// Validates that the value is zero or a power of two.
	/// </summary>
	internal class LVPowerValidater : IValidater
	{
		private int mNumberToCheckFor;
		public LVPowerValidater(int i)
		{
			mNumberToCheckFor = i;
		}

		[ComVisible(true)]
		public bool Validate(object val)
		{
			bool b=false;
			// n & (n-1) clears the lowest set bit, so the result is zero only when at most one bit
			// is set. For example, 8 & 7 = 0 but 6 & 5 = 4. Zero and int.MinValue also pass.
			if (((int)val & ((int)val-1)) == 0)
				b = true;
			else
				throw new LVValidaterException(
					LVLanguage.GetText("LKEY_POW_1", Assembly.GetExecutingAssembly()));
		
			return b;
		}
	}
}
