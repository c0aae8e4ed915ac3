/*
 * Reads and writes attribute values in an XML file at a fixed path. Every call loads the whole
 * file into a fresh XmlDocument, looks for a named element among the direct children of a named
 * top-level element, and saves the whole file back after a change. Settings are elements under a
 * top-level "Settings" element that carry a "Value" attribute; the encrypted variants pass that
 * value through SymmCrypto with Rijndael and the class's static key and vector. Nothing is cached
 * between calls, so each method sees what is on disk at that moment, and the static overloads
 * build a throwaway instance for a path.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace RaltaLia.Util {
    #region Class LVXmlFileSettings
    internal class LVXmlFileSettings {
        /// <summary>
        /// Shared by EncryptValue and DecryptValue; changing either string makes values written
        /// earlier undecryptable.
        /// </summary>
        private static string masterKey = "MASTER_KEY_PLACEHOLDER";
        private static string masterVector = "MASTER_VECTOR_PLACEHOLDER";

        protected string xmlFilePath;

        #region Constructors
        public LVXmlFileSettings(string xmlFilePath) {
            this.xmlFilePath = xmlFilePath;
        }
        #endregion

        /// <summary>
        /// Any exception from the existence check is swallowed and reported as false.
        /// </summary>
        public bool FileExists() {
            try {
                return File.Exists(xmlFilePath);
            } catch { }
            return false;
        }
        #region static Methods
        public static void CreateNode(string path, string rootNode, string node, string[] attributes) {
            LVXmlFileSettings xml = new LVXmlFileSettings(path);
            xml.CreateNode(rootNode, node, attributes);
        }
        /// <summary>
        /// Does nothing when an element of that name already exists anywhere in the file, because
        /// NodeExist searches the whole tree, so the same name under another parent also counts as
        /// existing.
        /// </summary>
        public void CreateNode(string rootNode, string node, string[] attributes) {
            if (NodeExist(node)) return;
            XmlDocument xml = new XmlDocument();
            // With no file yet, the element is built into an empty document.
            if(FileExists())
                xml.Load(xmlFilePath);

            XmlNode xmlNewNode = xml.CreateNode(XmlNodeType.Element, node, "");
            // xml[rootNode] returns the first top-level element with that name, so the root must
            // already be the document element; each name in attributes becomes an empty attribute
            // on the new element.
            if (rootNode != null && rootNode != "") {
                xml[rootNode].AppendChild(xmlNewNode);
                for (int i = 0; i < attributes.Length; i++) {
                    XmlAttribute attrib = xml.CreateAttribute(attributes[i]);
                    xmlNewNode.Attributes.Append(attrib);
                }
            } else {
                // With no root name the new element becomes the document element and the
                // attributes array is ignored; XmlDocument allows one document element, so this
                // branch succeeds only when the loaded document has none yet.
                XmlDeclaration xmldecl;
                xmldecl = xml.CreateXmlDeclaration("1.0", null, null);
                xmldecl.Encoding = "ISO-8859-1";
                // You must add the declaration before other nodes are added
                XmlElement root = xml.DocumentElement;
                // When the document is empty, root is null and InsertBefore appends the
                // declaration, so it ends up ahead of the element added next.
                xml.InsertBefore(xmldecl, root);
                xml.AppendChild(xmlNewNode);

            }
            // Saving writes the whole document and creates the file if it is missing.
            xml.Save(xmlFilePath);
        }

        /// <summary>
        /// Returns false when the file is missing or not well-formed; otherwise it checks the
        /// top-level element by name first and falls back to a depth-first search of every node.
        /// </summary>
        public bool NodeExist(string nodeName) {
            XmlDocument xml = new XmlDocument();
            XmlElement node;

            try {
                xml.Load(xmlFilePath);
                node = xml[nodeName];
            } catch {
                return false;
            }
            if (node == null)
                return ChildNodeExist(xml.ChildNodes, nodeName);
            else
                return true;
        }

        /// <summary>
        /// Depth-first search that stops at the first node whose Name matches; an empty list
        /// returns false.
        /// </summary>
        private bool ChildNodeExist(XmlNodeList parent, string nodeName) {
            bool ret = false;
            for (int i = 0; i < parent.Count; i++) {
                if (parent[i].Name == nodeName) {
                    ret = true;
                    break;
                } else if (parent[i].HasChildNodes) {
                    ret = ChildNodeExist(parent[i].ChildNodes, nodeName);
                    if (ret) break;
                }
            }
            return ret;
        }

        public static bool ChangeAttribute(string path, string rootNode, string nodeName, string attributeName, string val) {
            LVXmlFileSettings xml = new LVXmlFileSettings(path);
            return xml.ChangeAttribute(rootNode, nodeName, attributeName, val);
        }

        public bool ChangeAttribute(string rootNode, string nodeName, string attributeName, string val) {
            return ChangeAttribute(rootNode, nodeName, attributeName, val, false);
        }

        /// <summary>
        /// Writes the "Value" attribute of the element named setting under the "Settings" element.
        /// </summary>
        public bool ChangeSetting(string setting, string val) {
            return ChangeAttribute("Settings", setting, "Value", val);
        }

        public bool ChangeEncryptedSetting(string setting, string val) {
            return ChangeAttribute("Settings", setting, "Value", val, true);
        }

        /// <summary>
        /// Change an attribute with possible cryptage of the value
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="nodeName"></param>
        /// <param name="attributeName"></param>
        /// <param name="val"></param>
        /// <param name="encrypted"></param>
        /// <returns></returns>
        public bool ChangeAttribute(string rootNode, string nodeName, string attributeName, string val, bool encrypted) {
            // The value is encrypted before the lookup, so encryption runs even when the element
            // turns out to be absent.
            if (!File.Exists(xmlFilePath)) return false;
            if (encrypted) val = EncryptValue(val);
            XmlDocument xml = new XmlDocument();
            xml.Load(xmlFilePath);
            // Probes only that the root element exists; a missing root makes the indexer return
            // null and the method return false. A malformed file throws from Load above, outside
            // this try.
            try {
                XmlNodeList nodes = xml[rootNode].ChildNodes;
            } catch {
                return false;
            }

            // Only direct children of the root are searched and the first match wins; a missing
            // attribute is not created, the exception returns false, and the file is saved only on
            // success.
            for (int i = 0; i < xml[rootNode].ChildNodes.Count; i++) {
                String currNodeName = xml[rootNode].ChildNodes[i].Name;
                if (currNodeName == nodeName) {
                    try {
                        xml[rootNode].ChildNodes[i].Attributes[attributeName].Value = val;
                        xml.Save(xmlFilePath);
                        return true;
                    } catch {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// SymmCrypto returns "" for a null or empty source; otherwise the result is Base64 text.
        /// </summary>
        public static string EncryptValue(string source) {
            return SymmCrypto.Encrypt(source, SymmCrypto.SymmProvEnum.Rijndael, masterKey, masterVector);
        }
        public static string DecryptValue(string source) {
            return SymmCrypto.Decrypt(source, SymmCrypto.SymmProvEnum.Rijndael, masterKey, masterVector);
        }

        /// <summary>
        /// Get an attribute
        /// </summary>
        /// <param name="path"></param>
        /// <param name="rootNode"></param>
        /// <param name="nodeName"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public static string GetAttribute(string path, string rootNode, string nodeName, string attributeName) {
            LVXmlFileSettings xml = new LVXmlFileSettings(path);
            return xml.GetAttribute(rootNode, nodeName, attributeName);
        }

        public string GetAttribute(string rootNode, string nodeName, string attributeName) {
            return GetAttribute(rootNode, nodeName, attributeName, false);
        }

        /// <summary>
        /// Mirrors ChangeAttribute: returns null for a missing file, missing root, missing element
        /// or missing attribute, and decrypts only after a value is found.
        /// </summary>
        public string GetAttribute(string rootNode, string nodeName, string attributeName, bool encrypted) {
            string attribValue = null;
            if (!File.Exists(xmlFilePath)) return null;
            XmlDocument xml = new XmlDocument();
            xml.Load(xmlFilePath);
            try {
                XmlNodeList nodes = xml[rootNode].ChildNodes;
            } catch {
                return null;
            }


            for (int i = 0; i < xml[rootNode].ChildNodes.Count; i++) {
                String currNodeName = xml[rootNode].ChildNodes[i].Name;
                if (currNodeName == nodeName) {
                    try {
                        attribValue = xml[rootNode].ChildNodes[i].Attributes[attributeName].Value;
                    } catch {
                        return null;
                    }
                    // An empty stored value decrypts to "" because SymmCrypto.Decrypt returns ""
                    // for empty input.
                    if(encrypted) attribValue = DecryptValue(attribValue);
                    return attribValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the raw "Value" attribute with no decryption.
        /// </summary>
        public string GetSetting(string setting) {
            return GetAttribute("Settings", setting, "Value");          
        }

        public string GetEncryptedSetting(string setting) {
            return GetAttribute("Settings", setting, "Value", true);
        }


        #endregion
    }
    #endregion
}
