/*
 * Writes server addresses, each a URL with a ServerAddressType, as an Addresses element holding
 * one Address element per entry with url and type attributes, and parses that form back. Reading
 * is lenient: unexpected elements and unknown types are skipped, and any error other than
 * OutOfMemoryException returns the addresses read so far.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Configuration
{
	public class ServerAddresses : List<ServerAddress>
	{
		/// <summary>
		/// Needs a non-null list; only the array overload treats null as empty.
		/// </summary>
		public static string GetAsXml(ServerAddresses serverAddress)
		{
			return GetAsXml(serverAddress.ToArray());
		}

		public static string GetAsXml(ServerAddress[] serverAddress)
		{
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(@"<Addresses></Addresses>");
			if (serverAddress != null)
			{
				XmlNode address, attribute;
            
				foreach (ServerAddress serverAddr in serverAddress)
				{
                    //Address
					address = xmlDoc.CreateNode(XmlNodeType.Element, @"Address", null);

                    //Address - Attributes
					attribute = xmlDoc.CreateNode(XmlNodeType.Attribute, @"url", null);
					attribute.Value = serverAddr.URL;
					address.Attributes.SetNamedItem(attribute);

					attribute = xmlDoc.CreateNode(XmlNodeType.Attribute, @"type", null);
					// Enum ToString writes the member name, which GetFromXml matches on read; a
					// value with no named member is written as a number and is dropped on read.
					attribute.Value = serverAddr.Type.ToString();
					address.Attributes.SetNamedItem(attribute);
                    
                    //Add address under the Addresses
					xmlDoc.DocumentElement.AppendChild(address);
				}
			}
			return xmlDoc.OuterXml;
		}

        public static ServerAddresses GetFromXml(string serverAddressXml)
        {
            ServerAddresses serverAddresses = new ServerAddresses();
            try
            {
				if (!String.IsNullOrEmpty(serverAddressXml))
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.LoadXml(serverAddressXml);
					XmlElement mainElement = xmlDoc.DocumentElement;

					// A root other than Addresses, like a null or empty string, yields an empty
					// list rather than an error.
					if (mainElement.Name == @"Addresses")
					{
						foreach (XmlNode e in mainElement.ChildNodes)
						{
							if (e.Name == @"Address")
							{
								XmlNode attribute;
								attribute = e.Attributes.GetNamedItem("url");
								// An Address without a url attribute is skipped entirely.
								if (attribute != null)
								{
									ServerAddress serverAddress = new ServerAddress();
									serverAddress.URL = attribute.Value;

									attribute = e.Attributes.GetNamedItem("type");
									// The name check runs first because Enum.Parse would also
									// accept numeric text like "7". Such text, or an unknown name,
									// leaves Type as the new ServerAddress set it.
									if ((attribute != null) && EnumIsDefined(typeof(ServerAddressType), attribute.Value))
										serverAddress.Type = (ServerAddressType)Enum.Parse(typeof(ServerAddressType), attribute.Value, true);

									serverAddresses.Add(serverAddress);
								}
							}
						}
					}
				}
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
            return serverAddresses;
        }

        private static bool EnumIsDefined(Type enumType, string value)
        {
            if (!enumType.IsEnum)
            {
                throw new Exception("Input parameter 'enumType' does not represent an enum.");
            }

            List<string> list = new List<string>(Enum.GetNames(enumType));
            if (list.Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
	}
}
