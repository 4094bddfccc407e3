/*
 * Builds XML device descriptions for a microphone or a camera, each with the device id, host,
 * port, a connection parameter carrying a session token, and a user-rights block. Both methods
 * write with an XmlTextWriter into a MemoryStream, rewind it and load the bytes into a new
 * XmlDocument.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;


namespace VideoOS.CentralControl.Controls.Alarm.Playback
{
	class DeviceXMLgenerator
	{
		private string _name;
		private Guid _deviceId;
		private string _host;
		private string _port;

		/// <summary>
		/// No member of this class changes these flags, so every document gets live and browse set
		/// to yes and export, ptz and presets set to no.
		/// </summary>
		private bool _exportAvi = false;
		private bool _exportJpeg = false;

		private bool _ptz = false;
		private bool _presets = false;

		private bool _live = true;
		private bool _browse = true;

		public DeviceXMLgenerator(string name, Guid id, string host, string port)
		{
			_name = name;
			_deviceId = id;
			_host = host;
			_port = port;
		}

		public XmlDocument BuildMicrophoneConfigurationXml(string securityToken)
		{
			MemoryStream ms = new MemoryStream();
			XmlTextWriter w = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
			// Passing true writes standalone="yes" in the XML declaration.
			w.WriteStartDocument(true);

			w.WriteStartElement("audiodevice");

			w.WriteElementString("guid", _deviceId.ToString());
			w.WriteElementString("displayname", _name);
			w.WriteElementString("hostname", _host);
			w.WriteElementString("port", _port);

			// The token is URL-encoded so characters such as & or = inside it cannot split the
			// query-style parameter.
			string connectParam = string.Format("id={0}&connectiontoken={1}", _deviceId.ToString(), System.Web.HttpUtility.UrlEncode(securityToken));
			w.WriteElementString("connectparam", connectParam);

			//user rights
			w.WriteStartElement("userrights");
			w.WriteElementString("live", _live ? "yes" : "no");
			w.WriteElementString("browse", _browse ? "yes" : "no");
			w.WriteEndElement();

			w.WriteEndElement();

			w.WriteEndDocument();
			w.Flush();

			// The writer leaves the stream at its end and Load reads from the current position, so
			// the stream must be rewound first.
			ms.Position = 0;
			XmlDocument doc = new XmlDocument();
			doc.Load(ms);

			return doc;
		}

		public XmlDocument BuildCameraConfigurationXml(string securityToken)
		{
			MemoryStream ms = new MemoryStream();
			XmlTextWriter w = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
			w.WriteStartDocument(true);

			w.WriteStartElement("camera");

			// The attribute must be written before any child element of camera; it carries the
			// display name, not the GUID.
			w.WriteAttributeString("cameraid", _name);

			w.WriteElementString("guid", _deviceId.ToString());
			w.WriteElementString("hostname", _host);
			w.WriteElementString("port", _port);

			string connectParam = string.Format("id={0}&connectiontoken={1}", _deviceId.ToString(), System.Web.HttpUtility.UrlEncode(securityToken));
			w.WriteElementString("connectparam", connectParam);

			//ipix
			w.WriteStartElement("ipix");
			w.WriteElementString("enabled", "no");
			w.WriteEndElement();

			//ptz
			w.WriteStartElement("ptz");
			w.WriteElementString("pan", "none");
			w.WriteElementString("tilt", "none");
			w.WriteElementString("zoom", "none");
			w.WriteElementString("ptzcenter", "no");
			w.WriteElementString("ptzscalezoom", "no");
			w.WriteElementString("ptzrectangle", "no");
			w.WriteElementString("ptzjoystick", "no");
			// An empty presets element is written inside ptz, separate from the presets flag under
			// userrights.
			w.WriteStartElement("presets");
			w.WriteEndElement();
			w.WriteEndElement();

			//user rights
			w.WriteStartElement("userrights");
			w.WriteElementString("aviexport", _exportAvi ? "yes" : "no");
			w.WriteElementString("jpegexport", _exportJpeg ? "yes" : "no");
			w.WriteElementString("live", _live ? "yes" : "no");
			w.WriteElementString("browse", _browse ? "yes" : "no");
			w.WriteElementString("ptz", _ptz ? "yes" : "no");
			w.WriteElementString("outputs", "yes");
			w.WriteElementString("presets", _presets ? "yes" : "no");
			w.WriteEndElement();

			w.WriteEndElement();

			w.WriteEndDocument();
			w.Flush();

			ms.Position = 0;
			XmlDocument doc = new XmlDocument();
			doc.Load(ms);

			return doc;
		}
	}
}
