using System;
using LVBridge;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Examples
{
	/// <summary>
	/// An instrument's part of the 8540 prime mover in the no-module mode (the simulator answers):
	/// CW at a speed, readings from the Ems8540 buffer, then stop. Then the virtual device: a
	/// signal the other program puts into the shared memory comes back in a trace, and an analog
	/// output comes out in the shared memory.
	/// </summary>
	static class Ems8540Example
	{
		public static void Run()
		{
			LV8540Receiver receiver = new LV8540Receiver();
			receiver.SetConnectionMode(ModuleConnectionMode.StandAlone);
			receiver.PortCom8540 = 3;
			receiver.InitModule8540();
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEms8540Data), 64, true);
			receiver.AddBuffer(buffer);
			LV8540Controller drive = new LV8540Controller(null, receiver);
			receiver.Start();
			drive.Init8540();
			drive.Start8540();
			drive.Set8540Function(LVEms8540.Function.CSPrimeMoverCW);
			drive.Set8540Speed(1500);
			drive.Set8540StartStop(LVEms8540.Power.Start);
			Console.WriteLine("8540 CW prime mover, set point 1500 rpm:");
			for (int i = 0; i < 8; i++)
			{
				if (i == 6)
				{
					drive.Set8540StartStop(LVEms8540.Power.Stop);
					Console.WriteLine(" stop");
				}
				drive.Refresh8540();
				LVEms8540Data data = (LVEms8540Data)buffer.Read(2000);
				Console.WriteLine(" speed {0} rpm, torque {1} N.m", data[0], data[1]);
			}
			receiver.Stop();
			receiver.Dispose();

			// Virtual mode: the other program writes E1 (slot 0) as 50 V rms, 60 Hz.
			LVBridgeSharedMem otherProgram = new LVBridgeSharedMem();
			otherProgram.SetData(0, 50, 60, 0, 0);
			GarmeTecPtsServer device = new GarmeTecPtsVirtual(0);
			LVEmsCommand cmd = new LVEmsCommand();
			cmd.name = LVEmsGlobal.Commands.SetInitTable;
			cmd.command = new byte[31];
			cmd.command[2] = 9375 / 256;
			cmd.command[3] = 9375 % 256;
			cmd.command[4] = 4;
			cmd.command[5] = 1;
			device.WriteAcq(cmd);
			cmd = new LVEmsCommand();
			cmd.name = LVEmsGlobal.Commands.AskScopeData;
			device.WriteAcq(cmd);
			byte[] trace = new byte[2048];
			device.ReadAcq(trace.Length, trace, (byte)CommandsFromModule9063.ScopeData);
			double sum = 0;
			for (int i = 0; i < 1024; i++)
			{
				double v = ((4095 - (trace[2 * i] + trace[2 * i + 1] * 256)) / 4094.0 - 0.5) * 1600;
				sum += v * v;
			}
			Console.WriteLine("virtual E1 written as 50 V rms: trace rms {0:F1} V", Math.Sqrt(sum / 1024));

			// AO1 = 1000 and AO2 = 300 counts, as the output table carries them.
			cmd = new LVEmsCommand();
			cmd.name = LVEmsGlobal.Commands.SetOutputTable;
			cmd.command = new byte[] { 16 + 3, 232, 80 + 1, 44 };
			device.WriteAcq(cmd);
			LVBridge.LVBridge bridge = new LVBridge.LVBridge();
			Console.WriteLine("analog outputs in the shared memory: slot 16 {0}, slot 17 {1}", bridge.Read(16).DC, bridge.Read(17).DC);
			device.Dispose();
		}
	}
}
