using System;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.LVEmsModule;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The simulator answering as the 9063 with no module attached: a receiver's init table and
	/// scope request, then the trace read back on the scope endpoint. Then the instruments' parts
	/// on the controller taken from the driver the module brought up.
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
			// The module brings up the driver; the instruments take the controller and the buffer
			// controller from it.
			LVEmsModule module = new LVEmsModule();
			((IInitializable)module).Initialize();
			IEmsDaiController controller = (IEmsDaiController)module.AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), 0);
			IBufferController buffers = (IBufferController)module.AcqFactory.GetMultiInstanceOf(typeof(IBufferController), 0);
			EmsMeasurementExample.Run(controller, buffers);
			Ems8540Example.Run(controller, buffers);
			Ems8960Example.Run(controller, buffers);
			EmsFunctionsExample.Run();
			int result = Driver(module, controller, buffers);
			module.ModuleForm.Dispose();
			module.Dispose();
			return result;
		}

		/// <summary>
		/// The instrument's part on the controller taken from the driver: it programs the
		/// simulator's waveforms on E1 and I1 and reads their phasors from its buffer.
		/// </summary>
		static int Driver(LVEmsModule module, IEmsDaiController controller, IBufferController buffers)
		{
			Console.WriteLine("driver '{0}': connected {1}, mode {2}, 9063 '{3}', 8960 '{4}'", module.AcqFactory.ComponentName,
				controller.IsConnected(), controller.GetConnectionMode(), controller.GetModuleSerialNumber(), controller.GetModule8960SerialNumber());

			LVEmsSignal e1 = new LVEmsSignal(), i1 = new LVEmsSignal();
			e1.amplitude = 120;
			e1.frequency = i1.frequency = 60;
			i1.amplitude = 2;
			i1.phase = -Math.PI / 6;
			controller.SetSimulationParameter(0, e1);
			controller.SetSimulationParameter(4, i1);
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEmsPhasorData), 4, true);
			buffers.AddBuffer(buffer);
			controller.SetPhasorInput(0, OnOffEnumFullText.On);
			controller.SetPhasorInput(4, OnOffEnumFullText.On);
			controller.SetPhasorRef(0);
			controller.SetStartPhasorAcq(true);
			LVEmsPhasorData data = (LVEmsPhasorData)buffer.Read(5000);
			buffers.RemoveBuffer(buffer);
			if (data != null)
			{
				Console.WriteLine("programmed E1 120 V rms, I1 2 A rms 30 deg behind, 60 Hz");
				Console.WriteLine("E1 {0:F1} V {1:F1} Hz, I1 {2:F2} A {3:F1} Hz, I1 - E1 {4:F1} deg",
					data[0], data[2], data[12], data[14], Math.IEEERemainder(data[13] - data[1], 360));
			}
			return data != null ? 0 : 1;
		}
	}
}
