/*
 * Runs each power-electronics function of a 9063 receiver in no-module mode through one fixed
 * sequence and prints every command the simulator receives. PrintingSimulator logs each command,
 * then hands it to the base simulator. Reflection puts it into the receiver's private acq9063
 * field. Run and Function share the static receiver: Function starts the receiver's thread, calls
 * open, configure, power on, refresh, power off and close, then stops the thread. The synchroscope
 * goes last, with a refresh action that reads two records from a buffer added to the receiver, and
 * the exit code is 0 only when both records arrive.
 */
using System;
using System.Reflection;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The power-electronics functions of the 9063 in the no-module mode: each is opened, given
	/// its type and a few settings, powered, refreshed, switched off and closed, and the bytes that
	/// reach the simulator are printed; then the synchroscope reads E3 against E4.
	/// </summary>
	static class EmsFunctionsExample
	{
		/// <summary>
		/// The simulator, printing each command it receives up to its last non-zero byte.
		/// </summary>
		class PrintingSimulator : GarmeTecPtsSimulator
		{
			public PrintingSimulator() : base(0) { }

			public override bool WriteAcq(LVEmsCommand cmd)
			{
				// Trailing zero bytes are cut, but the loop stops at one byte, so a 31-byte
				// command of only zeros still prints "00" and {01,02,00,00} prints "01-02".
				int n = cmd.command.Length;
				while (n > 1 && cmd.command[n - 1] == 0)
					n--;
				Console.WriteLine("  {0,-20} {1}", cmd.name, BitConverter.ToString(cmd.command, 0, n));
				// Passing the command on keeps the simulator's own handling, so printing only adds
				// output.
				return base.WriteAcq(cmd);
			}
		}

		/// <summary>
		/// Set by Run before any call to Function, which starts and stops this receiver's thread
		/// around each function.
		/// </summary>
		static LVAcqEmsDaiDataReceiver sReceiver;

		public static int Run()
		{
			sReceiver = new LVAcqEmsDaiDataReceiver();
			// The connection mode is set and the 9063 initialised before the swap below, so the
			// receiver's own simulator exists and is then overwritten.
			sReceiver.SetConnectionMode(ModuleConnectionMode.Connect);
			sReceiver.InitModule9063();
			// The receiver's simulator, swapped for one that shows what reaches it.
			typeof(LVAcqEmsDaiDataReceiver).GetField("acq9063", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sReceiver, new PrintingSimulator());
			Console.WriteLine("9063 in mode {0}", sReceiver.GetConnectionMode());

			LVChopperController chopper = new LVChopperController(sReceiver);
			// Each function gets the same five actions; the power action is called with true after
			// configuring and with false after refreshing.
			Function("chopper", () => chopper.OpenChoppers(), () =>
			{
				chopper.SetChopperType(LVEmsChopper.FunctionType.FeedbackBoostChopper);
				chopper.SetChopperOutput1P(LVEmsChopper.QState.PWM);
				chopper.SetChopperDutyCycle(25);
				chopper.SetChopperKp(1.5f);
			}, p => chopper.SetChopperPower(p), () => chopper.RefreshChopper(), () => chopper.CloseChoppers());
			LVThyristorController thyristor = new LVThyristorController(sReceiver);
			Function("thyristor", () => thyristor.OpenThyristors(), () =>
			{
				thyristor.SetThyristorType(LVEmsThyristor.FunctionType.ThreePhaseBridge);
				thyristor.SetThyristorFiringAngle(60);
				thyristor.SetThyristorStart();
			}, p => thyristor.SetThyristorPower(p), () => thyristor.RefreshThyristor(), () => thyristor.CloseThyristors());
			LVPmsmController pmsm = new LVPmsmController(sReceiver);
			Function("PMSM", () => pmsm.OpenPmsm(), () =>
			{
				pmsm.SetPmsmType(LVEmsPmsm.FunctionType.PmsmController);
				pmsm.SetPmsmSpeedCommand(1500);
			}, p => pmsm.SetPmsmPower(p), () => pmsm.RefreshPmsm(), () => pmsm.ClosePmsm());
			LVHomeEnergyController home = new LVHomeEnergyController(sReceiver);
			Function("home energy", () => home.OpenHomeEnergy(), () =>
			{
				home.SetHomeEnergyType(LVEmsHomeEnergy.FunctionType.SolarPowerInverterLF);
				home.SetHomeEnergyOutputFrequency(60);
			}, p => home.SetHomeEnergyPower(p), () => home.RefreshHomeEnergy(), () => home.CloseHomeEnergy());
			LVGeneratorController generator = new LVGeneratorController(sReceiver);
			Function("generator", () => generator.OpenGeneratorCtrl(), () =>
			{
				generator.SetGeneratorCtrlType(LVEmsGeneratorCtrl.FunctionType.HydropowerInfiniteBus);
				generator.SetGeneratorCtrlNominalVoltage(208);
			}, p => generator.SetGeneratorCtrlPower(p), () => generator.RefreshGeneratorCtrl(LVEmsGlobal.PoolAdding.IfNotAdded), () => generator.CloseGeneratorCtrl());
			LVDfigController dfig = new LVDfigController(sReceiver);
			Function("DFIG", () => dfig.OpenDfig(), () =>
			{
				dfig.SetDfigType(LVEmsDfig.FunctionType.DfigDualConverter);
				dfig.SetDfigSpeedCommand(-1200);
			}, p => dfig.SetDfigPower(p), () => dfig.RefreshDfig(), () => dfig.CloseDfig());
			LVSvcController svc = new LVSvcController(sReceiver);
			Function("SVC", () => svc.OpenSvc(), () =>
			{
				svc.SetSvcModeSVC(LVEmsSvc.CtrlModeSVC.AutomaticReactivePower);
				svc.SetSvcReference(-0.5f);
			}, p => svc.SetSvcPower(p), () => svc.RefreshSvc(LVEmsGlobal.PoolAdding.IfNotAdded), () => svc.CloseSvc());
			LVPwmRectifierController rectifier = new LVPwmRectifierController(sReceiver);
			Function("PWM rectifier", () => rectifier.OpenPwmRectifier(), () =>
			{
				rectifier.SetPwmRectifierType(LVEmsPwmRectifier.FunctionType.PWMWithBuckBoost);
				rectifier.SetPwmRectifierDCBusVoltage(300);
			}, p => rectifier.SetPwmRectifierPower(p), () => rectifier.RefreshPwmRectifier(), () => rectifier.ClosePwmRectifier());
			LVStatComController statCom = new LVStatComController(sReceiver);
			Function("STATCOM", () => statCom.OpenStatCom(), () =>
			{
				statCom.SetStatComVacRefCommand(120);
			}, p => statCom.SetStatComPower(p), () => statCom.RefreshStatCom(), () => statCom.CloseStatCom());

			// E3 at 60.5 Hz slips ahead of E4 at 60 Hz: 18 degrees in a tenth of a second.
			LVEmsSignal e3 = new LVEmsSignal(), e4 = new LVEmsSignal();
			e3.amplitude = 400;
			e4.amplitude = 380;
			e3.frequency = 60.5;
			e4.frequency = 60;
			// Indexes 2 and 3 are used for E3 and E4, following the same numbering in which 0 is
			// E1.
			sReceiver.SetSimulationParameter(2, e3);
			sReceiver.SetSimulationParameter(3, e4);
			LVAcqDataBuffer buffer = new LVAcqDataBuffer(typeof(LVEmsSynchroscopeData), 4, true);
			// The buffer is added before the synchroscope is opened and refreshed, so records
			// produced by the refreshes can reach it.
			sReceiver.AddBuffer(buffer);
			LVSynchroscopeController synchroscope = new LVSynchroscopeController(sReceiver);
			int readings = 0;
			// The synchroscope needs no settings, so its configure action is empty; its refresh
			// action does two refresh-and-read rounds.
			Function("synchroscope", () => synchroscope.OpenSynchroscope(), () => { }, p => synchroscope.SetSynchroscopePower(p), () =>
			{
				for (int i = 0; i < 2; i++)
				{
					synchroscope.RefreshSynchroscope();
					LVEmsSynchroscopeData data = (LVEmsSynchroscopeData)buffer.Read(5000);
					// A null record ends the loop early, which leaves readings below 2 and makes
					// Run return 1.
					if (data == null)
						break;
					readings++;
					Console.WriteLine("  reading: phase {0} deg, E3 - E4 {1:F1} V {2:F2} Hz", data[0], data[1], data[2]);
					// The 100 ms pause spaces the two readings apart, so the second phase should
					// have moved on by the slip given in the comment above.
					System.Threading.Thread.Sleep(100);
				}
			}, () => synchroscope.CloseSynchroscope());
			// Disposed only after every function has run, because Function stops the thread but
			// keeps the receiver.
			sReceiver.Dispose();
			return readings == 2 ? 0 : 1;
		}

		/// <summary>
		/// One function's run; the receiver's thread is stopped at the end, once it has sent all.
		/// </summary>
		static void Function(string title, Action open, Action configure, Action<bool> power, Action refresh, Action close)
		{
			Console.WriteLine(title + ":");
			// The thread is started before open, so each command is sent as it is queued, and it
			// is stopped only after close so the close command also goes out.
			sReceiver.Start();
			open();
			configure();
			power(true);
			refresh();
			power(false);
			close();
			sReceiver.Stop();
		}
	}
}
