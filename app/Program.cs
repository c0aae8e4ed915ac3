using System;
using System.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.App
{
	static class Program
	{
		/// <summary>
		/// Shows the splash while starting, sets the saved language, then lets the user choose the
		/// module and runs its main window. Cancel in the selector ends the program.
		/// </summary>
		[STAThread]
		static int Main()
		{
			LVSplasher.Show("RaltaLia", typeof(Program).Assembly.GetName().Version.ToString(), "Starting...", "", (string)null);
			string language = LVApp.getLanguageFromFile("RaltaLia");
			if (language != null)
				LVLanguage.SetLanguage(language);
			using (LVEmsApp app = new LVEmsApp())
			{
				LVSplasher.Close();
				if (app.StartApp() == null)
					return 0;
				app.Run();
			}
			return 0;
		}
	}
}
