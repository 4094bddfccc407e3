/*
 * Holds a set of OEM resource items keyed by name, together with the XML signature element that
 * came with them. LoadFromXml fills the set from a package document. GetOemPackageXml rebuilds
 * such a document from the current items and the saved signature. ValidateSignature checks that
 * rebuilt document against the public key in Keys, so it is only meaningful after a load or after
 * the items and signature match. Both fields are static, so every instance reads and changes the
 * same items and signature.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using VideoOS.Common.Utilities.Cryptography;

namespace VideoOS.Common.Utilities.OemResource
{
    public class OemResourcePackage
    {
        /// <summary>
        /// Keyed by item Name, so names must be unique; Add throws ArgumentException on a duplicate
        /// name.
        /// </summary>
        private static Dictionary<String, OemResourceItemBase> _oemResourceItemsDictionary = new Dictionary<String, OemResourceItemBase>();

        private static String _signatureString = String.Empty;

        public bool LoadFromXml(XmlDocument oemPackageXml)
        {
            // The old items are cleared before parsing. A failure partway through therefore leaves
            // only the items read before the failure, and the signature string keeps its previous
            // value.
            _oemResourceItemsDictionary.Clear();
            try
            {
                // Extract OEM Resource Items
                XmlNode resourceItemsXmlNode = oemPackageXml.SelectSingleNode("/OemResourcePackage/ResourceItems");
                foreach (XmlNode resourceItemNode in resourceItemsXmlNode)
                {
                    // GenerateResourceItem may return null for a node it does not turn into an
                    // item; such nodes are skipped.
                    OemResourceItemBase resourceItem = OemResourceItemBase.GenerateResourceItem(resourceItemNode);
                    if (resourceItem != null)
                        _oemResourceItemsDictionary.Add(resourceItem.Name, resourceItem);
                }

                // Extract Signature
                XmlNodeList signatureXmlNodeList = oemPackageXml.GetElementsByTagName("Signature", @"http://www.w3.org/2000/09/xmldsig#");
                // Only the first Signature element in the XML-DSig namespace is kept, stored as
                // raw outer XML. A package with no signature stores an empty string.
                if (signatureXmlNodeList.Count > 0)
                    _signatureString = signatureXmlNodeList[0].OuterXml;
                else
                    _signatureString = String.Empty;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public XmlDocument GetOemPackageXml()
        {
            XmlDocument xmlDocument = new XmlDocument();

            try
            {
                MemoryStream ms = new MemoryStream();
                XmlTextWriter xmlWriter = new XmlTextWriter(ms, Encoding.UTF8);
                xmlWriter.WriteStartDocument(true);

                xmlWriter.WriteStartElement("OemResourcePackage");
                xmlWriter.WriteStartElement("ResourceItems");
                foreach (OemResourceItemBase resourceItem in _oemResourceItemsDictionary.Values)
                {
                    xmlWriter.WriteStartElement("ResourceItem");
                    resourceItem.Serialize(xmlWriter);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                // The signature is written as raw text after ResourceItems, inside the root
                // element, matching where LoadFromXml looked for it.
                xmlWriter.WriteRaw(_signatureString);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();

                xmlWriter.Flush();
                ms.Position = 0;
                // The stream is rewound so the document loads from the start of what the writer
                // produced.
                xmlDocument.Load(ms);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // Any failure other than running out of memory gives null instead of a document.
                return null;
            }

            return xmlDocument;
        }

        public bool ValidateSignature()
        {
            try
            {
                XmlSignatureHelper signatureHelper = new XmlSignatureHelper(Keys.CompanyPublicKey);
                // Success means VerifyXmlDocument returned without throwing. A SecurityException
                // gives false, and any other exception propagates to the caller.
                signatureHelper.VerifyXmlDocument(this.GetOemPackageXml());
                return true;
            }
            catch (SecurityException)
            {
            }
            return false;
        }

        #region Public Functions
        public IEnumerable OemResourceItems
        {
            get
            {
                return _oemResourceItemsDictionary.Values;
            }
        }

        public bool IsResourceItemAvailable(String name)
        {
            return _oemResourceItemsDictionary.ContainsKey(name);
        }

        public OemResourceItemBase GetResourceItem(String name)
        {
            OemResourceItemBase resourceItem = null;
            // A missing name leaves resourceItem null, so callers get null rather than an
            // exception.
            _oemResourceItemsDictionary.TryGetValue(name, out resourceItem);
            return resourceItem;
        }

        public void Add(OemResourceItemBase oemResourceItem)
        {
            _oemResourceItemsDictionary.Add(oemResourceItem.Name, oemResourceItem);
        }

        [Obsolete]
        public void Insert(Int32 index, OemResourceItemBase oemResourceItem)
        {
            // The index is ignored; the item goes into the dictionary keyed by name, like Add.
            Add(oemResourceItem);
        }

        public void Remove(OemResourceItemBase oemResourceItem)
        {
            // Removal is by name, so any stored item with the same Name is removed, and an unknown
            // name does nothing.
            _oemResourceItemsDictionary.Remove(oemResourceItem.Name);
        }

        public int ResourceItemsCount()
        {
            return _oemResourceItemsDictionary.Count;
        }
        #endregion
    }
}
