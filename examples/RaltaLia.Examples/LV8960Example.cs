using System;
using LV8960DLL;

namespace RaltaLia.Examples
{
	/// <summary>
	/// Another program's calls to the 8960 library: open module 0, use it as a 24 V supply, read
	/// it, close it. Each call's result is printed.
	/// </summary>
	static class LV8960Example
	{
		public static int Run()
		{
			LV8960EntryPoint lv8960 = new LV8960EntryPoint();
			float voltage = 0;
			Console.WriteLine("GetActualVoltage before InitDevice: " + lv8960.GetActualVoltage(ref voltage));
			LV8960EntryPoint.ErrorCode ret = lv8960.InitDevice(0);
			Console.WriteLine("InitDevice(0): " + ret);
			if (ret != LV8960EntryPoint.ErrorCode.None)
				return 0;
			Console.WriteLine("SetPowerSupplyFunction(Voltage): " + lv8960.SetPowerSupplyFunction(LV8960EntryPoint.PowerSupplyFunction.Voltage));
			Console.WriteLine("SetVoltage(24): " + lv8960.SetVoltage(24));
			Console.WriteLine("StartStop(true): " + lv8960.StartStop(true));
			Console.WriteLine("GetActualVoltage: " + lv8960.GetActualVoltage(ref voltage) + ", " + voltage + " V");
			Console.WriteLine("StartStop(false): " + lv8960.StartStop(false));
			Console.WriteLine("CloseDevice: " + lv8960.CloseDevice());
			return 0;
		}
	}
}
