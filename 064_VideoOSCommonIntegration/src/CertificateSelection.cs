using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Class that describes the deklarative specification of the certificate used by the Mobile web server for HTTPS communication.
    /// </summary>
    public class CertificateSelection
    {
        /// <summary>
        /// Gets or sets the value of the enabled property. Default enabled is true, meaning that https is enabled by default.
        /// </summary>
        /// <returns>bool</returns>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Gets or sets the <see cref="FindType"/> property. Default value is <see cref="X509FindType.FindBySubjectDistinguishedName"/>.
        /// </summary>
        /// <returns><see cref="X509FindType"/></returns>
        public X509FindType FindType { get; set; } = X509FindType.FindBySubjectDistinguishedName;

        /// <summary>
        /// Starts empty rather than null because the setter rejects null, so FindValue is never
        /// null on any instance.
        /// </summary>
        private string _findValue = string.Empty;

        /// <summary>
        /// Gets or sets the find value property.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="value" /> is null.</exception>
        /// <returns>string</returns>
        public string FindValue
        {
            get
            {
                return _findValue;
            }
            set
            {
                // Rejecting null keeps FindValue non-null for Equals and for writing the attribute
                // back to the configuration.
                if (value == null)
                    throw new ArgumentNullException("value");

                _findValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the store location property. Default store location is <see cref="StoreLocation.LocalMachine"/>.
        /// </summary>
        /// <returns><see cref="StoreLocation"/></returns>
        public StoreLocation StoreLocation { get; set; } = StoreLocation.LocalMachine;

        /// <summary>
        /// Gets or sets the store name property. Default store name <see cref="StoreName.My"/>
        /// </summary>
        public StoreName StoreName { get; set; } = StoreName.My;

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals whatever fields change, at the cost of
            // every instance landing in the same hash bucket.
            return 1;
        }

        // https://docs.microsoft.com/en-us/dotnet/csharp/programming-guide/statements-expressions-operators/how-to-define-value-equality-for-a-type
        /// <summary>
        /// Is equals operator for CertificateSelection instances.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(CertificateSelection left, CertificateSelection right)
        {
            // Object.Equals handles null on either side, so both null compares equal and one null
            // compares unequal without an exception.
            return Object.Equals(left, right);
        }

        /// <summary>
        /// Is not equals operator for CertificateSelection instances.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(CertificateSelection left, CertificateSelection right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Is equals implementation.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(CertificateSelection other)
        {
            // The cast to object avoids calling the overloaded == operator, which would route back
            // through Equals.
            if ((object)other == null)
            {
                return false;
            }
            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }
            // StoreName is not compared, so two selections that differ only in store name are
            // equal; FindValue is compared case-sensitively.
            return Enabled == other.Enabled
                   && FindType == other.FindType
                   && string.Equals(FindValue, other.FindValue, System.StringComparison.Ordinal)
                   && StoreLocation == other.StoreLocation;
        }

        /// <inheritdoc />
        public sealed override bool Equals(Object obj)
        {
            // Any non-CertificateSelection argument, including null, falls out here as not equal.
            var otherCertificate = obj as CertificateSelection;
            if (otherCertificate == null)
            {
                return false;
            }
            return Equals(otherCertificate);
        }

        /// <summary>
        /// Returns a clone of the current instance
        /// </summary>
        /// <returns></returns>
        public CertificateSelection Clone()
        {
            // A shallow copy is enough because every field is a value type or an immutable string.
            return (CertificateSelection)MemberwiseClone();
        }

        /// <summary>
        /// Creates an instance of this class from the document /recorderconfig/webserver/certificate of <see cref="IXPathNavigable"/> instance.
        /// </summary>
        /// <param name="doc">The document containing the mobile server configuration.</param>
        /// <exception cref="ArgumentNullException"><paramref name="doc" /> is null.</exception>
        /// <returns>Returns an instance of this class based on the contents of the file MobileServerConfig.xml or null if the xml document doesn't contain a certificate node.</returns>
        public static CertificateSelection ReadFromRecorderConfig(IXPathNavigable doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            // Only the first certificate node under this path is used; any later ones are ignored.
            XPathNavigator node = doc.CreateNavigator().SelectSingleNode("/recorderconfig/webserver/certificate");

            if (node == null)
            {
                // Null, not a default selection, tells the caller the configuration has no
                // certificate node.
                return null;
            }

            // Each attribute must be present; a missing one makes SelectSingleNode return null and
            // the Value access throws. StoreName is not read, so the result keeps the default My
            // store.
            bool enabledValue = bool.Parse(node.SelectSingleNode("@enabled").Value);
            string findTypeString = node.SelectSingleNode("@findType").Value;
            // Case-insensitive parsing accepts values such as "findbysubjectname" as well as the
            // written enum name.
            X509FindType findTypeValue = (X509FindType)Enum.Parse(typeof(X509FindType), findTypeString, true);
            string findValueValue = node.SelectSingleNode("@findValue").Value;
            string storeLocationString = node.SelectSingleNode("@storeLocation").Value;
            StoreLocation storeLocationValue = (StoreLocation)Enum.Parse(typeof(StoreLocation), storeLocationString, true);

            return new CertificateSelection {Enabled = enabledValue, FindType = findTypeValue, FindValue = findValueValue, StoreLocation = storeLocationValue};
        }


        /// <summary>
        /// Writes the CertificateSelection object to the mobile server configuration.
        /// </summary>
        /// <param name="doc">xml document that holds the mobile server configuration data</param>
        /// <param name="certificateSelection">contains the information about which certificate to use</param>
        /// <exception cref="ArgumentNullException"><paramref name="doc" /> is null., or <paramref name="certificateSelection" /> is null.</exception>
        /// <exception cref="InvalidOperationException">Thrown if the /recorderconfig/webserver/certificate node is missing from the file on disk.</exception>
        public static void WriteToRecorderConfig(IXPathNavigable doc, CertificateSelection certificateSelection)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            if (certificateSelection == null)
                throw new ArgumentNullException("certificateSelection");

            XPathNavigator node = doc.CreateNavigator().SelectSingleNode("/recorderconfig/webserver/certificate");

            if (node == null)
            {
                // Writing never creates the node; the configuration must already contain it.
                throw new InvalidOperationException("Unable to find certificate node for writing");
            }

            // Written in lower case, "true" or "false", to match the XML boolean form; bool.Parse
            // on read accepts either case.
            node.SelectSingleNode("@enabled").SetValue(certificateSelection.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            node.SelectSingleNode("@findType").SetValue(certificateSelection.FindType.ToString());
            node.SelectSingleNode("@findValue").SetValue(certificateSelection.FindValue);
            // StoreName is not written, matching the reader, which never reads it back.
            node.SelectSingleNode("@storeLocation").SetValue(certificateSelection.StoreLocation.ToString());
        }
    }
}
