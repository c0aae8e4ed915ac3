using System;
using System.IO;
using System.Xml;
using RaltaLia.Util;

namespace RaltaLia
{
	/// <summary>
	/// Tools to manipulate info stored in the settings.xml file.
	/// </summary>
	[Obsolete("Veuillez maintenant utiliser la classe LVXmlSettings dans le projet RaltaLia.Util")] 
	internal class LVXmlSettings
	{
		public LVXmlSettings()
		{
		}

		/// <summary>
		/// Create a new settings.xml if it does not already exist.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public static void CreateFile()
		{
			XmlDocument doc = new XmlDocument();

			// An existing file is left as it is, even if it lacks these nodes.
			if(FileExists())
				return;

			// The root must be saved first, because each later CreateNode reloads the file and
			// looks up LVRtmNode. No PortNumber node is created, so the port methods throw until
			// one with a valeur attribute is added.
			CreateNode("","LVRtmNode",null);
			CreateNode("LVRtmNode","Password",new string[]{"valeur"});
			CreateNode("LVRtmNode","DefaultRTM",new string[]{"valeur"});
			// The attributes are created empty; these two calls fill them, the password in
			// encrypted form.
			ResetPassword();
			ChangeDefaultRTM("");
		}

		/// <summary>
		/// Reset the Password back to default. 
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public static void ResetPassword()
		{
			bool Test = ChangeAttribute("LVRtmNode","Password","valeur","<default-password>",true);
			if(!Test)
				throw new Exception("Settings file not found or corrupted.");
		}

		/// <summary>
		/// Reset the Password to the specified value. 
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public static void ResetPassword(string password)
		{
			bool Test = ChangeAttribute("LVRtmNode","Password","valeur",password,true);
			if(!Test)
				throw new Exception("Settings file not found or corrupted.");
		}

		/// <summary>
		/// Validate the password.
		/// </summary>
		/// <param name="password">password string</param>
		/// <returns>True or False depending if the password is correct</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static bool ValidatePassword(string password)
		{
			//Check if there's nothing in the string
			if (password == "") 
				return false;

			//Check if the xml file exist
			string pw = GetAttribute("LVRtmNode","Password","valeur",true);

			//Verify the value extract from the xml file
			if(pw != null)
			{
				// CompareTo uses culture-sensitive comparison. A null password compares greater
				// than any string, so it returns false.
				if(pw.CompareTo(password) == 0) 
					return true;
				else
					return false;
			}
			else
			{
				// Null means the root, node or attribute is missing. A missing file throws earlier
				// inside GetAttribute with its own message.
				throw new Exception("Settings file not found or corrupted.");
			}
		}

		/// <summary>
		/// Change the password.
		/// </summary>
		/// <param name="newPassword">new password string</param>
		[System.Runtime.InteropServices.ComVisible(true)]public static void ChangePassword(string newPassword)
		{
			bool Test = ChangeAttribute("LVRtmNode","Password","valeur",newPassword,true);
			if(!Test)
				throw new Exception("Settings file not found or corrupted.");
		}

		
		/// <summary>
		/// Change the default rtm found on the local network.
		/// </summary>
		/// <param name="ip"></param>
		[System.Runtime.InteropServices.ComVisible(true)]public static void ChangeDefaultRTM(string ip)
		{
			bool Test = ChangeAttribute("LVRtmNode","DefaultRTM","valeur",ip,false);
			if(!Test)
				throw new Exception("Settings file not found or corrupted.");
		}

		/// <summary>
		/// Get the default rtm found on the local network
		/// </summary>
		/// <returns>Ip address of the default rtm</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static string GetDefaultRtm()
		{
			string rtmIp = GetAttribute("LVRtmNode","DefaultRTM","valeur",false);
			if(rtmIp != null)
			{
				return rtmIp;
			}
			else
			{
				throw new Exception("Settings file not found or corrupted.");
			}
		}

		/// <summary>
		/// Change the port number used by the rtm.
		/// </summary>
		/// <param name="port"></param>
		[System.Runtime.InteropServices.ComVisible(true)]public static void ChangePortNumber(decimal port)
		{
			// decimal.ToString follows the current culture, as does Convert.ToDecimal in
			// GetPortNumber. For example, 8080 is stored as "8080".
			bool Test = ChangeAttribute("LVRtmNode","PortNumber","valeur",port.ToString(),false);
			if(!Test)
				throw new Exception("Settings file not found or corrupted.");
		}

		
		/// <summary>
		/// Get the port number used by the rtm.
		/// </summary>
		/// <returns></returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static decimal GetPortNumber()
		{
			string port = GetAttribute("LVRtmNode","PortNumber","valeur",false);
			if(port != null)
			{
				// An empty attribute, as left by CreateNode, makes Convert.ToDecimal throw
				// FormatException.
				return Convert.ToDecimal(port);
			}
			else
			{
				throw new Exception("Settings file not found or corrupted.");
			}
		}

