using System;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace VideoOS.Common.Integration.ServerAPI
{
    /// <summary>
    /// Provides utility methods that translates soap exceptions.
    /// </summary>
    public static class SoapDeserialize
    {
        /// <summary>
        /// Gets the error details from a SoapException detail.
        /// </summary>
        /// <param name="ex">The SoapException.</param>
        public static Tuple<int, int> DeserializeErrorDetails(System.Web.Services.Protocols.SoapException ex)
        {
            if (ex == null) throw new ArgumentNullException(nameof(ex));

            // With no Detail the result is (0, 0); a missing index element leaves the index at
            // zero.
            int errorCode = 0;
            int errorIndex = 0;
            System.Xml.XmlDocument doc = new XmlDocument();
            if (ex.Detail != null)
            {
                // Reads the detail element and takes its first child as the error code; a
                // following sibling, when present, is the error index.
                System.Xml.XmlReader details = ex.Detail.CreateNavigator().ReadSubtree();
                System.Xml.XmlNode errorNode = doc.ReadNode(details).FirstChild;
                // A detail with a non-numeric code raises FormatException naming the element,
                // rather than returning zero.
                if (!Int32.TryParse(errorNode.InnerText, out errorCode))
                    throw new FormatException(string.Format(CultureInfo.InvariantCulture, "{0} not in the correct format", errorNode.Name));
                XmlNode errorIndexNode = errorNode.NextSibling;
                if (errorIndexNode != null && !Int32.TryParse(errorIndexNode.InnerText, out errorIndex))
                    throw new FormatException(string.Format(CultureInfo.InvariantCulture, "{0} not in the correct format", errorIndexNode.Name));
            }
            return new Tuple<int, int>(errorCode, errorIndex);
        }
    }

    public static class ServerVersion
    {
        /// <summary>
        /// Gets the server version from assembly metadata.
        /// </summary>
        /// <param name="assembly">The assembly to read version metadata from.</param>
        /// <returns>Returns the server version if the assembly holds version information.</returns>
        public static string GetServerVersion(Assembly assembly)
        {
            if (assembly == null) throw new ArgumentNullException(nameof(assembly));

            // Only the attribute declared on the assembly itself is read; an assembly without one
            // yields an empty string.
            object[] attribute = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyInformationalVersionAttribute), false);
            if (attribute.Length > 0)
            {
                return ((System.Reflection.AssemblyInformationalVersionAttribute)attribute[0]).InformationalVersion;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the API protocol version.
        /// </summary>
        /// <param name="version">The version of the API.</param>
        /// <returns>Returns the protocol version of the API.</returns>
        public static int GetProtocolVersion(Version version)
        {
            if (version == null) throw new ArgumentNullException(nameof(version));

            return int.Parse(version.Major.ToString(CultureInfo.CurrentCulture) + version.Minor.ToString(CultureInfo.CurrentCulture) + Math.Max(version.Revision, 0).ToString(CultureInfo.CurrentCulture),
                System.Globalization.NumberStyles.Integer,
                CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the API protocol version.
        /// </summary>
        /// <param name="version">The version of the API.</param>
        /// <returns>Returns the protocol version of the API.</returns>
        public static int GetProtocolVersion(string version)
        {
            return GetProtocolVersion(new Version(version));
        }
    }
}
