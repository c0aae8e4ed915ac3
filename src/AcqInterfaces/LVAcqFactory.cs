using System;
using System.IO;
using System.Reflection;

namespace RaltaLia.AcqInterfaces
{
	internal class LVAcqFactory
	{
		
		/// <summary>
		/// Spécification de l'implémentation...
		/// </summary>
		/// <param name="assemblyPath">Chemin d'accès à l'assemblage</param>
		/// <returns></returns>
		public static IFactory CreateInstance (string assemblyPath)       
		{
            // Loaded in the current domain too, to read its title, name and types.
            Assembly assembly = Assembly.LoadFrom(assemblyPath);            
           
            object[] attributes = assembly.GetCustomAttributes(typeof (AssemblyTitleAttribute), false);
            // Throws if the assembly has no AssemblyTitle; that title names the new domain.
            string name = ((AssemblyTitleAttribute)attributes[0]).Title;

            // Extraire le chemin d'accès à l'assemblage... !
            // Fusionner l'information sans le nom du fichier!
            string ressource = Path.GetFileName(assemblyPath);
            // Keeps the full directory; e.g. "C:\drv\a.dll" gives "C:\drv".
            assemblyPath = Path.GetDirectoryName(Path.GetFullPath(assemblyPath));

            // Récupérer le nom de l'assemblage... (Auparavant le nom du fichier!)
            AssemblyName assName = assembly.GetName();
            // The factory is created by assembly name, not by file name.
            ressource = assName.Name;

			// Create a new application domain:
            AppDomainSetup setup = new AppDomainSetup();
            // The new domain probes the driver's own folder for its dependencies.
            setup.ApplicationBase = assemblyPath;
           
            
			// Get the current application domain:
			AppDomain current = AppDomain.CurrentDomain;
            System.Security.Policy.Evidence currentEvidence = current.Evidence;

            AppDomain domainBuilder =  AppDomain.CreateDomain(name, currentEvidence, setup);
			// Create virtual lifetime for the new AppDomain (if necessary).
            domainBuilder.InitializeLifetimeService();

			// Pass the assembly name to the new AppDomain:
            domainBuilder.Load(assName);
        
			// Fetch the names of all types in the assembly:
			Type factoryType = typeof(IFactory);
			Type[] types;

            types = assembly.GetTypes();
			// If no type implements IFactory the name stays empty and CreateInstanceAndUnwrap
			// fails.
			string fqName = string.Empty;
			
			// Iterate through the assembly to find the factory type:
			foreach (Type ntype in types)
			{
				// Takes the first class that can be created; IFactory itself and abstract types are
				// skipped.
				if(factoryType.IsAssignableFrom(ntype) && !ntype.IsInterface && !ntype.IsAbstract)
				{
					fqName = ntype.FullName;
					break;
				}
			}

            // Returns a proxy to the object living in the new domain.
            return (IFactory)domainBuilder.CreateInstanceAndUnwrap(ressource, fqName);            
		}
	}
}
