using System;
using System.Threading.Tasks;
using Xunit;
using LVBridge;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.LorvaNo;

namespace RaltaLia.Tests
{
	public class Ems8540Tests
	{
		// The 8540 receiver asked to connect with no 8540 found, so in the no-module mode, its
		// controller and an Ems8540 buffer, as the EMS controller joins them; the port is set
		// before the module exists.
		private static LV8540Controller Drive(out LV8540Receiver receiver, out LVAcqDataBuffer buffer)
		{
			receiver = new LV8540Receiver();
			receiver.SetConnectionMode(ModuleConnectionMode.Connect);
			receiver.Module8540Index = -1;
			receiver.PortCom8540 = 3;
			receiver.InitModule8540();
			Assert.Equal(ModuleConnectionMode.StandAlone, receiver.GetConnectionMode());
			buffer = new LVAcqDataBuffer(typeof(LVEms8540Data), 64, true);
			receiver.AddBuffer(buffer);
			LV8540Controller drive = new LV8540Controller(null, receiver);
			drive.Init8540();
			return drive;
		}

		private static LVEms8540Data Reading(LV8540Controller drive, LVAcqDataBuffer buffer)
		{
			drive.Refresh8540();
			LVEms8540Data data = (LVEms8540Data)buffer.Read(2000);
			Assert.NotNull(data);
			return data;
		}

		private static LVEmsCommand Command(LVEmsGlobal.Commands name, LVEmsGlobal.Module module, params byte[] bytes)
		{
			LVEmsCommand cmd = new LVEmsCommand();
			cmd.name = name;
			cmd.command = bytes;
			cmd.length = name == LVEmsGlobal.Commands.Ask8540Data ? 4 : 0;
			cmd.module = module;
			return cmd;
		}

		[Theory]
		[InlineData((int)LVEms8540.Function.CSPrimeMoverCW)]
		[InlineData((int)LVEms8540.Function.CSPrimeMoverCCW)]
		public void PrimeMoverSpeedFollowsItsSetPointIntoTheBuffer(int function)
		{
			LV8540Receiver receiver;
			LVAcqDataBuffer buffer;
			LV8540Controller drive = Drive(out receiver, out buffer);
			receiver.Start();
			drive.Start8540();
			drive.Set8540Function((LVEms8540.Function)function);
			drive.Set8540Speed(1600);
			drive.Set8540StartStop(LVEms8540.Power.Start);
			Assert.Equal(800, Reading(drive, buffer)[0]);
			Assert.Equal(1200, Reading(drive, buffer)[0]);
			Assert.Equal(0, Reading(drive, buffer)[1]);

			drive.Set8540StartStop(LVEms8540.Power.Stop);
			Assert.Equal(700, Reading(drive, buffer)[0]);
			receiver.Stop();
		}

		[Fact]
		public void TorqueModeFollowsTheTorqueSetPoint()
		{
			LV8540Receiver receiver;
			LVAcqDataBuffer buffer;
			LV8540Controller drive = Drive(out receiver, out buffer);
			receiver.Start();
			drive.Set8540Function(LVEms8540.Function.Torque);
			drive.Set8540Torque(2);
			drive.Set8540StartStop(LVEms8540.Power.Start);
			LVEms8540Data data = Reading(drive, buffer);
			Assert.Equal(1, data[1], 2);
			Assert.Equal(0, data[0]);
			Assert.Equal(1.5, Reading(drive, buffer)[1], 2);
			receiver.Stop();
		}

