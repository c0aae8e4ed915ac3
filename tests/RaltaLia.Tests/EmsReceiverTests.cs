using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using Xunit;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Tests
{
	public class EmsReceiverTests
	{
		// The 9063 receiver asked to connect with no module found: the simulator stands in, E1
		// carries 100 V rms at 60 Hz, and phasor records go to buffer.
		private static LVAcqEmsDaiDataReceiver Receiver(out LVPhasorController phasor, out LVAcqDataBuffer buffer)
		{
			LVAcqEmsDaiDataReceiver receiver = new LVAcqEmsDaiDataReceiver();
			receiver.SetConnectionMode(ModuleConnectionMode.Connect);
			Assert.True(receiver.InitModule9063());
			LVEmsSignal e1 = new LVEmsSignal();
			e1.amplitude = 100;
			e1.frequency = 60;
			receiver.SetSimulationParameter(0, e1);
			buffer = new LVAcqDataBuffer(typeof(LVEmsPhasorData), 4, true);
			receiver.AddBuffer(buffer);
			phasor = new LVPhasorController(receiver);
			phasor.SetPhasorInput(0, OnOffEnumFullText.On);
			phasor.SetPhasorRef(0);
			return receiver;
		}

		private static LVEmsCommand Command(byte value)
		{
			LVEmsCommand cmd = new LVEmsCommand();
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
			Assert.Equal(ModuleConnectionMode.StandAlone, receiver.GetConnectionMode());
			Assert.Equal("1st simulated module", receiver.GetModuleSerialNumber());
			receiver.Start();
			phasor.SetStartPhasorAcq(true);
			LVEmsPhasorData data = (LVEmsPhasorData)buffer.Read(5000);
			receiver.Stop();
			receiver.Dispose();
			Assert.InRange(data[0], 99, 101);
			Assert.InRange(data[2], 59.5, 60.5);
		}

		[Fact]
		public void PoolAddingAlwaysIfNotAddedAndReplace()
		{
			LVAcqEmsDaiDataReceiver receiver = new LVAcqEmsDaiDataReceiver();
			LVEmsCommand first = Command(1);
			Assert.True(receiver.AddCommand9063(first, LVEmsGlobal.PoolAdding.IfNotAdded));
			Assert.False(receiver.AddCommand9063(Command(1), LVEmsGlobal.PoolAdding.IfNotAdded));
			Assert.True(receiver.AddCommand9063(Command(2), LVEmsGlobal.PoolAdding.IfNotAdded));
			Assert.True(receiver.AddCommand9063(Command(1), LVEmsGlobal.PoolAdding.Always));
			// Replace puts its bytes into the first command of the name, which keeps its place.
			Assert.True(receiver.AddCommand9063(Command(3), LVEmsGlobal.PoolAdding.Replace));
			ArrayList queue = (ArrayList)typeof(LVAcqEmsDaiDataReceiver).GetField("commands9063", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(receiver);
			Assert.Same(first, queue[0]);
			Assert.Equal(new byte[] { 3, 2, 1 }, new[] { ((LVEmsCommand)queue[0]).command[0], ((LVEmsCommand)queue[1]).command[0], ((LVEmsCommand)queue[2]).command[0] });
		}

		[Fact]
		public void StopSendsWhatIsQueuedThenEndsTheThread()
		{
			LVPhasorController phasor;
			LVAcqDataBuffer buffer;
			LVAcqEmsDaiDataReceiver receiver = Receiver(out phasor, out buffer);
			phasor.SetStartPhasorAcq(true);
			receiver.Start();
			receiver.Stop();
			// The reference reply queued the phasor request, which was sent before Stop returned.
			Assert.Equal(1, buffer.Size);
			phasor.SetStartPhasorAcq(true);
			Thread.Sleep(200);
			Assert.Equal(1, buffer.Size);
			receiver.Start();
			Assert.NotNull(buffer.Read(5000));
			Assert.NotNull(buffer.Read(5000));
			receiver.Stop();
			receiver.Dispose();
		}
	}
}
