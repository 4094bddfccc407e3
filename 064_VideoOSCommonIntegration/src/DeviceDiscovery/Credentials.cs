using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Utilities.Cryptography;
using VideoOS.Common.Crypto;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of device credential tuples.
    /// </summary>
    [XmlRoot("Credentials")]
    public class Credentials
    {
        /// <summary>
        /// Gets or sets the collection of device credential tuples.
        /// </summary>
        [XmlElement("Credential")]
        public CredentialCollection Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Credentials" /> class.
        /// </summary>
        public Credentials()
        {
            // Starts empty, with no credentials to try.
            Items = new CredentialCollection();
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// </summary>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// Credentials are encrypted
        /// </summary>
        /// <param name="symmetricEncryption">The symmetric encryption.</param>
        /// <returns></returns>
        public string ToXmlEncrypted(ISymmetricEncryption symmetricEncryption)
        {
            // The plain XML is re-parsed so that only Password text is replaced; the object's own
            // passwords stay unencrypted.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(ToXml());
            // There is no null check on this result, unlike HostedScanParameters; the path depends
            // on the Credentials and Credential element names.
            XmlNodeList nodeList = xmlDocument.SelectNodes("Credentials/Credential/Password");
            foreach (XmlNode node in nodeList)
            {
                string clearText = node.InnerText;
                // Each password is encrypted on its own, so user names stay readable in the
                // output.
                string cipherText = XmlSerializationHelper.Encrypt(clearText, symmetricEncryption);
                node.InnerText = cipherText;
            }
            using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter))
                {
                    // Indented UTF-16 output, in the same way as
                    // HostedScanParameters.ToXmlRemovePasswords.
                    xmlTextWriter.Formatting = Formatting.Indented;
                    xmlDocument.WriteTo(xmlTextWriter);
                    return stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// Creates an instance from its XML string representation.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <returns></returns>
        public static Credentials FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<Credentials>(xml);
        }

        /// <summary>
        /// Creates an instance from its XML string representation with encrypted passwords.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <param name="symmetricEncryption">The symmetric encryption.</param>
        /// <returns></returns>
        public static Credentials FromXmlEncrypted(string xml, ISymmetricEncryption symmetricEncryption)
        {
            // Must be given XML written by ToXmlEncrypted with the same encryption; plain text
            // passwords go through Decrypt as well.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            XmlNodeList nodeList = xmlDocument.SelectNodes("Credentials/Credential/Password");
            foreach (XmlNode node in nodeList)
            {
                string cipherText = node.InnerText;
                // Whatever Decrypt returns or throws for text it cannot decrypt carries straight
                // through this method.
                string clearText = XmlSerializationHelper.Decrypt(cipherText, symmetricEncryption);
                node.InnerText = clearText;
            }
            // OuterXml hands the decrypted document back to the normal deserializer.
            return XmlSerializationHelper.FromXml<Credentials>(xmlDocument.OuterXml);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public Credentials Clone()
        {
            // Copies through plain XML, so the clone keeps clear text passwords.
            return Credentials.FromXml(ToXml());
        }
    }

    /// <summary>
    /// Represents a device credential tuple.
    /// </summary>
    public class Credential
    {
        /// <summary>
        /// Indicates an empty user name, that is, no use name.
        /// </summary>
        public const string NoUser = "";

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        [XmlElement("UserName")]
        [DefaultValue("")] //http://stackoverflow.com/questions/1676585/xmlserializer-and-default-values
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [XmlElement("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Credential"/> class.
        /// </summary>
        public Credential()
        {
            // An empty UserName matches its DefaultValue and so is left out of the serialized XML.
            UserName = string.Empty;
            Password = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Credential"/> class.
        /// </summary>
        /// <param name="password">The password.</param>
        public Credential(string password)
        {
            UserName = NoUser;
            // Only the password is set, and the user name is empty (NoUser).
            Password = password;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Credential"/> class.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        public Credential(string userName, string password)
        {
            UserName = userName;
            // A null user name or password is stored as given.
            Password = password;
        }
    }

    /// <summary>
    /// A collection of device credentials.
    /// </summary>
    /// <seealso cref="Collection&lt;Credential&gt;" />
    public class CredentialCollection : Collection<Credential>
    {
        /// <summary>
        /// Adds the specified password to the collection of credentials for devices of which IP address an port number does not
        /// correspond to any of the other entries in this collection.
        /// </summary>
        /// <param name="password">The password.</param>
        public void Add(string password)
        {
            // An entry with only a password, which uses the empty user name.
            Add(new Credential(password));
        }

        /// <summary>
        /// Adds the specified user and password to the collection of credentials for devices of which IP address an port number does not
        /// correspond to any of the other entries in this collection.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        public void Add(string userName, string password)
        {
            Add(new Credential(userName, password));
        }
    }
}
