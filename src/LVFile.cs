using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;



using RaltaLia.Localization;


namespace RaltaLia
{
	/// <summary>
	/// Classe commune à tous les fichiers.
	/// </summary>
    /// 
    /// 
    /// <example> 
    /// //Défini l’identifiant des paramètres de la classe acceptés par Files (ident dans les appels à GetAttribute ou SetAttribute)
    /// LVFile.ParamId.
    /// </example>
    [Serializable]
    internal class LVFile : ISerializable
    {
        #region ParamId

        /// <summary>
        /// ces paramètres définissent les identifiants des paramètres de LVFile accessibles à l’utilisateur.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public enum ParamId
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            None,
            [System.Runtime.InteropServices.ComVisible(true)]
            Path,
            [System.Runtime.InteropServices.ComVisible(true)]
            Name,
            [System.Runtime.InteropServices.ComVisible(true)]
            Extension,
            [System.Runtime.InteropServices.ComVisible(true)]
            Type,
            [System.Runtime.InteropServices.ComVisible(true)]
            Description,
            [System.Runtime.InteropServices.ComVisible(true)]
            Author,
            [System.Runtime.InteropServices.ComVisible(true)]
            Comments,
            [System.Runtime.InteropServices.ComVisible(true)]
            RaltaLiaModel,
            [System.Runtime.InteropServices.ComVisible(true)]
            Frequency,
            [System.Runtime.InteropServices.ComVisible(true)]
            Polarization,
            [System.Runtime.InteropServices.ComVisible(true)]
            ConnectorType,
            [System.Runtime.InteropServices.ComVisible(true)]
            Colors,
            [System.Runtime.InteropServices.ComVisible(true)]
            AcquisitionTime,
            [System.Runtime.InteropServices.ComVisible(true)]
            Attenuation,
            [System.Runtime.InteropServices.ComVisible(true)]
            Enabled,
            [System.Runtime.InteropServices.ComVisible(true)]
            Empty,
            [System.Runtime.InteropServices.ComVisible(true)]
            DataTable,
            [System.Runtime.InteropServices.ComVisible(true)]
            SurfaceTable,
            [System.Runtime.InteropServices.ComVisible(true)]
            FileName,
            [System.Runtime.InteropServices.ComVisible(true)]
            ReadOnly,
        };
        #endregion



        #region attributes

        // Delegate pour dire a la collection si l'objet a change
        FileEventHandler FileModificationHandler;
        FileEventHandler FileDeletionHandler;



        // Les membres du fichier.
        // Cette table associe un index défini dans LVFile.ParamId à
        // un objet quelconque.
        protected Hashtable members;

        // Changement du fichier ?
        protected bool modified;

        // Fichier en lecture seule ?
        protected bool readOnly;

        /// <summary>
        /// Constructeur.
        /// </summary>
        public LVFile()
        {
            path = "";
            name = "";
            extension = "";
            id = -1;
            neverBeenSaved = true;

            members = new Hashtable();
            members.Add(ParamId.Path, path);
            members.Add(ParamId.Name, name);
            members.Add(ParamId.Extension, extension);
            
            FileChanged +=new FileEventHandler(this.OnFileChanged);
        }

        // Les accesseurs des attributs.
        // En cliquant sur le carré à gauche du nom de l'attribut et en affublant celui-ci
        // du petit symbole [get|set] avec les opérations appropriées !
        protected string path;
        protected string name;
        protected string extension;
        protected int id;
        protected bool neverBeenSaved;


        #endregion

