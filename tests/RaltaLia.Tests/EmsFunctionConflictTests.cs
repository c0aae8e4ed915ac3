/*
 * Checks that the controller refuses a measurement start whose inputs a running power function
 * uses, and refuses to power a function whose inputs a set-up measurement uses, returning an error
 * code naming the function and the input. Functions yields rows of function setup, metering input
 * and expected code. The theory applies each setup to a fresh controller, asks for that one
 * metering input and compares what SetStartMeteringAcq returns. The facts cover the scope, phasor
 * and harmonic starts and the reverse check made when a function is powered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Tests
{
	/// <summary>
	/// The input checks of the controller between a running function and a measurement.
	/// </summary>
	public class EmsFunctionConflictTests
	{
		/// <summary>
		/// Packs one theory row in parameter order. The setup delegate and the error code travel as
		/// object and are cast back in the test.
		/// </summary>
		private static object[] Case(Action<LVEmsDaiController> function, int meteringInput, LVEmsGlobal.ErrorType expected)
		{
			return new object[] { function, meteringInput, expected };
		}

		// Metering inputs as the panel numbers them: E1-E4 0-3, I1-I4 4-7, AI1-AI4 8-11.
		public static IEnumerable<object[]> Functions()
		{
			// With the next row, this shows the insulated DC-to-DC converter claiming E4 (3) but
			// leaving E1 (0) free.
			yield return Case(c => { c.SetChopperType(LVEmsChopper.FunctionType.InsulatedDCToDCConverter); c.SetChopperPower(true); }, 3, LVEmsGlobal.ErrorType.CHOPPER_E4);
			yield return Case(c => { c.SetChopperType(LVEmsChopper.FunctionType.InsulatedDCToDCConverter); c.SetChopperPower(true); }, 0, LVEmsGlobal.ErrorType.NO_ERROR);
			yield return Case(c => { c.SetChopperFeedback(LVEmsChopper.FeedbackEnum.I4); c.SetChopperPower(true); }, 7, LVEmsGlobal.ErrorType.CHOPPER_FEEDBACK_I4);
			yield return Case(c => { c.SetChopperRefInput(LVEmsChopper.ReferenceInputEnum.AI1); c.SetChopperPower(true); }, 8, LVEmsGlobal.ErrorType.CHOPPER_REFINPUT_AI1);
			yield return Case(c => { c.SetPmsmType(LVEmsPmsm.FunctionType.BrushlessDCMotor); c.SetPmsmPower(true); }, 9, LVEmsGlobal.ErrorType.PMSM_AI2);
			yield return Case(c => { c.SetPmsmType(LVEmsPmsm.FunctionType.PmsgController); c.SetPmsmMPPTracker(LVEmsPmsm.MPPTrackerEnum.On); c.SetPmsmPower(true); }, 11, LVEmsGlobal.ErrorType.PMSM_AI4);
			yield return Case(c => { c.SetThyristorType(LVEmsThyristor.FunctionType.SoftStarter); c.SetThyristorPower(true); }, 3, LVEmsGlobal.ErrorType.THYRISTOR_E4);
			// The type alone claims nothing: the same soft starter and E4 pass until its power is
			// on.
			yield return Case(c => c.SetThyristorType(LVEmsThyristor.FunctionType.SoftStarter), 3, LVEmsGlobal.ErrorType.NO_ERROR);
			yield return Case(c => { c.SetThyristorType(LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback); c.SetThyristorPower(true); }, 2, LVEmsGlobal.ErrorType.THYRISTOR_E3);
			yield return Case(c => c.SetSvcPower(true), 2, LVEmsGlobal.ErrorType.SVC_E3);
			yield return Case(c => { c.SetSvcModeSVC(LVEmsSvc.CtrlModeSVC.AutomaticReactivePower); c.SetSvcPower(true); }, 7, LVEmsGlobal.ErrorType.SVC_I4);
			// The generator reserves its inputs once open, powered or not.
			yield return Case(c => c.OpenGeneratorCtrl(), 1, LVEmsGlobal.ErrorType.GENERATOR_E2);
			yield return Case(c => c.SetPwmRectifierPower(true), 4, LVEmsGlobal.ErrorType.PWMRECT_I1);
			yield return Case(c => c.SetStatComPower(true), 1, LVEmsGlobal.ErrorType.STATCOM_E2);
			yield return Case(c => c.SetSynchroscopePower(true), 2, LVEmsGlobal.ErrorType.SYNC_E3);
			yield return Case(c => c.SetHomeEnergyPower(true), 5, LVEmsGlobal.ErrorType.HOME_I2);
			yield return Case(c => { c.SetDfigType(LVEmsDfig.FunctionType.DfigSingleConverter); c.SetDfigPower(true); }, 10, LVEmsGlobal.ErrorType.DFIG_AI3);
		}

		[Theory]
		[MemberData(nameof(Functions))]
		public void MeteringIsRefusedAnInputARunningFunctionUses(object function, int meteringInput, object expected)
		{
			// A fresh controller for each row, so no function or measurement from another row is
			// seen.
			LVEmsDaiController c = new LVEmsDaiController();
			c.SetNbCycles(4);
			((Action<LVEmsDaiController>)function)(c);
			// Metering channel 0 gets a one-input list in panel numbering.
			c.SetMeteringInputs(0, new ArrayList { meteringInput });
			Assert.Equal(expected, c.SetStartMeteringAcq(true));
		}

		[Fact]
		public void DfigInputsAreCheckedByEveryMeasurementStart()
		{
			LVEmsDaiController c = new LVEmsDaiController();
			c.SetDfigType(LVEmsDfig.FunctionType.DfigSingleConverter);
			c.SetDfigPower(true);
			c.SetScopeChInput(0, (int)LVEmsScope.Input.AI1);
			c.SetPhasorInput(3, OnOffEnumFullText.On);
			// Harmonic input 8 comes back as I4, so this setter does not use the panel numbering.
			// The calls in this file fit a count from 1, with 4 as E4, 5 as I1 and 0 clearing the
			// input.
			c.SetHarmonicInput(8);
			// The array initializer runs the scope, phasor and harmonic starts in that order, each
			// against the same powered DFIG.
			Assert.Equal(new[] { LVEmsGlobal.ErrorType.DFIG_AI1, LVEmsGlobal.ErrorType.DFIG_E4, LVEmsGlobal.ErrorType.DFIG_I4 },
				new[] { c.SetStartScopeAcq(true, 0), c.SetStartPhasorAcq(true), c.SetStartHarmonicAcq(true) });
		}

		[Fact]
		public void StatComInputsGateTheHarmonicStart()
		{
			LVEmsDaiController c = new LVEmsDaiController();
			c.SetPwmRectifierType(LVEmsPwmRectifier.FunctionType.PWMWithBuckBoost);
			c.SetStatComPower(true);
			c.SetHarmonicInput(5);
			Assert.Equal(LVEmsGlobal.ErrorType.STATCOM_I1, c.SetStartHarmonicAcq(true));
		}

		[Fact]
		public void RectifierAndSynchroscopeStayOffWhenAMeasurementUsesTheirInputs()
		{
			LVEmsDaiController c = new LVEmsDaiController();
			c.SetPhasorInput(2, OnOffEnumFullText.On);
			c.SetHarmonicInput(4);
			// Both the phasor's E3 and the harmonic's E4 conflict, and E3 is the one reported. The
			// refused synchroscope stays off, so the rectifier then meets the same E3 itself.
			Assert.Equal(LVEmsGlobal.ErrorType.SYNC_E3, c.SetSynchroscopePower(true));
			Assert.Equal(LVEmsGlobal.ErrorType.PWMRECT_E3, c.SetPwmRectifierPower(true));
			c.SetPhasorInput(2, OnOffEnumFullText.Off);
			Assert.Equal(LVEmsGlobal.ErrorType.SYNC_E4, c.SetSynchroscopePower(true));
			c.SetHarmonicInput(0);
			// The synchroscope powers on only once the harmonic input is cleared as well.
			Assert.Equal(LVEmsGlobal.ErrorType.NO_ERROR, c.SetSynchroscopePower(true));
			// Only the synchroscope went on: starting the phasor now meets its check alone.
			c.SetPhasorInput(0, OnOffEnumFullText.On);
			c.SetPhasorInput(3, OnOffEnumFullText.On);
			Assert.Equal(LVEmsGlobal.ErrorType.SYNC_E4, c.SetStartPhasorAcq(true));
		}
	}
}
