using System;
using System.Windows.Forms;

namespace RaltaLia.App
{
	/// <summary>
	/// The program: a modular application whose modules are the ones found in its startup folder.
	/// </summary>
	internal class LVEmsApp : LVModularApp
	{
		public LVEmsApp()
		{
			foreach (Type type in GetExternalModuleTypes(typeof(LVModule)))
			{
				if (!type.IsAbstract)
					mModules.Add(LVModule.GetModuleInfo(type));
			}
		}

		/// <summary>
		/// Runs the application context that <see cref="LVModularApp.StartApp"/> made for the main window.
		/// </summary>
		public void Run()
		{
			Application.Run(ApplicationContext);
		}
	}
}
