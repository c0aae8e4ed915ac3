namespace RaltaLia.GarmeTec.Acq.Resources.Translation {
    /// <summary>
    ///   Strongly typed access to the GarmeTec.Acq string table (Strings.resx).
    /// </summary>
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("RaltaLia.GarmeTec.Acq.Resources.Translation.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Module0 {
            get {
                return ResourceManager.GetString("Module0", resourceCulture);
            }
        }
        
        internal static string Module1 {
            get {
                return ResourceManager.GetString("Module1", resourceCulture);
            }
        }
        
        internal static string Module2 {
            get {
                return ResourceManager.GetString("Module2", resourceCulture);
            }
        }
        
        internal static string ModuleN {
            get {
                return ResourceManager.GetString("ModuleN", resourceCulture);
            }
        }
    }
}
