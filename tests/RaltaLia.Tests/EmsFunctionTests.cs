/*
 * Drives each power-function controller of the 9063 through open, its setters, power on, a status
 * request and close. It then checks the packets the receiver's thread passed to the simulator and
 * what the controller's getters report afterwards. Receiver builds a receiver in the no-module
 * mode and puts a Recorder, a simulator that logs each command before handling it, into its
 * private acq9063 field. Run makes the calls, lets the thread send what they queued and returns
 * the log. AssertRun checks the framing of a run and compares its last init-control packets,
 * trimmed of trailing zero bytes, with hex strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Tests
{
	public class EmsFunctionTests
	{
		/// <summary>
		/// The simulator, keeping every command that reaches it.
		/// </summary>
		internal class Recorder : GarmeTecPtsSimulator
		{
			/// <summary>
			/// Filled by the receiver's thread in send order and read by the test only after Stop
			/// has returned.
			/// </summary>
			public readonly List<LVEmsCommand> Sent = new List<LVEmsCommand>();
			public Recorder() : base(0) { }
			/// <summary>
			/// Logs before the simulator handles the command, so a command the simulator rejects is
			/// still recorded.
			/// </summary>
			public override bool WriteAcq(LVEmsCommand cmd)
			{
				Sent.Add(cmd);
				return base.WriteAcq(cmd);
			}
		}

		/// <summary>
		/// A 9063 receiver in the no-module mode whose simulator is a Recorder.
		/// </summary>
		internal static LVAcqEmsDaiDataReceiver Receiver(out Recorder sim)
		{
			LVAcqEmsDaiDataReceiver receiver = new LVAcqEmsDaiDataReceiver();
			receiver.SetConnectionMode(ModuleConnectionMode.Connect);
			// With no 9063 present, InitModule9063 must still report success in Connect mode.
			Assert.True(receiver.InitModule9063());
			sim = new Recorder();
			// The private field is found by name. If it were renamed, GetField would return null,
			// and calling SetValue on it would throw NullReferenceException in every test here.
			typeof(LVAcqEmsDaiDataReceiver).GetField("acq9063", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(receiver, sim);
			return receiver;
		}

		/// <summary>
		/// Makes the calls, then returns what reached the simulator once the receiver's thread has
		/// sent all they queued.
		/// </summary>
		private static List<LVEmsCommand> Run(Action<LVAcqEmsDaiDataReceiver> calls)
		{
			Recorder sim;
			LVAcqEmsDaiDataReceiver receiver = Receiver(out sim);
			// Every call runs before the thread starts, so each command is only queued, and
			// nothing is sent until Start.
			calls(receiver);
			receiver.Start();
			receiver.Stop();
			// The log stays readable after Dispose because the Recorder holds it, not the
			// receiver.
			receiver.Dispose();
			return sim.Sent;
		}

		private static string Hex(LVEmsCommand cmd)
		{
			int n = cmd.command.Length;
			// Trailing zero bytes are cut and inner ones kept: { 0x1D, 0, 0, 1, 0, 0 } gives "1D
			// 00 00 01". A value whose bytes end a packet with zeros is cut too.
			while (n > 0 && cmd.command[n - 1] == 0)
				n--;
			return BitConverter.ToString(cmd.command, 0, n).Replace('-', ' ');
		}

		/// <summary>
		/// The run opened the function with its opcode, sent the init-control packets last before
		/// the status request (Open, Close and Ask follow each other in LVEmsGlobal.Commands) of
		/// askLength reply bytes, and closed it with the next opcode.
		/// </summary>
		private static void AssertRun(List<LVEmsCommand> sent, LVEmsGlobal.Commands open, CommandsTo9063 opcode, int askLength, params string[] packets)
		{
			// A run ends with the status request and then the close, so the request is second from
			// last. Any command sent after the refresh would break this layout.
			LVEmsCommand ask = sent[sent.Count - 2];
			// Single throws unless the open command carries exactly one byte, and that byte must
			// be the function's opcode.
			Assert.Equal(new object[] { open, (byte)opcode }, new object[] { sent[0].name, sent[0].command.Single() });
			Assert.Equal(new object[] { open + 1, (byte)(opcode + 1) }, new object[] { sent.Last().name, sent.Last().command.Single() });
			// askLength is 4 for most functions here and 10 for the synchroscope. The DFIG's 13 is
			// checked in its own test.
			Assert.Equal(new object[] { open + 2, askLength }, new object[] { ask.name, ask.length });
			// Earlier setter packets are not compared: only the last packets.Length init-control
			// packets ahead of the request are matched, in order. If there are fewer, Skip gets a
			// negative count and skips nothing, and the length mismatch fails the assertion.
			List<LVEmsCommand> control = sent.Take(sent.Count - 2).Where(c => c.name == LVEmsGlobal.Commands.SetInitControl).ToList();
			Assert.Equal(packets, control.Skip(control.Count - packets.Length).Select(Hex));
		}

		[Fact]
		public void ChopperSendsTypeSwitchesPowerAndEverySetting()
		{
			// Declared outside the lambda so the getters can be read after Run has disposed the
			// receiver.
			LVChopperController c = null;
			// The lambda is the whole session. Run supplies the receiver r that the controller is
			// built on.
			List<LVEmsCommand> sent = Run(r =>
			{
				c = new LVChopperController(r);
				c.OpenChoppers();
				c.SetChopperType(LVEmsChopper.FunctionType.FeedbackBoostChopper);
				c.SetChopperOutput1P(LVEmsChopper.QState.PWM);
				c.SetChopperOutput1N(LVEmsChopper.QState.On);
				c.SetChopperOutput2P(LVEmsChopper.QState.On);
				c.SetChopperOutput2N(LVEmsChopper.QState.Off);
				c.SetChopperOutput3P(LVEmsChopper.QState.PWM);
				c.SetChopperOutput3N(LVEmsChopper.QState.On);
				c.SetChopperModulationType(LVEmsChopper.ModulationTypeEnum.Bipolar);
				c.SetChopperRefInput(LVEmsChopper.ReferenceInputEnum.AI1);
				c.SetChopperPulleyRatio(LVEmsChopper.PulleyRatio.Ratio_3_1);
				c.SetChopperFeedbackRange(LVEmsChopper.FeedbackRange.Range4);
				c.SetChopperFeedback(LVEmsChopper.FeedbackEnum.E4I4);
				c.SetChopperRotation(LVEmsChopper.RotationEnum.Reverse);
				c.SetChopperSwitchingFrequency(2000);
				c.SetChopperDutyCycle(25);
				c.SetChopperFrequency(60);
				c.SetChopperVoltage(120);
				c.SetChopperKneeVoltage(100);
				c.SetChopperKneeFrequency(20);
				c.SetChopperReference(-0.25f);
				c.SetChopperSpeedCommand(1800);
				c.SetChopperFC(10);
				c.SetChopperCurrentLimit(3);
				c.SetChopperKp(2);
				c.SetChopperKi(100);
				c.SetChopperCurrentControlKp(1);
				c.SetChopperCurrentControlKi(200);
				c.SetChopperFeedbackMax(50);
				c.SetChopperAccelerationRamp(2.5f);
				c.SetChopperDecelerationRamp(5);
				c.SetChopperCurrentCmd(4);
				c.SetChopperDCBusCutOffFreq(20);
				// Power on is the last setting, so the two packets compared below are the last
				// pair sent before the request.
				c.SetChopperPower(true);
				c.RefreshChopper();
				c.CloseChoppers();
			});
			AssertRun(sent, LVEmsGlobal.Commands.OpenChoppers, CommandsTo9063.OpenChoppers, 4,
				"06 09 49 01 01 01 02 03 02 01 4E 20 09 C4 02 58 04 B0 03 E8 00 C8 F6 3C 07 08 00 64 00 1E",
				"06 19 49 01 04 00 3F FF 02 00 7F FF 01 F4 09 C4 13 88 00 28 00 C8");
			// The getters read the controller's own state, which the run leaves as it was set.
			Assert.Equal(new object[] { LVEmsChopper.FunctionType.FeedbackBoostChopper, true, LVEmsChopper.ReferenceInputEnum.AI1, LVEmsChopper.FeedbackEnum.E4I4 },
				new object[] { c.GetChopperType(), c.GetChopperPower(), c.GetChopperRefInput(), c.GetChopperFeedback() });
		}

		[Fact]
		public void ThyristorSendsTypeSwitchesPowerEverySettingAndOneShotActions()
		{
			LVThyristorController t = null;
			List<LVEmsCommand> sent = Run(r =>
			{
				t = new LVThyristorController(r);
				t.OpenThyristors();
				t.SetThyristorType(LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback);
				t.SetThyristorOutput1P(LVEmsThyristor.QState.On);
				t.SetThyristorOutput1N(LVEmsThyristor.QState.PWM);
				t.SetThyristorOutput2P(LVEmsThyristor.QState.PWM);
				t.SetThyristorOutput2N(LVEmsThyristor.QState.On);
				t.SetThyristorOutput3P(LVEmsThyristor.QState.Off);
				t.SetThyristorOutput3N(LVEmsThyristor.QState.PWM);
				t.SetThyristorLoadConfig(LVEmsThyristor.LoadConfiguration.WyeClosed);
				t.SetCtrlModeSinglePhase(LVEmsThyristor.CtrlModeSinglePhase.Analog);
				t.SetCtrlModeThreePhase(LVEmsThyristor.CtrlModeThreePhase.PecMode);
				t.SetThyristorRelayControl(LVEmsThyristor.RelayControlState.Relay2Opened);
				t.SetThyristorControlInput(LVEmsThyristor.ControlInputEnum.CompAI1);
				t.SetThyristorOnTimeControl(LVEmsThyristor.OnTimeControlEnum.External);
				t.SetThyristorArcCosine(LVEmsThyristor.ArcCosineState.On);
				t.SetThyristorZeroCrossing(LVEmsThyristor.ZeroCrossingState.On);
				t.SetThyristorCommandInput(LVEmsThyristor.CommandInputEnum.Auto);
				t.SetThyristorStarterMode(LVEmsThyristor.StarterModeEnum.Standard);
				t.SetThyristorInitialTorque(LVEmsThyristor.InitialTorqueEnum.Variable);
				t.SetThyristorCurrentLimit(LVEmsThyristor.CurrentLimitEnum.CurrentLimit2);
				t.SetThyristorKickStartTime(LVEmsThyristor.KickStartTimeEnum.KickTime3);
				t.SetThyristorSoftStop(LVEmsThyristor.SoftStopEnum.On2);
				t.SetThyristorOverload(LVEmsThyristor.OverloadState.External);
				t.SetThyristorOverloadClass(LVEmsThyristor.ClassEnum.Class20);
				t.SetThyristorFeedback(LVEmsThyristor.FeedbackEnum.E3I4);
				t.SetThyristorFiringAngle(90);
				t.SetThyristorPeriodInCycles(50);
				t.SetThyristorPeriodInS(1);
				t.SetThyristorOnTimeInCycles(25);
				t.SetThyristorOnTimeInS(0.5f);
				t.SetThyristorStartTime(0.1f);
				t.SetThyristorStopTime(0.05f);
				t.SetThyristorInverterLimit(150);
				t.SetThyristorMotorFullLoadAmps(2.5f);
				t.SetThyristorTSTart(3000);
				t.SetThyristorCommand(0.5f);
				t.SetThyristorFC(5);
				t.SetThyristorKp(0.5f);
				t.SetThyristorKi(20);
				t.SetThyristorFeedbackMax(100);
				t.SetThyristorPower(true);
				// Reset and start follow power on, and each sends its own pair of packets.
				t.SetThyristorReset();
				t.SetThyristorStart();
				t.RefreshThyristor();
				t.CloseThyristors();
			});
			// Across the three pairs only the fourth byte changes, 01 then 03 then 05, so the
			// reset bit is gone again in the start pair. settings and settings2 are the unchanged
			// tails of each pair's two packets.
			string settings = " 02 02 01 03 02 02 01 01 02 01 03 01 02 02 01 03 03 03 84 00 32 03 E8 00 19 01 F4";
			string settings2 = " 00 64 00 32 05 DC 00 19 0B B8 13 88 00 32 01 00 0C CC 03 E8";
			// The power bit alone, then with reset (bit 1), then with start (bit 2).
			AssertRun(sent, LVEmsGlobal.Commands.OpenThyristors, CommandsTo9063.OpenThyristors, 4,
				"0D 06 92 01" + settings, "0D 16 92 01" + settings2,
				"0D 06 92 03" + settings, "0D 16 92 03" + settings2,
				"0D 06 92 05" + settings, "0D 16 92 05" + settings2);
			// The reference-input getter returns the control input set above, CompAI1.
			Assert.Equal(new object[] { LVEmsThyristor.FunctionType.ThreePhaseBridgeFeedback, true, LVEmsThyristor.ControlInputEnum.CompAI1, LVEmsThyristor.FeedbackEnum.E3I4 },
				new object[] { t.GetThyristorType(), t.GetThyristorPower(), t.GetThyristorRefInput(), t.GetThyristorFeedback() });
		}

		[Fact]
		public void PmsmSendsTypeSwitchesPowerAndEverySetting()
		{
			LVPmsmController p = null;
			List<LVEmsCommand> sent = Run(r =>
			{
				p = new LVPmsmController(r);
				p.OpenPmsm();
				p.SetPmsmType(LVEmsPmsm.FunctionType.PmsgController);
				p.SetPmsmOutput1P(LVEmsPmsm.QState.PWM);
				p.SetPmsmOutput1N(LVEmsPmsm.QState.PWM);
				p.SetPmsmOutput2P(LVEmsPmsm.QState.PWM);
				p.SetPmsmOutput2N(LVEmsPmsm.QState.PWM);
				p.SetPmsmOutput3P(LVEmsPmsm.QState.PWM);
				p.SetPmsmOutput3N(LVEmsPmsm.QState.PWM);
				// Modulation type, and phase sequence below, are set by number rather than by a
				// named member.
				p.SetPmsmModulationType((LVEmsPmsm.ModulationTypeEnum)1);
				p.SetPmsmControlMode(LVEmsPmsm.ControlModeEnum.VectorControl);
				p.SetPmsmPhaseSequence((LVEmsPmsm.PhaseSequenceEnum)1);
				p.SetPmsmMPPTracker(LVEmsPmsm.MPPTrackerEnum.On);
				p.SetPmsmCommandInput(LVEmsPmsm.CommandInputEnum.Internal);
				p.SetPmsmSwitchingFrequency(2500);
				p.SetPmsmDutyCycle(50);
				p.SetPmsmFrequency(60);
				p.SetPmsmKneeVoltage(208);
				p.SetPmsmKneeFrequency(60);
				p.SetPmsmBoostVoltage(10);
				p.SetPmsmAccelerationRamp(20);
				p.SetPmsmDecelerationRamp(10);
				p.SetPmsmSpeedCommand(-1500);
				p.SetPmsmIq(3);
				p.SetPmsmId(-1);
				p.SetPmsmSpeedKp(25);
				p.SetPmsmSpeedKi(25);
				p.SetPmsmFluxKp(1);
				p.SetPmsmFluxKi(2);
				p.SetPmsmTorqueKp(4);
				p.SetPmsmTorqueKi(200);
				p.SetPmsmPower(true);
				p.RefreshPmsm();
				p.ClosePmsm();
			});
			AssertRun(sent, LVEmsGlobal.Commands.OpenPmsm, CommandsTo9063.OpenPmsm, 4,
				"12 0A AA 01 01 01 01 01 02 61 A8 13 88 02 58 08 20 02 58 00 64 07 D0 03 E8 FA 24 00 1E FF F6",
				"12 1A AA 01 32 00 0F FF 02 00 01 47 08 00 7F FF");
			Assert.Equal(new object[] { LVEmsPmsm.FunctionType.PmsgController, true, LVEmsPmsm.ControlModeEnum.VectorControl, LVEmsPmsm.MPPTrackerEnum.On, LVEmsPmsm.CommandInputEnum.Internal },
				new object[] { p.GetPmsmType(), p.GetPmsmPower(), p.GetPmsmControlMode(), p.GetPmsmMPPTracker(), p.GetPmsmCommandInput() });
		}

		[Fact]
		public void HomeEnergySendsTypeSwitchesPowerAndEverySetting()
		{
			LVHomeEnergyController h = null;
			List<LVEmsCommand> sent = Run(r =>
			{
				h = new LVHomeEnergyController(r);
				h.OpenHomeEnergy();
				h.SetHomeEnergyType(LVEmsHomeEnergy.FunctionType.SolarPowerInverterLF);
				h.SetHomeEnergyOutput1P(LVEmsHomeEnergy.QState.On);
				h.SetHomeEnergyOutput1N(LVEmsHomeEnergy.QState.On);
				h.SetHomeEnergyOutput2P(LVEmsHomeEnergy.QState.On);
				h.SetHomeEnergyOutput2N(LVEmsHomeEnergy.QState.On);
				h.SetHomeEnergyOutput3P(LVEmsHomeEnergy.QState.On);
				h.SetHomeEnergyOutput3N(LVEmsHomeEnergy.QState.On);
				h.SetHomeEnergyMPPTracker(LVEmsHomeEnergy.MPPTrackerEnum.On);
				h.SetHomeEnergyActiveCurrentCommand(2);
				h.SetHomeEnergyReactiveCurrentCommand(-1.5f);
				h.SetHomeEnergyKp(1);
				h.SetHomeEnergyKi(10);
				h.SetHomeEnergyFFCoeffCosCommand(0.5f);
				h.SetHomeEnergyFFCoeffSinCommand(-0.5f);
				h.SetHomeEnergyDCBusVoltageCmd(200);
				h.SetHomeEnergyDCVoltageKp(2);
				h.SetHomeEnergyDCVoltageKi(200);
				h.SetHomeEnergyPeakOutputVoltage(170);
				h.SetHomeEnergyOutputPowerLimit(50);
				h.SetHomeEnergyOutputFrequency(60);
				h.SetHomeEnergyBatteryMinimumVoltage(100);
				h.SetHomeEnergyDCBusCutOffFreq(5);
				h.SetHomeEnergyPower(true);
				h.RefreshHomeEnergy();
				h.CloseHomeEnergy();
			});
			// The second packet is short because Hex trims its trailing zero bytes.
			AssertRun(sent, LVEmsGlobal.Commands.OpenHomeEnergy, CommandsTo9063.OpenHomeEnergy, 4,
				"14 05 55 01 01 00 14 FF F1 02 00 06 66 13 88 EC 78 07 D0 04 00 7F FF 06 A4 01 F4 02 58 03 E8",
				"14 15 55 01 00 32");
			Assert.Equal(new object[] { LVEmsHomeEnergy.FunctionType.SolarPowerInverterLF, true }, new object[] { h.GetHomeEnergyType(), h.GetHomeEnergyPower() });
		}

		[Fact]
		public void GeneratorSendsTypeSwitchesPowerAndEverySettingAndIsOpenUntilClosed()
		{
			LVGeneratorController g = null;
			bool opened = false;
			List<LVEmsCommand> sent = Run(r =>
			{
				g = new LVGeneratorController(r);
				g.OpenGeneratorCtrl();
				g.SetGeneratorCtrlType(LVEmsGeneratorCtrl.FunctionType.HydropowerGenParalleling);
				g.SetGeneratorCtrlControlMode((LVEmsGeneratorCtrl.ControlModeEnum)2);
				g.SetGeneratorCtrlRelayOutput((LVEmsGeneratorCtrl.RelayOutputEnum)1);
				g.SetGeneratorCtrlNominalVoltage(208);
				g.SetGeneratorCtrlLiveBusVoltageThreshold(100);
				g.SetGeneratorCtrlVoltageDifference(5);
				g.SetGeneratorCtrlFrequencyDifference(0.5f);
				g.SetGeneratorCtrlPhaseDifference(10);
				g.SetGeneratorCtrlCBOperateTime(0.1f);
				g.SetGeneratorCtrlDeadBusVoltageThreshold(20);
				g.SetGeneratorCtrlDeadTime(2);
				g.SetGeneratorCtrlGeneratorVoltageCommand(120);
				g.SetGeneratorCtrlVoltageDroop(5);
				g.SetGeneratorCtrlFiringAngle(45);
				g.SetGeneratorCtrlMinFiringAngleLimit(10);
				g.SetGeneratorCtrlMaxFiringAngleLimit(170);
				g.SetGeneratorCtrlVoltageKp(1);
				g.SetGeneratorCtrlVoltageKi(50);
				g.SetGeneratorCtrlSpeedCommand(1800);
				g.SetGeneratorCtrlSpeedDroop(4);
				g.SetGeneratorCtrlAcceleration(30);
				g.SetGeneratorCtrlKp(3);
				g.SetGeneratorCtrlKd(0.25f);
				g.SetGeneratorCtrlPower(true);
				g.RefreshGeneratorCtrl(LVEmsGlobal.PoolAdding.Always);
				// Read while the function is still open. The final assertion then expects
				// GeneratorCtrlOpened to be false after the close.
				opened = g.GeneratorCtrlOpened;
				g.CloseGeneratorCtrl();
			});
			AssertRun(sent, LVEmsGlobal.Commands.OpenGeneratorCtrl, CommandsTo9063.OpenGeneratorCtrl, 4,
				"18 00 00 01 02 01 08 20 03 E8 00 32 00 05 00 64 00 64 00 C8 07 D0 04 B0 01 F4 01 C2 00 64",
				"18 10 00 01 06 A4 02 00 1F FF 07 08 01 90 01 2C 06 00 00 80");
			Assert.Equal(new object[] { LVEmsGeneratorCtrl.FunctionType.HydropowerGenParalleling, true, false },
				new object[] { g.GetGeneratorCtrlType(), opened, g.GeneratorCtrlOpened });
		}

		[Fact]
		public void DfigSendsEachPacketAsItWasWhenQueued()
		{
			LVDfigController d = null;
			List<LVEmsCommand> sent = Run(r =>
			{
				d = new LVDfigController(r);
				d.OpenDfig();
				d.SetDfigType(LVEmsDfig.FunctionType.DfigDualConverter);
				d.SetDfigSpeedCommand(-1200);
				d.SetDfigPower(true);
				d.RefreshDfig();
				// Power goes off after the request is queued but before the thread has sent
				// anything.
				d.SetDfigPower(false);
				d.CloseDfig();
			});
			// The power-on pair before the data request still carries the power bit.
			List<string> control = sent.Where(c => c.name == LVEmsGlobal.Commands.SetInitControl).Select(Hex).ToList();
			// Of the last four init-control packets, the first two came with power on and the last
			// two with power off. The compared pair would show power off if packets were built
			// when sent, since every call came before Start.
			Assert.Equal(new[] { "20 00 00 01 00 00 00 00 00 FB 50 00 1E 00 00 00 00 02 00 01 47 02 00 01 47 32 00 0F FF 0A", "20 10 00 01 09 99" },
				control.Skip(control.Count - 4).Take(2));
			// With the two power-off packets after it, the request is fourth from last. The DFIG
			// asks for 13 reply bytes.
			Assert.Equal(new object[] { LVEmsGlobal.Commands.AskDfigData, 13, LVEmsGlobal.Commands.CloseDfig, false },
				new object[] { sent[sent.Count - 4].name, sent[sent.Count - 4].length, sent.Last().name, d.GetDfigPower() });
		}

		[Fact]
		public void SvcSendsTypeSwitchesPowerAndEverySetting()
		{
			LVSvcController s = null;
			List<LVEmsCommand> sent = Run(r =>
			{
				s = new LVSvcController(r);
				s.OpenSvc();
				s.SetSvcType(LVEmsSvc.FunctionType.Svc);
				s.SetSvcModeSVC(LVEmsSvc.CtrlModeSVC.AutomaticReactivePower);
				s.SetSvcTsc1(LVEmsSvc.TscState.On);
				s.SetSvcTsc2(LVEmsSvc.TscState.On);
				s.SetSvcFiringAngle(120);
				s.SetSvcReference(0.75f);
				s.SetSvcKp(0.5f);
				s.SetSvcKi(100);
				s.SetSvcPhaseAdjuster(-30);
				s.SetSvcPower(true);
				// AssertRun needs this request second from last, so with no other request waiting,
				// IfNotAdded must still queue it.
				s.RefreshSvc(LVEmsGlobal.PoolAdding.IfNotAdded);
				s.CloseSvc();
			});
			AssertRun(sent, LVEmsGlobal.Commands.OpenSvc, CommandsTo9063.OpenSvc, 4, "19 00 00 01 01 01 01 04 B0 1D 4C 01 00 3F FF FE D4");
			Assert.Equal(new object[] { LVEmsSvc.FunctionType.Svc, true, LVEmsSvc.CtrlModeSVC.AutomaticReactivePower },
				new object[] { s.GetSvcType(), s.GetSvcPower(), s.GetSvcModeSVC() });
		}

		[Fact]
		public void PwmRectifierSendsTypeSwitchesPowerAndEverySetting()
		{
			LVPwmRectifierController p = null;
			List<LVEmsCommand> sent = Run(r =>
			{
				p = new LVPwmRectifierController(r);
				p.OpenPwmRectifier();
				p.SetPwmRectifierType(LVEmsPwmRectifier.FunctionType.PWMWithBuckBoost);
				p.SetPwmRectifierActiveCurrentCommand(5);
				p.SetPwmRectifierReactiveCurrentCommand(-2);
				p.SetPwmRectifierPhaseAjuster(15);
				p.SetPwmRectifierActiveCurrentKp(1);
				p.SetPwmRectifierActiveCurrentKi(200);
				p.SetPwmRectifierReactiveCurrentKp(2);
				p.SetPwmRectifierReactiveCurrentKi(100);
				p.SetPwmRectifierDCBusVoltage(300);
				p.SetPwmRectifierControllerKp(0.25f);
				p.SetPwmRectifierControllerKi(20);
				p.SetPwmRectifierDutyCycle(-50);
				p.SetPwmRectifierPower(true);
				p.RefreshPwmRectifier();
				p.ClosePwmRectifier();
			});
			// Like the SVC and StatCom, the PWM rectifier is checked on one final init-control
			// packet.
			AssertRun(sent, LVEmsGlobal.Commands.OpenPwmRectifier, CommandsTo9063.OpenPwmRectifier, 4,
				"1B 00 00 01 00 32 FF EC 00 96 02 00 7F FF 04 00 3F FF 0B B8 00 80 0C CC EC 78");
			Assert.Equal(new object[] { LVEmsPwmRectifier.FunctionType.PWMWithBuckBoost, true }, new object[] { p.GetPwmRectifierType(), p.GetPwmRectifierPower() });
		}

		[Fact]
		public void StatComSendsTypeSwitchesPowerAndEverySetting()
		{
			LVStatComController s = null;
			List<LVEmsCommand> sent = Run(r =>
			{
				s = new LVStatComController(r);
				s.OpenStatCom();
				s.SetStatComType(LVEmsStatCom.FunctionType.StatCom);
				s.SetStatComControlMode((LVEmsStatCom.CtrlMode)1);
				s.SetStatComVdcRefCommand(300);
				s.SetStatComVacRefCommand(120);
				s.SetStatComPhaseAjuster(-10);
				s.SetStatComActiveCurrentKp(1);
				s.SetStatComActiveCurrentKi(200);
				s.SetStatComReactiveCurrentKp(2);
				s.SetStatComReactiveCurrentKi(100);
				s.SetStatComDCBusVoltageKp(4);
				s.SetStatComDCBusVoltageKi(50);
				s.SetStatComACBusVoltageKp(0.5f);
				s.SetStatComACBusVoltageKi(20);
				s.SetStatComPower(true);
				s.RefreshStatCom();
				s.CloseStatCom();
			});
			AssertRun(sent, LVEmsGlobal.Commands.OpenStatCom, CommandsTo9063.OpenStatCom, 4,
				"1C 00 00 01 01 0B B8 04 B0 FF 9C 02 00 7F FF 04 00 3F FF 08 00 1F FF 01 00 0C CC");
			Assert.Equal(new object[] { LVEmsStatCom.FunctionType.StatCom, true }, new object[] { s.GetStatComType(), s.GetStatComPower() });
		}

		[Fact]
		public void SynchroscopeReportsPhaseAndDifferencesOfE3AgainstE4()
		{
			LVSynchroscopeController s = null;
			// Created outside Run and added to the receiver before the function opens, so the
			// reply to the status request is kept after the receiver is disposed.
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEmsSynchroscopeData), 4, true);
			List<LVEmsCommand> sent = Run(r =>
			{
				LVEmsSignal e3 = new LVEmsSignal(), e4 = new LVEmsSignal();
				e3.amplitude = 400;
				e4.amplitude = 380;
				e3.frequency = 60.5;
				e4.frequency = 60;
				// Channels 2 and 3 are E3 and E4 in panel numbering, the pair the synchroscope
				// compares.
				r.SetSimulationParameter(2, e3);
				r.SetSimulationParameter(3, e4);
				r.AddBuffer(buffer);
				s = new LVSynchroscopeController(r);
				s.OpenSynchroscope();
				s.SetSynchroscopeType(LVEmsSynchroscope.FunctionType.Synchroscope);
				s.SetSynchroscopePower(true);
				// Queues the status request whose 10-byte reply fills the buffer.
				s.RefreshSynchroscope();
				s.CloseSynchroscope();
			});
			// The thread has stopped, so the reply is already buffered, and Read(0) does not wait
			// for one.
			LVEmsSynchroscopeData data = (LVEmsSynchroscopeData)buffer.Read(0);
			AssertRun(sent, LVEmsGlobal.Commands.OpenSynchroscope, CommandsTo9063.OpenSynchroscope, 10, "1D 00 00 01");
			Assert.Equal(new object[] { LVEmsSynchroscope.FunctionType.Synchroscope, true }, new object[] { s.GetSynchroscopeType(), s.GetSynchroscopePower() });
			// 380 V comes back as 972 counts of 2048 for 800 V.
			Assert.InRange(data[0], 0, 359);
			// 400 V is exactly 1024 counts and comes back whole. 972 counts are 379.6875 V, so the
			// difference is 20.3125 V.
			Assert.Equal(400 - 972 * 800f / 2048, data[1], 3);
			// The frequency difference is 60.5 - 60 = 0.5 Hz.
			Assert.Equal(0.5f, data[2], 3);
		}
	}
}
