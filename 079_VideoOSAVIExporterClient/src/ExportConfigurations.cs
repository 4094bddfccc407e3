using System;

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
    }

    /// <summary>
    /// The connection of one camera to its recording server (or its exported database) for an export,
    /// with its lens and PTZ settings where the camera has them.
    /// </summary>
    public class CameraConfiguration
    {
        public Uri ServerUri;
        public Guid DeviceId;
        public string PrivacyMask;
        public string Token;
        public string DatabaseXml;
        public DateTime StartTime;
        public DateTime EndTime;
        public string Name;
        public double Rotation;
        public CameraUserRights Rights;
        public object LensConfiguration;
        public object IpixConfiguration;
        public object PtzConfiguration;

        public CameraConfiguration(Uri serverUri, Guid deviceId, string privacyMask, string token, string databaseXml, DateTime startTime, DateTime endTime,
            string name, double rotation, CameraUserRights rights, object lensConfiguration, object ipixConfiguration, object ptzConfiguration)
        {
            ServerUri = serverUri;
            DeviceId = deviceId;
            PrivacyMask = privacyMask;
            Token = token;
            DatabaseXml = databaseXml;
            StartTime = startTime;
            EndTime = endTime;
            Name = name;
            Rotation = rotation;
            Rights = rights;
            LensConfiguration = lensConfiguration;
            IpixConfiguration = ipixConfiguration;
            PtzConfiguration = ptzConfiguration;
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
}
