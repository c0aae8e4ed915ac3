using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia
{
	/// <summary>
	/// Logical representation of a Modular Application (a set of <see cref="LVModule">
	/// Module</see>s) This class is to be overridden by various Application implementations
	/// </summary>
	internal abstract class LVModularApp : LVApp
	{
		/// <summary>
		/// Stores the currently selected module.
		/// </summary>
		protected object mCurrentModule = null;

		/// <summary>
		/// This holds LVModule.ModuleInfo entries. ShowFunctSelector converts it with
		/// ToArray(typeof(ModuleInfo)), which throws if any element has another type.
		/// </summary>
		protected ArrayList mModules = new ArrayList();

		/// <summary>
		/// Gets the currently running module.
		/// </summary>
		public object CurrentModule
		{
			get
			{
				return mCurrentModule;
			}
		}

		protected string helpNamespace = "";
		protected HelpNavigator helpNavigator = HelpNavigator.AssociateIndex;
		protected string helpKeyword = "";
		protected string helpFileName = "";

		protected Icon icon;

		/// <summary>
		/// Disposes the application and all associated objects.
		/// </summary>
		public override void Dispose()
		{
			if (mCurrentModule != null)
			{
				((LVModule)mCurrentModule).Dispose();
			}
			base.Dispose ();
		}

		/// <summary>
		/// Shows the functionality selector and creates the selected module.
		/// </summary>
		/// <returns>true if a module was selected and created.</returns>
		public virtual bool DoFunctSelection()
		{
			LVModule.ModuleInfo result = ShowFunctSelector();
			if (result != null)
			{
				// The previous module is disposed, and finalizers are forced to run, before the
				// new one is created. Resources of the old module are therefore released before
				// the new module claims its own.
				if (mCurrentModule != null)
				{
					((LVModule) mCurrentModule).Dispose();
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}
				// result.Type needs a public parameterless constructor. ConnectionMode is set
				// before Initialize, so Initialize already sees the chosen mode.
				mCurrentModule = Activator.CreateInstance(result.Type);
				((LVModule) mCurrentModule).ConnectionMode = result.ConnectionMode;
				if (mCurrentModule is IInitializable)
					((IInitializable) mCurrentModule).Initialize();
				return true;
			}
			return false;
		}

		/// <summary>
		/// shows the functionality selector form
		/// </summary>
		/// <returns>the selected module.</returns>
		protected LVModule.ModuleInfo ShowFunctSelector()
		{
			LVFunctSelector old = new LVFunctSelector((LVModule.ModuleInfo[])mModules.ToArray(typeof(LVModule.ModuleInfo)));
			old.HelpNamespace = helpNamespace;
			old.HelpFileName = helpFileName;
			old.HelpKeyword = helpKeyword;
			old.HelpNavigator = helpNavigator;
			if (icon != null)
				old.Icon = icon;
			// Reading Handle creates the window before ShowDialog, so it can be brought to the
			// foreground.
			Win32.SetForegroundWindow((uint)(int)old.Handle);
			old.ShowDialog();
			// This must be read before Dispose. A null result means the user cancelled or closed
			// the dialog.
			LVModule.ModuleInfo moduleInfo = old.SelectedFunctionality;
			old.Dispose();
			return moduleInfo;
		}
		
		protected System.Type[] GetExternalModuleTypes(System.Type moduleType)
		{
			// ApplicationFinder lives in this separate domain and is called through a proxy. The
			// DLL must be in the startup folder.
			AppDomain appDomain = AppDomain.CreateDomain("ApplicationLoader");
			ApplicationFinder finder = (ApplicationFinder)appDomain.CreateInstanceFromAndUnwrap(
				typeof(ApplicationFinder).Assembly.Location,
				"RaltaLia.Windows.GuiComponents.ApplicationFinder");
			// Search the assemblies of the startup path for types of the given module type.
			System.Type[] externalModuleTypes = finder.SearchForModules(Application.StartupPath,
				moduleType);
			// The search is done, we don't need the AppDomain any more, so unload it.
			AppDomain.Unload(appDomain);
			
			return externalModuleTypes;
		}

		/// <summary>
		/// Starts the app.
		/// </summary>
		/// <returns>the main form of the selected module, or null.</returns>
		public virtual Form StartApp()
		{
			if (DoFunctSelection())
			{
				// The first LVModuleForm among the module's controls becomes the main form. If
				// there is none, mMainForm keeps its previous value.
				foreach (object uiControl in ((LVModule)CurrentModule).Controls)
				{
					if (uiControl is LVModuleForm)
					{
						this.mMainForm = (Form) uiControl;
						// An existing context gets its main form replaced and shown at once. A new
						// context shows its form only when it is run.
						if (ApplicationContext != null)
						{
							ApplicationContext.MainForm = this.mMainForm;
							ApplicationContext.MainForm.Show();
						}
						else
						{
							ApplicationContext = new ApplicationContext(this.mMainForm);
						}
						break;
					}
				}
				return this.mMainForm;
			}
			return null;
		}
	}
}
