using System;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The 8960 in the no-module mode as an instrument drives it: its receiver on the simulator,
	/// the controller, and a buffer of Ems8960 readings. The 8960 as a DC source, then as a
	/// speed-controlled load.
	/// </summary>
	static class Ems8960Example
	{
		public static void Run()
		{
			LV8960Receiver receiver = new LV8960Receiver();
			receiver.SetConnectionMode(ModuleConnectionMode.StandAlone);
			receiver.InitModule8960();
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEms8960Data), 16, true);
			receiver.AddBuffer(buffer);
			receiver.Start();
			LV8960Controller controller = new LV8960Controller(null, receiver);

			// The front-panel switch on power supply.
			receiver.SetSourceLoadSwitch(1);
			controller.SetLoadSwitch(false);
			controller.PowerSupplyType = (int)LVEms8960.PowerSupplyType.Voltage;
			controller.Set8960OpStatus(1);
			foreach (float v in new float[] { 24, 48, 120 })
			{
				controller.Set8960Voltage(v);
				LVEms8960Data d = Reading(controller, buffer);
				Console.WriteLine("8960 DC source set to {0} V: {1:F2} V {2:F2} A, running {3}", v, d[1], d[2], d[4]);
			}

			// On dynamometer, turning the machine clockwise at a set speed.
			receiver.SetSourceLoadSwitch(0);
			controller.SetLoadSwitch(true);
			controller.LoadType = (int)LVEms8960.LoadType.PrimeMoverCW;
			controller.Set8960OpStatus(1);
			foreach (float s in new float[] { 500, 1500, 2400 })
			{
				controller.Set8960SpPrimeMoverCW(s);
				LVEms8960Data d = Reading(controller, buffer);
				Console.WriteLine("8960 speed load set to {0} rpm: {1} rpm {2:F2} N.m, running {3}", s, d[1], d[2], d[4]);
			}
			controller.Set8960OpStatus(0);
			LVEms8960Data stopped = Reading(controller, buffer);
			Console.WriteLine("8960 stopped: {0} rpm {1:F2} N.m, running {2}", stopped[1], stopped[2], stopped[4]);
			receiver.Stop();
			receiver.Dispose();
		}

		/// <summary>
		/// The reading that answers the set points the controller sends now.
		/// </summary>
		static LVEms8960Data Reading(LV8960Controller controller, LVAcqDataBuffer buffer)
		{
			while (buffer.Read(0) != null)
			{
			}
			controller.Refresh8960();
			return (LVEms8960Data)buffer.Read(2000);
		}
	}
}
