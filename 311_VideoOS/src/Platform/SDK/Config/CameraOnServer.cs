/*
 * Wraps one camera's configuration record as an ICamera tied to the recording server that hosts
 * it. Streams, rights and lens settings are read from the camera info on each access. Related
 * microphones, speakers, metadata devices and outputs are found by filtering the system's device
 * mappings for this camera and looking the ids up in the system info's dictionaries. Sequence
 * queries and PTZ commands are forwarded to the recorder, always passing true so that failures
 * surface as exceptions. ConfigurationXml builds the viewer document around the toolkit source
 * document, then adds the recorder's host, port, connection token and the user's rights.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.Util;
using VideoOS.Utilities.Xml;
using SequenceType = VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceType;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A camera of a recording server, made from the configuration's camera information: its streams,
    /// rights, PTZ settings and presets, the devices mapped to it, and the camera and toolkit configuration
    /// (the recorder's image server with the system's token) that viewers connect with. Sequences and PTZ
    /// go through its recorder.
    /// </summary>
    internal class CameraOnServer : ICamera
    {
        /// <summary>
        /// Read on every access to the related-device properties, and the source of the token
        /// written into both XML documents.
        /// </summary>
        private readonly ISystemInfo _systemInfo;
        /// <summary>
        /// Backs every pass-through property; only Guid, Name and PositioningInformation are copied
        /// out of it at construction.
        /// </summary>
        private readonly ICameraInfo _cameraInfo;
        /// <summary>
        /// Cache behind CameraAccess, filled on first read.
        /// </summary>
        private CameraSecurity _cameraSecurity;
        /// <summary>
        /// Microphone assigned through the setter; while it is null the getter falls back to the
        /// device mappings.
        /// </summary>
        private IMicrophone _microphone;

        /// <summary>
        /// Guid and Name are copied here and can be reassigned later, so a changed Guid also
        /// changes Id and which mappings MappedDevices matches, while info-backed properties such
        /// as Channel and Tracks always reflect the current camera info.
        /// </summary>
        internal CameraOnServer(ISystemInfo systemInfo, IRecorder recorder, ICameraInfo cameraInfo)
        {
            _systemInfo = systemInfo;
            _cameraInfo = cameraInfo;
            Recorder = recorder;
            Guid = cameraInfo.DeviceId;
            Name = cameraInfo.Name;
            PositioningInformation = new PositioningInformation(cameraInfo.GisPoint, cameraInfo.CoverageDirection, cameraInfo.CoverageDepth, cameraInfo.CoverageFieldOfView);
        }

        public ISystemInfo SystemInfo => _systemInfo;
        /// <summary>
        /// Uses Guid's default format (lowercase hex groups joined by hyphens), the same text
        /// written to the guid and device_id elements of the XML.
        /// </summary>
        public string Id => Guid.ToString();
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public bool Disabled { get; set; }
        public IRecorder Recorder { get; set; }
        public string DBExportName => null;
        public PositioningInformation PositioningInformation { get; }
        public bool IsEncrypted { get; set; }
        public int Channel => _cameraInfo.DeviceIndex;
        public string Shortcut => _cameraInfo.Shortcut;
        public ITrackInfo[] Tracks => _cameraInfo.Tracks;
        public bool MulticastEnabled => _cameraInfo.MulticastEnabled;
        public bool Browsable => _cameraInfo.BrowsableStream;
        public bool EdgeSupported => _cameraInfo.EdgeStorageSupported;
        /// <summary>
        /// A camera info without fisheye settings reports false instead of failing on the null
        /// settings.
        /// </summary>
        public bool IpixEnabled => _cameraInfo.IpixSettings != null && _cameraInfo.IpixSettings.IpixEnabled;
        /// <summary>
        /// Each read builds a new wrapper over the camera info rather than returning a shared
        /// instance.
        /// </summary>
        public Ptz PtzSettings => new Ptz(_cameraInfo.PtzSettings);
        public PanoramicLens PanoramicLens => new PanoramicLens(_cameraInfo.PanoramicLensSettings);
        public PresetCollection Presets => new PresetCollection(this, _systemInfo);

        public CameraSecurity CameraAccess
        {
            // Created once from the camera info's security record and reused, so every later read
            // returns that same object.
            get { return _cameraSecurity ?? (_cameraSecurity = new CameraSecurity(_cameraInfo.CameraSecurity)); }
        }

        /// <summary>
        /// No event of the configuration belongs to a single camera.
        /// </summary>
        public UserDefinedEventCollection Events => new UserDefinedEventCollection();

        /// <summary>
        /// The devices mapped to this camera (the configuration's device mappings with this camera as DeviceA)
        /// that the system holds.
        /// </summary>
        private IEnumerable<Guid> MappedDevices
        {
            get
            {
                var mappings = _systemInfo.ConfigurationInfo?.DeviceMappings;
                if (mappings == null)
                    return Enumerable.Empty<Guid>();
                // The query runs lazily each time it is enumerated; null mappings are skipped,
                // only mappings with this camera on the DeviceA side count, and a device mapped
                // twice is yielded twice.
                return mappings.Where(m => m != null && m.DeviceA == Guid).Select(m => m.DeviceB);
            }
        }

        /// <summary>
        /// The microphone set on the camera, else the first one mapped to it.
        /// </summary>
        public IMicrophone Microphone
        {
            get
            {
                // An assigned microphone always wins; with none assigned and no microphone
                // dictionary in the system info, the result is null.
                if (_microphone != null || _systemInfo.Microphones == null)
                    return _microphone;
                // ContainsKey drops mapped ids that are not microphones, such as speakers or
                // outputs, before indexing, so the lookup cannot throw; the first match in mapping
                // order is returned, or null if none.
                return MappedDevices.Where(id => _systemInfo.Microphones.ContainsKey(id)).Select(id => _systemInfo.Microphones[id]).FirstOrDefault();
            }
            set { _microphone = value; }
        }

        public Speaker Speaker
        {
            get
            {
                // Unlike Microphone there is no assigned value: the speaker always comes from the
                // mappings, or is null.
                if (_systemInfo.Speakers == null)
                    return null;
                return MappedDevices.Where(id => _systemInfo.Speakers.ContainsKey(id)).Select(id => _systemInfo.Speakers[id]).FirstOrDefault();
            }
        }

        public IEnumerable<IMetadataDevice> RelatedMetadataDevices
        {
            get
            {
                if (_systemInfo.MetadataDevices == null)
                    return Enumerable.Empty<IMetadataDevice>();
                // Evaluated when the caller enumerates, and every mapped metadata device is
                // returned, not only the first.
                return MappedDevices.Where(id => _systemInfo.MetadataDevices.ContainsKey(id)).Select(id => _systemInfo.MetadataDevices[id]);
            }
        }

        public OutputDeviceCollection Outputs
        {
            get
            {
                // A new collection on every read, so adding to it changes neither the camera nor
                // the system info; it stays empty when the system has no output devices.
                var outputs = new OutputDeviceCollection();
                if (_systemInfo.OutputDevices != null)
                {
                    foreach (Guid id in MappedDevices.Where(id => _systemInfo.OutputDevices.ContainsKey(id)))
                        outputs.AddOutput(_systemInfo.OutputDevices[id]);
                }
                return outputs;
            }
        }

        public StreamType[] GetStreamTypes()
        {
            // A camera info with no streams yields an empty array; each stream's Default flag
            // becomes the string property "Default" with the value "Yes" or "No".
            return (_cameraInfo.Streams ?? new IStreamInfo[0]).Select(s => new StreamType
            {
                Id = s.StreamId,
                Name = s.Name,
                Properties = new Dictionary<string, string> { { "Default", s.Default ? "Yes" : "No" } }
            }).ToArray();
        }

        public SequenceType[] GetSequenceTypes()
        {
            return Recorder.GetSequenceTypes(Guid);
        }

        public SequenceCollection GetSequenceAtTimeMinutes(DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceType)
        {
            return Recorder.GetSequenceAtTimeMinutes(Guid, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, sequenceType);
        }

        public void MoveToPreset(string presetName)
        {
            // Sends the camera's id string with the preset name; true asks the recorder to throw
            // on failure, as every PTZ call in this class does.
            Recorder.MoveToPreset(Id, presetName, true);
        }

        public void PtzMoveAbsolute(double pan, double tilt, double zoom)
        {
            var ptzArgs = new PTZArgs();
            // The lower-case axis keys are what the PTZArgs overload passes on; for example (10,
            // -5, 1) becomes pan=10, tilt=-5, zoom=1.
            ptzArgs.Movement["pan"] = pan;
            ptzArgs.Movement["tilt"] = tilt;
            ptzArgs.Movement["zoom"] = zoom;
            PtzMoveAbsolute(ptzArgs);
        }

        public void PtzMoveAbsolute(PTZArgs ptzArgs)
        {
            Recorder.CameraPtzMoveActionAbsolute(this, ptzArgs, true);
        }

        public PTZArgs PtzGetAbsolutePosition()
        {
            return Recorder.PtzGetAbsolutePosition(this, true);
        }

        public void PtzMoveStart(PTZArgs ptzArgs)
        {
            // Unlike the absolute move, start hands the recorder only the camera's Guid, not the
            // camera object.
            Recorder.CameraPtzMoveStart(Guid, ptzArgs, true);
        }

        public void PtzAuxOn(int auxNumber)
        {
            Recorder.CameraPtzAuxOn(this, auxNumber, true);
        }

        public void PtzAuxOff(int auxNumber)
        {
            Recorder.CameraPtzAuxOff(this, auxNumber, true);
        }

        /// <summary>
        /// Relative, home, stop, centre and rectangle moves are sent through the device control's PTZ messages,
        /// not through the camera.
        /// </summary>
        public void PtzMoveRelative(PtzMoveRelativeTypes moveRelative)
        {
            throw new NotSupportedException("Relative PTZ moves are sent through the device control");
        }

        public void PtzMoveRelative(PtzMoveRelativeTypes moveRelative, double speed, double step)
        {
            PtzMoveRelative(moveRelative);
        }

        public void PtzMoveHome()
        {
            PtzMoveRelative(PtzMoveRelativeTypes.Home);
        }

        public void PtzMoveStop()
        {
            throw new NotSupportedException("PTZ stop is sent through the device control");
        }

        public void PtzCenter(double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
            throw new NotSupportedException("PTZ centre is sent through the device control");
        }

        public void PtzRectangle(double refWidth, double refHeight, double left, double top, double bottom, double right)
        {
            throw new NotSupportedException("PTZ rectangle is sent through the device control");
        }

        /// <summary>
        /// The fisheye settings are read from the item's PTZ and lens properties; no extra data is given.
        /// </summary>
        public string GetIpixData()
        {
            return "";
        }

        public string GetPanoramicLensData()
        {
            return PanoramicLens.ImmerVision?.LensProfileRpl ?? "";
        }

        public string GetPanoramicLensDataForXpco()
        {
            return GetPanoramicLensData();
        }

        /// <summary>
        /// The camera's configuration for a viewer: its toolkit source, where and how to connect, and the
        /// user's rights on it.
        /// </summary>
        public XmlDocument ConfigurationXml(Guid streamId)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Output goes into the memory stream as UTF-8, and WriteStartDocument(true) adds
                // an XML declaration marked standalone.
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("camera");
                // The cameraid attribute carries the display name, while the id goes into the guid
                // element; the attribute has to be written before any child content.
                writer.WriteAttributeString("cameraid", Name);
                // The toolkit document's root element is copied in raw, without its XML
                // declaration, as the first child of camera, so both documents name the same
                // server, device and stream.
                writer.WriteRaw(GetToolkitConfigurationXml(streamId).DocumentElement.OuterXml);
                writer.WriteElementString("guid", Id);
                writer.WriteElementString("hostname", Recorder.HostName);
                // Invariant culture keeps the port text independent of the current thread's
                // culture.
                writer.WriteElementString("port", Recorder.Port.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The token is URL-encoded so that characters such as & or = cannot split the
                // query-style string; a token a&b is written as a%26b, while the Guid id needs no
                // encoding.
                writer.WriteElementString("connectparam", string.Format("id={0}&connectiontoken={1}", Id, HttpUtility.UrlEncode(_systemInfo.Token)));
                writer.WriteStartElement("userrights");
                writer.WriteElementString("aviexport", CameraAccess.ExportAvi ? "yes" : "no");
                writer.WriteElementString("jpegexport", CameraAccess.ExportJpeg ? "yes" : "no");
                // With no security record in the camera info, live and browse default to yes; the
                // export and PTZ rights come from CameraAccess instead.
                writer.WriteElementString("live", _cameraInfo.CameraSecurity == null || _cameraInfo.CameraSecurity.Live ? "yes" : "no");
                writer.WriteElementString("browse", _cameraInfo.CameraSecurity == null || _cameraInfo.CameraSecurity.Browse ? "yes" : "no");
                writer.WriteElementString("ptz", CameraAccess.PtzSecurity.ManualControl ? "yes" : "no");
                writer.WriteElementString("presets", CameraAccess.PtzSecurity.PresetControl ? "yes" : "no");
                writer.WriteEndElement(); // userrights
                writer.WriteEndElement(); // camera
                writer.WriteEndDocument();
                // Flush pushes the writer's buffered output into the stream, and rewinding to 0
                // lets the loader read from the start; skipping either step leaves the loader an
                // incomplete or empty stream.
                writer.Flush();
                stream.Position = 0;
                return SafeXmlDocument.LoadMemoryStream(stream);
            }
        }

        /// <summary>
        /// The toolkit source of the camera: the recorder's image server, the camera and stream, and the
        /// system's token (updated under the "istoken" key).
        /// </summary>
        public XmlDocument GetToolkitConfigurationXml(Guid streamId)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("toolkit");
                writer.WriteAttributeString("type", "source");
                writer.WriteElementString("provider", "is");
                writer.WriteStartElement("config");
                writer.WriteElementString("media_type", "Video");
                writer.WriteElementString("server_uri", Recorder.ServerId.Uri.AbsoluteUri);
                writer.WriteElementString("device_id", Id);
                // An empty stream id writes no stream_id element at all, rather than an all-zero
                // id.
                if (streamId != Guid.Empty)
                    writer.WriteElementString("stream_id", streamId.ToString());
                writer.WriteStartElement("authorization");
                writer.WriteAttributeString("method", "token");
                writer.WriteStartElement("token");
                writer.WriteAttributeString("update_key", "istoken");
                // The token is written as element text, so the writer escapes any markup
                // characters in it.
                writer.WriteString(_systemInfo.Token);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement(); // config
                writer.WriteEndElement(); // toolkit
                writer.WriteEndDocument();
                writer.Flush();
                stream.Position = 0;
                return SafeXmlDocument.LoadMemoryStream(stream);
            }
        }
    }
}
