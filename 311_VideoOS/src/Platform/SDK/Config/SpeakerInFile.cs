using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Net;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Utilities.Xml;
namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// <para> A Speaker that is read from a database file directly </para>
	/// </summary>
	class SpeakerInFile : Speaker, IDeviceInFile
	{
		internal SpeakerInFile(ISystemInfo systemInfo, IRecorder recorder, Guid guid, string name, string dbExportName, bool isEncrypted)
			: base(systemInfo, recorder, guid, name, dbExportName)
		{
			IsEncrypted = isEncrypted;
			// Database speakers have no configuration security info, so fixed rights are set here.
			// Setting _speakerSecurity up front stops SpeakerAccess from dereferencing the null
			// _speakerInfo.
			_speakerSecurity = new SpeakerSecurity(new SpeakerSecurityInfo { Browse = true, ExportDatabase = true, GetSequences = true });
		}

		///<inheritdoc/>
		public string DatabasePath { get; set; }

		///<inheritdoc/>
		public string ArchivePath { get; set; }

		///<inheritdoc/>
		public string CameraPath { get; set; }

		///<inheritdoc/>
		public bool IsEncrypted { get; set; }

		/// <summary>
		/// Gets the machine name where this speaker database is read from
		/// </summary>
		/// <value>The name of the host.</value>
		public string HostName
		{
			get
			{
				return _systemInfo.ServerId.ServerHostname;
			}
		}

		///<inheritdoc/>
		public override string ConnectionXml
		{
			// Overrides the base null result, so database speakers always produce XML.
			get { return BuildConfigurationXml(_systemInfo.Token).OuterXml; }
		}

		///<inheritdoc/>
		public override XmlDocument GetToolkitConfigurationXml(Guid streamId)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
				writer.WriteStartDocument(true);
				// Only for server type "BLK" is a toolkit element written. For any other type an
				// empty document is returned.
				if (_systemInfo.ServerId.ServerType == "BLK")
				{
					writer.WriteStartElement("toolkit");
					writer.WriteAttributeString("type", "source");
					writer.WriteElementString("provider", "mpms");
					writer.WriteStartElement("config");
					writer.WriteStartElement("table");
					writer.WriteAttributeString("include_archives", "yes");
					// With no export name, the table is named by the speaker Guid.
					writer.WriteElementString("name", string.IsNullOrEmpty(DBExportName) ? Guid.ToString() : DBExportName);
					writer.WriteStartElement("bank");
					if (string.IsNullOrEmpty(DatabasePath))
						writer.WriteElementString("path", _systemInfo.ServerId.ServerHostname); // no db path - use the server host name
					else
						writer.WriteElementString("path", DatabasePath);
					if (IsEncrypted)
					{
						writer.WriteStartElement("authorization");
						writer.WriteAttributeString("method", "anonymous");
						// The NetworkCredential wrapper turns the stored password into a plain
						// string for the element.
						writer.WriteElementString("password", new NetworkCredential(string.Empty, _systemInfo.Password).Password);
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndElement();
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
				if (_systemInfo.ServerId.ServerType != "BLK")
					return new XmlDocument();
				writer.WriteEndDocument();
				writer.Flush();
				stream.Position = 0;
				return SafeXmlDocument.LoadMemoryStream(stream);
			}
		}

		/// <summary>
		/// Builds the configuration XML for this speaker using the given security token.
		/// </summary>
		/// <param name="securityToken">The security token placed in the connect parameters.</param>
		/// <returns>The configuration XML document.</returns>
		private XmlDocument BuildConfigurationXml(string securityToken)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
				writer.WriteStartDocument(true);
				writer.WriteStartElement("audiodevice");
				writer.WriteAttributeString("guid", Guid.ToString());
				// WriteString escapes the markup, so the toolkit XML is embedded as escaped text,
				// not as child elements. For a non-"BLK" server it is empty.
				writer.WriteString(GetToolkitConfigurationXml(Guid).InnerXml);

				writer.WriteElementString("guid", Guid.ToString());
				writer.WriteElementString("hostname", HostName);
				writer.WriteElementString("port", "80");
				// Unlike the base class, the token is not URL-encoded here.
				String connectParam = string.Format("id={0}&connectiontoken={1}", Guid.ToString(), securityToken);
				writer.WriteElementString("connectparam", connectParam);

				writer.WriteStartElement("userrights");
				writer.WriteElementString("aviexport", "yes");
				writer.WriteElementString("jpegexport", "yes");
				// Live is always "no" because a database file holds only recorded audio, while
				// browse and export are granted.
				writer.WriteElementString("live", "no");
				writer.WriteElementString("browse", "yes");
				writer.WriteEndElement(); // userrights

				writer.WriteEndElement(); // audiodevice
				writer.WriteEndDocument();
				writer.Flush();
				stream.Position = 0;
				return SafeXmlDocument.LoadMemoryStream(stream);
			}
		}
	}
}
