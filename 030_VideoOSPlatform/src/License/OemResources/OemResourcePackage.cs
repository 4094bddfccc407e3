/*
 * Holds the list of resource items parsed from a package XML document, with lookup by name, list
 * editing and serialization back to XML. LoadFromXml fills the list from the ResourceItems element
 * through OemResourceItemBase.GenerateResourceItem, and GetOemPackageXml writes it back in the
 * same layout. The list and the signature text are static, so all instances share them: loading
 * through one instance replaces what every other instance sees.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Platform.License.OemResources
{
    internal class OemResourcePackage
    {
        /// <summary>
        /// Items keep insertion order. Lookups return the first item with a matching name, so a
        /// later item with the same name is never reached.
        /// </summary>
        private static ArrayList _oemResourceItemsArray = new ArrayList();
        private static string _signatureString = string.Empty;

        internal bool LoadFromXml(XmlDocument oemPackageXml)
        {
            // Cleared before parsing, but items added before an exception stay in the list, so a
            // false result can leave it partly filled.
            _oemResourceItemsArray.Clear();
            try
            {
                XmlNodeList itemsNodeList;
                // A document without /OemResourcePackage/ResourceItems makes SelectSingleNode
                // return null and this line throw, which gives false. Children of an unknown type
                // come back null and are skipped.
                itemsNodeList = oemPackageXml.SelectSingleNode("/OemResourcePackage/ResourceItems").ChildNodes;
                foreach (XmlNode itemNode in itemsNodeList)
                {
                    OemResourceItemBase oemResourceItem = OemResourceItemBase.GenerateResourceItem(itemNode);
                    if (oemResourceItem != null)
                        _oemResourceItemsArray.Add(oemResourceItem);
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown; every other exception becomes a false result.
                throw;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        internal XmlDocument GetOemPackageXml()
        {
            var document = new XmlDocument();
            try
            {
                var ms = new MemoryStream();
                var writer = new XmlTextWriter(ms, Encoding.UTF8);

                writer.WriteStartDocument(true);
                writer.WriteStartElement("OemResourcePackage");

                writer.WriteStartElement("ResourceItems");
                foreach (OemResourceItemBase oemResourceItem in _oemResourceItemsArray)
                {
                    writer.WriteStartElement("ResourceItem");
                    oemResourceItem.Serialize(writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                // The signature text is written unescaped inside the root, after ResourceItems. It
                // must already be well-formed XML, otherwise the reload below fails and the method
                // returns null.
                writer.WriteRaw(_signatureString);

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // Flushed and rewound so that XmlDocument.Load parses the whole written output
                // from its start.
                ms.Position = 0;
                document.Load(ms);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                return null;
            }
            return document;
        }

        internal IEnumerable OemResourceItems
        {
            get { return _oemResourceItemsArray; }
        }

        internal bool IsResourceItemAvailable(string name)
        {
            foreach (OemResourceItemBase oemResourceItem in _oemResourceItemsArray)
            {
                if (oemResourceItem.Name == name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Names are compared ordinally and case-sensitively, and null is returned when nothing
        /// matches.
        /// </summary>
        internal OemResourceItemBase GetResourceItem(string name)
        {
            foreach (OemResourceItemBase oemResourceItem in _oemResourceItemsArray)
            {
                if (oemResourceItem.Name == name)
                    return oemResourceItem;
            }
            return null;
        }

        internal void Add(OemResourceItemBase oemResourceItem)
        {
            _oemResourceItemsArray.Add(oemResourceItem);
        }

        /// <summary>
        /// ArrayList.Insert throws ArgumentOutOfRangeException for an index below 0 or above the
        /// count.
        /// </summary>
        internal void Insert(int index, OemResourceItemBase oemResourceItem)
        {
            _oemResourceItemsArray.Insert(index, oemResourceItem);
        }

        internal void Remove(OemResourceItemBase oemResourceItem)
        {
            // Removes only the first occurrence, and an item not in the list is ignored. These
            // classes do not override Equals, so the item removed is the same instance that was
            // passed in.
            _oemResourceItemsArray.Remove(oemResourceItem);
        }

        internal int ResourceItemsCount()
        {
            return _oemResourceItemsArray.Count;
        }
    }
}
