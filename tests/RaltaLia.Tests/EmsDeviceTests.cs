/*
 * Checks the device layer under the controllers: scope traces and synchroscope replies from the
 * simulated 9063, a real module with no USB driver, and the helpers that map inputs, pack floats
 * and frame drive messages. Trace is the shared path. It programs the acquisition table, asks for
 * scope data and turns the 2048 returned bytes into 1024 volt values, which the waveform tests
 * reduce with Rms.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Tests
{
	public class EmsDeviceTests
	{
		// One trace of E1 (input 0): 1024 points at 72 MHz / 9374.5, 128 points per 60 Hz cycle.
		internal static double[] Trace(GarmeTecPtsServer device)
		{
			// Only bytes 2 to 5 of the 31-byte table are set. 9375 goes in high byte first, 36
			// then 159, since 36 * 256 + 159 = 9375.
			LVEmsCommand table = new LVEmsCommand();
			table.name = LVEmsGlobal.Commands.SetInitTable;
			table.command = new byte[31];
			table.command[2] = 9375 / 256;
			table.command[3] = 9375 % 256;
			table.command[4] = 4;
			table.command[5] = 1;
			device.WriteAcq(table);
			LVEmsCommand ask = new LVEmsCommand();
			ask.name = LVEmsGlobal.Commands.AskScopeData;
			device.WriteAcq(ask);
			byte[] data = new byte[2048];
			Assert.True(device.ReadAcq(data.Length, data, (byte)CommandsFromModule9063.ScopeData));
			double[] volts = new double[1024];
			// Each point is a 12-bit count, low byte first. It is flipped by 4095 minus the count
			// and spread over 1600 V centred on zero: count 0 gives (4095 / 4094 - 0.5) * 1600,
			// about 800.4 V, and count 4095 gives -800 V.
			for (int i = 0; i < volts.Length; i++)
				volts[i] = ((4095 - (data[2 * i] + data[2 * i + 1] * 256)) / 4094.0 - 0.5) * 1600;
			return volts;
		}

		private static double Rms(double[] v)
		{
			double sum = 0;
			foreach (double x in v) sum += x * x;
			return Math.Sqrt(sum / v.Length);
		}

		private static GarmeTecPtsSimulator Simulator(LVEmsSignal.WaveForm form)
		{
			GarmeTecPtsSimulator sim = new GarmeTecPtsSimulator(0);
			LVEmsSignal s = new LVEmsSignal();
			s.waveForm = form;
			s.amplitude = 100;
			s.frequency = 60;
			// Channel 0 is E1, the input that Trace reads.
			sim.InitParameters(0, s);
			return sim;
		}

		[Fact]
		public void SimulatorTracesTheProgrammedSine()
		{
			double[] v = Trace(Simulator(LVEmsSignal.WaveForm.Sinus));
			double max = double.MinValue;
			foreach (double x in v) max = Math.Max(max, x);
			Assert.InRange(Rms(v), 99, 101);
			// The amplitude is taken as RMS, so a sine of 100 peaks near 100 * sqrt(2), about
			// 141.4.
			Assert.InRange(max, 140, 142.5);
		}

		[Theory]
		[InlineData((int)LVEmsSignal.WaveForm.Square)]
		[InlineData((int)LVEmsSignal.WaveForm.Triangle)]
		[InlineData((int)LVEmsSignal.WaveForm.SawTooth)]
		public void EveryWaveformTakesItsAmplitudeAsRms(int form)
		{
			Assert.InRange(Rms(Trace(Simulator((LVEmsSignal.WaveForm)form))), 97, 103);
		}

		[Fact]
		public void SynchroscopeReportsPhaseAmplitudeAndFrequencyOnceStarted()
		{
			GarmeTecPtsServer sim = new GarmeTecPtsSimulator(0);
			LVEmsSignal e3 = new LVEmsSignal(), e4 = new LVEmsSignal();
			e3.amplitude = e4.amplitude = 400;
			e3.frequency = e4.frequency = 60;
			e4.phase = Math.PI / 2;
			((GarmeTecPtsSimulator)sim).InitParameters(2, e3);
			((GarmeTecPtsSimulator)sim).InitParameters(3, e4);
			LVEmsCommand ctrl = new LVEmsCommand();
			ctrl.name = LVEmsGlobal.Commands.SetInitControl;
			ctrl.command = new byte[31];
			ctrl.command[0] = (byte)CommandsTo9063.InitControlSynchroscope;
			sim.WriteAcq(ctrl);
			byte[] reply = new byte[10];
			sim.ReadAcq(reply.Length, reply, 0x83);
			Assert.Equal(new byte[10], reply);

			ctrl.command[3] = 1;
			sim.WriteAcq(ctrl);
			sim.ReadAcq(reply.Length, reply, 0x83);
			// 90 degrees, 400 V as 1024 counts, 60 Hz as 6000.
			Assert.Equal(new byte[] { 0, 90, 4, 0, 4, 0, 23, 112, 23, 112 }, reply);
		}

		[Fact]
		public void ModuleWithoutUsbDriverReportsItselfAbsent()
		{
			GarmeTecPtsAcq acq = new GarmeTecPtsAcq(LVEmsGlobal.Module.Module9063, 0);
			LVEmsCommand ask = new LVEmsCommand();
			ask.name = LVEmsGlobal.Commands.AskScopeData;
			Assert.False(acq.ValidateDeviceId());
			Assert.False(acq.WriteAcq(ask));
			Assert.Equal(0u, acq.GetFirmwareVersion());
			acq.Dispose();
		}

		[Fact]
		public void PanelInputsInterleaveIntoAcquisitionChannels()
		{
			// The shown pairs fit E1-E4 (0-3) going to even channels and I1-I4 (4-7) to the odd
			// channel next to them, while 9 stays 9.
			Assert.Equal(new[] { 0, 6, 1, 7, 9 },
				new[] { 0, 3, 4, 7, 9 }.Select(LVEmsGlobal.FromOrgToAcq));
		}

		[Fact]
		public void FloatGoesOutAsBigEndianWord()
		{
			byte hi = 0, lo = 0;
			// The fraction is dropped: 1000.7 becomes 1000, high byte 3 and low byte 232. -2 goes
			// out as 255 and 254 and reads back through the short cast.
			Utils.ConvertFloatInTwoBytes(1000.7f, ref hi, ref lo);
			Assert.Equal(1000, hi * 256 + lo);
			Utils.ConvertFloatInTwoBytes(-2f, ref hi, ref lo);
			Assert.Equal(-2, (short)(hi * 256 + lo));
		}

		[Fact]
		public void DriveFrameCarriesStationFunctionWaitValueAndChecksum()
		{
			MethodInfo complete = typeof(global::LV8540.LV8540).GetMethod("CompleteMsg", BindingFlags.NonPublic | BindingFlags.Instance);
			object drive = new global::LV8540.LV8540();
			// The two hex digits before CR LF are the low byte of the ASCII sum of the characters
			// after 0x05. For example, '0' + '0' + '7' + 'B' + '1' = 266, whose low byte is 0x0A.
			Assert.Equal("\u0005007B10A\r\n", complete.Invoke(drive, new object[] { "7B", "" }));
			Assert.Equal("\u000500ED10708E9\r\n", complete.Invoke(drive, new object[] { "ED", "0708" }));
			// A negative set point is not padded forever: with no port the write fails and returns.
			System.Threading.Thread negative = new System.Threading.Thread(() => ((global::LV8540.LV8540)drive).Set_TorqueMetric(-1));
			negative.IsBackground = true;
			negative.Start();
			Assert.True(negative.Join(5000));
		}
	}
}
