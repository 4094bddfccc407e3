/*
 * Turns a list of endpoint definitions into an XML string and parses such a string back into a
 * list. The list overload of GetAsXml passes its items to the array overload, which writes an
 * endpoints root holding one endpoint element per item, with name, description,
 * authenticationmode, servicepath and scheme children. GetFromXml reads those same element names
 * back, using EnumIsDefined to check the authentication mode before parsing it. Input that is
 * malformed or fails to parse yields the entries read so far rather than an exception, except on
 * out-of-memory.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// List of endpoint definitions
    /// </summary>
    public class EndpointDefinitions : List<EndpointDefinition>
    {
        /// <summary>
        /// Retrieve the server addresses definitions as XML
        /// </summary>
        /// <param name="serverEndpoints">Server addresses</param>
        /// <returns></returns>
        public static string GetAsXml(EndpointDefinitions serverEndpoints)
        {
            return GetAsXml(serverEndpoints.ToArray());
        }

        /// <summary>
        /// Serialize the input <see cref="EndpointDefinition"/>s array 
        /// </summary>
        /// <param name="serverEndpoint"><see cref="EndpointDefinition"/>s serialized to XML</param>
        /// <returns>XML as string</returns>
        public static string GetAsXml(EndpointDefinition[] serverEndpoint)
        {
            XmlDocument xDoc = new XmlDocument();
            //Create top node
            xDoc.LoadXml("<endpoints></endpoints>");
            // A null array produces just the empty endpoints root element.
            if (serverEndpoint != null)
            {
                foreach (EndpointDefinition address in serverEndpoint)
                {
                    XmlNode endpointNode = xDoc.CreateNode(XmlNodeType.Element, "endpoint", null);

                    XmlElement addressNameNode = xDoc.CreateElement("name");
                    addressNameNode.InnerText = address.Name;
                    endpointNode.AppendChild(addressNameNode);

                    XmlNode addressDescNode = xDoc.CreateElement("description");
                    addressDescNode.InnerText = address.Description;
                    endpointNode.AppendChild(addressDescNode);

                    XmlNode authenticationModeNode = xDoc.CreateElement("authenticationmode");
                    // Writes the enum member name, which GetFromXml matches against the enum names
                    // ignoring case.
                    authenticationModeNode.InnerText = address.AuthenticationType.ToString();
                    endpointNode.AppendChild(authenticationModeNode);

                    XmlNode servicePathNode = xDoc.CreateElement("servicepath");
                    servicePathNode.InnerText = address.ServicePath;
                    endpointNode.AppendChild(servicePathNode);

                    XmlNode schemeNode = xDoc.CreateElement("scheme");
                    schemeNode.InnerText = Convert.ToString(address.Scheme);
                    endpointNode.AppendChild(schemeNode);

                    // Appending to the root keeps the XML order the same as the array order.
                    xDoc.DocumentElement.AppendChild(endpointNode);
                }
            }

            return xDoc.OuterXml;
        }

        /// <summary>
        /// Deserialized provided xml information into <see cref="EndpointDefinition"/>[] array
        /// </summary>
        /// <param name="serverEndpointXml">XML string representation</param>
        /// <returns>Array of <see cref="EndpointDefinition"/>s</returns>
        public static EndpointDefinitions GetFromXml(string serverEndpointXml)
        {
            EndpointDefinitions list = new EndpointDefinitions();
            try
            {
                // A null or empty string skips parsing and returns an empty list.
                if (!String.IsNullOrEmpty(serverEndpointXml))
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(serverEndpointXml);
                    XmlElement rootNode = xDoc.DocumentElement;
                    // A root with any other name yields an empty list.
                    if (rootNode.Name == "endpoints")
                    {
                        foreach (XmlNode childNode in rootNode.ChildNodes)
                        {
                            // Children with other names, including whitespace or comment nodes,
                            // are skipped.
                            if (childNode.Name == "endpoint")
                            {
                                EndpointDefinition se = new EndpointDefinition();
                                // Elements that are missing leave the property at its default
                                // value, and a repeated element overwrites the earlier one, so the
                                // last one wins.
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name == "name")
                                        se.Name = node.InnerText;
                                    if (node.Name == "description")
                                        se.Description = node.InnerText;
                                    // An unrecognized value leaves AuthenticationType at its
                                    // default instead of making Enum.Parse throw; a value that
                                    // differs from a member name only in case is accepted, because
                                    // both the check and the parse ignore case.
                                    if (node.Name == "authenticationmode")
                                        if (EnumIsDefined(typeof(AuthenticationType), node.InnerText))
                                            se.AuthenticationType = (AuthenticationType)Enum.Parse(typeof(AuthenticationType), node.InnerText, true);
                                    if (node.Name == "servicepath")
                                        se.ServicePath = node.InnerText;
                                    if (node.Name == "scheme")
                                        se.Scheme = node.InnerText;
                                }
                                // The entry is added only after all its children are read, so an
                                // exception partway through drops that endpoint but keeps the
                                // earlier ones.
                                list.Add(se);
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown, while every other exception falls into the empty
                // catch below.
                throw;
            }
            catch
            {
                // ignore and return list as is.
                // It should be ok to return null, but the signature is actually a collection, not array
            }

            return list;
        }

        /// <summary>
        /// Enum.IsDefined compares names case-sensitively, so this helper compares them with
        /// OrdinalIgnoreCase to match the case-insensitive Enum.Parse call.
        /// </summary>
        private static bool EnumIsDefined(Type enumType, string value)
        {
            // GetFromXml only passes an enum type, so this throw is not reached from there.
            if (!enumType.IsEnum)
                throw new Exception("Input parameter 'enumType' does not represent an enum.");

            List<string> enumTypes = new List<string>(Enum.GetNames(enumType));
            if (enumTypes.Contains(value, StringComparer.OrdinalIgnoreCase))
                return true;
            return false;
        }
    }
}