        #region Serialization
        // Constructeur utilisé lors de la déserialization.
        public LVFile(SerializationInfo info, StreamingContext ctxt)
        {
            path = "";
            name = "";
            extension = "";
            id = -1;
            neverBeenSaved = true;

            this.path = (string)info.GetValue("path", typeof(string));
            this.name = (string)info.GetValue("name", typeof(string));
            this.extension = (string)info.GetValue("extension", typeof(string));

            members = new Hashtable();
            members.Add(ParamId.Path, path);
            members.Add(ParamId.Name, name);
            members.Add(ParamId.Extension, extension);
        }
        #region ISerializable Members
        /// <summary>
        /// Sauve l'état d'un objet pour la sérialization.
        /// </summary>
        /// <param name="info">Objet de stockage.</param>
        /// <param name="ctxt">Contexte de sérialization.</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("path", this.path);
            info.AddValue("name", this.name);
            info.AddValue("extension", this.extension);
        }
        #endregion
        #endregion

        #region Public Get/Set Properties
        /// <summary>
        /// Chemin d'accès.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string Path
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return path; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set 
            {
                path = value;
                if(FileModificationHandler != null)
                {
                    this.FileModificationHandler(this, new FileEventArgs(this.id, LVFile.ParamId.Path));
                }
            }
        }


        /// <summary>
        /// Nom.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string Name
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return name; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set 
            {
                name = value; 
                if(FileModificationHandler != null)
                {
                    this.FileModificationHandler(this, new FileEventArgs(this.id, LVFile.ParamId.Name));
                }
            }
        }


        /// <summary>
        /// Extension.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string Extension
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return extension; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set 
            { 
                extension = value; 
                if(FileModificationHandler != null)
                {
                    this.FileModificationHandler(this, new FileEventArgs(this.id, LVFile.ParamId.Extension));
                }
            }
        }


        /// <summary>
        /// l'accesseur booléen de LVFile signifiant si le fichier a subit des modifications entre les 
        /// appels des fonctions de gestion des fichiers (open, save …)
        /// </summary>
        /// 
        [System.Runtime.InteropServices.ComVisible(true)]
        public bool Modified
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return modified; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { modified = value; }
        }


        /// <summary>
        /// Permet de savoir si l'acces au fichier est en lecture seule
        /// Utilisé pour le moment dans Files pour des fichier ouvert dont l'utilisateur n'a pas obtenu le contrôle d'écriture sur le fichier (comme dans le cas ou un fichier est ouvert par un autre programme)
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public bool ReadOnly
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return readOnly; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { readOnly = value; }
        }


  

        /// <summary>
        /// Indique si le fichier n'a encore jamais été sauvegardé.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public bool NeverBeenSaved
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return neverBeenSaved; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { neverBeenSaved = value; }
        }


        /// <summary>
        /// méthode en réalité redondante, on peut faire
        /// tout autant avec path, name et extension
        /// </summary>
        /// 
        [System.Runtime.InteropServices.ComVisible(true)]
        public string FileName
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                String str;
                if (this.path.EndsWith("\\"))
                {
                    str = path + name;
                }
                else
                {
                    str = path + "\\" + name;
                }


                if (this.extension.StartsWith("."))
                {
                    str = str + this.extension;
                }
                else
                {
                    str = str + "." + this.extension;
                }


                return str;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                this.extension = System.IO.Path.GetExtension(value).Replace(".", "");
                this.name = System.IO.Path.GetFileNameWithoutExtension(value);
                this.path = System.IO.Path.GetDirectoryName(value);
                if(this.FileModificationHandler != null)
                {
                    this.FileModificationHandler(this, new FileEventArgs(this.id, LVFile.ParamId.FileName));
                }
            }
        }



        /// <summary>
        /// sert à connaître l’identifiant de l’objet LVFile tel que attribué par une collection (e ce
        /// cas là c’est Files).
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public virtual int Id
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return id; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { id = value; }
        }



        /// <summary>
        /// récupérer les valeurs des attributs de
        /// Document
        /// </summary>
        /// 
        /// <example> 
        /// X= new LVFile();
        /// barre_de_titre_du_document=X[(int)LVFile.ParamId.Name];
        /// </example>
        /// 
        [System.Runtime.InteropServices.ComVisible(true)]
        public object this[int aIndex]
		{
            [System.Runtime.InteropServices.ComVisible(true)]
			get 
			{
				return members[ (ParamId)aIndex ];
			}
		}



        #endregion




        #region sauvegarde
        /// <summary>
        /// Sauvegarde.
        /// Cette méthode réalise le codage du document en vue de l'enregistrer.
        /// 
        /// Si Save est envoyée sans problème lors de la première sauvegarde du fichier, alors 
        /// pour ne pas écraser le fichier d’origine mais pour passer par SaveAs, cette 
        /// procédure donc, il faut avoir vérifié que neverbeensaved soit vrai. En effet, avant 
        /// d’appeler Save il doit être passé à faux par le programme hote.
        /// </summary>

        [System.Runtime.InteropServices.ComVisible(true)]
        public void Save()
        {
            // on réalise la sérialisation de l'objet courant.
            Stream Stream;
            Stream = File.Open(FileName, FileMode.Create);
            BinaryFormatter bformatter = new BinaryFormatter();
            bformatter.Serialize(Stream, this);
            Stream.Close();
            modified = false;
        }


        /// <summary>
        /// méthode à usage des extenstions, fait le moins possible. (Sauf passage de
        /// modified à faux) seul le programme hôte peut réaliser l’écriture dans le
        /// fichier, et faire un SaveAs dessus
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void SaveExt()
        {

            this.modified = false;
        }


        /// <summary>
        /// Sauvegarde fichier comme.
        /// Cette méthode réalise le codage du document sous le nom donné
        /// puis met à jour le nom de fichier.
        /// </summary>
        /// <param name="aFileName">Nom de fichier.</param>

        [System.Runtime.InteropServices.ComVisible(true)]
        public void SaveAs(string aFileName)
        {
            //on réalise la sérialisation de l'objet courant.
            Stream Stream;
            Stream = File.Open(aFileName, FileMode.Create);
            BinaryFormatter bformatter = new BinaryFormatter();
            bformatter.Serialize(Stream, this);
            Stream.Close();
            FileName = aFileName;
            modified = false;
        }


        /// <summary>
        /// méthode à usage des extenstions, fait le moins possible. (Sauf passage de
        /// modified à faux et de neverbeensaved à faux) cette méthode n’est pas
        /// appelée par Files mais par le programme hôte.
        /// </summary>
        /// <param name="aFileName">Nom de fichier.</param>

        [System.Runtime.InteropServices.ComVisible(true)]
        public void SaveAsExt(string aFileName)
        {
            //Il ne fait rien, il n'a connaissance de rien.
            FileName = aFileName;
            modified = false;
            NeverBeenSaved = false;
        }

        #endregion sauvegarde



        #region ouverture


        /// <summary>
        /// Ouvertre.
        /// Cette méthode réalise le décodage du document.
        /// </summary>
        /// <param name="aFileName">Nom de fichier.</param>
        ///


        [System.Runtime.InteropServices.ComVisible(true)]
        public static LVFile Open(string aFileName)
		{

            Stream Stream = null;
			BinaryFormatter bformatter = new BinaryFormatter();
            // Only LVFile and the classes derived from it are read back from a document.
            bformatter.Binder = new FileTypesBinder();
			LVFile file;

            try
            {
                Stream = File.Open(aFileName, FileMode.Open, FileAccess.ReadWrite);
                file = (LVFile)bformatter.Deserialize(Stream);
            }
            catch (UnauthorizedAccessException)
            {
                if (Stream != null)
                    Stream.Close();

                
                try
                {
                    Stream= File.OpenRead(aFileName);
                    file = (LVFile)bformatter.Deserialize(Stream);
                    file.ReadOnly = true;
                }
                catch
                {
                    if (Stream != null)
                        Stream.Close();

                    return null;
                }

            }

            catch
            {
                if (Stream != null)
                    Stream.Close();

                return null;
            }

            Stream.Close();
            file.neverBeenSaved = false;
            file.FileName = aFileName;
            file.FileChanged += new FileEventHandler(file.OnFileChanged);
            file.modified = false;
            return file;
            
		}



        /// <summary>
        /// Refuses every type of a document stream other than LVFile and its derived classes, so
        /// that opening a file creates no other object.
        /// </summary>
        sealed class FileTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !typeof(LVFile).IsAssignableFrom(type))
                    throw new SerializationException("Not a document type: " + typeName);
                return type;
            }
        }

