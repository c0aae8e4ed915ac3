using System.Collections.Generic;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.LorvaNo;

namespace RaltaLia.GarmeTec.Com
{
	/// <summary>
	/// Asks the modules attached over USB for their feature keys.
	/// </summary>
	internal class ModuleFunctionality
	{
		private const int TIME_OUT = 1000;

		/// <summary>
		/// One entry per module of the kind, by module number from 0 up to the first that does not
		/// open. Empty when none is attached or the USB driver is missing.
		/// </summary>
		public static List<LVEmsFunctionality> GetModuleFunctionality(LVEmsGlobal.Module module)
		{
			List<LVEmsFunctionality> list = new List<LVEmsFunctionality>();
			for (int i = 0; ; i++)
			{
				AcqWrapped acq = new AcqWrapped((int)module, i, TIME_OUT);
				if (!acq.GetModuleValid())
					break;
				LVEmsFunctionality functionality = new LVEmsFunctionality(i);
				acq.GetFunctionality(functionality.Keys, module == LVEmsGlobal.Module.Module8960 ? 8960 : 9063);
				acq.Dispose();
				list.Add(functionality);
			}
			return list;
		}
	}
}
