using System;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The simulator answering as the 9063 with no module attached: a receiver's init table and
	/// scope request, then the trace read back on the scope endpoint.
	/// </summary>
	static class EmsExample
	{
		public static int Run()
		{
			GarmeTecPtsSimulator sim = new GarmeTecPtsSimulator(0);
			LVEmsSignal e1 = new LVEmsSignal();
			e1.amplitude = 100;
			e1.frequency = 60;
			sim.InitParameters(0, e1);
			GarmeTecPtsServer device = sim;

			string sn = "";
			device.GetModuleSerialNumber(ref sn);
			Console.WriteLine("module: " + sn);

			// E1 alone, 1024 points, 72 MHz / 9375: 128 points per 60 Hz cycle.
			LVEmsCommand cmd = new LVEmsCommand();
			cmd.name = LVEmsGlobal.Commands.SetInitTable;
			cmd.command = new byte[31];
			cmd.command[2] = 9375 / 256;
			cmd.command[3] = 9375 % 256;
			cmd.command[4] = 4;
			cmd.command[5] = 1;
			cmd.module = LVEmsGlobal.Module.Module9063;
			device.WriteAcq(cmd);
			cmd = new LVEmsCommand();
			cmd.name = LVEmsGlobal.Commands.AskScopeData;
			cmd.length = 2048;
			device.WriteAcq(cmd);

			byte[] data = new byte[cmd.length];
			device.ReadAcq(data.Length, data, (byte)CommandsFromModule9063.ScopeData);
			double sum = 0, max = double.MinValue, min = double.MaxValue;
			for (int i = 0; i < 1024; i++)
			{
				// Samples come low byte first, inverted against 4095, over the +-800 V range.
				double v = ((4095 - (data[2 * i] + data[2 * i + 1] * 256)) / 4094.0 - 0.5) * 1600;
				sum += v * v;
				max = Math.Max(max, v);
				min = Math.Min(min, v);
				if (i % 16 == 0 && i < 128)
					Console.Write("{0:F1} ", v);
			}
			Console.WriteLine();
			Console.WriteLine("E1 programmed 100 V rms 60 Hz sine: rms {0:F1} V, peak {1:F1} / {2:F1} V",
				Math.Sqrt(sum / 1024), max, min);
			EmsMeasurementExample.Run();
			Ems8540Example.Run();
			Ems8960Example.Run();
			EmsFunctionsExample.Run();
			return 0;
		}
	}
}
