using System;
using System.Windows.Forms;
using Xunit;
using RaltaLia.GarmeTec.LVEmsModule;
using RaltaLia.GarmeTec.MainWindow;
using RaltaLia.UIComponent;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Tests
{
	public class StartTests
	{
		/// <summary>
		/// The start chain as the program runs it: the modules found in the library's folder, their
		/// selector entry, then the chosen module brought up with its main window.
		/// </summary>
		[Fact]
		public void FindsTheModuleAndBringsUpItsMainWindow()
		{
			Type[] types = new ApplicationFinder().SearchForModules(
				System.IO.Path.GetDirectoryName(typeof(LVModule).Assembly.Location), typeof(LVModule));
			Assert.Contains(typeof(LVEmsModule), types);

			LVModule.ModuleInfo info = LVModule.GetModuleInfo(typeof(LVEmsModule));
			Assert.Equal("Electromechanical Systems", info.Name);
			Assert.NotNull(info.Icon);

			LVModule module = (LVModule)Activator.CreateInstance(info.Type);
			module.ConnectionMode = ModuleConnectionMode.StandAlone;
			((IInitializable)module).Initialize();
			Assert.IsType<LVEmsMainForm>(module.ModuleForm);
			Assert.IsType<LVModuleMenu>(module.ModuleForm.Menu);
			module.ModuleForm.Dispose();
			module.Dispose();
		}
	}
}
