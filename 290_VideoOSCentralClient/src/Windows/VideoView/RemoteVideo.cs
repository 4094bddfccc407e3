/*
 * Holds camera connection settings and turns a device's name, id, host, port and an optional
 * property table into XML configuration documents for a camera or an audio device.
 * DeviceXMLgenerator captures all inputs in its constructor and derives PTZ and preset flags from
 * the property table. Each Build method then writes one document with an XmlTextWriter into a
 * MemoryStream, rewinds the stream and parses it back into an XmlDocument. The security token
 * passed to each Build call is URL-encoded into a connectparam query string next to the device
 * guid. CameraConfig is a separate field holder with no behaviour of its own.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;

namespace VideoOS.Central.Client.Windows.VideoView
{
    /// <summary>
    /// Plain field bag; nothing in this class reads or validates the values, the properties table
    /// included.
    /// </summary>
    internal class CameraConfig
    {
        internal string Name;
        internal Guid DeviceGuid;
        internal string DeviceId;
        internal string LoginUrl;
        internal string ViewUrl;
        internal string Username;
        internal string password;
        internal bool XMLconnect;
        internal System.Collections.Hashtable properties;
    }
    internal class DeviceXMLgenerator
    {
        private string _name;
        private Guid _deviceId;
        private string _host;
        private string _port;
        private bool _exportAvi;
        private bool _exportJpeg;
        /// <summary>
        /// Live and browse rights start as granted and nothing in this class changes them, so both
        /// documents render them as yes.
        /// </summary>
        private bool _live = true;
        private bool _browse = true;
        private bool _ptz;
        private bool _presets;
        private string _pan = "";
        private string _tilt = "";
        private string _zoom = "";  
        private string _ptzScaleZoom = "no";
        private string _ptzCenter = "no";
        private string _ptzRectangle = "no";
        private string _presetValues = "";

        public DeviceXMLgenerator(string name, Guid id, string host, string port, System.Collections.Hashtable properties)
        {
            _name = name;
            _deviceId = id;
            _host = host;
            _port = port;
   
            // With a null table every field keeps its initializer: no PTZ, no presets, and
            // scale-zoom and center set to "no". With a non-null table, missing keys yield null
            // through the as-casts, which later suppresses those elements.
            if (properties != null)
            {
                // This only tests for presence, so any non-null value under presets turns presets
                // on, even one that is not a string.
                _presets = properties["presets"] != null;
                _pan = properties["pan"] as string;
                _tilt = properties["tilt"] as string;
                _zoom = properties["zoom"] as string;
                // PTZ counts as available when at least one of pan, tilt or zoom is a non-empty
                // string, so a non-empty pan alone is enough to set it.
                _ptz = 
                    !String.IsNullOrEmpty(_pan) ||
                    !String.IsNullOrEmpty(_tilt) ||
                    !String.IsNullOrEmpty(_zoom);
                _ptzScaleZoom = properties["ptzscalezoom"] as string;
                _ptzCenter = properties["ptzcenter"] as string;
                _presetValues = properties["presets"] as string;
            }
        }

        /// <summary>
        /// Builds an audiodevice document with guid, display name, host, port, connectparam and
        /// live/browse rights; unlike the camera document it has no PTZ or export sections.
        /// </summary>
        public XmlDocument BuildMicrophoneConfigurationXml(string securityToken)
        {
            MemoryStream mem = new MemoryStream();
            XmlTextWriter xmlOut = new XmlTextWriter(mem, Encoding.UTF8);
            xmlOut.WriteStartDocument(true);
            xmlOut.WriteStartElement("audiodevice");

            xmlOut.WriteElementString("guid", _deviceId.ToString());
            xmlOut.WriteElementString("displayname", _name);
            xmlOut.WriteElementString("hostname", _host);
            xmlOut.WriteElementString("port", _port);

            // For example, the token "a b+c" becomes connectiontoken=a+b%2bc, so characters inside
            // the token cannot break the query string apart.
            string connectparam = String.Format(
                "id={0}&connectiontoken={1}",
                _deviceId.ToString(),
                HttpUtility.UrlEncode(securityToken));

            xmlOut.WriteElementString("connectparam", connectparam);

            xmlOut.WriteStartElement("userrights");
            xmlOut.WriteElementString("live", _live ? "yes" : "no");
            xmlOut.WriteElementString("browse", _browse ? "yes" : "no");
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
            xmlOut.WriteEndDocument();
            // Flush pushes the writer's buffered bytes into the stream; without it Load could see
            // a truncated document.
            xmlOut.Flush();

            // Rewind so Load reads from the first byte rather than from the end, where the writer
            // left the stream.
            mem.Position = 0;

            XmlDocument doc = new XmlDocument();
            doc.Load(mem);

            return doc;
        }

        public XmlDocument BuildCameraConfigurationXml(string securityToken)
        {
            MemoryStream mem = new MemoryStream();
            XmlTextWriter xmlOut = new XmlTextWriter(mem, Encoding.UTF8);
            xmlOut.WriteStartDocument(true);
            xmlOut.WriteStartElement("camera");
            // The display name, not the guid, goes into the cameraid attribute.
            xmlOut.WriteAttributeString("cameraid", _name);
            
            xmlOut.WriteElementString("guid", _deviceId.ToString());
            xmlOut.WriteElementString("hostname", _host);
            xmlOut.WriteElementString("port", _port);

            string connectparam = String.Format(
                "id={0}&connectiontoken={1}",
                _deviceId.ToString(),
                HttpUtility.UrlEncode(securityToken));

            xmlOut.WriteElementString("connectparam", connectparam);

            xmlOut.WriteStartElement("ipix");
            xmlOut.WriteElementString("enabled", "no");
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("ptz");

            // When PTZ is on, only non-empty values are emitted, so missing center or scale-zoom
            // keys just leave those elements out; ptzrectangle always comes from its "no"
            // initializer.
            if (_ptz)
            {
                if (!String.IsNullOrEmpty(_pan))
                    xmlOut.WriteElementString("pan", _pan);
                if (!String.IsNullOrEmpty(_tilt))
                    xmlOut.WriteElementString("tilt", _tilt);
                if (!String.IsNullOrEmpty(_zoom))
                    xmlOut.WriteElementString("zoom", _zoom);
                if (!String.IsNullOrEmpty(_ptzCenter))
                    xmlOut.WriteElementString("ptzcenter", _ptzCenter);
                if (!String.IsNullOrEmpty(_ptzScaleZoom))
                    xmlOut.WriteElementString("ptzscalezoom", _ptzScaleZoom);
                if (!String.IsNullOrEmpty(_ptzRectangle))
                    xmlOut.WriteElementString("ptzrectangle", _ptzRectangle);
            }
            else
            {
                // Without PTZ every capability is spelled out as none or no, including
                // ptzjoystick, which the PTZ branch never writes.
                xmlOut.WriteElementString("pan", "none");
                xmlOut.WriteElementString("tilt", "none");
                xmlOut.WriteElementString("zoom", "none");
                xmlOut.WriteElementString("ptzcenter", "no");
                xmlOut.WriteElementString("ptzscalezoom", "no");
                xmlOut.WriteElementString("ptzrectangle", "no");
                xmlOut.WriteElementString("ptzjoystick", "no");
            }

            // The preset value is written as raw markup, unescaped; it lands directly inside the
            // ptz element.
            if (_presets)
                xmlOut.WriteRaw(_presetValues);
            else
            {
                // With presets off, an empty presets element is written in place of the raw preset
                // markup.
                xmlOut.WriteStartElement("presets");
                xmlOut.WriteEndElement();
            }

            xmlOut.WriteStartElement("userrights");
            xmlOut.WriteElementString("aviexport", _exportAvi ? "yes" : "no");
            xmlOut.WriteElementString("jpegexport", _exportJpeg ? "yes" : "no");
            xmlOut.WriteElementString("live", _live ? "yes" : "no");
            xmlOut.WriteElementString("browse", _browse ? "yes" : "no");

            // This ptz is the right flag inside userrights, distinct from the outer ptz capability
            // element.
            xmlOut.WriteElementString("ptz", _ptz ? "yes" : "no");
            xmlOut.WriteElementString("outputs", "yes");
            xmlOut.WriteElementString("presets", _presets ? "yes" : "no");
            xmlOut.WriteEndElement();

            // This closes the ptz element opened earlier, so userrights ends up nested inside ptz;
            // WriteEndDocument then closes camera.
            xmlOut.WriteEndElement();
            xmlOut.WriteEndDocument();
            xmlOut.Flush();

            mem.Position = 0;

            XmlDocument doc = new XmlDocument();
            doc.Load(mem);

            return doc;
        }
    }
}
