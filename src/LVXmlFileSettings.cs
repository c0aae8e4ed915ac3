using System;
using System.Xml;
using System.IO;
using RaltaLia.Util;

namespace RaltaLia
{
	/// <summary>
	/// Tools to manipulate info stored in xml files.
	/// </summary>
	[Obsolete("Veuillez maintenant utiliser la classe LVXmlFileSettings dans le projet RaltaLia.Util")] 
	internal class LVXmlFileSettings
	{
		public LVXmlFileSettings()
		{
		}

		/// <summary>
		/// Check if a file exists. 
		/// </summary>
		/// <param name="file">Path name of the file</param>
		/// <returns>True or False if it exists</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static bool FileExists(string file)
		{
			// Any exception from the existence check is reported as a missing file.
			try
			{
				return File.Exists(file);
			}
			catch{}
			return false;
		}

		/// <summary>
		/// Create a node in a specific xml file. Create the file if it does not already exist.
		/// </summary>
		/// <param name="file">Path name of the file</param>
		/// <param name="rootNode">Name of the parent node</param>
		/// <param name="node">Name of the new node</param>
		/// <param name="attributes">array containing the name of each new attributes</param>
		[System.Runtime.InteropServices.ComVisible(true)]public static void CreateNode(string file, string rootNode,string node,string[] attributes)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, loading never fetches external DTDs or entities.
			doc.XmlResolver = null;
			// A missing file leaves the document empty, so only the empty-rootNode branch below
			// can build a new file.
			if(FileExists(file))
				doc.Load(file);

			XmlNode newNode = doc.CreateNode(XmlNodeType.Element, node, "");

			if (rootNode != null && rootNode != "") 
			{
				// doc[rootNode] looks only at the document's direct children, so rootNode must
				// name the root element; otherwise it is null and AppendChild throws. attributes
				// must be non-null here, and each attribute starts empty.
				doc[rootNode].AppendChild(newNode);
				for(int i = 0; i < attributes.Length; i++)
				{
					XmlAttribute attrib = doc.CreateAttribute(attributes[i]);
					newNode.Attributes.Append(attrib);
				} 
			}
			else
			{
				// With no rootNode the new node becomes the root element. An XML document holds
				// only one, so this branch fails on a file that already has a root.
				XmlDeclaration xmldecl;
				xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
				xmldecl.Encoding = "ISO-8859-1";
				XmlElement root = doc.DocumentElement;
				// On a new file DocumentElement is null, so the declaration is appended first and
				// the root follows it.
				doc.InsertBefore(xmldecl, root);
				doc.AppendChild(newNode);
			}
			doc.Save(file);
		}

		/// <summary>
		/// Check if a specified node exist in the xml file.
		/// </summary>
		/// <param name="file">Path name of the file</param>
		/// <param name="nodeName">Name of the node to check</param>
		/// <returns>True or False if the node exist</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static bool NodeExist(string file, string nodeName)
		{
			XmlDocument xml = new XmlDocument();
			xml.XmlResolver = null;
			XmlElement node;
			try
			{
				xml.Load(file);
				// The indexer checks only top-level nodes; a null result falls back to the full
				// recursive search.
				node = xml[nodeName];
			}
			catch{return false;}

			if (node == null)
				return ChildNodeExist(xml.ChildNodes, nodeName);

			return true;
		}
		
		/// <summary>
		/// Depth-first search that stops at the first match. Names are compared exactly, including
		/// case and any prefix.
		/// </summary>
		private static bool ChildNodeExist(XmlNodeList parent, string nodeName)
		{
			bool found = false;
			for (int i = 0; i < parent.Count; i++)
			{
				if (parent[i].Name == nodeName)
				{
					found = true;
					break;
				}
				if(parent[i].HasChildNodes)
				{
					found = ChildNodeExist(parent[i].ChildNodes, nodeName);
					if(found)
						break;
				}
			}
			return found;
		}

		/// <summary>
		/// Change the value of an attribute in a specific node.
		/// </summary>
		/// <param name="file">Path name of the file</param>
		/// <param name="rootNode">Name of the parent node</param>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="val">New value of the attribute</param>
		/// <returns>True or False if the process was succefull</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static bool ChangeAttribute(string file,string rootNode, string nodeName, string attributeName, string val)
		{
			return ChangeAttribute(file,rootNode,nodeName,attributeName,val,false);
		}

		/// <summary>
		/// Change the value of an attribute in a specific node.
		/// </summary>
		/// <param name="file">Path name of the file</param>
		/// <param name="rootNode">Name of the parent node</param>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="val">New value of the attribute</param>
		/// <param name="encrypted">Specify if the value must be encrypted or not</param>
		/// <returns>True or False if the process was succefull</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static bool ChangeAttribute(string file,string rootNode, string nodeName, string attributeName, string val, bool encrypted)
		{
			//Validate if the file exist
			if(!File.Exists(file))
				throw new Exception("No XML File");

			//Encrypt if specified
			if (encrypted)
			{
				// The value is encrypted before saving, so it can only be read back through
				// GetAttribute with encrypted set to true.
				SymmCrypto crypto = new SymmCrypto(SymmCrypto.SymmProvEnum.Rijndael,"<symmetric-key>","<symmetric-vector>");
				val = crypto.Encrypt(val);
			}

			//Load the xml file
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(file);

			//Check if the root node exist
			//Check if the root contain any childnode
			try{
				// Probe only: a missing root makes doc[rootNode] null, and the exception becomes a
				// false result.
				XmlNodeList test = doc[rootNode].ChildNodes;
			}
			catch{return false;}

			//Loop trough all childnode in the root node
			for(int i = 0; i < doc[rootNode].ChildNodes.Count; i++)
			{				
				// Only the first child with a matching name is changed; later siblings with the
				// same name are left alone.
				string nom = doc[rootNode].ChildNodes[i].Name;
				if (nom == nodeName)
				{
					try{
						// A missing attribute makes the indexer return null, so this throws and
						// false is returned. The attribute is never created, and the file is
						// written only after this succeeds.
						doc[rootNode].ChildNodes[i].Attributes[attributeName].Value = val;
					}
					catch{return false;}

					//save
					doc.Save(file);
					return true;
				}
			}
			// No matching child: nothing is written.
			return false;
		}

		/// <summary>
		/// Get the value of an attribute in a specific node.
		/// </summary>
		/// <param name="file">Path name of the file</param>
		/// <param name="rootNode">Name of the parent node</param>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <returns>The value of the attribute</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static string GetAttribute(string file,string rootNode, string nodeName, string attributeName)
		{
			return GetAttribute(file,rootNode,nodeName,attributeName,false);
		}

		/// <summary>
		/// Get the value of an attribute in a specific node.
		/// </summary>
		/// <param name="file">Path name of the file</param>
		/// <param name="rootNode">Name of the parent node</param>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="attributeName">Name of the attribute</param>
		/// <param name="encrypted">Specify if the value is encrypted</param>
		/// <returns>The value of the attribute</returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static string GetAttribute(string file,string rootNode,string nodeName, string attributeName, bool encrypted)
		{
			// A missing root, node or attribute returns null. Only a missing file throws.
			string att=null;

			//validate if the file exist
			if(!File.Exists(file))
				throw new Exception("No XML File");

			//Check if the root node exist
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(file);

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
						// Decryption runs only on an attribute that was found.
						att = crypto.Decrypt(att);
					}
					return att;
				}
			}
			return att;
		}
	}
}
