/*
 * Converts a database version string and a computer name to and from a small XML document whose
 * root element is CorporateConfigData. The writer emits ComputerName as the first child element
 * and DBVersion as the second. The reader takes the inner content of the first two child elements
 * by position, not by tag name, so the element order in the two methods must be changed together.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration.BackupRestore
{
	/// <summary>
	/// Class containing data for Corporate configuration.
	/// </summary>
	public class CorporateConfigData
	{
		#region Private fields

		/// <summary>
		/// Root element name shared by writer and reader; the reader returns null when the
		/// document's first element does not match it exactly (ordinal, case-sensitive comparison).
		/// </summary>
		private const string CorporateConfigDataXmlRootName = "CorporateConfigData";

		#endregion Private fields

		#region Properties

		/// <summary>
		/// Gets or sets the name of the corporate database version.
		/// </summary>
		/// <value>
		/// The name of the corporate database version.
		/// </value>
		public string DBVersion { get; set; }

		/// <summary>
		/// Gets or sets the name of the corporate management server computer.
		/// </summary>
		/// <value>
		/// The name of the corporate computer.
		/// </value>
		public string ComputerName { get; set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CorporateConfigData"/> class.
		/// </summary>
		/// <param name="dbVersion">The name of the corporate database version.</param>
		/// <param name="computerName">Name of the corporate computer.</param>
		public CorporateConfigData(string dbVersion, string computerName)
		{
			// Values are stored as given, null included; the reader builds an instance with two
			// nulls and then fills both properties.
			this.DBVersion = dbVersion;
			this.ComputerName = computerName;
		}

		#endregion Constructors

		#region Public methods

		/// <summary>
		/// Returns a string in XML containing the field/property data of this instance.
		/// </summary>
		/// <param name="configData">The configuration data.</param>
		/// <returns>A string that can be parsed as Xml and contains the data of one <see cref="CorporateConfigData"/> instance.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="configData"/> is <c>null</c>.</exception>
		public static string WriteCorporateConfigDataAsXml(CorporateConfigData configData)
		{
			if (configData == null)
			{
				throw new ArgumentNullException("configData");
			}

			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			xmlWriterSettings.OmitXmlDeclaration = false;
			xmlWriterSettings.Encoding = Encoding.Unicode;
			StringBuilder sb = new StringBuilder();

			// Output goes straight into sb, and the using block disposes the writer so every
			// written node is in sb before it is read at the return.
			using (XmlWriter xmlWriter = XmlWriter.Create(sb))
			{
				// Write the root element
				xmlWriter.WriteStartElement(CorporateConfigData.CorporateConfigDataXmlRootName);

				// ComputerName must stay the first child and DBVersion the second, because
				// ReadCorporateConfigDataFromXml assigns them by position.
				xmlWriter.WriteStartElement("ComputerName");
				// WriteString escapes characters such as < and &; a null value produces an empty
				// element, which reads back as an empty string rather than null.
				xmlWriter.WriteString(configData.ComputerName);
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("DBVersion");
				xmlWriter.WriteString(configData.DBVersion);
				xmlWriter.WriteEndElement();

				// Write the end tag for the root element.
				xmlWriter.WriteEndElement();

				xmlWriter.Flush();
				xmlWriter.Close();
			}

			// For DBVersion "1.0" and ComputerName "SRV01" the body is
			// <CorporateConfigData><ComputerName>SRV01</ComputerName><DBVersion>1.0</DBVersion></CorporateConfigData>.
			return sb.ToString();
		}

		/// <summary>
		/// Read a string in (Corporate)Xml, and create a new instance of the class from that string
		/// </summary>
		/// <param name="xml">The xml.</param>
		/// <returns>A new <see cref="CorporateConfigData"/> instance containing the values found in the given xml-string.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="xml"/> is <c>null</c>.</exception>
		public static CorporateConfigData ReadCorporateConfigDataFromXml(string xml)
		{
			// Stays null, and is returned as null, when the root element name does not match.
			CorporateConfigData configData = null;

			if (xml == null)
					throw new ArgumentNullException("xml");

			using (var reader = new StringReader(xml))
			{
				// Comments, processing instructions and whitespace are skipped so the positional
				// reads below land directly on element nodes; a null XmlResolver means external
				// resources are not resolved.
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
					// MoveToContent skips any declaration and stops on the root element; malformed
					// input makes the reader throw XmlException.
					xmlReader.MoveToContent();

					if (!string.Equals(xmlReader.Name, CorporateConfigDataXmlRootName, StringComparison.Ordinal))
						return null;

					// After this Read the reader stands on the first child; each ReadInnerXml
					// returns the current element's content and moves past its end tag onto the
					// next sibling.
					xmlReader.Read();  // JUMP over the RootName tag

					configData = new CorporateConfigData(null, null);
					// Assignment is by position: the first child's content becomes ComputerName
					// and the second child's becomes DBVersion, whatever their tag names; a
					// missing second child gives an empty string.
					configData.ComputerName = xmlReader.ReadInnerXml();
					configData.DBVersion = xmlReader.ReadInnerXml();
				}
			}

			return configData;
		}
  
		#endregion Public methods
	}
}
