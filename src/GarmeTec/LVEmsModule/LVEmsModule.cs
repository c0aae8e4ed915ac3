using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RaltaLia.Instruments;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.GarmeTec.MainWindow;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.AcqInterfaces;

namespace RaltaLia.GarmeTec.LVEmsModule
{
	/// <summary>
	/// The module of the electromechanical systems: its main window is an <see cref="LVEmsMainForm"/>,
	/// its acquisition the lab interface driver.
	/// </summary>
	internal class LVEmsModule : LVFileModule, IInitializable
	{
		private LVEmsMainForm mMainForm;
		/// <summary>
		/// The controller of the first lab interface, living in the driver's domain.
		/// </summary>
		private IEmsDaiController mController;

		public LVEmsModule()
		{
		}

		/// <summary>
		/// Adds the main window, then lets the file module join it to the file manager.
		/// </summary>
		[ComVisible(true)]
		public override int Initialize()
		{
			mMainForm = new LVEmsMainForm(this.FileManager);
			this.Controls.Add(mMainForm);
			this.InitializeAcq();
			return base.Initialize();
		}

		/// <summary>
		/// Shows an instrument window of the given type in the main window.
		/// </summary>
		[ComVisible(true)]
		public override void StartInstrument(Type instrument)
		{
			Form form = (Form)Activator.CreateInstance(instrument);
			form.MdiParent = this.ModuleForm;
			form.Show();
		}

		/// <summary>
		/// Loads the lab interface driver (this library) in a domain of its own, takes its
		/// controller and brings up the modules in the chosen connection mode: a module that is
		/// not found, or does not answer, is stood in for by the simulator. The main window shows
		/// the resulting mode and the modules' serial numbers.
		/// </summary>
		protected override void InitializeAcq()
		{
			this.mAcqFactory = LVAcqFactory.CreateInstance(typeof(LVEmsDaiAcqFactory).Assembly.Location);
			mController = (IEmsDaiController)this.mAcqFactory.CreateMultiInstance(typeof(IEmsDaiController), 0, null);
			mController.SetConnectionMode(this.ConnectionMode);
			mController.Connect();
			if (!mController.InitModules())
			{
				mController.SetConnectionMode(ModuleConnectionMode.StandAlone);
				mController.InitModules();
			}
			mMainForm.ShowModules(mController.GetConnectionMode(), mController.GetModuleSerialNumber(), mController.GetModule8960SerialNumber());
		}

		/// <summary>
		/// Ends the receivers' threads that InitializeAcq started.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (mController != null)
			{
				mController.Dispose();
				mController = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Registers the instrument types of a remoting relationship as known instruments.
		/// </summary>
		protected override void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri)
		{
			foreach (Type type in types)
			{
				if (this.mKnownInstruments[type.Name] == null)
					this.mKnownInstruments.Add(new KnownInstrumentType(type));
			}
		}

		/// <summary>
		/// A closing instrument instance leaves its known type's remote objects.
		/// </summary>
		protected override void OnInstrumentClosing(LVInstrumentEventArgs e)
		{
			KnownInstrumentType known = this.mKnownInstruments[e.InstrumentType.Name];
			if (known != null)
				known.RemoteObjects.Remove(e.Instance);
		}

		/// <summary>
		/// A loaded instrument instance joins its known type's remote objects.
		/// </summary>
		protected override void OnInstrumentLoaded(LVInstrumentEventArgs e)
		{
			InitRemotingRelationship(new Type[] { e.InstrumentType }, e.InstrumentType.Name, null);
			this.mKnownInstruments[e.InstrumentType.Name].RemoteObjects.Add(e.Instance);
		}
	}
}
