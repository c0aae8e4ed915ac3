using System.Collections.Generic;
using RaltaLia.GarmeTec.Com;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Common
{
	/// <summary>
	/// The packages an 8960 carries: bits of LVEms8960.ALL_PACKAGES in its first feature key.
	/// </summary>
	internal class Module8960Packages
	{
		/// <summary>
		/// The package that lets other programs drive the module through LV8960DLL.
		/// </summary>
		public const int SDK = 0x40;

		private int mPackages;

		public Module8960Packages(int packages)
		{
			mPackages = packages & LVEms8960.ALL_PACKAGES;
		}

		public bool SDKActive
		{
			get { return (mPackages & SDK) != 0; }
		}

		/// <summary>
		/// The packages of each module, in the order of the list. A reply whose two key blocks
		/// still match (what AcqWrapped.GetFunctionality asks again on) carries none.
		/// </summary>
		public static List<Module8960Packages> GetPackages(List<LVEmsFunctionality> functionalities)
		{
			List<Module8960Packages> packages = new List<Module8960Packages>();
			foreach (LVEmsFunctionality f in functionalities)
				packages.Add(new Module8960Packages(f.Keys[0] != f.Keys[16] ? (int)f.Keys[0] : 0));
			return packages;
		}
	}
}
