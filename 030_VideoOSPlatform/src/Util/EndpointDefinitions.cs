/*
 * Converts a list of endpoint definitions to and from a small XML format. The format has an
 * endpoints root with one endpoint element per definition, each holding name, description,
 * authenticationmode, servicepath and protocol children. GetAsXml builds the text with
 * XmlDocument. GetFromXml reads the same shape back by element name and returns an empty or
 * partial list instead of throwing for most bad input.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Servers endpoints list
    /// </summary>
    internal class EndpointDefinitions : List<EndpointDefinition>
    {
        /// <summary>
        /// Creates servers endpoint xml
        /// </summary>
        /// <param name="serverEndpoints"></param>
        /// <returns></returns>
        internal static string GetAsXml(EndpointDefinitions serverEndpoints)
        {
            // Copies the list to an array so both overloads share one serializer.
            return GetAsXml(serverEndpoints.ToArray());
        }

        /// <summary>
        /// Creates servers endpoint xml
        /// </summary>
        /// <param name="serverEndpoint"></param>
        /// <returns></returns>
        internal static string GetAsXml(EndpointDefinition[] serverEndpoint)
        {
            XmlDocument doc = new XmlDocument();
            // The root is created even when there is nothing to add, so a null array yields just
            // the empty endpoints element.
            doc.LoadXml("<endpoints></endpoints>");

            if (serverEndpoint != null)
            {
                // Add the endpoints
                foreach (EndpointDefinition s in serverEndpoint)
                {
                    // Children are appended in a fixed order, but the reader matches them by name,
                    // so the order does not matter when parsing.
                    XmlNode endpointNode = doc.CreateNode(XmlNodeType.Element, "endpoint", null);

                    // Name
                    XmlElement nameNode = doc.CreateElement("name");
                    nameNode.InnerText = s.Name;
                    endpointNode.AppendChild(nameNode);

                    // Description
                    XmlNode descriptionNode = doc.CreateElement("description");
                    descriptionNode.InnerText = s.Description;
                    endpointNode.AppendChild(descriptionNode);

                    // AuthenticationMode
                    XmlNode authenticationModeNode = doc.CreateElement("authenticationmode");
                    // Written as the value's ToString text, which GetFromXml assigns back as a
                    // string from InnerText.
                    authenticationModeNode.InnerText = s.AuthenticationType.ToString();
                    endpointNode.AppendChild(authenticationModeNode);

                    // ServicePath
                    XmlNode servicePathNode = doc.CreateElement("servicepath");
                    servicePathNode.InnerText = s.ServicePath;
                    endpointNode.AppendChild(servicePathNode);

                    // Protocol
                    XmlNode protocolNode = doc.CreateElement("protocol");
                    protocolNode.InnerText = s.Protocol.ToString();
                    endpointNode.AppendChild(protocolNode);

                    doc.DocumentElement.AppendChild(endpointNode);
                }
            }

            // No XML declaration is emitted, since the loaded template has none.
            return doc.OuterXml;
        }

        /// <summary>
        /// Creates a servers endpoint list from an xml string
        /// </summary>
        /// <param name="serverEndpointXml"></param>
        /// <returns></returns>
        public static EndpointDefinitions GetFromXml(string serverEndpointXml)
        {
            EndpointDefinitions endpointList = new EndpointDefinitions();

            // Malformed XML, or any exception other than OutOfMemoryException, is swallowed, and
            // the method returns whatever endpoints were added before the failure, possibly none.
            try
            {
                // Null or empty input returns an empty list without parsing.
                if (!String.IsNullOrEmpty(serverEndpointXml))
                {
                    var xDoc = new XmlDocument();
                    xDoc.LoadXml(serverEndpointXml);
                    var documentElement = xDoc.DocumentElement;

                    // A root with any other name gives an empty list.
                    if (documentElement.Name == "endpoints")
                        {
                        foreach (XmlNode childNode in documentElement.ChildNodes)
                        {
                            // Other child nodes, such as text or comment nodes, are skipped.
                            if (childNode.Name == "endpoint")
                            {
                                EndpointDefinition endpointInfo = new EndpointDefinition();
                                // Each recognized property element overwrites its field, so a
                                // repeated element keeps the last value. Unknown elements are
                                // ignored, and missing ones keep whatever new EndpointDefinition()
                                // set.
                                foreach (XmlNode propertyNode in childNode.ChildNodes)
                                {
                                    if (propertyNode.Name == "name")
                                    {
                                        endpointInfo.Name = propertyNode.InnerText;
                                    }

                                    if (propertyNode.Name == "description")
                                    {
                                        endpointInfo.Description = propertyNode.InnerText;
                                    }

                                    if (propertyNode.Name == "authenticationmode")
                                    {
                                        endpointInfo.AuthenticationType = propertyNode.InnerText;
                                    }

                                    if (propertyNode.Name == "servicepath")
                                    {
                                        endpointInfo.ServicePath = propertyNode.InnerText;
                                    }

                                    if (propertyNode.Name == "protocol")
                                    {
                                        endpointInfo.Protocol = propertyNode.InnerText;
                                    }
                                }
                                // Added even if no property matched. For example,
                                // <endpoints><endpoint><name>A</name></endpoint></endpoints> gives
                                // one definition with Name A.
                                endpointList.Add(endpointInfo);
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Out of memory is rethrown rather than hidden by the catch-all below.
                throw;
            }
            catch { }

            return endpointList;
        }
    }
}