		/// <summary>
		/// Check if the file exists.
		/// </summary>
		/// <returns></returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static bool FileExists()
		{
			// The relative path resolves against the current working directory, so every method
			// here depends on it.
			return File.Exists("Settings.xml");
		}

		/// <summary>
		/// Create a node in the settings file. Create the file if it does not already exist.
		/// </summary>
		/// <param name="rootNode">Name of the parent node</param>
		/// <param name="node">Name of the new node</param>
		/// <param name="attributes">array containing the name of each new attributes</param>
		private static void CreateNode(string rootNode,string node,string[] attributes)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			if(FileExists())
				doc.Load("Settings.xml");

			XmlNode newNode = doc.CreateNode(XmlNodeType.Element, node, "");

			// Same rules as LVXmlFileSettings.CreateNode: a given rootNode must be the existing
			// root element, and an empty one creates the root.
			if (rootNode != null && rootNode != "") 
			{
				doc[rootNode].AppendChild(newNode);
				for(int i = 0; i < attributes.Length; i++)
				{
					XmlAttribute attrib = doc.CreateAttribute(attributes[i]);
					newNode.Attributes.Append(attrib);
				} 
			}
			else
			{
				XmlDeclaration xmldecl;
				xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
				xmldecl.Encoding = "ISO-8859-1";
				XmlElement root = doc.DocumentElement;
				doc.InsertBefore(xmldecl, root);
				doc.AppendChild(newNode);
			}
			doc.Save("Settings.xml");
		}

		/// <summary>
		/// Change the value of an attribute in the settings file in a specific node.
		/// </summary>
		/// <param name="rootNode">Name of the parent node</param>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="val">New value of the attribute</param>
		/// <param name="encrypted">Specify if the value must be encrypted or not</param>
		/// <returns>True or False if the process was succefull</returns>
		private static bool ChangeAttribute(string rootNode, string nodeName, string attributeName, string val,bool encrypted)
		{
			//Validate if the file exist
			if(!FileExists())
			{
				// Returns false rather than throwing; the public callers turn false into an
				// exception.
				return false;
			}

			//Encrypt if specified
			if (encrypted)
			{
				SymmCrypto crypto = new SymmCrypto(SymmCrypto.SymmProvEnum.Rijndael,"<symmetric-key>","<symmetric-vector>");
				val = crypto.Encrypt(val);
			}

			//Load the xml file
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load("Settings.xml");

			//Check if the root node exist
			//Check if the root contain any childnode
			try{
				XmlNodeList test = doc[rootNode].ChildNodes;
			}
			catch{return false;}

			//Loop trough all childnode in the root node
			for(int i = 0; i < doc[rootNode].ChildNodes.Count; i++)
			{				
				string nom = doc[rootNode].ChildNodes[i].Name;
				if (nom == nodeName)
				{
					try{
						doc[rootNode].ChildNodes[i].Attributes[attributeName].Value = val;
					}
					catch{return false;}

					//save
					doc.Save("Settings.xml");
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Get the value of an attribute in the settings file in a specific node.
		/// </summary>
		/// <param name="rootNode">Name of the parent node</param>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="encrypted">Specify if the value is encrypted</param>
		/// <returns>The value of the attribute</returns>
		private static string GetAttribute(string rootNode,string nodeName, string attributeName, bool encrypted)
		{
			// Unlike ChangeAttribute, a missing file throws here instead of returning a result.
			string att=null;

			//validate if the file exist
			if(!FileExists())
				throw new Exception("Settings.xml file not found. Please create one with the LVRtmAdmin program.");

			//Check if the root node exist
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load("Settings.xml");

			//Check if the root node and the node exist
			//Also validate if there's any child
			try{
				XmlNodeList test = doc[rootNode].ChildNodes;
			}
			catch{return att;}
			
			//Loop trough all childnode in the root node
			for(int i = 0; i < doc[rootNode].ChildNodes.Count; i++)
			{
				string nom = doc[rootNode].ChildNodes[i].Name;
				if (nom == nodeName)
				{
					//Check if the attribute exist
					try{
					att=doc[rootNode].ChildNodes[i].Attributes[attributeName].Value;
					}
					catch{return att;}
					
					//Decrypt if specified
					if(encrypted)
					{
						SymmCrypto crypto = new SymmCrypto(SymmCrypto.SymmProvEnum.Rijndael,"<symmetric-key>","<symmetric-vector>");
						// Decryption applies only when the attribute was found.
						att = crypto.Decrypt(att);
					}
					return att;
				}
			}
			return att;
		}
	}
}
