using System.IO.IsolatedStorage;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Runtime.InteropServices;


namespace RaltaLia
{
    // Implementation of IPersistor interface that persists (serializes) values for a user 
    // and machine runinng application in Xml format
    internal class LVXmlSettingsPersistor : IPersistor
	{
        // Resource store instance
        private IsolatedStorageFile mStorage;
        private XmlDocument mXmlDoc;
        private string mFileName;

        // Constructor
        public LVXmlSettingsPersistor()
        {
            mFileName = string.Empty;

            // The store is isolated per user, domain and assembly, so another user or another
            // entry assembly sees its own separate settings file.
            mStorage = IsolatedStorageFile.GetStore( IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null);
           
            // Set the storage file name
            Assembly assembly = Assembly.GetEntryAssembly();            
            // File name comes from the entry assembly's name, e.g. an entry assembly "LabTrainer"
            // gives "LabTrainer.xml".
            mFileName = assembly.GetName().Name + ".xml";

            // Create an Xml document
            mXmlDoc = new XmlDocument();
        }

        // Constructor
        public LVXmlSettingsPersistor( string sName )
        {
            mFileName = string.Empty;

            // Resource store instance
            mStorage = IsolatedStorageFile.GetStore( IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null);

            // Set the storage file name
            Assembly assembly = Assembly.GetEntryAssembly();            
            // The name is inserted before the extension, e.g. entry assembly "LabTrainer" and
            // sName "Grid" give "LabTrainer.Grid.xml".
            mFileName = assembly.GetName().Name + "." + sName + ".xml";

            // Create an Xml document
            mXmlDoc = new XmlDocument();

        }

		// Open isolated storage file for the current user and application, or create it if it does not exist
		[ComVisible(true)]
		 public object Open()
		{
            // Check the storage file name
            string[] names = mStorage.GetFileNames(mFileName);
            // GetFileNames takes a search pattern, so the loop keeps only an exact name match
            // before trying to open the file.
            bool bFound = false;
            foreach (string file in names)
            {
                if (file == mFileName)
                {
                    bFound = true;
                    break;
                }
            }

            // Open or Create the file
            if (bFound)
            {
                IsolatedStorageFileStream stream = new IsolatedStorageFileStream(mFileName, FileMode.Open, mStorage);
                XmlTextReader reader = new XmlTextReader(stream);
                // With no resolver, external DTDs or entities named in the file are not fetched
                // while loading.
                reader.XmlResolver = null;
                mXmlDoc.Load(reader);

                stream.Close();
                reader.Close();
            }
            else
            {
                // Create a new Xml Document
                mXmlDoc = new XmlDocument();

                // Set the version and encoding
                mXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", string.Empty);

                // Create the root element
                XmlNode root = mXmlDoc.CreateNode(XmlNodeType.Element, "lvappusersettings", null);
                // Any Read or Write on a fresh store relies on this root element existing, since
                // both start from DocumentElement.
                mXmlDoc.AppendChild(root);

            }

            // Return the Xml document
            return mXmlDoc;
		}

        // Close isolated storage file
		[ComVisible(true)]
		 public void Close()
		{
            // Get the storage stream for the xml file
            IsolatedStorageFileStream stream = new IsolatedStorageFileStream(mFileName, FileMode.Create, mStorage);

            // Create an Xml document writer
            StreamWriter sw = new StreamWriter(stream);
            // Close recreates the file with FileMode.Create, so whatever is on disk is replaced by
            // the in-memory document.
            XmlTextWriter writer = new XmlTextWriter(sw);

            // Save the Xml document
            mXmlDoc.Save(writer);

            // Close the stream
            writer.Close();
            stream.Close();
		}
		
        // Read a value from Xml document
		[ComVisible(true)]
		public object Read(object key)
		{
            // Get the Xml root element
            XmlNode root = mXmlDoc.DocumentElement;

            // Get the element
            XmlNode val = root[(string)key];

            // Returns the first child element with that name, or null when there is none; the key
            // must be a string or the cast throws.
            return val;            
        }
		
        // Write a value to Xml document
		[ComVisible(true)]
		public void Write(object val)
		{
            // Get the Xml root element
            XmlNode root = mXmlDoc.DocumentElement;

            // see if it previously exists
            bool found = false;
            foreach (XmlNode node in root)
            {
                // Children are matched on Name, one per settings class, and the first equal one is
                // replaced in place; otherwise the node is appended.
                if (node.Name == ((XmlNode)val).Name)
                {
                    root.ReplaceChild((XmlNode)val, node);
                    found = true;
                    break;
                }
            }

            // add a new storage element
            if (found == false)
            {               
                // The node must belong to mXmlDoc, i.e. made by the document returned from Open,
                // or AppendChild throws.
                root.AppendChild((XmlNode)val);
            }
            

            // Save the Xml file on the storage stream
            using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(mFileName, FileMode.Create, mStorage))
            {
                // Every Write saves the whole document at once, so the file always mirrors memory
                // after a successful call.
                using (XmlTextWriter writer = new XmlTextWriter(new StreamWriter(stream)))
                {                    
                    mXmlDoc.Save(writer);
                    writer.Close();
                }
            }
		}
	}    
}
