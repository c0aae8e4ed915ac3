/*
 * Drives the simulated 8960 through a connected EMS controller and checks its readings. Each Bench
 * connects a controller, attaches a buffer of LVEms8960Data and sets both switches. Its Read then
 * drops stale samples, sends one request and waits for the answer. Tests set points on the
 * controller and assert indexed entries of that answer. Some reach private members of
 * LV8960Controller by reflection to step the wind-turbine torque calculation directly. The last
 * two tests build a controller or entry point with no module, to check frame decoding, request
 * bytes and error codes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;
using LV8960DLL;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.Com;
using RaltaLia.GarmeTec.Common;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Tests
{
	public class LV8960Tests
	{
		/// <summary>
		/// The 8960 in the no-module mode: the controller brought up as the module does, an Ems8960
		/// buffer, the front-panel switch and the controller's on load or on power supply.
		/// </summary>
		sealed class Bench : IDisposable
		{
			/// <summary>
			/// A field initializer, so the controller already exists when the constructor adds the
			/// buffer to it; Dispose releases it.
			/// </summary>
			public LVEmsDaiController C = EmsMeasurementTests.Connected(ModuleConnectionMode.Connect);
			/// <summary>
			/// Read empties this buffer before every request, so only the answer to that request is
			/// left in it.
			/// </summary>
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEms8960Data), 16, true);

			public Bench(bool load)
			{
				C.AddBuffer(buffer);
				// The switch is 0 on the load side and 1 on the source side; the poll test reads
				// this value back in d[0].
				C.SetSourceLoadSwitch(load ? 0 : 1);
				C.Set8960LoadSwitch(load);
			}

			public LVEms8960Data Read(Action ask = null)
			{
				// Read(0) returns null once nothing is waiting, so this loop drops old samples;
				// without it an assertion could see a reading taken before the latest set point.
				while (buffer.Read(0) != null)
				{
				}
				(ask ?? C.Refresh8960)();
				// If no sample arrives within the wait, the cast gives null and the caller's
				// indexing throws.
				return (LVEms8960Data)buffer.Read(2000);
			}

			public void Dispose()
			{
				C.Dispose();
			}
		}

		[Fact]
		public void PowerSupplyReadingsFollowTheSetPoints()
		{
			using (Bench b = new Bench(false))
			{
				b.C.Set8960PowerSupplyType((int)LVEms8960.PowerSupplyType.Voltage);
				b.C.Set8960OpStatus(1);
				b.C.Set8960Voltage(24);
				LVEms8960Data d = b.Read();
				Assert.InRange(d[1], 23.9f, 24.1f);
				// 0.8 A at 24 V is the draw of the simulated 30 ohm load: 24 / 30 = 0.8.
				Assert.InRange(d[2], 0.79f, 0.81f);
				Assert.Equal(1, d[4]);

				b.C.Set8960PowerSupplyType((int)LVEms8960.PowerSupplyType.Current);
				b.C.Set8960Current(2);
				// In current mode d[2] reads back the set current.
				Assert.InRange(b.Read()[2], 1.99f, 2.01f);

				b.C.Set8960PowerSupplyType((int)LVEms8960.PowerSupplyType.ACPowerSource);
				b.C.Set8960ACSourceVoltage(70);
				b.C.Set8960ACSourceFrequency(60);
				b.C.Set8960ACSourceOffset(-5);
				Assert.InRange(b.Read()[1], 69.9f, 70.1f);

				// Stopping zeroes both the voltage in d[1] and the status in d[4].
				b.C.Set8960OpStatus(0);
				d = b.Read();
				Assert.Equal(0, d[1]);
				Assert.Equal(0, d[4]);
			}
		}

		[Fact]
		public void DynamometerReadingsFollowTheSetPointsThroughThePulley()
		{
			using (Bench b = new Bench(true))
			{
				b.C.Set8960LoadType((int)LVEms8960.LoadType.PrimeMoverCW);
				b.C.Set8960PulleyRatio((int)LVEms8960.PulleyRatioMode.Ratio_2_1);
				b.C.Set8960OpStatus(1);
				b.C.Set8960SpPrimeMoverCW(1000);
				LVEms8960Data d = b.Read();
				// 500 rpm on the module's side, where the load takes 0.6 N.m: 0.3 N.m here.
				Assert.InRange(d[1], 996, 1000);
				Assert.InRange(d[2], 0.29f, 0.31f);

				b.C.Set8960LoadType((int)LVEms8960.LoadType.Torque2Quad);
				b.C.Set8960PulleyRatio((int)LVEms8960.PulleyRatioMode.Ratio_1_1);
				b.C.Set8960TqTorque2Quad(1.2f);
				d = b.Read();
				Assert.InRange(d[2], 1.19f, 1.21f);
				// The speed stays near the 1000 set earlier, now seen through the 1:1 pulley.
				Assert.InRange(d[1], 990, 1000);
			}
		}

		[Fact]
		public void PollReportsTheSwitchAndAThermistorReadingOfTheTable()
		{
			using (Bench b = new Bench(false))
			{
				// Poll8960 replaces Refresh8960 as the request, and the Bench(false) switch reads
				// back as 1.
				Assert.Equal(1, b.Read(b.C.Poll8960)[0]);
				b.C.SetSourceLoadSwitch(0);
				LVEms8960Data d = b.Read(b.C.Poll8960);
				Assert.Equal(0, d[0]);
				// d[3] is the raw thermistor count; count / 16 indexes lutT1, and that entry
				// divided by 16 must be 20.
				Assert.Equal(20, LVEms8960.lutT1[(int)d[3] / 16] / 16);
			}
		}

		[Fact]
		public void DischargerRunsFromInitToItsVoltageCutoff()
		{
			using (Bench b = new Bench(false))
			{
				b.C.Set8960PowerSupplyType((int)LVEms8960.PowerSupplyType.Discharger);
				b.C.Set8960OpStatus(1);
				// The discharger only runs once the firmware loop is started; its first reading is
				// a 1 A discharge, hence the negative current.
				b.C.StartInFirmware(LVEms8960.Power.Start);
				Assert.InRange(b.Read()[2], -1.01f, -0.99f);
				// At most eight further reads give the simulation time to reach the cutoff step.
				for (int i = 0; i < 8 && b.C.Get8960DischargerStep() != LVEms8960.DischargeStep.Cutoff; i++)
					b.Read();
				// The simulated battery stands far below the 9.8 V cutoff.
				Assert.Equal(LVEms8960.DischargeStep.Cutoff, b.C.Get8960DischargerStep());
				Assert.Equal(LVEms8960.StopParameter.DisVoltageCutoff, b.C.Get8960StopParameter());
				// Past the cutoff the discharge current drops to zero.
				Assert.InRange(b.Read()[2], -0.01f, 0.01f);
			}
		}

		[Fact]
		public void SolarPanelAnswersOnItsCurveAndFollowsTheIrradiance()
		{
			using (Bench b = new Bench(false))
			{
				b.C.Set8960PowerSupplyType((int)LVEms8960.PowerSupplyType.SolarPanel);
				// The strings set before any irradiance: the default is full light.
				b.C.Set8960SpeNbrInParallel(30);
				b.C.Set8960OpStatus(1);
				LVEms8960Data first = b.Read();
				b.C.Set8960SpeIrradiance(1000);
				LVEms8960Data full = b.Read();
				// The reading taken before any irradiance is set matches the one at 1000 within
				// 0.05 A.
				Assert.InRange(first[2], full[2] - 0.05f, full[2] + 0.05f);
				b.C.Set8960SpeIrradiance(500);
				LVEms8960Data half = b.Read();
				// Both points stand on the 30 ohm load line, the dimmer one lower.
				Assert.InRange(full[1] / full[2], 29, 33);
				Assert.InRange(half[1] / half[2], 29, 33);
				// The dimmer point must stay above 0.1 A and at least 0.1 A below the full-light
				// current.
				Assert.InRange(half[2], 0.1f, full[2] - 0.1f);
			}
		}

		[Fact]
		public void TorqueSweepStepsUpThenStopsAndFlagsItsEnd()
		{
			using (Bench b = new Bench(true))
			{
				b.C.Set8960LoadType((int)LVEms8960.LoadType.TorqueSweep);
				b.C.Set8960TsStartTorque(0);
				b.C.Set8960TsFinishTorque(2);
				b.C.Set8960TsStepNumber(2);
				b.C.Set8960TsStepTime(0.1f);
				// From 0 to 2 in 2 steps, each step adds 1, which gives the levels 0, 1 and 2
				// checked below.
				b.C.Set8960OpStatus(1);
				b.C.StartInFirmware(LVEms8960.Power.Start);
				HashSet<double> levels = new HashSet<double>();
				LVEms8960Data d = null;
				// The loop stops at the first sample with the end flag d[7] set, or after 100
				// reads 20 ms apart.
				for (int i = 0; i < 100 && (d == null || d[7] == 0); i++)
				{
					Thread.Sleep(20);
					d = b.Read();
					// Levels count only while d[4] shows the sweep running.
					if (d[4] == 1)
						levels.Add(Math.Round(d[2], 2));
				}
				Assert.Equal(new HashSet<double> { 0, 1, 2 }, levels);
				Assert.Equal(1, d[7]);
				Assert.Equal(0, d[4]);
			}
		}

		[Fact]
		public void WindTurbineSpeedsUpOverTimeOnTheFirmwareLoop()
		{
			using (Bench b = new Bench(true))
			{
				b.C.Set8960LoadType((int)LVEms8960.LoadType.WindTurbine);
				b.C.Set8960WtWindSpeed(12);
				b.C.Set8960OpStatus(1);
				b.C.StartInFirmware(LVEms8960.Power.Start);
				// The firmware loop needs time to run; the two reads 300 ms apart must differ by
				// at least 1.
				Thread.Sleep(300);
				float early = b.Read()[1];
				Thread.Sleep(300);
				float later = b.Read()[1];
				b.C.StartInFirmware(LVEms8960.Power.Stop);
				Assert.InRange(early, 1, later - 1);

				// On a geared turbine, two steps without a new speed reply give the same torque.
				LV8960Controller ctl = (LV8960Controller)typeof(LVEmsDaiController).GetField("_8960Controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b.C);
				ctl.Set8960WtType(LVEms8960.WindTurbineType.Typical2);
				ctl.Set8960WtGearRatio(5);
				FieldInfo speed = typeof(LV8960Controller).GetField("instantSpeed", BindingFlags.NonPublic | BindingFlags.Instance);
				speed.SetValue(ctl, 1000f);
				MethodInfo step = typeof(LV8960Controller).GetMethod("CalculTorqueFromSpeed", BindingFlags.NonPublic | BindingFlags.Instance);
				FieldInfo torque = typeof(LV8960Controller).GetField("instantTorque", BindingFlags.NonPublic | BindingFlags.Instance);
				step.Invoke(ctl, null);
				// A second call with an unchanged speed must not move the torque.
				object once = torque.GetValue(ctl);
				step.Invoke(ctl, null);
				Assert.Equal(once, torque.GetValue(ctl));

				// The table-based turbine reads its tip-speed ratio at the rotor: a 5:1 gear at five
				// times the speed gives a fifth of the ungeared torque.
				ctl.Set8960WtType(LVEms8960.WindTurbineType.Typical3);
				ctl.Set8960WtGearRatio(1);
				// 955 and, below, 4775 = 5 × 955 give the same rotor speed at both gear ratios.
				speed.SetValue(ctl, 955f);
				step.Invoke(ctl, null);
				float ungeared = (float)torque.GetValue(ctl);
				ctl.Set8960WtGearRatio(5);
				speed.SetValue(ctl, 4775f);
				step.Invoke(ctl, null);
				// Compared to four decimal places.
				Assert.Equal(ungeared / 5, (float)torque.GetValue(ctl), 4);
			}
		}

		[Fact]
		public void FrictionTableMustHold1024Entries()
		{
			using (Bench b = new Bench(true))
			{
				// Assert.Throws matches only the exact Exception type, not a subclass.
				Assert.Throws<Exception>(() => b.C.Set8960FrictionLookup(new int[10]));
				b.C.Set8960FrictionLookup(new int[1024]);
				b.C.Set8960FrictionCalibrationMode();
				Assert.NotNull(b.Read());
				// A reading arrives in calibration mode and no disconnection is counted.
				Assert.Equal(0, b.C.Get8960NbDeconnection());
			}
		}

		[Fact]
		public void ConvertDataReadsTheFrameAndATableEndThermistorCountsAsAbsent()
		{
			LV8960Receiver receiver = new LV8960Receiver();
			LV8960Controller c = new LV8960Controller(null, receiver);
			c.Set8960PulleyRatio((int)LVEms8960.PulleyRatioMode.Ratio_2_1);
			// Speed 500 as a word, torque 1.0 as a big-endian float, thermistor count 4080.
			byte[] frame = { 0, 0, 0, 1, 244, 0x3F, 0x80, 0, 0, 0x0F, 0xF0, 1, 0, 2, 5 };
			float[] r = new float[7];
			c.ConvertData(frame, r);
			// Bytes 3–4 (1, 244) give 500, doubled to 1000 by the 2:1 pulley. Bytes 5–8 give 1.0,
			// halved to 0.5. Bytes 9–10 (0x0F, 0xF0) give 4080.
			Assert.Equal(new float[] { 0, 1000, 0.5f, 4080, 1, 2, 1 }, r);

			c.SetLoadSwitch(false);
			// The AC source's frequency and offset in the data request.
			c.PowerSupplyType = (int)LVEms8960.PowerSupplyType.ACPowerSource;
			c.Set8960ACSourceFrequency(60);
			c.Set8960ACSourceOffset(-5);
			c.CalculSourceParameter();
			byte[] ask = c.Get8960CmdAskData().command;
			// The frequency is a big-endian word in bytes 8–9.
			Assert.Equal(60, ask[8] * 256 + ask[9]);
			// The offset is signed: -5 is sent as 255, 251, which is 65531 and becomes -5 as a
			// short.
			Assert.Equal(-5, (short)(ask[10] * 256 + ask[11]));

			c.PowerSupplyType = (int)LVEms8960.PowerSupplyType.TimedCharge;
			c.Set8960OpStatus(1);
			frame[9] = 0x0C;
			// 0x0C80 is a count of 3200, inside the table, so no error is raised.
			frame[10] = 0x80;
			c.ConvertData(frame, r);
			c.CalculSourceParameter();
			Assert.Equal(LVEmsGlobal.ErrorType.NO_ERROR, receiver.GetErrorType8960());
			frame[9] = 0x0F;
			frame[10] = 0xF0;
			c.ConvertData(frame, r);
			c.CalculSourceParameter();
			// The table-end count 4080 flags the thermistor as absent in timed-charge mode.
			Assert.Equal(LVEmsGlobal.ErrorType.THERMISTOR_NOT_CONNECTED, receiver.GetErrorType8960());
		}

		[Fact]
		public void EntryPointAnswersItsErrorsWithoutAModule()
		{
			LV8960EntryPoint lv = new LV8960EntryPoint();
			float f = 0;
			float[] all = null;
			int n = 0;
			// With no device opened, each call answers Communication.
			Assert.Equal(LV8960EntryPoint.ErrorCode.Communication, lv.GetActualVoltage(ref f));
			Assert.Equal(LV8960EntryPoint.ErrorCode.Communication, lv.GetAllData(ref all));
			Assert.Equal(LV8960EntryPoint.ErrorCode.Communication, lv.SetPowerSupplyFunction(LV8960EntryPoint.PowerSupplyFunction.Voltage));
			Assert.Equal(LV8960EntryPoint.ErrorCode.Communication, lv.SetSpeed(1000));
			Assert.Equal(LV8960EntryPoint.ErrorCode.Communication, lv.GetFirmwareVersion(ref n));
			Assert.Equal(LV8960EntryPoint.ErrorCode.Communication, lv.CloseDevice());
			Assert.Equal(LV8960EntryPoint.ErrorCode.OutOfBounds, lv.InitDevice(-1));
			// No module is attached here: index 0 is past the end of an empty list.
			Assert.Equal(LV8960EntryPoint.ErrorCode.OutOfBounds, lv.InitDevice(0));

			// A module that did not answer (both key blocks alike) and one with every package but
			// the SDK leave the library closed.
			LVEmsFunctionality silent = new LVEmsFunctionality(0), noSdk = new LVEmsFunctionality(1);
			// Only noSdk gets a key; silent keeps its constructed keys.
			noSdk.Keys[0] = (uint)(LVEms8960.ALL_PACKAGES & ~Module8960Packages.SDK);
			List<Module8960Packages> packages = Module8960Packages.GetPackages(new List<LVEmsFunctionality> { silent, noSdk });
			Assert.False(packages[0].SDKActive);
			// Both modules report the SDK as inactive.
			Assert.False(packages[1].SDKActive);
		}
	}
}
