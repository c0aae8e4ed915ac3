namespace RaltaLia.Drawing.Resources.Translation {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RaltaLia.Drawing.Resources.Translation.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        
        internal static string LKEY_1 {
            get {
                return ResourceManager.GetString("LKEY_1", resourceCulture);
            }
        }
        
        internal static string LKEY_2 {
            get {
                return ResourceManager.GetString("LKEY_2", resourceCulture);
            }
        }
        
        internal static string LKEY_3 {
            get {
                return ResourceManager.GetString("LKEY_3", resourceCulture);
            }
        }
        
        internal static string LKEY_4 {
            get {
                return ResourceManager.GetString("LKEY_4", resourceCulture);
            }
        }
        
        internal static string LKEY_5 {
            get {
                return ResourceManager.GetString("LKEY_5", resourceCulture);
            }
        }
        
        internal static string LKEY_6 {
            get {
                return ResourceManager.GetString("LKEY_6", resourceCulture);
            }
        }
        
        internal static string LKEY_7 {
            get {
                return ResourceManager.GetString("LKEY_7", resourceCulture);
            }
        }
    }
}
