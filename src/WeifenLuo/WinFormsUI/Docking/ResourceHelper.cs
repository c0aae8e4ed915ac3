/*
 * Looks up named strings in the assembly's embedded Strings resources and creates the
 * ResourceManager lazily on first use.
 */
using System.Resources;

namespace WeifenLuo.WinFormsUI.Docking
{
    internal static class ResourceHelper
    {
        private static ResourceManager _resourceManager;

        private static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    // The base name must match the embedded resource's full name, or lookups throw
                    // MissingManifestResourceException.
                    _resourceManager = new ResourceManager(
                        "WeifenLuo.WinFormsUI.Docking.Strings",
                        typeof(ResourceHelper).Assembly);
                }

                return _resourceManager;
            }
        }

        public static string GetString(string name)
        {
            // Uses the current UI culture, and an unknown name returns null.
            return ResourceManager.GetString(name);
        }
    }
}
