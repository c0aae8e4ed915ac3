using System;
using LVBridge;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.Acq;

namespace RaltaLia.Examples
{
	/// <summary>
	/// An instrument's part of the 8540 prime mover in the no-module mode (the simulator answers):
	/// CW at a speed, readings from the Ems8540 buffer, then stop. Then a controller in virtual
	/// mode in this domain: a signal the other program puts into the shared memory comes back in
	/// a trace, and an analog output comes out in the shared memory.
	/// </summary>
	static class Ems8540Example
	{
		public static void Run(IEmsDaiController controller, IBufferController buffers)
		{
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEms8540Data), 64, true);
			buffers.AddBuffer(buffer);
			controller.Start8540();
			controller.Set8540Function(LVEms8540.Function.CSPrimeMoverCW);
			controller.Set8540Speed(1500);
			controller.Set8540StartStop(LVEms8540.Power.Start);
			Console.WriteLine("8540 CW prime mover, set point 1500 rpm:");
			for (int i = 0; i < 8; i++)
			{
				if (i == 6)
				{
					controller.Set8540StartStop(LVEms8540.Power.Stop);
					Console.WriteLine(" stop");
				}
				controller.Refresh8540();
				LVEms8540Data data = (LVEms8540Data)buffer.Read(2000);
				Console.WriteLine(" speed {0} rpm, torque {1} N.m", data[0], data[1]);
			}
			buffers.RemoveBuffer(buffer);

			// Virtual mode: the other program writes E1 (slot 0) as 50 V rms, 60 Hz.
			LVBridgeSharedMem otherProgram = new LVBridgeSharedMem();
			otherProgram.ConnectToShareMem();
			otherProgram.SetData(0, 50, 60, 0, 0);
			LVEmsDaiController v = new LVEmsDaiController();
			v.SetConnectionMode(ModuleConnectionMode.Virtual);
			v.Connect();
			v.InitModules();
			v.SetScopeChInput(0, (int)LVEmsScope.Input.E1);
			v.SetTimeBase(0.05f);
			buffer = new LVAcqDataBuffer(typeof(EmsMeasurementExample.ScopeRecord), 1, true);
			v.AddBuffer(buffer);
			v.SetStartScopeAcq(true, 0);
			EmsMeasurementExample.ScopeRecord trace = (EmsMeasurementExample.ScopeRecord)buffer.Read(5000);
			v.RemoveBuffer(buffer);
			double sum = 0;
			for (int i = 0; i < LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS; i++)
				sum += trace[i] * trace[i];
			Console.WriteLine("virtual E1 written as 50 V rms: trace rms {0:F1} V", Math.Sqrt(sum / LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS));

			// AO1 = 1000 and AO2 = 300 counts; closing the controller sends what is queued.
			v.SetAnalogOutputValue(0, 1000);
			v.SetAnalogOutputValue(1, 300);
			v.Dispose();
			LVBridge.LVBridge bridge = new LVBridge.LVBridge();
			bridge.ConnectSharedMemory();
			Console.WriteLine("analog outputs in the shared memory: slot 16 {0}, slot 17 {1}", bridge.Read(16).DC, bridge.Read(17).DC);
		}
	}
}
