using System;
using System.Globalization;
using System.Xml;

namespace VideoOS.AVIExporterClient
{
    /// <summary>
    /// Where the overlay image stands vertically: 1 for top, 0 for bottom.
    /// </summary>
    public enum VerticalOverlayPosition
    {
        Bottom = 0,
        Top = 1,
    }

    /// <summary>
    /// Where the overlay image stands horizontally: 1 for left, 0 for right.
    /// </summary>
    public enum HorizontalOverlayPosition
    {
        Right = 0,
        Left = 1,
    }

    /// <summary>
    /// What the exporting user may do with an audio device's media.
    /// </summary>
    public class UserRights
    {
        public bool Playback;
        public bool Export;

        public UserRights(bool playback, bool export)
        {
            Playback = playback;
            Export = export;
        }
    }

    /// <summary>
    /// What the exporting user may do with a camera's media, in the order that the callers pass them.
    /// </summary>
    public class CameraUserRights : UserRights
    {
        public bool Live;
        public bool Ptz;
        public bool Browse;
        public bool ExportJpeg;
        public bool ExportAvi;

        public CameraUserRights(bool playback, bool export, bool live, bool browse, bool ptz, bool exportAvi, bool exportJpeg)
            : base(playback, export)
        {
            Live = live;
            Browse = browse;
            Ptz = ptz;
            ExportAvi = exportAvi;
            ExportJpeg = exportJpeg;
        }
    }

    /// <summary>
    /// The connection of one audio device to its recording server (or its exported database) for an export.
    /// </summary>
    public class AudioDeviceConfiguration
    {
        public Uri ServerUri;
        public Guid DeviceId;
        public string Token;
        public string DatabaseXml;
        public DateTime StartTime;
        public DateTime EndTime;
        public string Name;
        public UserRights Rights;

        public AudioDeviceConfiguration(Uri serverUri, Guid deviceId, string token, string databaseXml, DateTime startTime, DateTime endTime, string name, UserRights rights)
        {
            ServerUri = serverUri;
            DeviceId = deviceId;
            Token = token;
            DatabaseXml = databaseXml;
            StartTime = startTime;
            EndTime = endTime;
            Name = name;
            Rights = rights;
        }

        /// <summary>
        /// The device document that the audio player connects by: the camera document's connection elements under
        /// an "audio" root (the player is native and not in the tree: its own root name is not known here).
        /// </summary>
        public XmlDocument CreateDeviceXml()
        {
            return DeviceXml.Create("audio", ServerUri, DeviceId, null, Token, DatabaseXml);
        }
    }

    /// <summary>
    /// The connection of one camera to its recording server (or its exported database) for an export,
    /// with its Ipix, panoramic lens and PTZ settings where the camera has them.
    /// </summary>
    public class CameraConfiguration
    {
        public Uri ServerUri;
        public Guid DeviceId;
        public Guid? StreamId;
        public string Token;
        public string DatabaseXml;
        public DateTime StartTime;
        public DateTime EndTime;
        public string Name;
        public double MaxFps;
        public CameraUserRights Rights;
        public IpixConfiguration IpixConfiguration;
        public PanoramicLensConfiguration PanoramicLensConfiguration;
        public PtzConfiguration PtzConfiguration;

        public CameraConfiguration(Uri serverUri, Guid deviceId, Guid? streamId, string token, string databaseXml, DateTime startTime, DateTime endTime,
            string name, double maxFps, CameraUserRights rights, IpixConfiguration ipixConfiguration, PanoramicLensConfiguration panoramicLensConfiguration,
            PtzConfiguration ptzConfiguration)
        {
            ServerUri = serverUri;
            DeviceId = deviceId;
            StreamId = streamId;
            Token = token;
            DatabaseXml = databaseXml;
            StartTime = startTime;
            EndTime = endTime;
            Name = name;
            MaxFps = maxFps;
            Rights = rights;
            IpixConfiguration = ipixConfiguration;
            PanoramicLensConfiguration = panoramicLensConfiguration;
            PtzConfiguration = ptzConfiguration;
        }

