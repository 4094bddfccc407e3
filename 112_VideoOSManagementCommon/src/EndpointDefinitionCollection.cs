/*
 * Writes endpoint definitions to a flat XML form and reads them back into a read-only collection.
 * GetAsXml builds an endpoints root element with one endpoint element per definition, holding
 * name, description, authenticationmode, servicepath and scheme children. GetFromXml walks the
 * same shape, copying the children it recognises into new EndpointDefinition objects and skipping
 * anything else. It uses EnumIsDefined to accept an authentication mode only when the text matches
 * an enum name. Parse failures are swallowed, so callers get whatever endpoints were read before
 * the error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// EndpointDefinitionCollection is collection of EndpointDefinitions
    /// </summary>
    public class EndpointDefinitionCollection : ReadOnlyCollection<EndpointDefinition>
    {
        /// <summary>
        /// Construct a new instance with the provided list.
        /// </summary>
        /// <param name="list"><see cref="EndpointDefinition"/> to initialize the collection with.</param>
        public EndpointDefinitionCollection(IList<EndpointDefinition> list)
            : base(list)
        {
        }

        #region Static Methods

        /// <summary>
        /// Get the XML document for the endpoints
        /// </summary>
        /// <param name="serverEndpoints">Endpoints to convert to xml.</param>
        /// <returns>Converted xml.</returns>
        public static string GetAsXml(EndpointDefinitionCollection serverEndpoints)
        {
            // A null collection throws from ToArray here, while the array overload accepts null
            // and returns an empty root.
            return GetAsXml(serverEndpoints.ToArray());
        }

        /// <summary>
        /// Get the XML document for the endpoints
        /// </summary>
        /// <param name="serverEndpoint">Endpoints to convert to xml.</param>
        /// <returns>Converted xml.</returns>
        public static string GetAsXml(EndpointDefinition[] serverEndpoint)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // The root exists before the loop, so a null or empty array still yields an endpoints
            // element with no children.
            xmlDocument.LoadXml("<endpoints></endpoints>");

            if (serverEndpoint != null)
            {
                foreach (EndpointDefinition keyValuePair in serverEndpoint)
                {
                    // These element names must match the ones GetFromXml compares against, case
                    // included, or a round trip loses the field.
                    XmlNode nEndpoint = xmlDocument.CreateNode(XmlNodeType.Element, "endpoint", null);

                    XmlElement name = xmlDocument.CreateElement("name");
                    name.InnerText = keyValuePair.Name;
                    nEndpoint.AppendChild(name);

                    XmlNode description = xmlDocument.CreateElement("description");
                    description.InnerText = keyValuePair.Description;
                    nEndpoint.AppendChild(description);

                    XmlNode authenticationMode = xmlDocument.CreateElement("authenticationmode");
                    // Enum ToString writes the member name for a defined value; an undefined value
                    // comes out as a number, which GetFromXml rejects, leaving the default on
                    // read-back.
                    authenticationMode.InnerText = keyValuePair.AuthenticationType.ToString();
                    nEndpoint.AppendChild(authenticationMode);

                    XmlNode serviceLocation = xmlDocument.CreateElement("servicepath");
                    serviceLocation.InnerText = keyValuePair.ServicePath;
                    nEndpoint.AppendChild(serviceLocation);

                    XmlNode scheme = xmlDocument.CreateElement("scheme");
                    // A null Scheme, Name, Description or ServicePath gives an empty element.
                    scheme.InnerText = Convert.ToString(keyValuePair.Scheme);
                    nEndpoint.AppendChild(scheme);

                    xmlDocument.DocumentElement.AppendChild(nEndpoint);
                }
            }
            // No XML declaration was loaded, so the output starts directly with the root element.
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Get Endpoints from XML
        /// </summary>
        /// <param name="serverEndpointXml">Endpoints to convert to from xml to <see cref="EndpointDefinitionCollection"/>.</param>
        /// <returns>List of <see cref="EndpointDefinition"/>.</returns>
        public static EndpointDefinitionCollection GetFromXml(string serverEndpointXml)
        {
            var endpoints = new List<EndpointDefinition>();
            try
            {
                // Null or empty input skips parsing and returns an empty collection.
                if (!string.IsNullOrEmpty(serverEndpointXml))
                {
                    var xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(serverEndpointXml);

                    XmlElement mainNodes = xmlDocument.DocumentElement;
                    // The root name comparison is case-sensitive; any other root gives an empty
                    // collection.
                    if (mainNodes.Name == "endpoints")
                    {
                        foreach (XmlNode elNode in mainNodes.ChildNodes)
                        {
                            if (elNode.Name == "endpoint")
                            {
                                EndpointDefinition endpoint = new EndpointDefinition();
                                // Each recognised child overwrites its property, so a repeated
                                // element means the last occurrence wins; missing children leave
                                // the property at its default.
                                foreach (XmlNode child in elNode.ChildNodes)
                                {
                                    if (child.Name == "name")
                                    {
                                        endpoint.Name = child.InnerText;
                                    }

                                    if (child.Name == "description")
                                    {
                                        endpoint.Description = child.InnerText;
                                    }

                                    // Text that fails the name check is skipped without error,
                                    // keeping the default AuthenticationType; numeric text such as
                                    // 1 is rejected here even though Enum.Parse would accept it.
                                    if (child.Name == "authenticationmode" && EnumIsDefined(typeof(AuthenticationType), child.InnerText))
                                    {
                                        // Parsing ignores case, matching the case-insensitive
                                        // check above.
                                        endpoint.AuthenticationType =
                                            (AuthenticationType)
                                            Enum.Parse(typeof(AuthenticationType), child.InnerText, true);
                                    }

                                    if (child.Name == "servicepath")
                                    {
                                        endpoint.ServicePath = child.InnerText;
                                    }

                                    if (child.Name == "scheme")
                                    {
                                        endpoint.Scheme = child.InnerText;
                                    }
                                }

                                // An endpoint is added even when none of its fields were found.
                                endpoints.Add(endpoint);
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Only OutOfMemoryException propagates; any other exception, for example from
                // malformed XML, is swallowed and the endpoints added before it are returned.
                throw;
            }
            catch
            {
            }

            return new EndpointDefinitionCollection(endpoints);
        }

        /// <summary>
        /// Checks a string against the enum's member names only, ignoring case; throws
        /// ArgumentException when given a type that is not an enum.
        /// </summary>
        private static bool EnumIsDefined(Type enumType, string value)
        {
            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Input parameter 'enumType' does not represent an enum.");
            }

            var strings = new List<string>(Enum.GetNames(enumType));
            return strings.Contains(value, StringComparer.OrdinalIgnoreCase);
        }
        #endregion
    }
}
