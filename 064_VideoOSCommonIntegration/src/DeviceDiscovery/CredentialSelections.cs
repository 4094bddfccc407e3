using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Contains a collection of CredentialSelection's and a flag to indicate if the default credential also should be used.
    /// </summary>
    /// <example>
    /// The following example shows how to write the CredentialSelections to an xml file
    /// <code>
    /// CredentialSelections selections = CredentialSelections.FromXml(myConfig);
    /// selections.SaveXmlEncrypted(myConfigFile);
    /// </code>
    /// </example>
    [XmlRoot("CredentialSelections")]
    public class CredentialSelections
    {
        /// <summary>
        /// If any Credential should be selected.  If set to false; we will only try credentials without username and password.
        /// </summary>
        [XmlElement("UseDefaultCredential")]
        public bool UseDefaultCredential { get; set; }

        /// <summary>
        /// The collection of CredentialSelections
        /// </summary>
        [XmlElement("CredentialSelection")] // default would be Items
        public CredentialSelectionCollection Items { get; set; }

        /// <summary>
        /// Create a CredentialSelections Instance.
        /// </summary>
        public CredentialSelections()
        {
            // Defaults to true so that a freshly created or empty instance still tries
            // credentials; LoadXmlEncrypted returns such an instance when the file is missing or
            // not xml.
            UseDefaultCredential = true;
            Items = new CredentialSelectionCollection();
        }

        /// <summary>
        /// Serialize the settings to an xml string. Password in the xml will be unencrypted!
        /// </summary>
        /// <returns>the xml string</returns>
        public string ToXml()
        {
            // Passwords are written as plain text here; use ToXmlEncrypted for anything that is
            // stored.
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Deserialize an xml string back to CredentialSelections.
        /// </summary>
        /// <param name="xml">The xml string</param>
        /// <returns>The outcome CredentialSelections</returns>
        public static CredentialSelections FromXml(string xml)
        {
            // Expects plain-text passwords; xml produced by ToXmlEncrypted must go through
            // FromXmlEncrypted instead.
            return XmlSerializationHelper.FromXml<CredentialSelections>(xml);
        }

        /// <summary>
        /// Serialize the settings to an xml string, encrypting the password in the process.
        /// </summary>
        /// <returns>The xml string</returns>
        public string ToXmlEncrypted()
        {
            // The object is serialized to plain xml first and then reloaded as a DOM, so only the
            // Password text nodes are changed and the serializer needs no knowledge of encryption.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(ToXml());
            // encrypt
            XmlNodeList nodes = xmlDocument.SelectNodes("CredentialSelections/CredentialSelection/Credential/Password");
            foreach (XmlNode node in nodes)
            {
                // Every Password node is protected, including empty ones, so FromXmlEncrypted can
                // unprotect each node without checking which ones were encrypted.
                string encryptedPassword = DataProtection.Protect(node.InnerText);
                node.InnerText = encryptedPassword;
            }

            // convert to string
            using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter))
            {
                // Indented output keeps the stored file readable; formatting does not affect
                // decryption.
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlDocument.WriteTo(xmlTextWriter);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Deserialize an xml string back to CredentialSelections, decrypting the password in the process.
        /// </summary>
        /// <param name="xml">The xml string</param>
        /// <returns>The outcome CredentialSelections</returns>
        /// <exception cref="LoadXmlException">If the given string is not xml</exception>
        public static CredentialSelections FromXmlEncrypted(string xml)
        {
            // Parse errors are wrapped in LoadXmlException so callers such as LoadXmlEncrypted can
            // tell corrupt content apart from other failures.
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                throw new LoadXmlException("Failed to parse file content as xml", ex);
            }

            // decrypt
            XmlNodeList nodes = xmlDocument.SelectNodes("CredentialSelections/CredentialSelection/Credential/Password");
            foreach (XmlNode node in nodes)
            {
                // Despite the variable name, the result is the decrypted plain-text password. An
                // exception from Unprotect is not wrapped and reaches the caller.
                string encryptedPassword = DataProtection.Unprotect(node.InnerText);
                node.InnerText = encryptedPassword;
            }

            // deserialize
            return XmlSerializationHelper.FromXml<CredentialSelections>(xmlDocument.OuterXml);
        }

        /// <summary>
        /// Load the credentials from xml file, decrypting the password in the process.
        /// </summary>
        /// <param name="fileName">The xml file containing the credentials</param>
        /// <returns>The credential that was read from the file, or an empty credential if a problem was encountered.</returns>
        public static CredentialSelections LoadXmlEncrypted(string fileName)
        {
            // The default instance is the fallback result: it has UseDefaultCredential set to true
            // and no items.
            CredentialSelections selections = new CredentialSelections();
            if (File.Exists(fileName))
            {
                try
                {
                    // Only LoadXmlException is caught, and both read failures and parse failures
                    // are wrapped as one. Errors from decryption or deserialization still
                    // propagate.
                    selections = FromXmlEncrypted(XmlSerializationHelper.LoadXmlString(fileName));
                }
                catch (LoadXmlException)
                {
                    // file corrupt - return empty
                }
            }

            return selections;
        }

        /// <summary>
        /// Save the credentials to xml file, encrypting the password in the process.
        /// </summary>
        /// <param name="fileName">The xml file containing the credentials</param>
        public void SaveXmlEncrypted(string fileName)
        {
            string xml = ToXmlEncrypted();

            XmlSerializationHelper.SaveXmlString(fileName, xml);
        }

        /// <summary>
        /// Extract the selected credential collection
        /// </summary>
        /// <returns>Make a copy of the selected credentials (not including the flag UseDefaultCredential).</returns>
        public Credentials ExtractSelectedCredentials()
        {
            var extractedCredentials = new Credentials();
            // Only selected entries are copied. The Credential objects themselves are added by
            // reference, not cloned.
            foreach (CredentialSelection c in Items.Where( c => c.Selected))
            {
                extractedCredentials.Items.Add(c.Credential);
            }
            return extractedCredentials;
        }

        /// <summary>
        /// Loads xml file using legacy decryption, saves it using the non-legacy encryption.
        /// </summary>
        /// <param name="fileName">The new file name</param>
        /// <param name="fileNameLegacy">The old file name</param>
        public static void ConvertCredentials(string fileName, string fileNameLegacy)
        {
            // Read failures surface as LoadXmlException. The legacy file is left in place after
            // the conversion.
            CredentialSelections selections = LegacyFromXmlEncrypted(XmlSerializationHelper.LoadXmlString(fileNameLegacy));
            selections.SaveXmlEncrypted(fileName);
        }

        /// <summary>
        /// Same steps as FromXmlEncrypted, but uses the legacy decryption routine; it is only used
        /// for converting old files.
        /// </summary>
        internal static CredentialSelections LegacyFromXmlEncrypted(string xml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                throw new LoadXmlException("Failed to parse file content as xml", ex);
            }

            // decrypt
            XmlNodeList nodes = xmlDocument.SelectNodes("CredentialSelections/CredentialSelection/Credential/Password");
            foreach (XmlNode node in nodes)
            {
                string encryptedPassword = XmlSerializationHelper.LegacyDecrypt(node.InnerText);
                node.InnerText = encryptedPassword;
            }

            // deserialize
            return XmlSerializationHelper.FromXml<CredentialSelections>(xmlDocument.OuterXml);
        }
    }

    /// <summary>
    /// Contains a Credential and flag to indicate if this Credential should be used during scanning
    /// </summary>
    public class CredentialSelection
    {
        /// <summary>
        /// If the Credential should be used during scanning.
        /// </summary>
        [XmlElement("Selected")]
        public bool Selected { get; set; }

        /// <summary>
        /// The Credential.
        /// </summary>
        [XmlElement("Credential")]
        public Credential Credential { get; set; }

        /// <summary>
        /// Create a CredentialSelection Instance.
        /// </summary>
        public CredentialSelection()
        {
            // A new entry is unselected and holds an empty Credential rather than null, so it
            // serializes without a missing Credential element.
            Selected = false;
            Credential = new Credential();
        }

        /// <summary>
        /// Create a CredentialSelection Instance.
        /// </summary>
        public CredentialSelection(bool selected, Credential credential)
        {
            Selected = selected;
            Credential = credential;
        }
    }

    /// <summary>
    /// A Collection of CredentialSelection's
    /// </summary>
    public class CredentialSelectionCollection : Collection<CredentialSelection>
    {
        /// <summary>
        /// Add Credential to the collection.
        /// </summary>
        /// <param name="selected">If the Credential should be usde during scanning.</param>
        /// <param name="userName">The user name part of the Credential.</param>
        /// <param name="password">The password part of the Credential.</param>
        public void Add(bool selected, string userName, string password)
        {
            Add(new CredentialSelection(selected, new Credential(userName, password)));
        }
    }
}