        /// <summary>
        /// The camera document that the client's image viewers connect by: /camera with serveruri, guid, connectparam
        /// ("streamid=...&amp;" when a stream is chosen, then "connectiontoken=..." last), the database's toolkit source
        /// (offline cameras), and the ipix and panoramiclens blocks in the camera node's schema. The PTZ settings and
        /// Ipix presets are the encoder's alone: no reader of their elements is in the tree, so they are not written.
        /// </summary>
        public XmlDocument CreateDeviceXml()
        {
            var document = DeviceXml.Create("camera", ServerUri, DeviceId, StreamId, Token, DatabaseXml);
            var camera = document.DocumentElement;
            if (IpixConfiguration != null)
            {
                var ipix = DeviceXml.Add(camera, "ipix", null);
                DeviceXml.Add(ipix, "enabled", "yes");
                if (IpixConfiguration.HemisphereConfig != null)
                {
                    var hemisphere = DeviceXml.Add(ipix, "hemisphere", null);
                    DeviceXml.Add(hemisphere, "radiusx", DeviceXml.Number(IpixConfiguration.HemisphereConfig.RadiusX));
                    DeviceXml.Add(hemisphere, "radiusy", DeviceXml.Number(IpixConfiguration.HemisphereConfig.RadiusY));
                    DeviceXml.Add(hemisphere, "centerx", DeviceXml.Number(IpixConfiguration.HemisphereConfig.CenterX));
                    DeviceXml.Add(hemisphere, "centery", DeviceXml.Number(IpixConfiguration.HemisphereConfig.CenterY));
                }
                DeviceXml.Add(ipix, "ceilingmount", IpixConfiguration.CeilingMounted ? "yes" : "no");
                if (IpixConfiguration.HomePositionConfig != null)
                {
                    var home = DeviceXml.Add(ipix, "homeposistion", null);
                    DeviceXml.Add(home, "pan", DeviceXml.Number(IpixConfiguration.HomePositionConfig.Pan));
                    DeviceXml.Add(home, "tilt", DeviceXml.Number(IpixConfiguration.HomePositionConfig.Tilt));
                    DeviceXml.Add(home, "zoom", DeviceXml.Number(IpixConfiguration.HomePositionConfig.Zoom));
                }
            }
            if (PanoramicLensConfiguration != null)
            {
                var lens = DeviceXml.Add(camera, "panoramiclens", null);
                DeviceXml.Add(lens, "enabled", "yes");
                if (PanoramicLensConfiguration.Type == PanoramicLensConfiguration.LensType.Immervision)
                {
                    DeviceXml.Add(lens, "type", "immervision");
                }
                DeviceXml.Add(lens, "cameramount", PanoramicLensConfiguration.Mount == PanoramicLensConfiguration.MountType.Floor ? "ground"
                    : PanoramicLensConfiguration.Mount == PanoramicLensConfiguration.MountType.Wall ? "wall" : "ceiling");
                var immerVision = PanoramicLensConfiguration.ImmerVisionCfg;
                if (immerVision != null)
                {
                    var profile = DeviceXml.Add(DeviceXml.Add(lens, "immervision", null), "lensprofile", null);
                    DeviceXml.Add(profile, "rpl", immerVision.LensProfileRpl);
                    DeviceXml.Add(profile, "name", immerVision.LensProfileName);
                    DeviceXml.Add(profile, "data", immerVision.LensProfileData);
                    DeviceXml.Add(profile, "fovangle", DeviceXml.Number(immerVision.LensProfileFieldOfView));
                }
            }
            return document;
        }
    }

    /// <summary>
    /// One camera's span in a sequence export, with the text laid over it.
    /// </summary>
    public class VideoExportConfiguration
    {
        public CameraConfiguration Camera;
        public DateTime BeginTime;
        public DateTime EndTime;
        public string OverlayText;

        public VideoExportConfiguration(CameraConfiguration camera, DateTime beginTime, DateTime endTime, string overlayText)
        {
            Camera = camera;
            BeginTime = beginTime;
            EndTime = endTime;
            OverlayText = overlayText;
        }

        /// <summary>
        /// The video connection of a camera, without a time span or overlay text (the client's clip exporter).
        /// </summary>
        public VideoExportConfiguration(CameraConfiguration camera)
        {
            Camera = camera;
        }

        /// <summary>
        /// The camera's connection, under the name the client's clip exporter reads and sets it by.
        /// </summary>
        public CameraConfiguration Configuration
        {
            get { return Camera; }
            set { Camera = value; }
        }
    }

    /// <summary>
    /// Writes the connection elements of a device document.
    /// </summary>
    internal static class DeviceXml
    {
        internal static XmlDocument Create(string root, Uri serverUri, Guid deviceId, Guid? streamId, string token, string databaseXml)
        {
            var document = new XmlDocument();
            var device = document.AppendChild(document.CreateElement(root));
            Add(device, "serveruri", serverUri?.ToString());
            Add(device, "guid", deviceId.ToString());
            Add(device, "connectparam", (streamId.HasValue ? "streamid=" + streamId.Value + "&" : string.Empty) + "connectiontoken=" + token);
            if (!string.IsNullOrEmpty(databaseXml))
            {
                var toolkit = new XmlDocument();
                toolkit.LoadXml(databaseXml);
                device.AppendChild(document.ImportNode(toolkit.DocumentElement, true));
            }
            return document;
        }

        internal static XmlNode Add(XmlNode parent, string name, string text)
        {
            var element = parent.OwnerDocument.CreateElement(name);
            if (text != null)
            {
                element.InnerText = text;
            }
            return parent.AppendChild(element);
        }

        internal static string Number(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
