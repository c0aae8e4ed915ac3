/*
 * Programs three 60 Hz inputs into the simulator through the controller, then runs scope, phasor,
 * metering, harmonic and series-compensation acquisitions in turn and prints what each record
 * shows. Every acquisition goes through Acquire: it adds a one-record buffer of the record type,
 * starts the job, waits for a record and removes the buffer. Run stores the controller and buffer
 * controller in static fields before any helper uses them. It ends by reading E1 on its low range
 * and setting analog output 1, then puts E1 back on its high range.
 */
using System;
using System.Collections;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The measurement jobs on waveforms programmed into the simulator, each read back as an
	/// instrument reads it: a buffer of its record type added to the controller the driver runs.
	/// </summary>
	static class EmsMeasurementExample
	{
		[Serializable]
		internal class HarmonicRecord : LVEmsFloatData { public HarmonicRecord() : base(LVAcqDataType.EmsHarmonic, LVAcqEmsDaiDataReceiver.HARMONIC_DATA_SIZE) { } }
		[Serializable]
		internal class ScopeRecord : LVEmsFloatData { public ScopeRecord() : base(LVAcqDataType.EmsScope, LVScopeController.SCOPE_DATA_SIZE) { } }

		private static IEmsDaiController c;
		private static IBufferController buffers;

		/// <summary>
		/// rms goes straight into amplitude and the phase is turned into radians, so -30 degrees
		/// becomes about -0.524 rad.
		/// </summary>
		private static void Program(int input, double rms, double phaseDegrees)
		{
			LVEmsSignal s = new LVEmsSignal();
			s.amplitude = rms;
			s.frequency = 60;
			s.phase = phaseDegrees * Math.PI / 180;
			c.SetSimulationParameter(input, s);
		}

		private static T Acquire<T>(Func<LVEmsGlobal.ErrorType> start) where T : LVAcqData
		{
			// The buffer is added before start() runs, so a record produced at once is not missed.
			// It is removed afterwards, so later jobs do not feed it.
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(T), 1, true);
			buffers.AddBuffer(buffer);
			start();
			// A record that has not arrived within the wait comes back null and is passed on by
			// the cast as null.
			T record = (T)buffer.Read(5000);
			buffers.RemoveBuffer(buffer);
			return record;
		}

		public static int Run(IEmsDaiController controller, IBufferController bufferController)
		{
			const int AC = (int)LVEmsScope.AcDcEnum.AC;
			c = controller;
			buffers = bufferController;
			Program(0, 100, 0);
			Program(4, 5, -30);
			Program(2, 95, -20);
			Console.WriteLine("programmed: E1 100 V, I1 5 A at -30 deg, E3 95 V at -20 deg, 60 Hz");

			c.SetScopeChInput(0, (int)LVEmsScope.Input.E1);
			c.SetScopeChInput(1, (int)LVEmsScope.Input.P1);
			c.SetTimeBase(0.05f);
			c.SetScopeTrigType(1);
			c.SetScopeTrigSource((int)LVEmsScope.Input.E1);
			c.SetScopeTrigLevel(50);
			c.SetScopeTrigDelay(64);
			ScopeRecord sr = Acquire<ScopeRecord>(() => c.SetStartScopeAcq(true, 0));
			// The scope record holds E1 in its first points values, then P1 in the next points
			// values, and its last value holds the trigger point printed below.
			int points = LVEmsScope.NB_SCOPE_HARD_ACQ_POINTS;
			double power = 0;
			Console.Write("scope E1, trigger 50 V rising at point {0}:", sr[LVScopeController.SCOPE_DATA_SIZE - 1]);
			for (int j = 0; j < points; j++)
			{
				// The mean of the P1 samples is the average power of E1 times I1.
				power += sr[points + j] / points;
				if (j % 16 == 0 && j < 160)
					Console.Write(" {0:F1}", sr[j]);
			}
			Console.WriteLine();
			Console.WriteLine("scope P1 = E1*I1 mean {0:F1} W (100 * 5 * cos 30 = 433)", power);

			c.SetPhasorInput(0, OnOffEnumFullText.On);
			c.SetPhasorInput(4, OnOffEnumFullText.On);
			c.SetPhasorRef(0);
			LVEmsPhasorData pr = Acquire<LVEmsPhasorData>(() => c.SetStartPhasorAcq(true));
			Console.WriteLine("phasors: E1 {0:F1} V {1:F1} Hz, I1 {2:F2} A at {3:F1} deg from E1",
				pr[0], pr[2], pr[12], Math.IEEERemainder(pr[13] - pr[1], 360));

			// Metering takes E1 (0) and I1 (4), the same inputs as the phasors above.
			c.SetMeteringInputs(0, new ArrayList { 0, 4 });
			c.SetBaseFrequency(0, 60);
			c.SetNbCycles(4);
			MeteringData md = Acquire<MeteringData>(() => c.SetStartMeteringAcq(true));
			Console.WriteLine("metering: E1 {0:F1} V rms, P1 {1:F1} W, I1 lags {2:F1} deg",
				md.CalculVoltage(0, AC), md.CalculPower(0, AC, 0), md.CalculPhaseShift(0, AC));

			c.SetHarmonicInput(1);
			c.SetFundamentalFreq(60);
			HarmonicRecord hr = Acquire<HarmonicRecord>(() => c.SetStartHarmonicAcq(true));
			// Index 41 of the harmonic record is printed as THD, after harmonics 1 to 3 at indexes
			// 1 to 3.
			Console.WriteLine("harmonics of E1: H1 {0:F1} V, H2 {1:F2} V, H3 {2:F2} V, THD {3:F2} %", hr[1], hr[2], hr[3], hr[41]);

			// Series compensation takes E1 (0) and E3 (2); the printed phase shift is read with
			// index 5.
			c.SetSCInputs(0, new ArrayList { 0, 2 });
			c.SetBaseFrequency(8, 60);
			c.SetSCNbCycles(4);
			SeriesCompensationData sd = Acquire<SeriesCompensationData>(() => c.SetStartSCAcq(true));
			Console.WriteLine("series compensation: E1 line {0:F3} kV, E3 line {1:F3} kV, E1 leads E3 by {2:F1} deg",
				sd.CalculVoltage(0, AC), sd.CalculVoltage(2, AC), sd.CalculPhaseShift(5, AC));

			c.SetInputRangeE(0, LVEmsGlobal.InputRangeE.Low);
			c.SetAnalogOutputValue(0, c.GetOutputAOMax(0) / 2);
			// E1 is programmed at 100 V rms, about 141 V peak, so on the low range a fresh
			// metering run is taken before clipping is queried.
			md = Acquire<MeteringData>(() => c.SetStartMeteringAcq(true));
			Console.WriteLine("E1 on its low range (80 V peak): clipping {0}; AO1 set to {1} of {2}..{3}",
				c.Clipping(0), c.GetOutputAOMax(0) / 2, c.GetOutputAOMin(0), c.GetOutputAOMax(0));
			// Restoring the high range leaves E1 as the other examples expect when they use the
			// same controller next.
			c.SetInputRangeE(0, LVEmsGlobal.InputRangeE.High);
			return 0;
		}
	}
}
