using System;
using System.Collections;
using Xunit;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Tests
{
	/// <summary>
	/// The measurement jobs through the 9063 receiver in the no-module mode: the simulator
	/// generates the programmed waveforms, the controllers turn the replies into records.
	/// </summary>
	public class EmsMeasurementTests : IDisposable
	{
		internal abstract class Floats : LVAcqData
		{
			protected Floats(LVAcqDataType type, int count) : base(type, count * sizeof(float)) { }
			public float this[int i] { get { return BitConverter.ToSingle(mData, i * sizeof(float)); } }
			public override object Clone() { return MemberwiseClone(); }
		}
		internal class PhasorRecord : Floats { public PhasorRecord() : base(LVAcqDataType.EmsPhasor, LVAcqEmsDaiDataReceiver.PHASOR_DATA_SIZE) { } }
		internal class HarmonicRecord : Floats { public HarmonicRecord() : base(LVAcqDataType.EmsHarmonic, LVAcqEmsDaiDataReceiver.HARMONIC_DATA_SIZE) { } }
		internal class ScopeRecord : Floats { public ScopeRecord() : base(LVAcqDataType.EmsScope, LVScopeController.SCOPE_DATA_SIZE) { } }

		private const int P = LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS;
		private readonly LVAcqEmsDaiDataReceiver dr = new LVAcqEmsDaiDataReceiver();

		public EmsMeasurementTests()
		{
			dr.SetConnectionMode(ModuleConnectionMode.StandAlone);
			dr.InitModule9063();
		}

		public void Dispose()
		{
			dr.Stop();
			dr.Dispose();
		}

		private void Program(int input, double rms, double frequency, double phaseDegrees = 0, LVEmsSignal.WaveForm form = LVEmsSignal.WaveForm.Sinus)
		{
			LVEmsSignal s = new LVEmsSignal();
			s.waveForm = form;
			s.amplitude = rms;
			s.frequency = frequency;
			s.phase = phaseDegrees * Math.PI / 180;
			dr.SetSimulationParameter(input, s);
		}

		// The receiver's thread starts after start() queued the job, so the queue order is fixed.
		private T Acquire<T>(Action start, int timeout = 5000) where T : LVAcqData
		{
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(T), 1, true);
			dr.AddBuffer(buffer);
			start();
			dr.Start();
			T record = (T)buffer.Read(timeout);
			dr.RemoveBuffer(buffer);
			return record;
		}

		private static double Angle(double degrees)
		{
			return Math.IEEERemainder(degrees, 360);
		}

		private LVScopeController Scope(float timeBase)
		{
			LVScopeController scope = new LVScopeController(dr);
			scope.SetScopeChInput(0, (int)LVEmsScope.Input.E1);
			scope.SetTimeBase(timeBase);
			scope.SetScopeTrigType(1);
			scope.SetScopeTrigSource((int)LVEmsScope.Input.E1);
			return scope;
		}

		[Fact]
		public void ScopeTraceCrossesTheTriggerLevelAtTheTriggerPoint()
		{
			Program(0, 100, 60);
			Program(4, 5, 60);
			LVScopeController scope = Scope(0.05f);
			scope.SetScopeChInput(1, (int)LVEmsScope.Input.P1);
			scope.SetScopeTrigLevel(50, dr.GetConvertedValue(50, scope.GetTrigSource()));
			scope.SetScopeTrigSlope((int)LVTrigger.SlopeType.Positive);
			scope.SetScopeTrigDelay(100);
			ScopeRecord r = Acquire<ScopeRecord>(() => scope.SetStartScopeAcq(true, 0));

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
			LVPhasorController phasor = new LVPhasorController(dr);
			phasor.SetPhasorInput(0, OnOffEnumFullText.On);
			phasor.SetPhasorInput(4, OnOffEnumFullText.On);
			phasor.SetPhasorRef(0);
			PhasorRecord r = Acquire<PhasorRecord>(() => phasor.SetStartPhasorAcq(true));

			Assert.InRange(r[0], 99, 101);
			Assert.InRange(r[2], 59.5, 60.5);
			Assert.InRange(r[12], 4.9, 5.1);
			Assert.InRange(Angle(r[13] - r[1]), -31, -29);
		}

		[Fact]
		public void MeteringDataGivesRmsPowerAndPhaseShift()
		{
			Program(0, 120, 60);
			Program(4, 10, 60, -30);
			LVMeteringController metering = new LVMeteringController(dr);
			metering.SetMeteringInputs(0, new ArrayList { 0, 4 });
			metering.BaseFreq = 60;
			metering.SetNbCycles(4);
			MeteringData d = Acquire<MeteringData>(() => metering.SetStartMeteringAcq(true));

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
			LVHarmonicController harmonic = new LVHarmonicController(dr);
			harmonic.SetHarmonicInput(1);
			harmonic.SetFundamentalFreq(60);
			HarmonicRecord r = Acquire<HarmonicRecord>(() => harmonic.SetStartHarmonicAcq(true));
			Assert.InRange(r[1], 99, 101);
			// The simulator's clock leaves the window a thousandth off a whole number of cycles.
			Assert.InRange(r[41], 0, 2);

			// A square of peak 100 has its fundamental at 4/pi and its third harmonic at a third.
			Program(0, 100, 60, 0, LVEmsSignal.WaveForm.Square);
			r = Acquire<HarmonicRecord>(() => harmonic.SetStartHarmonicAcq(true));
			Assert.InRange(r[1], 89, 91);
			Assert.InRange(r[3], 29, 31);
			Assert.InRange(r[2], 0, 1);
		}

		[Fact]
		public void HarmonicsFindAnAutomaticFundamental()
		{
			Program(0, 100, 55);
			LVHarmonicController harmonic = new LVHarmonicController(dr);
			harmonic.SetHarmonicInput(1);
			harmonic.SetFundamentalFreqType(2);
			HarmonicRecord r = Acquire<HarmonicRecord>(() => harmonic.SetStartHarmonicAcq(true));
			Assert.InRange(harmonic.GetFundamentalFreq(), 54.5, 55.5);
			Assert.InRange(r[1], 98, 102);
		}

		[Fact]
		public void SeriesCompensationDataGivesLineVoltageAndTheAngleOfE3()
		{
			Program(0, 120, 60);
			Program(2, 115, 60, -20);
			LVSeriesCompensationController sc = new LVSeriesCompensationController(dr);
			sc.SetSCInputs(0, new ArrayList { 0, 2 });
			sc.BaseFreq = 60;
			sc.NbCycles = 4;
			SeriesCompensationData d = Acquire<SeriesCompensationData>(() => sc.SetStartSCAcq(true));

			Assert.Equal(LVAcqDataType.EmsSeriesCompensation, d.DataType);
			Assert.InRange(d.CalculVoltage(0, (int)LVEmsScope.AcDcEnum.AC), 0.206, 0.210);
			Assert.InRange(d.CalculPhaseShift(5, (int)LVEmsScope.AcDcEnum.AC), 19, 21);
			Assert.Equal(0, d.CalculPhaseShift(0, (int)LVEmsScope.AcDcEnum.AC));
		}

		[Fact]
		public void RangesEncoderAndAnalogOutputsReachTheModule()
		{
			// E1 on its low range (+-80 V peak), then the encoder table: the range stays.
			dr.SetInputRangeE(0, LVEmsGlobal.InputRangeE.Low);
			LVOutputController output = new LVOutputController(dr);
			output.UpdateRange();
			output.UpdateEncoderPPR(LVEmsGlobal.EncoderEnum.Encoder1024);
			LVMeteringController metering = new LVMeteringController(dr);
			metering.SetMeteringInputs(0, new ArrayList { 0 });
			metering.BaseFreq = 60;
			metering.SetNbCycles(4);
			Program(0, 50, 60);
			MeteringData d = Acquire<MeteringData>(() => metering.SetStartMeteringAcq(true));
			Assert.InRange(d.CalculVoltage(0, (int)LVEmsScope.AcDcEnum.AC), 49, 51);
			Assert.False(dr.Clipping(0));
			Program(0, 100, 60);
			Acquire<MeteringData>(() => metering.SetStartMeteringAcq(true));
			Assert.True(dr.Clipping(0));

			// The virtual device hands the output counts to the outside simulation.
			LVAcqEmsDaiDataReceiver virtualDr = new LVAcqEmsDaiDataReceiver();
			virtualDr.SetConnectionMode(ModuleConnectionMode.Virtual);
			virtualDr.InitModule9063();
			LVOutputController ao = new LVOutputController(virtualDr);
			ao.SetAnalogOutputValue(0, 1234);
			ao.SetAnalogOutputValue(1, 3000);
			ao.UpdateAnalogOutputs();
			virtualDr.Start();
			virtualDr.Stop();
			virtualDr.Dispose();
			LVBridge.LVBridge bridge = new LVBridge.LVBridge();
			bridge.ConnectSharedMemory();
			Assert.Equal(1234, bridge.Read(16).DC);
			Assert.Equal(3000, bridge.Read(17).DC);
		}

		[Fact]
		public void ScopeRules()
		{
			Program(0, 100, 60);
			LVScopeController scope = Scope(0.05f);

			// A level the trace never reaches leaves it untriggered, from its start.
			scope.SetScopeTrigLevel(500, 0);
			ScopeRecord r = Acquire<ScopeRecord>(() => scope.SetStartScopeAcq(true, 0));
			Assert.Equal(-1, r[LVScopeController.SCOPE_DATA_SIZE - 1]);

			// A falling slope: the trigger point is where the trace goes down through the level.
			scope.SetScopeTrigLevel(0, 0);
			scope.SetScopeTrigSlope((int)LVTrigger.SlopeType.Negative);
			scope.SetScopeTrigDelay(10);
			r = Acquire<ScopeRecord>(() => scope.SetStartScopeAcq(true, 0));
			Assert.True(r[9] > 0 && r[10] <= 0);

			// An interrupted trace gives no record (the thread is stopped so that it waits).
			dr.Stop();
			Assert.Null(Acquire<ScopeRecord>(() => { scope.SetStartScopeAcq(true, 0); scope.InterruptScopeAcq(); }, 500));

			// Filtration, and peak detect on a slower time base, keep the programmed waveform.
			scope.SetScopeTrigType(0);
			scope.SetScopeFiltration(true);
			r = Acquire<ScopeRecord>(() => scope.SetStartScopeAcq(true, 0));
			AssertSine(r, 0.05);
			scope.SetScopeFiltration(false);
			scope.SetScopePeakDetect(true);
			scope.SetTimeBase(0.1f);
			r = Acquire<ScopeRecord>(() => scope.SetStartScopeAcq(true, 0));
			AssertSine(r, 0.1);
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
