// Stand-in for VideoOS.DBExporterClient: the native database exporter behind this client cannot be
// had, so no bank is written. StartExport takes the devices and ends at once with the client's
// failure error, which the caller reads through GetErrorCode and GetErrorDescription.
using System;
using System.Collections;

namespace VideoOS.DBExporterClient
{
    public enum ErrorCode
    {
        NoError = 0,
        UnspecifiedError = 1,
    }

    public enum WarningCode
    {
        MetadataNotAvailable = 0,
        MissingServerInformation = 1,
    }

    /// <summary>
    /// One device to export: its id and names, and the XML that tells the exporter how to reach it.
    /// </summary>
    public abstract class Device
    {
        public string Id;
        public string Name;
        public string ShortName;
        public string Description;
        public string Xml;

        protected Device(string id, string name, string shortName, string description, string xml)
        {
            Id = id;
            Name = name;
            ShortName = shortName;
            Description = description;
            Xml = xml;
        }
    }

    public class CameraXML : Device
    {
        public CameraXML(string id, string name, string shortName, string description, string xml)
            : base(id, name, shortName, description, xml)
        {
        }
    }

    public class AudioXML : Device
    {
        public AudioXML(string id, string name, string shortName, string description, string xml)
            : base(id, name, shortName, description, xml)
        {
        }
    }

    public class DBExportClient : IDisposable
    {
        private const string NoExporterDescription = "The database exporter is not available on this machine";

        private ErrorCode _error = ErrorCode.NoError;
        private bool _bestEffort;
        private bool _useDeviceNameInPath;

        public void SetBestEffortMode(bool bestEffort)
        {
            _bestEffort = bestEffort;
        }

        public void SetUseDeviceNameInPath(bool useDeviceNameInPath)
        {
            _useDeviceNameInPath = useDeviceNameInPath;
        }

        public void StartExport(DateTime start, DateTime end, string[] viewerPaths, string path, bool compression, bool encryption, string password,
            Device[] devices, Hashtable microphones, Hashtable speakers)
        {
            _error = ErrorCode.UnspecifiedError;
        }

        public void Update(Device[] devices)
        {
        }

        /// <summary>
        /// Percent done; -1 once the export has failed.
        /// </summary>
        public int QueryProgress()
        {
            return _error == ErrorCode.NoError ? 0 : -1;
        }

        public void Cancel()
        {
        }

        public ErrorCode GetErrorCode()
        {
            return _error;
        }

        public string GetErrorDescription()
        {
            return _error == ErrorCode.NoError ? string.Empty : NoExporterDescription;
        }

        public bool WarningRaised(WarningCode warning)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}

namespace VideoOS.DBExporterClient
{
    /// <summary>
    /// Sets up and shuts down the native exporter's runtime; there is none to set up, so both
    /// report success (0).
    /// </summary>
    public class ManagedWrapper
    {
        public static int minitialize()
        {
            return 0;
        }

        public static int mterminate()
        {
            return 0;
        }
    }
}
