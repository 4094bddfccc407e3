/*
 * Presents a camera that is read from a database export rather than a live device. It answers most
 * camera queries with fixed values, empty results or exceptions. Security grants are built once in
 * the constructor. Audio and metadata devices are found through the device mappings held by the
 * shared ISystemInfo. ConfigurationXml turns DatabasePath, DBExportName, IsEncrypted and the
 * system info's hostname, password and token into a toolkit configuration document. Set those
 * properties before asking for the XML, because it reads them at build time.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;
using VideoOS.Platform.Util;
using VideoOS.Utilities.Xml;
using SequenceType = VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceType;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Hostname, token, password and device mappings come from ISystemInfo on each call, not from
    /// copies taken at construction.
    /// </summary>
    internal class CameraInFile : ICamera, IStreamDevice, IDevice, IDeviceInFile
    {
        /// <summary>
        /// Holds the system information
        /// </summary>
        private readonly ISystemInfo _systemInfo;
        /// <summary>
        /// Built once and returned by CameraAccess, so every caller shares the same grants: browse,
        /// sequences and AVI, JPEG and database export.
        /// </summary>
        private readonly CameraSecurity _cameraSecurity;
        /// <summary>
        /// Becomes the table name in the configuration XML; when null or empty, the Guid string is
        /// used instead.
        /// </summary>
        private readonly string _dbExportName;

        internal CameraInFile(ISystemInfo systemInfo, IRecorder recorder, Guid guid, string name, string dbExportName, bool isEncrypted)
        {
            _systemInfo = systemInfo;
            Recorder = recorder;
            Guid = guid;
            Name = name;
            _dbExportName = dbExportName;
            IsEncrypted = isEncrypted;
            _cameraSecurity = new CameraSecurity(new CameraSecurityInfo
            {
                Browse = true,
                ExportAvi = true,
                ExportDatabase = true,
                GetSequences = true,
                ExportJpeg = true,
                PtzSecurity = new PtzSecurityInfo(),
            });
        }

        /// <summary>
        /// Gets or sets the database path.
        /// </summary>
        /// <value>The database path.</value>
        public string DatabasePath { get; set; }

        /// <summary>
        /// Gets or sets the archive path.
        /// </summary>
        /// <value>The archive path.</value>
        public string ArchivePath { get; set; }

        /// <summary>
        /// Gets or sets the camera path.
        /// </summary>
        /// <value>The camera path.</value>
        public string CameraPath { get; set; }

        /// <summary>
        /// Determines whether the database is encrypted.
        /// </summary>
        /// <value><c>true</c> if this instance is encrypted; otherwise, <c>false</c>.</value>
        public bool IsEncrypted { get; set; }
       
        public string DBExportName { get { return _dbExportName; } }

        #region IDevice
        public ISystemInfo SystemInfo { get { return _systemInfo; } }

        /// <summary>
        /// Recomputed from Guid on each read, so changing Guid also changes the guid element and
        /// connectparam in the configuration XML.
        /// </summary>
        public string Id { get { return Guid.ToString(); } }

        public Guid Guid { get; set; }

        public string Name { get; set; }

        public IRecorder Recorder { get; set; }

        public bool Disabled { get; set; }

        public PositioningInformation PositioningInformation { get { return null;  } }

        /// <summary>
        /// A new empty collection is returned on each read, so changes made to it are not kept.
        /// </summary>
        public UserDefinedEventCollection Events { get { return new UserDefinedEventCollection(); } }

        public Ptz PtzSettings
        {
            // Like Events, a fresh default object on each read; edits to it are lost.
            get { return new Ptz(new PtzInfo()); }
        }

        /// <summary>
        /// Taken from the shared server identity; it is also the bank path fallback when
        /// DatabasePath is empty.
        /// </summary>
        public string HostName { get { return _systemInfo.ServerId.ServerHostname; } }

        public int Channel { get { return 0; } }

        public string Shortcut { get { return "";  } }

        public IMicrophone Microphone
        {
            get
            {
                // Missing configuration, mappings or microphone table gives null instead of an
                // exception.
                if (_systemInfo.ConfigurationInfo == null || _systemInfo.ConfigurationInfo.DeviceMappings == null || _systemInfo.Microphones == null)
                    return null;
                // Keeps mappings where this camera is DeviceA and DeviceB is a known microphone.
                // For example, a mapping (this camera, M1) with M1 in Microphones selects M1,
                // while a mapping to an unknown id is dropped.
                var dm = _systemInfo.ConfigurationInfo.DeviceMappings.
                    Where(dmi => dmi != null).
                    Where(dmi => dmi.DeviceA == Guid).
                    Where(dmi => _systemInfo.Microphones.ContainsKey(dmi.DeviceB));
                var ms = dm.Select(dmi => _systemInfo.Microphones[dmi.DeviceB]);
                // FirstOrDefault gives the first matching microphone in mapping order, or null
                // when no mapping matches.
                return ms == null ? null : ms.FirstOrDefault();
            }
            // Assigned values are discarded; the getter always derives the microphone from the
            // mappings.
            set
            {
            }
        }

        public Speaker Speaker
        {
            get
            {
                // Same guard as Microphone: missing data yields null.
                if (_systemInfo.ConfigurationInfo == null || _systemInfo.ConfigurationInfo.DeviceMappings == null || _systemInfo.Speakers == null)
                    return null;
                // Same filter as Microphone, with DeviceB looked up in Speakers; the first match
                // wins and none gives null.
                var dm = _systemInfo.ConfigurationInfo.DeviceMappings.
                    Where(dmi => dmi != null).
                    Where(dmi => dmi.DeviceA == Guid).
                    Where(dmi => _systemInfo.Speakers.ContainsKey(dmi.DeviceB));
                var ms = dm.Select(dmi => _systemInfo.Speakers[dmi.DeviceB]);
                return ms == null ? null : ms.FirstOrDefault();
            }
        }

        public System.Collections.Generic.IEnumerable<IMetadataDevice> RelatedMetadataDevices
        {
            get
            {
                // Missing data yields an empty sequence rather than null, so callers can enumerate
                // without checking.
                if (_systemInfo.ConfigurationInfo == null || _systemInfo.ConfigurationInfo.DeviceMappings == null || _systemInfo.MetadataDevices == null)
                    return Enumerable.Empty<IMetadataDevice>();
                var dm = _systemInfo.ConfigurationInfo.DeviceMappings.
                    Where(dmi => dmi != null).
                    Where(dmi => dmi.DeviceA == Guid).
                    Where(dmi => _systemInfo.MetadataDevices.ContainsKey(dmi.DeviceB));
                // The query is lazy: it reads the mappings when enumerated, and a DeviceB mapped
                // twice appears twice.
                return dm.Select(dmi => _systemInfo.MetadataDevices[dmi.DeviceB]);
            }
        }

        public OutputDeviceCollection Outputs { get { return null; } }

        /// <summary>
        /// streamId is not used; the current session token is placed into connectparam.
        /// </summary>
        public XmlDocument ConfigurationXml(Guid streamId)
        {
            return BuildCameraConfigurationXml(_systemInfo.Token);
        }

        #endregion

        #region ICamera

        public PresetCollection Presets
        {
            get
            {
                // A new collection is built on each access from this camera and the system info.
                return new PresetCollection(this, _systemInfo);
           }
         }

        public CameraSecurity CameraAccess { get { return _cameraSecurity; } }

        #endregion

        public bool MulticastEnabled { get { return false;  } }

        public bool Browsable { get { return false; } }

        public SequenceType[] GetSequenceTypes()
        {
            // Returns null, unlike GetStreamTypes, which returns an empty array; callers must
            // check for null here.
            return null;
        }

        public VideoOS.Platform.Util.StreamType[] GetStreamTypes()
        {
            return new StreamType[0];
        }

        /// <summary>
        /// All arguments are ignored and an empty collection is returned.
        /// </summary>
        public SequenceCollection GetSequenceAtTimeMinutes(DateTime Time, TimeSpan minutesBefore, int maxCountBefore, TimeSpan minutesAfter, int maxCountAfter, Guid seqType)
        {
            return new SequenceCollection();
        }

        public void MoveToPreset(string presetName)
        {
            throw new System.NotImplementedException();
        }

        public void PtzMoveRelative(PtzMoveRelativeTypes moveRelative)
        {
            throw new System.NotImplementedException();
        }

        public void PtzMoveRelative(PtzMoveRelativeTypes moveRelative, double speed, double step)
        {
            throw new System.NotImplementedException();
        }

        public void PtzMoveAbsolute(double pan, double tilt, double zoom)
        {
            throw new System.NotImplementedException();
        }

        public void PtzMoveAbsolute(PTZArgs ptzArgs)
        {
            throw new System.NotImplementedException();
        }

        public PTZArgs PtzGetAbsolutePosition()
        {
            throw new System.NotImplementedException();
        }

        public void PtzMoveHome()
        {
            throw new System.NotImplementedException();
        }

        public void PtzMoveStart(PTZArgs ptzArgs)
        {
            throw new System.NotImplementedException();
        }

        public void PtzAuxOn(int auxNumber)
        {
            throw new System.NotImplementedException();
        }

        public void PtzAuxOff(int auxNumber)
        {
            throw new System.NotImplementedException();
        }

        public void PtzMoveStop()
        {
            throw new System.NotImplementedException();
        }

        public void PtzCenter(double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
            throw new System.NotImplementedException();
        }

        public void PtzRectangle(double refWidth, double refHeight, double left, double top, double bottom,
            double right)
        {
            // Returns without doing anything, so no exception reaches the caller.
            return;
        }

        public bool IpixEnabled { get { return false; } }

        public bool EdgeSupported { get { return false; } }

        public PanoramicLens PanoramicLens { get { return new PanoramicLens(new PanoramicLensInfo()); } }

        public ITrackInfo[] Tracks { get { return new ITrackInfo[0]{}; } }

        public string GetIpixData()
        {
            return "";
        }

        public string GetPanoramicLensData()
        {
            return "";
        }

        public string GetPanoramicLensDataForXpco()
        {
            return "";
        }

        public XmlDocument GetToolkitConfigurationXml(Guid streamId)
        {
            throw new NotImplementedException();
        }

        #region Private methods

        /// <summary>
        /// Builds the camera configuration XML.
        /// </summary>
        /// <returns>XML Document</returns>
        private XmlDocument BuildCameraConfigurationXml(string securityToken)
        {
            // The XML is written into memory and then loaded back as an XmlDocument.
            using (MemoryStream stream = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                // The argument true writes standalone="yes" in the declaration.
                writer.WriteStartDocument(true);
                writer.WriteStartElement("camera");
                writer.WriteAttributeString("cameraid", Name);

                // start toolkit element
                writer.WriteStartElement("toolkit");
                writer.WriteAttributeString("type", "source");
                writer.WriteElementString("provider", "mpms");

                // start config element
                writer.WriteStartElement("config");
                writer.WriteStartElement("table");
                writer.WriteAttributeString("include_archives", "yes");
                // With DBExportName "Cam1Export" the table name is "Cam1Export"; with it empty,
                // the name is the Guid string.
                writer.WriteElementString("name", String.IsNullOrEmpty(this.DBExportName) ? this.Guid.ToString() : this.DBExportName);
                writer.WriteStartElement("bank");
                // An empty DatabasePath falls back to the server hostname as the bank path.
                if (String.IsNullOrEmpty(this.DatabasePath))
                    writer.WriteElementString("path", this._systemInfo.ServerId.ServerHostname);
                else
                    writer.WriteElementString("path", this.DatabasePath);
                // An authorization block is written only for encrypted databases.
                // NetworkCredential's Password gives the plain string of the system password.
                if (this.IsEncrypted)
                {
                    writer.WriteStartElement("authorization");
                    writer.WriteAttributeString("method", "anonymous");
                    writer.WriteElementString("password", new NetworkCredential(string.Empty,
                        _systemInfo.Password).Password);
                    writer.WriteEndElement();
                }
                // These two calls close bank and then table, in nesting order, before config is
                // closed.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement(); // config

                writer.WriteEndElement(); // toolkit

                writer.WriteElementString("guid", this.Id);
                writer.WriteElementString("hostname", this.HostName);

                writer.WriteElementString("port", "80");
                // For example, Guid 1b2c… and token T produce "id=1b2c…&connectiontoken=T".
                string param = string.Format("id={0}&connectiontoken={1}", Id, securityToken);
                writer.WriteElementString("connectparam", param);
                // start ptz element
                writer.WriteStartElement("ptz");
                writer.WriteElementString("pan", "none");
                writer.WriteElementString("tilt", "none");
                writer.WriteElementString("zoom", "none");
                writer.WriteElementString("ptzcenter", "no");
                writer.WriteElementString("ptzscalezoom", "no");
                writer.WriteElementString("ptzrectangle", "no");
                writer.WriteElementString("ptzjoystick", "no");
                writer.WriteEndElement(); // ptz
                // start presets element
                writer.WriteStartElement("presets");
                writer.WriteEndElement();
                // start userrights element
                writer.WriteStartElement("userrights");
                writer.WriteElementString("aviexport", "yes");
                writer.WriteElementString("jpegexport", "yes");
                writer.WriteElementString("live", "no");
                writer.WriteElementString("browse", "yes");
                writer.WriteElementString("ptz", "no");
                writer.WriteElementString("outputs", "no");
                writer.WriteElementString("presets", "no");
                writer.WriteEndElement(); // userrights
                writer.WriteEndElement(); // camera
                writer.WriteEndDocument();
                // Flush pushes buffered output into the stream, and the rewind lets the loader
                // read from the first byte.
                writer.Flush();
                stream.Position = 0;
                XmlDocument doc = SafeXmlDocument.LoadMemoryStream(stream);
                return doc;
            }
        }

        #endregion
    }
}
