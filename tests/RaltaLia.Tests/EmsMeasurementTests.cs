using System;
using System.Collections;
using Xunit;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Tests
{
	/// <summary>
	/// The measurement jobs through the controller in the no-module mode, brought up as the module
	/// brings it up: the simulator generates the programmed waveforms, the per-job controllers turn
	/// the replies into records.
	/// </summary>
	public class EmsMeasurementTests : IDisposable
	{
		internal class HarmonicRecord : LVEmsFloatData { public HarmonicRecord() : base(LVAcqDataType.EmsHarmonic, LVAcqEmsDaiDataReceiver.HARMONIC_DATA_SIZE) { } }
		internal class ScopeRecord : LVEmsFloatData { public ScopeRecord() : base(LVAcqDataType.EmsScope, LVScopeController.SCOPE_DATA_SIZE) { } }

		private const int P = LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS;
		private readonly LVEmsDaiController c = Connected(ModuleConnectionMode.Connect);

		/// <summary>
		/// The controller as LVEmsModule brings it up: no module answers here, so the receivers run
		/// on the simulator (Connect) or on the shared memory (Virtual), their threads started.
		/// </summary>
		internal static LVEmsDaiController Connected(ModuleConnectionMode mode)
		{
			LVEmsDaiController controller = new LVEmsDaiController();
			controller.SetConnectionMode(mode);
			controller.Connect();
			Assert.True(controller.InitModules());
			return controller;
		}

		public void Dispose()
		{
			c.Dispose();
		}

		private void Program(int input, double rms, double frequency, double phaseDegrees = 0, LVEmsSignal.WaveForm form = LVEmsSignal.WaveForm.Sinus)
		{
			LVEmsSignal s = new LVEmsSignal();
			s.waveForm = form;
			s.amplitude = rms;
			s.frequency = frequency;
			s.phase = phaseDegrees * Math.PI / 180;
			c.SetSimulationParameter(input, s);
		}

		private T Acquire<T>(Action start, int timeout = 5000) where T : LVAcqData
		{
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(T), 1, true);
			c.AddBuffer(buffer);
			start();
			c.StartThread9063();
			T record = (T)buffer.Read(timeout);
			c.RemoveBuffer(buffer);
			return record;
		}

		private static double Angle(double degrees)
		{
			return Math.IEEERemainder(degrees, 360);
		}

		private void Scope(float timeBase)
		{
			c.SetScopeChInput(0, (int)LVEmsScope.Input.E1);
			c.SetTimeBase(timeBase);
			c.SetScopeTrigType(1);
			c.SetScopeTrigSource((int)LVEmsScope.Input.E1);
		}

		[Fact]
		public void ScopeTraceCrossesTheTriggerLevelAtTheTriggerPoint()
		{
			Program(0, 100, 60);
			Program(4, 5, 60);
			Scope(0.05f);
			c.SetScopeChInput(1, (int)LVEmsScope.Input.P1);
			c.SetScopeTrigLevel(50);
			c.SetScopeTrigSlope((int)LVTrigger.SlopeType.Positive);
			c.SetScopeTrigDelay(100);
			ScopeRecord r = Acquire<ScopeRecord>(() => c.SetStartScopeAcq(true, 0));

			Assert.Equal(100, r[LVScopeController.SCOPE_DATA_SIZE - 1]);
			Assert.True(r[99] < 50 && r[100] >= 50);
			double max = 0, power = 0;
			for (int j = 0; j < P; j++)
			{
				max = Math.Max(max, r[j]);
				power += r[P + j] / P;
			}
			Assert.InRange(max, 138, 144);
			Assert.InRange(power, 490, 510);
		}

		[Fact]
		public void PhasorsGiveRmsFrequencyAndPhaseAgainstTheReference()
		{
			Program(0, 100, 60);
			Program(4, 5, 60, -30);
			c.SetPhasorInput(0, OnOffEnumFullText.On);
			c.SetPhasorInput(4, OnOffEnumFullText.On);
			c.SetPhasorRef(0);
			LVEmsPhasorData r = Acquire<LVEmsPhasorData>(() => c.SetStartPhasorAcq(true));

			Assert.InRange(r[0], 99, 101);
			Assert.InRange(r[2], 59.5, 60.5);
			Assert.InRange(r[12], 4.9, 5.1);
			Assert.InRange(Angle(r[13] - r[1]), -31, -29);
		}

		private void Metering(params int[] inputs)
		{
			c.SetMeteringInputs(0, new ArrayList(inputs));
			c.SetBaseFrequency(0, 60);
			c.SetNbCycles(4);
		}

		[Fact]
		public void MeteringDataGivesRmsPowerAndPhaseShift()
		{
			Program(0, 120, 60);
			Program(4, 10, 60, -30);
			Metering(0, 4);
			MeteringData d = Acquire<MeteringData>(() => c.SetStartMeteringAcq(true));

			Assert.InRange(d.CalculVoltage(0, (int)LVEmsScope.AcDcEnum.AC), 119, 121);
			Assert.InRange(d.CalculPower(0, (int)LVEmsScope.AcDcEnum.AC, 0), 1020, 1060);
			Assert.InRange(d.CalculPower(0, (int)LVEmsScope.AcDcEnum.AC, 1), 3060, 3180);
			Assert.InRange(d.CalculPhaseShift(0, (int)LVEmsScope.AcDcEnum.AC), 29, 31);
			Assert.InRange(d.CalculVoltage(0, (int)LVEmsScope.AcDcEnum.DC), -1, 1);
		}

		[Fact]
		public void HarmonicsOfASineAndOfASquare()
		{
			Program(0, 100, 60);
			c.SetHarmonicInput(1);
			c.SetFundamentalFreq(60);
			HarmonicRecord r = Acquire<HarmonicRecord>(() => c.SetStartHarmonicAcq(true));
			Assert.InRange(r[1], 99, 101);
			// The simulator's clock leaves the window a thousandth off a whole number of cycles.
			Assert.InRange(r[41], 0, 2);

			// A square of peak 100 has its fundamental at 4/pi and its third harmonic at a third.
			Program(0, 100, 60, 0, LVEmsSignal.WaveForm.Square);
			r = Acquire<HarmonicRecord>(() => c.SetStartHarmonicAcq(true));
			Assert.InRange(r[1], 89, 91);
			Assert.InRange(r[3], 29, 31);
			Assert.InRange(r[2], 0, 1);
		}

		[Fact]
		public void HarmonicsFindAnAutomaticFundamental()
		{
			Program(0, 100, 55);
			c.SetHarmonicInput(1);
			c.SetFundamentalFreqType(2);
			HarmonicRecord r = Acquire<HarmonicRecord>(() => c.SetStartHarmonicAcq(true));
			Assert.InRange(c.GetFundamentalFreq(), 54.5, 55.5);
			Assert.InRange(r[1], 98, 102);

			// No frequency found: the network's own is taken.
			c.SetACNetwork(LVEmsGlobal.ACNetwork.Net220_50);
			c.SetFundamentalFreq(0);
			Assert.Equal(50f, c.GetFundamentalFreq());
			c.SetACNetwork(LVEmsGlobal.ACNetwork.Net120_60);
			c.SetFundamentalFreq(0);
			Assert.Equal(60f, c.GetFundamentalFreq());
		}

		[Fact]
		public void SeriesCompensationDataGivesLineVoltageAndTheAngleOfE3()
		{
			Program(0, 120, 60);
			Program(2, 115, 60, -20);
			c.SetSCInputs(0, new ArrayList { 0, 2 });
			c.SetBaseFrequency(8, 60);
			c.SetSCNbCycles(4);
			SeriesCompensationData d = Acquire<SeriesCompensationData>(() => c.SetStartSCAcq(true));

			Assert.Equal(LVAcqDataType.EmsSeriesCompensation, d.DataType);
			Assert.InRange(d.CalculVoltage(0, (int)LVEmsScope.AcDcEnum.AC), 0.206, 0.210);
			Assert.InRange(d.CalculPhaseShift(5, (int)LVEmsScope.AcDcEnum.AC), 19, 21);
			Assert.Equal(0, d.CalculPhaseShift(0, (int)LVEmsScope.AcDcEnum.AC));
		}

		[Fact]
		public void RangesAndEncoderReachTheModule()
		{
			// E1 on its low range (+-80 V peak), then the encoder table: the range stays. The analog
			// outputs' path, seen in the shared memory in virtual mode, is in Ems8540Tests.
			c.SetInputRangeE(0, LVEmsGlobal.InputRangeE.Low);
			c.SetEncoderPPR(LVEmsGlobal.EncoderEnum.Encoder1024);
			Metering(0);
			Program(0, 50, 60);
			MeteringData d = Acquire<MeteringData>(() => c.SetStartMeteringAcq(true));
			Assert.InRange(d.CalculVoltage(0, (int)LVEmsScope.AcDcEnum.AC), 49, 51);
			Assert.False(c.Clipping(0));
			Program(0, 100, 60);
			Acquire<MeteringData>(() => c.SetStartMeteringAcq(true));
			Assert.True(c.Clipping(0));
		}

		[Fact]
		public void ScopeRules()
		{
			Program(0, 100, 60);
			Scope(0.05f);

			// A level the trace never reaches leaves it untriggered, from its start.
			c.SetScopeTrigLevel(500);
			ScopeRecord r = Acquire<ScopeRecord>(() => c.SetStartScopeAcq(true, 0));
			Assert.Equal(-1, r[LVScopeController.SCOPE_DATA_SIZE - 1]);

			// A falling slope: the trigger point is where the trace goes down through the level.
			c.SetScopeTrigLevel(0);
			c.SetScopeTrigSlope((int)LVTrigger.SlopeType.Negative);
			c.SetScopeTrigDelay(10);
			r = Acquire<ScopeRecord>(() => c.SetStartScopeAcq(true, 0));
			Assert.True(r[9] > 0 && r[10] <= 0);

			// An interrupted trace gives no record (the thread is stopped so that it waits).
			c.StopThread9063();
			Assert.Null(Acquire<ScopeRecord>(() => { c.SetStartScopeAcq(true, 0); c.InterruptScopeAcq(); }, 500));

			// Filtration, and peak detect on a slower time base, keep the programmed waveform.
			c.SetScopeTrigType(0);
			c.SetScopeFiltration(true);
			r = Acquire<ScopeRecord>(() => c.SetStartScopeAcq(true, 0));
			AssertSine(r, 0.05);
			c.SetScopeFiltration(false);
			c.SetScopePeakDetect(true);
			c.SetTimeBase(0.1f);
			r = Acquire<ScopeRecord>(() => c.SetStartScopeAcq(true, 0));
			AssertSine(r, 0.1);

			// A trace wholly above zero keeps its own crest.
			float[] raised = new float[P];
			for (int j = 0; j < P; j++)
				raised[j] = 20 + 10 * (float)Math.Sin(2 * Math.PI * 8 * j / P);
			Assert.InRange(new LVInstrumentsCalcul(raised).CalculCrete(), 9.5, 10.5);
		}

		private static void AssertSine(ScopeRecord r, double timeBase)
		{
			float[] trace = new float[P];
			for (int j = 0; j < P; j++)
				trace[j] = r[j];
			LVInstrumentsCalcul cal = new LVInstrumentsCalcul(trace);
			Assert.InRange(cal.CalculFrequency(timeBase / P), 59, 61);
			Assert.InRange(cal.CalculRMS(), 98, 102);
		}
	}
}