/// <summary>
/// Méthode à usage des extensions.
/// Cette méthode ne doit faire qu'un acte de présence.
/// Réalisation des accesseurs de LVFile concernant le fichier ouvert (appel des méthodes Set par exemple …).  
/// Puis passage de la méthode neverbeensaved en faux, et modified en faux
/// </summary>
/// <param name="aFileName">Nom de fichier.</param>

        [System.Runtime.InteropServices.ComVisible(true)]
        public static LVFile OpenExt(string aFileName)
		{
			LVFile file = new LVFile ();
			file.neverBeenSaved = false;
			file.FileName = aFileName;
            file.FileChanged += new FileEventHandler(file.OnFileChanged);
			file.modified = false;

			return file;
		}
		#endregion






		#region Fermeture
		/// <summary>
		/// Fermeture.
		/// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void Close()
		{
            if (FileDeletionHandler != null)
            {
                this.FileDeletionHandler(this, new FileEventArgs(this.id, LVFile.ParamId.None));
            }
		}
		#endregion Fermeture







		#region import_export

        [System.Runtime.InteropServices.ComVisible(true)]
        public static LVFile OpenOldFile(string aFileName)
        {
            LVFile.ShowUnknownFileFormat();
            return null;
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public static LVFile ImportFile(string aFileName)
        {
            LVFile.ShowUnknownFileFormat();
            return null;
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public static void ExportFile(string aFileName)
        {
            LVFile.ShowUnknownFileFormat();
        }


		#endregion


        #region Events

        /// <summary>
		/// Event fired on new file name.
		/// </summary>
        public event FileEventHandler FileChanged
		{
            [System.Runtime.InteropServices.ComVisible(true)]
			add{this.FileModificationHandler += value;}
            [System.Runtime.InteropServices.ComVisible(true)]
			remove{this.FileModificationHandler -= value;}
		}


		/// <summary>
		/// Event fired on delete action.
		/// </summary>
        public event FileEventHandler FileDeleted
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            add{this.FileDeletionHandler += value;}
            [System.Runtime.InteropServices.ComVisible(true)]
            remove{this.FileDeletionHandler -= value;}
        }


		#endregion Events
        protected virtual void OnFileChanged(object sender, FileEventArgs e)
        {
            this.modified = true;
        }

		#region Protected methods
		/// <summary>
		/// Fire event FileModification.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void SendFileChanged(object sender, FileEventArgs e)
		{
            if(FileModificationHandler != null)
			    this.FileModificationHandler(sender, e);
		}
        #endregion



        #region Methodes statiques

        protected static bool ShowUnknownFileFormat()
        {
            MessageBox.Show(RaltaLia.Localization.LVLanguage.GetText("LKEY_22", Assembly.GetExecutingAssembly()),
                RaltaLia.Localization.LVLanguage.GetText("LKEY_21", Assembly.GetExecutingAssembly()));
            return true;
        }

        protected static bool ShowObsoleteFileFormat()
        {
            DialogResult dr = MessageBox.Show(RaltaLia.Localization.LVLanguage.GetText("LKEY_24", Assembly.GetExecutingAssembly()),
                RaltaLia.Localization.LVLanguage.GetText("LKEY_23", Assembly.GetExecutingAssembly()),
                MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
                return true;

            return false;
        }

        #endregion
    }
}
