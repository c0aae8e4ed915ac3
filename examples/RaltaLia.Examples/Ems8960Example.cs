using System;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The 8960 in the no-module mode as an instrument drives it: the controller the driver runs
	/// and a buffer of Ems8960 readings. The 8960 as a DC source, then as a speed-controlled load.
	/// </summary>
	static class Ems8960Example
	{
		public static void Run(IEmsDaiController controller, IBufferController buffers)
		{
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEms8960Data), 16, true);
			buffers.AddBuffer(buffer);

			// The front-panel switch on power supply.
			controller.SetSourceLoadSwitch(1);
			controller.Set8960LoadSwitch(false);
			controller.Set8960PowerSupplyType((int)LVEms8960.PowerSupplyType.Voltage);
			controller.Set8960OpStatus(1);
			foreach (float v in new float[] { 24, 48, 120 })
			{
				controller.Set8960Voltage(v);
				LVEms8960Data d = Reading(controller, buffer);
				Console.WriteLine("8960 DC source set to {0} V: {1:F2} V {2:F2} A, running {3}", v, d[1], d[2], d[4]);
			}

			// On dynamometer, turning the machine clockwise at a set speed.
			controller.SetSourceLoadSwitch(0);
			controller.Set8960LoadSwitch(true);
			controller.Set8960LoadType((int)LVEms8960.LoadType.PrimeMoverCW);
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
			buffers.RemoveBuffer(buffer);
		}

		/// <summary>
		/// The reading that answers the set points the controller sends now.
		/// </summary>
		static LVEms8960Data Reading(IEmsDaiController controller, LVAcqDataBuffer buffer)
		{
			while (buffer.Read(0) != null)
			{
			}
			controller.Refresh8960();
			return (LVEms8960Data)buffer.Read(2000);
		}
	}
}
