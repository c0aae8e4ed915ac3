using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RaltaLia.Instruments;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.GarmeTec.MainWindow;

namespace RaltaLia.GarmeTec.LVEmsModule
{
	/// <summary>
	/// The module of the electromechanical systems: its main window is an <see cref="LVEmsMainForm"/>,
	/// its acquisition the lab interface driver.
	/// </summary>
	internal class LVEmsModule : LVFileModule, IInitializable
	{
		public LVEmsModule()
		{
		}

		/// <summary>
		/// Adds the main window, then lets the file module join it to the file manager.
		/// </summary>
		[ComVisible(true)]
		public override int Initialize()
		{
			this.Controls.Add(new LVEmsMainForm(this.FileManager));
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

		protected override void InitializeAcq()
		{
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