		[Fact]
		public void QueueRules()
		{
			LV8540Receiver receiver;
			LVAcqDataBuffer buffer;
			LV8540Controller drive = Drive(out receiver, out buffer);
			// A command for another module ahead of the queue is dropped, so the requests behind
			// it are served and Stop returns.
			Assert.True(receiver.AddCommand8540(Command(LVEmsGlobal.Commands.AskScopeData, LVEmsGlobal.Module.Module9063, 0), LVEmsGlobal.PoolAdding.Always));
			Assert.True(receiver.AddCommand8540(Command(LVEmsGlobal.Commands.Set8540Speed, LVEmsGlobal.Module.Module8540, 0, 100), LVEmsGlobal.PoolAdding.Always));
			Assert.True(receiver.AddCommand8540(Command(LVEmsGlobal.Commands.Set8540Speed, LVEmsGlobal.Module.Module8540, 3, 232), LVEmsGlobal.PoolAdding.Replace));
			Assert.True(receiver.AddCommand8540(Command(LVEmsGlobal.Commands.StartSpeedForward8540, LVEmsGlobal.Module.Module8540), LVEmsGlobal.PoolAdding.Always));
			// A data request already queued is not queued twice.
			drive.Refresh8540();
			drive.Refresh8540();
			Assert.True(receiver.AddCommand8540(Command(LVEmsGlobal.Commands.StopSpeed8540, LVEmsGlobal.Module.Module8540, 0), LVEmsGlobal.PoolAdding.Always));
			receiver.Start();
			Assert.True(Task.Run(() => receiver.Stop()).Wait(3000));
			// The replaced set point (1000) took the place of the first; one request, one record.
			Assert.Equal(500, ((LVEms8540Data)buffer.Read(0))[0]);
			Assert.Null(buffer.Read(0));
		}

		[Fact]
		public void VirtualTraceComesFromTheSharedMemory()
		{
			LVBridgeSharedMem otherProgram = new LVBridgeSharedMem();
			try
			{
				otherProgram.SetData(0, 50, 60, 0, 0);
				double[] v = EmsDeviceTests.Trace(new GarmeTecPtsVirtual(0));
				double sum = 0;
				foreach (double x in v) sum += x * x;
				Assert.InRange(Math.Sqrt(sum / v.Length), 49, 51);
			}
			finally
			{
				otherProgram.SetData(0, 0, 0, 0, 0);
			}
		}

		[Fact]
		public void VirtualAnalogOutputsGoToSlots16And17()
		{
			GarmeTecPtsVirtual device = new GarmeTecPtsVirtual(0);
			LVBridge.LVBridge otherProgram = new LVBridge.LVBridge();
			device.WriteAcq(Command(LVEmsGlobal.Commands.SetOutputTable, LVEmsGlobal.Module.Module9063, 16 + 3, 232, 80 + 1, 44));
			Assert.Equal(1000, otherProgram.Read(16).DC);
			Assert.Equal(300, otherProgram.Read(17).DC);
			device.WriteAcq(Command(LVEmsGlobal.Commands.SetOutputTable, LVEmsGlobal.Module.Module9063, 16, 0, 80, 0));
		}

		[Fact]
		public void Virtual8960RepliesWithItsSourceLoadState()
		{
			GarmeTecPtsVirtual device = new GarmeTecPtsVirtual(0);
			device.InitSourceLoadSwitch(1);
			device.WriteAcq(Command(LVEmsGlobal.Commands.Ask8960Data, LVEmsGlobal.Module.Module8960, new byte[12]));
			byte[] reply = new byte[15];
			Assert.True(device.ReadAcq(reply.Length, reply, (byte)CommandsFromModule9063.ExtScopeData));
			Assert.Equal(1, reply[0]);
		}

		[Theory]
		[InlineData((int)LVEmsGlobal.Module.Module9063)]
		[InlineData((int)LVEmsGlobal.Module.Module8960)]
		public void AbsentModuleIsInvalidWithNoSerialNumber(int module)
		{
			AcqWrapped usb = new AcqWrapped(module, 0, 1000);
			Assert.False(usb.GetModuleValid());
			usb.Dispose();
			string sn = "?";
			GarmeTecPtsAcq acq = new GarmeTecPtsAcq((LVEmsGlobal.Module)module, 0);
			acq.GetModuleSerialNumber(ref sn);
			Assert.Equal("", sn);
		}
	}
}
