using System;
using System.Threading.Tasks;
using Xunit;
using LVBridge;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Tests
{
	public class Ems8540Tests
	{
		// For the queue rules: the 8540 receiver asked to connect with no 8540 found, so in the
		// no-module mode, its controller and an Ems8540 buffer, as the EMS controller joins them;
		// the port is set before the module exists.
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

		private static LVEmsCommand Command(LVEmsGlobal.Commands name, LVEmsGlobal.Module module, params byte[] bytes)
		{
			LVEmsCommand cmd = new LVEmsCommand();
			cmd.name = name;
			cmd.command = bytes;
			cmd.length = name == LVEmsGlobal.Commands.Ask8540Data ? 4 : 0;
			cmd.module = module;
			return cmd;
		}

		// The EMS controller as the module brings it up, the 8540's port set before, no 8540 found:
		// the no-module mode; an Ems8540 buffer added to it.
		private static LVEmsDaiController Controller(out LVAcqDataBuffer buffer)
		{
			LVEmsDaiController c = new LVEmsDaiController();
			c.SetConnectionMode(ModuleConnectionMode.Connect);
			c.SetPortCom8540(3);
			c.Connect();
			Assert.True(c.InitModules());
			Assert.Equal(ModuleConnectionMode.StandAlone, c.GetConnectionMode());
			buffer = new LVAcqDataBuffer(typeof(LVEms8540Data), 64, true);
			c.AddBuffer(buffer);
			return c;
		}

		private static LVEms8540Data Reading(LVEmsDaiController c, LVAcqDataBuffer buffer)
		{
			c.Refresh8540();
			LVEms8540Data data = (LVEms8540Data)buffer.Read(2000);
			Assert.NotNull(data);
			return data;
		}

		[Theory]
		[InlineData((int)LVEms8540.Function.CSPrimeMoverCW)]
		[InlineData((int)LVEms8540.Function.CSPrimeMoverCCW)]
		public void PrimeMoverSpeedFollowsItsSetPointIntoTheBuffer(int function)
		{
			LVAcqDataBuffer buffer;
			LVEmsDaiController c = Controller(out buffer);
			c.Start8540();
			c.Set8540Function((LVEms8540.Function)function);
			c.Set8540Speed(1600);
			c.Set8540StartStop(LVEms8540.Power.Start);
			Assert.Equal(800, Reading(c, buffer)[0]);
			Assert.Equal(1200, Reading(c, buffer)[0]);
			Assert.Equal(0, Reading(c, buffer)[1]);

			c.Set8540StartStop(LVEms8540.Power.Stop);
			Assert.Equal(700, Reading(c, buffer)[0]);
			c.Dispose();
		}

		[Fact]
		public void TorqueModeFollowsTheTorqueSetPoint()
		{
			LVAcqDataBuffer buffer;
			LVEmsDaiController c = Controller(out buffer);
			c.Set8540Function(LVEms8540.Function.Torque);
			c.Set8540Torque(2);
			c.Set8540StartStop(LVEms8540.Power.Start);
			LVEms8540Data data = Reading(c, buffer);
			Assert.Equal(1, data[1], 2);
			Assert.Equal(0, data[0]);
			Assert.Equal(1.5, Reading(c, buffer)[1], 2);
			c.Dispose();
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

			// A data request before the module is set up: its reply is given up, and the command
			// behind it is still served.
			LV8540Receiver bare = new LV8540Receiver();
			LVEmsCommand stop = Command(LVEmsGlobal.Commands.StopSpeed8540, LVEmsGlobal.Module.Module8540, 0);
			Assert.True(bare.AddCommand8540(Command(LVEmsGlobal.Commands.Ask8540Data, LVEmsGlobal.Module.Module8540), LVEmsGlobal.PoolAdding.Always));
			Assert.True(bare.AddCommand8540(stop, LVEmsGlobal.PoolAdding.Always));
			bare.Start();
			Assert.True(Task.Run(() => bare.Stop()).Wait(3000));
			Assert.True(bare.AddCommand8540(stop, LVEmsGlobal.PoolAdding.IfNotAdded));
		}

		// The controller in virtual mode: E1's trace comes from what the other program wrote into
		// the shared memory, the analog outputs go to its slots 16 and 17, and the 8960 replies
		// with its source/load switch.
		[Fact]
		public void VirtualTraceComesFromTheSharedMemory()
		{
			LVBridgeSharedMem otherProgram = new LVBridgeSharedMem();
			otherProgram.ConnectToShareMem();
			LVEmsDaiController c = EmsMeasurementTests.Connected(ModuleConnectionMode.Virtual);
			try
			{
				otherProgram.SetData(0, 50, 60, 0, 0);
				c.SetScopeChInput(0, (int)LVEmsScope.Input.E1);
				c.SetTimeBase(0.05f);
				LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(EmsMeasurementTests.ScopeRecord), 1, true);
				c.AddBuffer(buffer);
				c.SetStartScopeAcq(true, 0);
				EmsMeasurementTests.ScopeRecord r = (EmsMeasurementTests.ScopeRecord)buffer.Read(5000);
				double sum = 0;
				for (int j = 0; j < LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS; j++)
					sum += r[j] * r[j];
				Assert.InRange(Math.Sqrt(sum / LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS), 49, 51);
			}
			finally
			{
				otherProgram.SetData(0, 0, 0, 0, 0);
				c.Dispose();
			}
		}

		[Fact]
		public void VirtualAnalogOutputsGoToSlots16And17()
		{
			LVEmsDaiController c = EmsMeasurementTests.Connected(ModuleConnectionMode.Virtual);
			LVBridge.LVBridge otherProgram = new LVBridge.LVBridge();
			otherProgram.ConnectSharedMemory();
			c.SetAnalogOutputValue(0, 1000);
			c.SetAnalogOutputValue(1, 300);
			// Stopping the thread sends what is queued first.
			c.StopThread9063();
			Assert.Equal(1000, otherProgram.Read(16).DC);
			Assert.Equal(300, otherProgram.Read(17).DC);
			c.SetAnalogOutputValue(0, 0);
			c.SetAnalogOutputValue(1, 0);
			c.Dispose();
		}

		[Fact]
		public void Virtual8960RepliesWithItsSourceLoadState()
		{
			LVEmsDaiController c = EmsMeasurementTests.Connected(ModuleConnectionMode.Virtual);
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEms8960Data), 4, true);
			c.AddBuffer(buffer);
			c.SetSourceLoadSwitch(1);
			c.Poll8960();
			Assert.Equal(1, ((LVEms8960Data)buffer.Read(2000))[0]);
			c.Dispose();
		}

		[Theory]
		[InlineData((int)LVEmsGlobal.Module.Module9063)]
		[InlineData((int)LVEmsGlobal.Module.Module8960)]
		public void AbsentModuleIsInvalidWithNoSerialNumber(int module)
		{
			Assert.False(new LVEmsDaiController().IsModuleValid(module, 0));
			string sn = "?";
			GarmeTecPtsAcq acq = new GarmeTecPtsAcq((LVEmsGlobal.Module)module, 0);
			acq.GetModuleSerialNumber(ref sn);
			Assert.Equal("", sn);
		}
	}
}
