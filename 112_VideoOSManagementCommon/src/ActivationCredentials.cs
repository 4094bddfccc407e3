using System;
using System.Linq;
using System.Xml.Linq;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Serialized form: an ActivationCredentials root with UserName and Password child elements,
    /// produced by Xml and read back by Parse.
    /// </summary>
    public class ActivationCredentials
    {
        /// <summary>
        /// Parses activation credentials from XML string.
        /// </summary>
        /// <param name="xml">String containing credentials.</param>
        /// <returns>Parsed result</returns>
        public static ActivationCredentials Parse(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
            // A null string throws ArgumentNullException. An empty or whitespace-only string
            // throws ArgumentException.
            if (string.IsNullOrWhiteSpace(xml))
            {
                throw new ArgumentException("The value of ActivationCredentials cannot be empty!");
            }
            // Malformed XML throws XmlException. The root element's name is not checked; only its
            // direct children are.
            var activationCredentialsElement = XDocument.Parse(xml).Root;

            if (activationCredentialsElement.Element("UserName") == null ||
                activationCredentialsElement.Element("Password") == null)
            {
                throw new FormatException("XML value does not have the correct format!");
            }
            var result = new ActivationCredentials
            {
                UserName = activationCredentialsElement.Element("UserName").Value,
                Password = activationCredentialsElement.Element("Password").Value,
            };
            // An empty password is accepted; only an empty user name is rejected.
            if (string.IsNullOrEmpty(result.UserName))
            {
                throw new ArgumentException("Username cannot be null.");
            }
            return result;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationCredentials"/> class.
        /// </summary>
        public ActivationCredentials()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationCredentials"/> class.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        public ActivationCredentials(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; set; }

        public string Xml 
        {
            get
            {               
              
                // A null UserName or Password becomes an empty element. Parse then reads it back
                // as an empty string, and an empty UserName is rejected.
                var xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                    new XElement("ActivationCredentials",
                    new XElement("UserName", UserName),
                    new XElement("Password",Password)));

                // XDocument.ToString omits the declaration, so it is prepended here. The output is
                // the declaration line followed by the indented root element.
                return xDoc.Declaration + xDoc.ToString(); 
            }
        }     
    }
}
