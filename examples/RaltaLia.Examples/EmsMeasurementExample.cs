using System;
using System.Collections;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The measurement jobs on waveforms programmed into the simulator, each read back as an
	/// instrument reads it: a buffer of its record type registered with the 9063 receiver.
	/// </summary>
	static class EmsMeasurementExample
	{
		internal class Floats : LVAcqData
		{
			protected Floats(LVAcqDataType type, int count) : base(type, count * sizeof(float)) { }
			public float this[int i] { get { return BitConverter.ToSingle(mData, i * sizeof(float)); } }
			public override object Clone() { return MemberwiseClone(); }
		}
		internal class PhasorRecord : Floats { public PhasorRecord() : base(LVAcqDataType.EmsPhasor, LVAcqEmsDaiDataReceiver.PHASOR_DATA_SIZE) { } }
		internal class HarmonicRecord : Floats { public HarmonicRecord() : base(LVAcqDataType.EmsHarmonic, LVAcqEmsDaiDataReceiver.HARMONIC_DATA_SIZE) { } }
		internal class ScopeRecord : Floats { public ScopeRecord() : base(LVAcqDataType.EmsScope, LVScopeController.SCOPE_DATA_SIZE) { } }

		private static LVAcqEmsDaiDataReceiver dr;

		private static void Program(int input, double rms, double phaseDegrees)
		{
			LVEmsSignal s = new LVEmsSignal();
			s.amplitude = rms;
			s.frequency = 60;
			s.phase = phaseDegrees * Math.PI / 180;
			dr.SetSimulationParameter(input, s);
		}

		private static T Acquire<T>(Action start) where T : LVAcqData
		{
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(T), 1, true);
			dr.AddBuffer(buffer);
			start();
			T record = (T)buffer.Read(5000);
			dr.RemoveBuffer(buffer);
			return record;
		}

		public static int Run()
		{
			const int AC = (int)LVEmsScope.AcDcEnum.AC;
			dr = new LVAcqEmsDaiDataReceiver();
			dr.SetConnectionMode(ModuleConnectionMode.StandAlone);
			dr.InitModule9063();
			dr.Start();
			Program(0, 100, 0);
			Program(4, 5, -30);
			Program(2, 95, -20);
			Console.WriteLine("programmed: E1 100 V, I1 5 A at -30 deg, E3 95 V at -20 deg, 60 Hz");

			LVScopeController scope = new LVScopeController(dr);
			scope.SetScopeChInput(0, (int)LVEmsScope.Input.E1);
			scope.SetScopeChInput(1, (int)LVEmsScope.Input.P1);
			scope.SetTimeBase(0.05f);
			scope.SetScopeTrigType(1);
			scope.SetScopeTrigSource((int)LVEmsScope.Input.E1);
			scope.SetScopeTrigLevel(50, dr.GetConvertedValue(50, scope.GetTrigSource()));
			scope.SetScopeTrigDelay(64);
			ScopeRecord sr = Acquire<ScopeRecord>(() => scope.SetStartScopeAcq(true, 0));
			int points = LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS;
			double power = 0;
			Console.Write("scope E1, trigger 50 V rising at point {0}:", sr[LVScopeController.SCOPE_DATA_SIZE - 1]);
			for (int j = 0; j < points; j++)
			{
				power += sr[points + j] / points;
				if (j % 16 == 0 && j < 160)
					Console.Write(" {0:F1}", sr[j]);
			}
			Console.WriteLine();
			Console.WriteLine("scope P1 = E1*I1 mean {0:F1} W (100 * 5 * cos 30 = 433)", power);

			LVPhasorController phasor = new LVPhasorController(dr);
			phasor.SetPhasorInput(0, OnOffEnumFullText.On);
			phasor.SetPhasorInput(4, OnOffEnumFullText.On);
			phasor.SetPhasorRef(0);
			PhasorRecord pr = Acquire<PhasorRecord>(() => phasor.SetStartPhasorAcq(true));
			Console.WriteLine("phasors: E1 {0:F1} V {1:F1} Hz, I1 {2:F2} A at {3:F1} deg from E1",
				pr[0], pr[2], pr[12], Math.IEEERemainder(pr[13] - pr[1], 360));

			LVMeteringController metering = new LVMeteringController(dr);
			metering.SetMeteringInputs(0, new ArrayList { 0, 4 });
			metering.BaseFreq = 60;
			metering.SetNbCycles(4);
			MeteringData md = Acquire<MeteringData>(() => metering.SetStartMeteringAcq(true));
			Console.WriteLine("metering: E1 {0:F1} V rms, P1 {1:F1} W, I1 lags {2:F1} deg",
				md.CalculVoltage(0, AC), md.CalculPower(0, AC, 0), md.CalculPhaseShift(0, AC));

			LVHarmonicController harmonic = new LVHarmonicController(dr);
			harmonic.SetHarmonicInput(1);
			harmonic.SetFundamentalFreq(60);
			HarmonicRecord hr = Acquire<HarmonicRecord>(() => harmonic.SetStartHarmonicAcq(true));
			Console.WriteLine("harmonics of E1: H1 {0:F1} V, H2 {1:F2} V, H3 {2:F2} V, THD {3:F2} %", hr[1], hr[2], hr[3], hr[41]);

			LVSeriesCompensationController sc = new LVSeriesCompensationController(dr);
			sc.SetSCInputs(0, new ArrayList { 0, 2 });
			sc.BaseFreq = 60;
			sc.NbCycles = 4;
			SeriesCompensationData sd = Acquire<SeriesCompensationData>(() => sc.SetStartSCAcq(true));
			Console.WriteLine("series compensation: E1 line {0:F3} kV, E3 line {1:F3} kV, E1 leads E3 by {2:F1} deg",
				sd.CalculVoltage(0, AC), sd.CalculVoltage(2, AC), sd.CalculPhaseShift(5, AC));

			LVOutputController output = new LVOutputController(dr);
			dr.SetInputRangeE(0, LVEmsGlobal.InputRangeE.Low);
			output.UpdateRange();
			output.SetAnalogOutputValue(0, dr.GetOutputAOMax(0) / 2);
			output.UpdateAnalogOutputs();
			md = Acquire<MeteringData>(() => metering.SetStartMeteringAcq(true));
			Console.WriteLine("E1 on its low range (80 V peak): clipping {0}; AO1 set to {1} of {2}..{3}",
				dr.Clipping(0), dr.GetOutputAOMax(0) / 2, dr.GetOutputAOMin(0), dr.GetOutputAOMax(0));

			dr.Stop();
			dr.Dispose();
			return 0;
		}
	}
}
