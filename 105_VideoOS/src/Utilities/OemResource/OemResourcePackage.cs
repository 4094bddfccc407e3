using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Common.Crypto;
using VideoOS.Utilities.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// Class representing a package of digitally signed OEM resources
    /// </summary>
    public class OemResourcePackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourcePackage"/> class with the given XML document.
        /// </summary>
        /// <param name="oemPackageXml">The OEM package XML document</param>
        public OemResourcePackage(XmlDocument oemPackageXml)
        {
            if (oemPackageXml == null) throw new ArgumentNullException(nameof(oemPackageXml));

            // The result of LoadFromXml is ignored, so a document without a usable signature still
            // builds a package; it then fails later in ValidateSignature.
            LoadFromXml(oemPackageXml);
        }

        /// <summary>
        /// Loads the OemResourcePackage XML file data.
        /// </summary>
        /// <param name="oemPackageXml">The OEM package XML document</param>
        /// <returns>A value indicating whether the package was successfully loaded.</returns>
        private bool LoadFromXml(XmlDocument oemPackageXml)
        {
            // Clearing first makes sure a reload never mixes items from two documents.
            _oemResourceItemsDictionary.Clear();

            try
            {
                var signatureNode = oemPackageXml.DocumentElement?["Signature"];
                if (signatureNode == null)
                    return false;
                
                var signatureMethodNode = signatureNode["SignedInfo"]?["SignatureMethod"];
                if (signatureMethodNode == null)
                    return false;

                var signatureMethodAttribute = signatureMethodNode.Attributes["Algorithm"];
                if (signatureMethodAttribute == null)
                    return false;

                // The algorithm URI decides which public key ValidateSignature uses.
                _signatureMethod = signatureMethodAttribute.Value;
                
                _signatureKeyName = signatureNode["KeyInfo"]?["KeyName"]?.InnerText?.Trim() ?? string.Empty;

                // List all resource items which must be deserialized by OemResourceItemBase
                
                foreach (XmlNode node in oemPackageXml.SelectSingleNode("/OemResourcePackage/ResourceItems"))
                {
                    // Items whose type is not recognised come back as null and are skipped.
                    OemResourceItemBase oemResourceItem = OemResourceItemBase.GenerateResourceItem(node);
                    if (oemResourceItem != null)
                    {
                        // Dictionary.Add throws ArgumentException on a duplicate item name, so a
                        // package that repeats a name cannot be loaded.
                        _oemResourceItemsDictionary.Add(oemResourceItem.Name, oemResourceItem);
                    }
                }

                // Set the signature string to the value of the Signature node of the given document
                var signatureNodes = oemPackageXml.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#");
                if (signatureNodes.Count > 0)
                {
                    // The complete Signature element is kept as raw XML so GetOemPackageXml can
                    // add it back unchanged for verification.
                    _signatureString = signatureNodes[0].OuterXml;
                }
                else
                {
                    _signatureString = string.Empty;
                }
            }
            catch (OutOfMemoryException)
            {
                // Only OutOfMemoryException is named; every other exception still propagates to
                // the caller.
                throw;
            }

            return true;
        }

        /// <summary>
        /// Returns an XML document representing the contents of the OEM Resource Package instance.
        /// </summary>
        /// <returns>An XML document representing the contents of the OEM Resource Package instance.</returns>
        public XmlDocument GetOemPackageXml()
        {
            // Generate the XML from the dictionary
            var resourcePackageXmlDocument = new XmlDocument();
            try
            {
                using (var resourcePackageXmlStream = new MemoryStream())
                {
                    var resourcePackageXmlTextWriter = new XmlTextWriter(resourcePackageXmlStream, Encoding.UTF8);
                    resourcePackageXmlTextWriter.WriteStartDocument(true);
                    resourcePackageXmlTextWriter.WriteStartElement("OemResourcePackage");
                    resourcePackageXmlTextWriter.WriteStartElement("ResourceItems");
                    // The items are written in dictionary order, and the signature covers the
                    // rebuilt XML, so this byte layout has to match what the signer produced.
                    foreach (OemResourceItemBase resourceItem in _oemResourceItemsDictionary.Values)
                    {
                        resourcePackageXmlTextWriter.WriteStartElement("ResourceItem");
                        resourceItem.Serialize(resourcePackageXmlTextWriter);
                        resourcePackageXmlTextWriter.WriteEndElement();
                    }
                    resourcePackageXmlTextWriter.WriteEndElement();
                    // WriteRaw puts the stored signature in as it is, without escaping, inside the
                    // root after ResourceItems.
                    resourcePackageXmlTextWriter.WriteRaw(_signatureString);
                    resourcePackageXmlTextWriter.WriteEndElement();
                    resourcePackageXmlTextWriter.WriteEndDocument();
                    resourcePackageXmlTextWriter.Flush();
                    resourcePackageXmlStream.Position = 0;
                    // The stream is rewound to the start so the whole rebuilt document is read
                    // back in.
                    resourcePackageXmlDocument = SafeXmlDocument.LoadMemoryStream(resourcePackageXmlStream);
                    resourcePackageXmlStream.Close();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            return resourcePackageXmlDocument;
        }

        /// <summary>
        /// Validates the signature of the current OEM Resource Package using the key matching the method specified in the signature.
        /// </summary>
        /// <returns>A value indicating whether the OEM Resource Package signature is valid.</returns>
        public bool ValidateSignature()
        {
            string ResolveKey()
            {
                // Only an exact, case-sensitive RSA-SHA256 URI selects the current key; every
                // other method value, including null, falls back to the older key.
                if (StringComparer.Ordinal.Equals(_signatureMethod, "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256"))
                    return Keys.OemResourcePublicKey;

                // Use deprecated key for SHA1 based signatures
                return Keys.CompanyPublicKey;
            }
            
            // This call is within try because public keys might have been tampered 
            // (this is not a risk, because there are to few possibilities upon filebox/exception,
            // but xml document validation makes the code ugly).
            try
            {
                var xmlSignatureHelper = new XmlSignatureHelper(ResolveKey());
                // The package is checked in its rebuilt form, not the file as loaded, so items
                // added or removed after loading change the outcome.
                var resourcePackageXmlDocument = GetOemPackageXml();
                xmlSignatureHelper.VerifyXmlDocument(resourcePackageXmlDocument);
                return true;
            }
            catch (System.Security.SecurityException)
            {
            }
            // Only SecurityException counts as a failed check; any other exception from
            // verification propagates.
            return false;
        }

        /// <summary>
        /// Gets a enumerable object providing access to information about all the <see cref="OemResourceItemBase"/> items in the OEM Resource Package.
        /// </summary>
        public IEnumerable OemResourceItems
        {
            get
            {
                // Enumerating yields KeyValuePair entries, not OemResourceItemBase objects, and
                // the live dictionary is exposed.
                return _oemResourceItemsDictionary;
            }
        }

        /// <summary>
        /// Determines whether the OEM resource instance contains the specified resource item.
        /// </summary>
        /// <param name="name">Name of the resource item.</param>
        /// <returns>A value indicating whether the resource item is included in the OEM resource instance.</returns>
        public bool IsResourceItemAvailable(string name)
        {
            // A null name throws ArgumentNullException.
            return _oemResourceItemsDictionary.ContainsKey(name);
        }

        /// <summary>
        /// Gets the resource item with the specified name.
        /// </summary>
        /// <param name="name">Name of the resource item.</param>
        /// <returns>A <see cref="OemResourceItemBase"/> instance that represents the resource item if it could be found in the OEM resource instance; otherwise null.</returns>
        public OemResourceItemBase GetResourceItem(string name)
        {
            _oemResourceItemsDictionary.TryGetValue(name, out var resourceItem);

            // Returns null when there is no item with that name.
            return resourceItem;
        }

        /// <summary>
        /// Adds a new resource item to the OEM resource package
        /// </summary>
        /// <param name="oemResourceItem">The OEM resource item to add to the package</param>
        public void Add(OemResourceItemBase oemResourceItem)
        {
            _oemResourceItemsDictionary.Add(oemResourceItem.Name, oemResourceItem);
        }

        /// <summary>
        /// Inserts a new resource item to the OEM resource package
        /// </summary>
        /// <param name="index">The index to insert the resource item</param>
        /// <param name="oemResourceItem">The OEM resource item to add to the package</param>
        [Obsolete]
        public void Insert(int index, OemResourceItemBase oemResourceItem)
        {
            // The index is ignored because a dictionary keeps no position.
            Add(oemResourceItem);
        }

        /// <summary>
        /// Removes a specific resource item from the OEM resource package
        /// </summary>
        /// <param name="oemResourceItem">The resource item to remove</param>
        public void Remove(OemResourceItemBase oemResourceItem)
        {
            // Removal is by name, so any item with the same name is removed, not only this
            // instance.
            _oemResourceItemsDictionary.Remove(oemResourceItem.Name);
        }

        /// <summary>
        /// Gets the number of resource items in the OEM resource package
        /// </summary>
        /// <returns>An integer specifying the number of resource items in the OEM resource package</returns>
        public int ResourceItemsCount()
        {
            return _oemResourceItemsDictionary.Count;
        }

        private readonly Dictionary<string, OemResourceItemBase> _oemResourceItemsDictionary = new Dictionary<string, OemResourceItemBase>();

        private string _signatureString = string.Empty;

        private string _signatureMethod;
        private string _signatureKeyName;
    }
}
