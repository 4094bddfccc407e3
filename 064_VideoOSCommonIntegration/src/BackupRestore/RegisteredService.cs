/*
 * Holds the identity, flags, free text and address list of a registered service and converts it to
 * and from XML. The writer puts the name, ids and both flags as attributes on a RegisteredService
 * element, then one Address element per address, then Description and CustomData elements, in that
 * order. The reader walks the same order: attributes first, then Address siblings until the first
 * node with another name, then the next two elements by position. The element order in both
 * methods must therefore stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;

using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.BackupRestore
{
	/// <summary>
	/// Class containing data for a RegisteredServer.
	/// </summary>
	public class RegisteredService
	{
		#region Private fields

		/// <summary>
		/// Root element name; the reader returns null for any other root, compared ordinally.
		/// </summary>
		private const string RegisteredServiceXmlRootName = "RegisteredService";

		#endregion Private fields

		#region Properties

		/// <summary>
		/// Gets the identifier of the registered service type.
		/// </summary>
		public Guid TypeId { get; set; }

		/// <summary>
		/// Gets the identifier of the registered service instance.
		/// </summary>
		public Guid InstanceId { get; set; }

		/// <summary>
		/// The name of the registered service.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The description of the registered service.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Indicate the registered service is trusted.
		/// </summary>
		public bool Trusted { get; set; }

		/// <summary>
		/// Indicate the registered service is enabled.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Custom data stored in the registered service.
		/// </summary>
		public string CustomData { get; set; }

		/// <summary>
		/// The service addresses
		/// </summary>
		public IList<ServerAddress> Addresses { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisteredService"/> class.
		/// </summary>
		/// <param name="typeId">The identifier of the registered service type</param>
		/// <param name="instanceId">The identifier of the registered service instance</param>
		/// <param name="name">The name of the registered service</param>
		/// <param name="enabled">Indicate the registered service is enabled</param>
		/// <param name="addresses">The registered service server addresses</param>
		public RegisteredService(Guid typeId, Guid instanceId, string name, bool enabled, IList<ServerAddress> addresses)
		{
			TypeId = typeId;
			InstanceId = instanceId;
			Name = name;
			// Description and CustomData start empty rather than null, and Trusted starts false;
			// only property setters and the reader change them.
			Description = string.Empty;
			Trusted = false;
			Enabled = enabled;
			CustomData = string.Empty;

			// A null list is replaced by a new empty list, so Addresses is never null after
			// construction; a supplied list is kept by reference, so later changes the caller
			// makes to it show up here.
			if (addresses == null)
			{
				Addresses = new List<ServerAddress>();
			}
			else
			{
				Addresses = addresses;
			}
		}

		#endregion Constructors

		#region Private Methods

		/// <summary>
		/// Each address becomes an empty Address element with URL and Type attributes; Type is
		/// written as the enum name, which GetServerAddressType maps back when reading.
		/// </summary>
		private static void WriteAddressesAsXml(XmlWriter wr, IList<ServerAddress> addresses)
		{
			foreach (ServerAddress addr in addresses)
			{
				wr.WriteStartElement("Address");
				wr.WriteAttributeString("URL", addr.URL);
				wr.WriteAttributeString("Type", addr.Type.ToString());
				wr.WriteEndElement();
			}
		}

		#endregion Private Methods

		#region Public Methods

		/// <summary>
		/// Write the i <see cref="RegisteredService"/> to an Xml-stream
		/// </summary>
		/// <param name="xmlWriter">the xml-writer-stream</param>
		/// <param name="registeredService">The service to write to stream</param>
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

			// Write the root element
			xmlWriter.WriteStartElement(RegisteredService.RegisteredServiceXmlRootName);

			// All five attributes must be written before any child element, which is why
			// WriteAddressesAsXml runs only after them.
			xmlWriter.WriteAttributeString("Name", registeredService.Name);
			// Ids are written in the hyphenated "D" form in upper case, for example
			// 0F8FAD5B-D9CB-469F-A165-70867728950E; XmlConvert.ToGuid reads that form back.
			xmlWriter.WriteAttributeString("TypeId", registeredService.TypeId.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant());
			xmlWriter.WriteAttributeString("InstanceId", registeredService.InstanceId.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant());
			// Boolean ToString gives "True" or "False"; the reader lower-cases the value before
			// calling XmlConvert.ToBoolean.
			xmlWriter.WriteAttributeString("Enabled", registeredService.Enabled.ToString(CultureInfo.InvariantCulture));
			xmlWriter.WriteAttributeString("Trusted", registeredService.Trusted.ToString(CultureInfo.InvariantCulture));
			WriteAddressesAsXml(xmlWriter, registeredService.Addresses);

			// Write the description element
			xmlWriter.WriteStartElement("Description");
			// Description and CustomData must stay the last two children, because the reader takes
			// them by position after the Address run.
			xmlWriter.WriteString(registeredService.Description);
			xmlWriter.WriteEndElement();

			// Write the custom data element
			xmlWriter.WriteStartElement("CustomData");
			xmlWriter.WriteString(registeredService.CustomData);
			xmlWriter.WriteEndElement();

			// write the end tag for the root element
			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Read an <see cref="RegisteredService"/> from an Xml-string
		/// </summary>
		/// <param name="xml">the xml-stream</param>
		/// <returns>a registeredService</returns>
		public static RegisteredService ReadRegisteredServiceFromXml(string xml)
		{
			if (xml == null)
			{
				throw new ArgumentNullException("xml");
			}

			// Starts with empty ids, a null name, Enabled false and an empty address list;
			// attributes absent from the XML keep these values.
			var registeredService = new RegisteredService(Guid.Empty, Guid.Empty, null, false, null);

			using (var reader = new StringReader(xml))
			{
				// Skipping comments, processing instructions and whitespace keeps the node-by-node
				// walk below on element nodes only; a null XmlResolver means external resources
				// are not resolved.
				var xmlReaderSettings = new XmlReaderSettings
				{
					IgnoreComments = true,
					IgnoreProcessingInstructions = true,
					IgnoreWhitespace = true,
					XmlResolver = null,
					ValidationType = ValidationType.Schema
				};

				using (var xmlReader = XmlReader.Create(reader, xmlReaderSettings))
				{
					xmlReader.MoveToContent();

					if (!string.Equals(xmlReader.Name, RegisteredServiceXmlRootName, StringComparison.Ordinal))
						return null;

					// Parse attributes
					xmlReader.MoveToFirstAttribute();
					// The loop assumes at least one attribute: on a root without attributes the
					// reader stays on the element, whose name reaches the default case and throws.
					do
					{
						switch (xmlReader.Name)
						{
							case "Name":
								registeredService.Name = HttpUtility.HtmlDecode(xmlReader.Value);
								break;

							case "TypeId":
								registeredService.TypeId = XmlConvert.ToGuid(xmlReader.Value);
								break;

							case "InstanceId":
								registeredService.InstanceId = XmlConvert.ToGuid(xmlReader.Value);
								break;

							case "Enabled":
								// Lower-casing lets the writer's "True" and "False" parse; a value
								// such as "yes" throws FormatException.
								registeredService.Enabled = XmlConvert.ToBoolean(xmlReader.Value.ToLower(CultureInfo.InvariantCulture));
								break;

							case "Trusted":
								registeredService.Trusted = XmlConvert.ToBoolean(xmlReader.Value.ToLower(CultureInfo.InvariantCulture));
								break;

							default:
								// Any unknown attribute on the root aborts the whole read, whereas
								// unknown Address attributes are ignored.
								throw new NotSupportedException("Invalid attribute to the '" + RegisteredServiceXmlRootName + "' element: '" + xmlReader.Name + "'.");
						}
					}
					while (xmlReader.MoveToNextAttribute());

					// Parse RegisteredService elements
					xmlReader.MoveToElement();
					// Read moves past the root to the next node. The loop consumes consecutive
					// Address elements and stops at the first node with another name, which is
					// Description in the writer's output; with no addresses, the first Read
					// already lands on Description.
					while (xmlReader.Read())
					{
						if (!string.Equals(xmlReader.Name, "Address", StringComparison.Ordinal))
							break;
						// An Address element without attributes is still added, carrying the
						// ServerAddress defaults.
						var serverAddress = new ServerAddress();
						xmlReader.MoveToFirstAttribute();
						do
						{
							switch (xmlReader.Name)
							{
								case "URL":
									serverAddress.URL = HttpUtility.HtmlDecode(xmlReader.Value);
									break;

								case "Type":
									// Unknown Type text becomes the enum's default value instead
									// of failing the read.
									serverAddress.Type = GetServerAddressType(xmlReader.Value);
									break;
							}
						}
						while (xmlReader.MoveToNextAttribute());

						// add it to the list of addresses
						registeredService.Addresses.Add(serverAddress);
					}

					// "Description" was already read, because of 'Read();'. 
					// Use the data token and read Description's data
					registeredService.Description = HttpUtility.HtmlDecode(xmlReader.ReadInnerXml());
					// Next token is "CustomData" read its data
					registeredService.CustomData = HttpUtility.HtmlDecode(xmlReader.ReadInnerXml());
				}
			}

			return registeredService;
		}

		/// <summary>
		/// The name check is ordinal and case-sensitive, so text that differs from a member name
		/// only in case falls back to the default value, even though the Enum.Parse after the check
		/// ignores case.
		/// </summary>
		private static ServerAddressType GetServerAddressType(string serverAddressType)
		{
			if (Enum.GetNames(typeof(ServerAddressType)).Contains(serverAddressType))
			{
				return (ServerAddressType)Enum.Parse(typeof(ServerAddressType), serverAddressType, true);
			}
			return default(ServerAddressType);
		}
		#endregion Public Methods
	}
}
