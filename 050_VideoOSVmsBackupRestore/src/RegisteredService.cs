/*
 * Holds one registered service entry and converts it to and from XML. WriteRegisteredServiceAsXml
 * writes a RegisteredService root element with Name, TypeId, InstanceId, Enabled and Trusted
 * attributes. Inside it come one Address element per address, then a Description element and a
 * CustomData element. ReadRegisteredServiceFromXml walks the same layout strictly in that order:
 * root attributes, then Address elements up to the first other element, then two elements read in
 * turn as Description and CustomData. The writer and reader must therefore change together, and
 * both use the shared root name constant.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.Management.Common;

namespace VideoOS.Vms.BackupRestore
{
	/// <summary>
	/// Register service representation
	/// </summary>
	public class RegisteredService
	{
		#region Public properties

		/// <summary>
		/// Type Id property
		/// </summary>
		public Guid TypeId { get; set; }

		/// <summary>
		/// Instance Id property
		/// </summary>
		public Guid InstanceId { get; set; }

		/// <summary>
		/// Name property
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Description property
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Trusted property
		/// </summary>
		public bool Trusted { get; set; }

		/// <summary>
		/// Enabled property
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Custom data property
		/// </summary>
		public string CustomData { get; set; }

		/// <summary>
		/// Gets the properties of a ServerAddress that will constitute an RSA's current addresses.
		/// </summary>
		public IList<ServerAddress> Addresses { get; private set; }

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="typeId">Type Id</param>
		/// <param name="instanceId">Instance Id</param>
		/// <param name="name">Name</param>
		/// <param name="enabled">Enabled</param>
		/// <param name="addresses">Addresses</param>
		public RegisteredService(Guid typeId, Guid instanceId, string name, bool enabled, IList<ServerAddress> addresses)
		{
			// Description and CustomData start empty rather than null, and Trusted starts false. A
			// null address list is replaced by an empty one, so Addresses is never null after
			// construction, which the XML reader relies on when it adds parsed addresses. A
			// non-null list is kept by reference, not copied.
			TypeId = typeId;
			InstanceId = instanceId;
			Name = name;
			Description = String.Empty;
			Trusted = false;
			Enabled = enabled;
			CustomData = String.Empty;

			if (addresses is null)
			{
				Addresses = new List<ServerAddress>();
				return;
			}

			Addresses = addresses;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Write addresses to xml
		/// </summary>
		/// <param name="wr">Stream</param>
		/// <param name="addresses">Addresses list</param>
		private static void WriteAddressesAsXml(XmlWriter wr, IList<ServerAddress> addresses)
		{
			// Each address becomes an Address element with URL and Type attributes. Type is
			// written as the enum member name, which GetServerAddressType reads back. An empty
			// list writes nothing.
			foreach (ServerAddress serverAddress in addresses)
			{
				wr.WriteStartElement("Address");
				wr.WriteAttributeString("URL", serverAddress.URL);
				wr.WriteAttributeString("Type", serverAddress.Type.ToString());
				wr.WriteEndElement();
			}
		}
		#endregion

		#region Static methods

		#region Public methods

		/// <summary>
		/// Write a <see cref="RegisteredService"/> to an <see cref="XmlWriter"/> as XML structured data.
		/// </summary>
		/// <remarks>
		/// The regsitered service represented by <paramref name="registeredService"/> is written to the XmlWriter <paramref name="xmlWriter"/>
		/// as XML structured data with a RegisteredService root element that holds all the other data. The regsitered service addresses are
		/// contained in a Addresses element as a list of one or more Address elements. The name of the regsitered service is represented in
		/// a Name attribute.
		/// </remarks>
		/// <param name="xmlWriter">An XmlWriter to which data representing <paramref name="registeredService"/> should be written.</param>
		/// <param name="registeredService">The RegisteredService to write.</param>
		/// <exception cref="ArgumentNullException"><paramref name="xmlWriter"/> is <b>null</b>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="registeredService"/> is <b>null</b>.</exception>
		/// <exception cref="XmlException">For errors related to XML.</exception>
		public static void WriteRegisteredServiceAsXml(XmlWriter xmlWriter, RegisteredService registeredService)
		{
			if (xmlWriter == null)
			{
				throw new ArgumentNullException("xmlWriter");
			}

			if (registeredService == null)
			{
				throw new ArgumentNullException("registeredService");
			}

			xmlWriter.WriteStartElement(RegisteredServiceXmlRootName);
			xmlWriter.WriteAttributeString("Name", registeredService.Name);
			// Guids are written in the hyphenated D format in upper case, 32 hex digits in groups
			// of 8-4-4-4-12. Booleans are written as "True" or "False". The reader lower-cases
			// these before XmlConvert.ToBoolean, which accepts only "true", "false", "1" or "0".
			xmlWriter.WriteAttributeString("TypeId", registeredService.TypeId.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant());
			xmlWriter.WriteAttributeString("InstanceId", registeredService.InstanceId.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant());
			xmlWriter.WriteAttributeString("Enabled", registeredService.Enabled.ToString(CultureInfo.InvariantCulture));
			xmlWriter.WriteAttributeString("Trusted", registeredService.Trusted.ToString(CultureInfo.InvariantCulture));

			// Addresses must come before Description and CustomData, because the reader stops
			// collecting addresses at the first element not named Address.
			WriteAddressesAsXml(xmlWriter, registeredService.Addresses);

			xmlWriter.WriteStartElement("Description");
			xmlWriter.WriteString(registeredService.Description);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("CustomData");
			xmlWriter.WriteString(registeredService.CustomData);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Parse <see cref="RegisteredService"/> data provided in xml structured data.
		/// </summary>
		/// <remarks>
		/// A RegisteredService is created with the data from <paramref name="xml"/>. If the root element is not
		/// the RegisteredService root element <b>null</b> is returned. An exception is thrown if the root element has an unknown attribute.
		/// </remarks>
		/// <param name="xml">The xml string to parse.</param>
		/// <returns>A <b>RegisteredService</b> created from <paramref name="xml"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="xml"/> is <b>null</b>.</exception>
		/// <exception cref="XmlException">For errors related to XML.</exception>
		public static RegisteredService ReadRegisteredServiceFromXml(string xml)
		{
			if (xml == null)
			{
				throw new ArgumentNullException("xml");
			}

			// Parsing starts from an empty service whose Addresses is a new empty list. Attributes
			// missing from the XML keep these defaults.
			var registeredService = new RegisteredService(Guid.Empty, Guid.Empty, null, false, null);

			using (StringReader reader = new StringReader(xml))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreComments = true;
				settings.IgnoreProcessingInstructions = true;
				settings.IgnoreWhitespace = true;
				// No external resolver is used. Comments, processing instructions and whitespace
				// are skipped, so the reader moves between elements without stopping on them.
				settings.XmlResolver = null;
				settings.ValidationType = ValidationType.Schema;

				using (XmlReader xmlReader = XmlReader.Create(reader, settings))
				{
					xmlReader.MoveToContent();

					// A root element with any other name gives null rather than an exception.
					if (!String.Equals(xmlReader.Name, RegisteredServiceXmlRootName, StringComparison.Ordinal))
					{
						return null;
					}

					// Loop through all attributes
					xmlReader.MoveToFirstAttribute();
					// The do loop runs once before its check, so the root must carry at least one
					// attribute. Otherwise the reader is still on the element, and the element's
					// own name reaches the default case. Any attribute not listed throws
					// NotSupportedException.
					do
					{
						switch (xmlReader.Name)
						{
							case "Name":
								// The name is HTML-decoded on top of the unescaping the XML reader
								// already did.
								registeredService.Name = System.Web.HttpUtility.HtmlDecode(xmlReader.Value);
								break;
							case "TypeId":
								registeredService.TypeId = XmlConvert.ToGuid(xmlReader.Value);
								break;
							case "InstanceId":
								registeredService.InstanceId = XmlConvert.ToGuid(xmlReader.Value);
								break;
							case "Enabled":
								registeredService.Enabled = XmlConvert.ToBoolean(xmlReader.Value.ToLower(CultureInfo.InvariantCulture));
								break;
							case "Trusted":
								registeredService.Trusted = XmlConvert.ToBoolean(xmlReader.Value.ToLower(CultureInfo.InvariantCulture));
								break;
							default:
								throw new NotSupportedException("Invalid attribute to the 'RegisteredService' element: '" + xmlReader.Name + "'.");
						}
					}
					while (xmlReader.MoveToNextAttribute());
					// Returning to the element is needed so that Read moves to its first child
					// instead of continuing from an attribute.
					xmlReader.MoveToElement();

					// Loop through all address elements
					while (xmlReader.Read())
					{
						// Address elements are collected until the first node with another name,
						// and the reader is left positioned on that node for the reads below.
						if (!String.Equals(xmlReader.Name, "Address", StringComparison.Ordinal))
						{
							break;
						}

						// Loop through all address attributes
						var address = new ServerAddress();
						// Unknown address attributes are ignored here, unlike unknown root
						// attributes. A missing Type keeps the ServerAddress default.
						xmlReader.MoveToFirstAttribute();
						do
						{
							switch (xmlReader.Name)
							{
								case "URL":
									address.URL = System.Web.HttpUtility.HtmlDecode(xmlReader.Value);
									break;
								case "Type":
									address.Type = GetServerAddressType(xmlReader.Value);
									break;
							}
						}
						while (xmlReader.MoveToNextAttribute());

						registeredService.Addresses.Add(address);
					}

					// Get the description and custom data
					registeredService.Description = System.Web.HttpUtility.HtmlDecode(xmlReader.ReadInnerXml());
					registeredService.CustomData = System.Web.HttpUtility.HtmlDecode(xmlReader.ReadInnerXml());
				}
			}

			return registeredService;
		}
		#endregion

		#region Private methods

		private static ServerAddressType GetServerAddressType(string serverAddressType)
		{
			// The name must match a member exactly, including case, before it is parsed. Anything
			// else, including a numeric string, gives the default ServerAddressType value.
			if (Enum.GetNames(typeof(ServerAddressType)).Contains(serverAddressType))
			{
				return (ServerAddressType)Enum.Parse(typeof(ServerAddressType), serverAddressType, true);
			}
			return default(ServerAddressType);
		}
		#endregion
		#endregion

		#region Constants

		private const string RegisteredServiceXmlRootName = "RegisteredService";
		#endregion
	}
}
