/*
 * Runs the 9063 acquisition path with no module attached, so the simulator answers and its replies
 * reach the buffers. Most tests build a receiver and a phasor controller over it, with E1
 * programmed, and read records back from a buffer. One test goes through LVEmsModule and its
 * factory instead. The rest check the controller's sample-count gate, which rejects requests
 * without a connection, and the receiver's command queue under each pooling mode.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.LVEmsModule;

namespace RaltaLia.Tests
{
	/// <summary>
	/// Each test builds its own receiver or module and disposes of what it starts, so the tests
	/// share no state.
	/// </summary>
	public class EmsReceiverTests
	{
		// The 9063 receiver asked to connect with no module found: the simulator stands in, E1
		// carries 100 V rms at 60 Hz, and phasor records go to buffer.
		private static LVAcqEmsDaiDataReceiver Receiver(out LVPhasorController phasor, out LVAcqDataBuffer buffer)
		{
			LVAcqEmsDaiDataReceiver receiver = new LVAcqEmsDaiDataReceiver();
			receiver.SetConnectionMode(ModuleConnectionMode.Connect);
			// Initialisation still succeeds with no module found, because the simulator takes the
			// module's place.
			Assert.True(receiver.InitModule9063());
			LVEmsSignal e1 = new LVEmsSignal();
			e1.amplitude = 100;
			e1.frequency = 60;
			receiver.SetSimulationParameter(0, e1);
			// The buffer takes phasor records only, and its capacity of 4 leaves room for the two
			// records the Stop test collects.
			buffer = new LVAcqDataBuffer(typeof(LVEmsPhasorData), 4, true);
			receiver.AddBuffer(buffer);
			// The phasor controller is built over the receiver, and its requests go into the
			// receiver's queue.
			phasor = new LVPhasorController(receiver);
			phasor.SetPhasorInput(0, OnOffEnumFullText.On);
			phasor.SetPhasorRef(0);
			return receiver;
		}

		private static LVEmsCommand Command(byte value)
		{
			LVEmsCommand cmd = new LVEmsCommand();
			// Every command built here has the same name and module, so only the single payload
			// byte tells them apart in the pool test.
			cmd.name = LVEmsGlobal.Commands.AskDfigData;
			cmd.command = new byte[] { value };
			cmd.module = LVEmsGlobal.Module.Module9063;
			return cmd;
		}

		[Fact]
		public void RequestGoesThroughTheQueueToTheSimulatorAndItsReplyIntoTheBuffer()
		{
			LVPhasorController phasor;
			LVAcqDataBuffer buffer;
			LVAcqEmsDaiDataReceiver receiver = Receiver(out phasor, out buffer);
			// Although Connect was asked for, the receiver reports StandAlone once the simulator
			// has stood in.
			Assert.Equal(ModuleConnectionMode.StandAlone, receiver.GetConnectionMode());
			Assert.Equal("1st simulated module", receiver.GetModuleSerialNumber());
			receiver.Start();
			phasor.SetStartPhasorAcq(true);
			// This blocks up to 5000 ms for the reply. Stop and Dispose run before the checks, so
			// the thread is ended even when an assertion fails.
			LVEmsPhasorData data = (LVEmsPhasorData)buffer.Read(5000);
			receiver.Stop();
			receiver.Dispose();
			Assert.InRange(data[0], 99, 101);
			Assert.InRange(data[2], 59.5, 60.5);
		}

		// The program's way: the module loads the driver, which brings up the modules in the
		// no-module mode; an instrument takes the controller and the buffer controller from it.
		[Fact]
		public void InstrumentTakesTheControllerFromTheDriverTheModuleBroughtUp()
		{
			LVEmsModule module = new LVEmsModule();
			((IInitializable)module).Initialize();
			IEmsDaiController controller = (IEmsDaiController)module.AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), 0);
			IBufferController buffers = (IBufferController)module.AcqFactory.GetMultiInstanceOf(typeof(IBufferController), 0);
			Assert.True(controller.IsConnected());
			Assert.Equal(ModuleConnectionMode.StandAlone, controller.GetConnectionMode());
			Assert.Equal("1st simulated module", controller.GetModuleSerialNumber());
			Assert.Equal("1st simulated module", controller.GetModule8960SerialNumber());
			// The status bar shows the mode and both modules' serial numbers in one line.
			Assert.Equal("StandAlone    9063: 1st simulated module    8960: 1st simulated module",
				module.ModuleForm.Controls.OfType<StatusBar>().Single().Text);

			LVEmsSignal e1 = new LVEmsSignal();
			e1.amplitude = 50;
			e1.frequency = 50;
			controller.SetSimulationParameter(0, e1);
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEmsPhasorData), 4, true);
			buffers.AddBuffer(buffer);
			controller.SetPhasorInput(0, OnOffEnumFullText.On);
			controller.SetPhasorRef(0);
			Assert.Equal(LVEmsGlobal.ErrorType.NO_ERROR, controller.SetStartPhasorAcq(true));
			Assert.InRange(((LVEmsPhasorData)buffer.Read(5000))[0], 49, 51);
			// Once its buffer is removed, the next phasor reply never reaches it, so the read
			// waits 500 ms and returns null.
			buffers.RemoveBuffer(buffer);
			controller.SetStartPhasorAcq(true);
			Assert.Null(buffer.Read(500));

			module.ModuleForm.Dispose();
			// Disposing of the module disconnects the controller the instrument took from it.
			module.Dispose();
			Assert.False(controller.IsConnected());
		}

		// The buffer rule of metering and series compensation: at most 16384 samples, and 2048 per
		// input while twice the total would still fit.
		[Fact]
		public void SampleCountsGateMeteringAndSeriesCompensation()
		{
			LVEmsDaiController c = new LVEmsDaiController();
			// The controller is never connected, so these starts only show the gate's verdict.
			// Nine inputs at 2048 samples need 18432, which is over 16384.
			c.SetNbCycles(4);
			c.SetSCNbCycles(4);
			ArrayList nine = new ArrayList { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
			c.SetMeteringInputs(0, nine);
			Assert.Equal(LVEmsGlobal.ErrorType.METERING_TOO_MANY_INPUTS, c.SetStartMeteringAcq(true));
			c.SetNbSamplePerInput(1024);
			// At 1024 samples each, nine inputs need 9216, and twice that (18432) would not fit,
			// so 1024 per input is accepted.
			Assert.Equal(LVEmsGlobal.ErrorType.NO_ERROR, c.SetStartMeteringAcq(true));
			c.SetMeteringInputs(0, new ArrayList { 0, 4 });
			// With two inputs, twice 2 × 2048 is 8192, which fits, so 2048 per input is required
			// and 1024 is rejected.
			Assert.Equal(LVEmsGlobal.ErrorType.METERING_NOT_ENOUGH_SAMPLE, c.SetStartMeteringAcq(true));
			c.SetSCInputs(0, nine);
			c.SetSCNbSamplePerInput(2048);
			Assert.Equal(LVEmsGlobal.ErrorType.METERING_TOO_MANY_INPUTS, c.SetStartSCAcq(true));
			c.SetSCInputs(0, new ArrayList { 0, 4 });
			c.SetSCNbSamplePerInput(1024);
			Assert.Equal(LVEmsGlobal.ErrorType.METERING_NOT_ENOUGH_SAMPLE, c.SetStartSCAcq(true));
		}

		[Fact]
		public void PoolAddingAlwaysIfNotAddedAndReplace()
		{
			LVAcqEmsDaiDataReceiver receiver = new LVAcqEmsDaiDataReceiver();
			LVEmsCommand first = Command(1);
			Assert.True(receiver.AddCommand9063(first, LVEmsGlobal.PoolAdding.IfNotAdded));
			// IfNotAdded turns away a command equal in name and bytes, but accepts Command(2),
			// whose byte differs.
			Assert.False(receiver.AddCommand9063(Command(1), LVEmsGlobal.PoolAdding.IfNotAdded));
			Assert.True(receiver.AddCommand9063(Command(2), LVEmsGlobal.PoolAdding.IfNotAdded));
			Assert.True(receiver.AddCommand9063(Command(1), LVEmsGlobal.PoolAdding.Always));
			// Replace puts its bytes into the first command of the name, which keeps its place.
			Assert.True(receiver.AddCommand9063(Command(3), LVEmsGlobal.PoolAdding.Replace));
			// The private queue is read by reflection, so this line depends on the field keeping
			// the name commands9063.
			ArrayList queue = (ArrayList)typeof(LVAcqEmsDaiDataReceiver).GetField("commands9063", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(receiver);
			Assert.Same(first, queue[0]);
			// The queue holds 1, 2, 1 before Replace. Replace rewrites byte 1 of the first entry
			// to 3 and appends nothing.
			Assert.Equal(new byte[] { 3, 2, 1 }, new[] { ((LVEmsCommand)queue[0]).command[0], ((LVEmsCommand)queue[1]).command[0], ((LVEmsCommand)queue[2]).command[0] });
		}

		[Fact]
		public void StopSendsWhatIsQueuedThenEndsTheThread()
		{
			LVPhasorController phasor;
			LVAcqDataBuffer buffer;
			LVAcqEmsDaiDataReceiver receiver = Receiver(out phasor, out buffer);
			// The request is made before the thread starts, so it waits in the queue until Start.
			phasor.SetStartPhasorAcq(true);
			receiver.Start();
			receiver.Stop();
			// The reference reply queued the phasor request, which was sent before Stop returned.
			Assert.Equal(1, buffer.Size);
			phasor.SetStartPhasorAcq(true);
			Thread.Sleep(200);
			// While the thread is stopped, the second request stays queued, so nothing arrives
			// within 200 ms.
			Assert.Equal(1, buffer.Size);
			receiver.Start();
			// The first read takes the record already in the buffer. The second waits for the
			// reply to the request queued while stopped.
			Assert.NotNull(buffer.Read(5000));
			Assert.NotNull(buffer.Read(5000));
			receiver.Stop();
			receiver.Dispose();
		}
	}
}
