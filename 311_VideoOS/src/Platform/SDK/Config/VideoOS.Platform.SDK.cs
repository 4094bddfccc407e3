using System;
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Device read from an exported file. It has no tracks, sequence types, positioning or metadata
    /// types, and sequence queries always return an empty collection.
    /// </summary>
    internal class MetadataDeviceInFile : IMetadataDevice, IStreamDevice, IDevice, IDeviceInFile
    {
        private readonly ISystemInfo _systemInfo;

        private readonly MetadataSecurity _metadataSecurity;

        internal MetadataDeviceInFile(ISystemInfo systemInfo, IRecorder recorder, Guid guid, string name, string dbExportName)
        {
            _systemInfo = systemInfo;
            Recorder = recorder;
            Guid = guid;
            Name = name;
            DBExportName = dbExportName;
            // Created without security info, so the live, browse, sequence and export rights are
            // granted, and the retention, recording and edge rights are denied.
            _metadataSecurity = new MetadataSecurity();
        }

        public string DatabasePath { get; set; }

        public string ArchivePath { get; set; }

        public string CameraPath { get; set; }

        public PositioningInformation PositioningInformation => null;

        public ISystemInfo SystemInfo => _systemInfo;

        public string Id => Guid.ToString();

        public string Name { get; set; }

        public IRecorder Recorder { get; set; }

        public Guid Guid { get; set; }

        public bool Disabled { get; set; }

        public string DBExportName { get; private set; }

        public string HostName => _systemInfo.ServerId.ServerHostname;

        public int Channel => 0;

        /// <summary>
        /// A new empty dictionary is returned on every read, so entries added by a caller are lost.
        /// </summary>
        public IDictionary<Guid, MetadataType> MetadataTypes => new Dictionary<Guid, MetadataType>();

        public MetadataSecurity MetadataAccess => _metadataSecurity;

        public VideoOS.Platform.SDK.Interface.ITrackInfo[] Tracks => null;

        public VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceType[] GetSequenceTypes()
        {
            return null;
        }

        public SequenceCollection GetSequenceAtTimeMinutes(DateTime time, TimeSpan minutesBefore, int maxCountBefore, TimeSpan minutesAfter, int maxCountAfter, Guid seqType)
        {
            return new SequenceCollection();
        }

        /// <summary>
        /// A metadata device of a file has no toolkit configuration.
        /// </summary>
        public System.Xml.XmlDocument GetToolkitConfigurationXml(Guid streamId)
        {
            return null;
        }
    }

    /// <summary>
    /// Represents security of a metadata stream
    /// </summary>
    internal class MetadataSecurity : IDeviceSecurity
    {
        /// <summary>
        /// Null means no server-side rights are known. The first four rights then default to
        /// allowed, and retention, recording and edge retrieval default to denied.
        /// </summary>
        private VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo _metadataDeviceSecurityInfo = null;

        internal MetadataSecurity()
        {}

        internal MetadataSecurity(VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo metadataDeviceSecurityInfo)
        {
            _metadataDeviceSecurityInfo = metadataDeviceSecurityInfo;
        }

        /// <summary>
        /// Permission for using live metadata
        /// </summary>
        public bool Live => _metadataDeviceSecurityInfo == null || _metadataDeviceSecurityInfo.Live;

        /// <summary>
        /// Permission for browsing metadata
        /// </summary>
        public bool Browse => _metadataDeviceSecurityInfo == null || _metadataDeviceSecurityInfo.Browse;

        /// <summary>
        /// Permission for getting sequences from metadata
        /// </summary>
        public bool GetSequences => _metadataDeviceSecurityInfo == null || _metadataDeviceSecurityInfo.GetSequences;

        /// <summary>
        /// Permission for exporting metadata
        /// </summary>
        public bool ExportDatabase => _metadataDeviceSecurityInfo == null || _metadataDeviceSecurityInfo.ExportDatabase;

        /// <summary>
        /// Permission for adding bookmark to metadata.
        /// <para>Not used.</para>
        /// </summary>
        public bool BookmarkAdd => false;

        /// <summary>
        /// Permission for deleting bookmark from metadata.
        /// <para>Not used.</para>
        /// </summary>
        public bool BookmarkDelete => false;

        /// <summary>
        /// Permission for updating bookmark to metadata.
        /// <para>Not used.</para>
        /// </summary>
        public bool BookmarkEdit => false;

        /// <summary>
        /// Permission for selecting bookmark from metadata.
        /// <para>Not used.</para>
        /// </summary>
        public bool BookmarkView => false;

        /// <summary>
        /// Permission for starting a protection of metadata to prevent that data will be
        /// deleted automatically.
        /// </summary>
        /// <seealso cref="VideoOS.Platform.SDK.Proxy.RecorderServices.VideoOSRetentionInfo"/>
        public bool RetentionCreate => _metadataDeviceSecurityInfo != null && _metadataDeviceSecurityInfo.RetentionCreate;

        /// <summary>
        /// Permission for removing a protection of metadata 
        /// </summary>
        /// <seealso cref="VideoOS.Platform.SDK.Proxy.RecorderServices.VideoOSRetentionInfo"/>
        public bool RetentionRemove => _metadataDeviceSecurityInfo != null && _metadataDeviceSecurityInfo.RetentionRemove;

        /// <summary>
        /// Permission for viewing/getting exisiting protection of metadata.
        /// </summary>
        /// <seealso cref="VideoOS.Platform.SDK.Proxy.RecorderServices.VideoOSRetentionInfo"/>
        public bool RetentionView => _metadataDeviceSecurityInfo != null && _metadataDeviceSecurityInfo.RetentionView;

        /// <summary>
        /// Permission for starting recording of metadata
        /// </summary>
        public bool StartRecording => _metadataDeviceSecurityInfo != null && _metadataDeviceSecurityInfo.StartRecording;

        /// <summary>
        /// Permission for retrieving recordings from edge storage device
        /// </summary>
        public bool RetrieveEdgeRecordings => _metadataDeviceSecurityInfo != null && _metadataDeviceSecurityInfo.RetrieveEdgeRecordings;
    }

    internal class MetadataType
    {
        private readonly VideoOS.Platform.SDK.Interface.IMetadataTypeInfo _info;

        public MetadataType(VideoOS.Platform.SDK.Interface.IMetadataTypeInfo info)
        {
            _info = info;
        }

        public Guid DisplayId => _info.DisplayId;

        public string DisplayName => _info.DisplayName;

        public Guid Id => _info.Id;

        public string Name => _info.Name;

        public int ValidTime => _info.ValidTime;
    }

    internal class MicrophoneInFile : IMicrophone, IStreamDevice, IDevice, IDeviceInFile
    {
        private readonly ISystemInfo _systemInfo;
        private MicrophoneSecurity _microphoneSecurity;

        internal MicrophoneInFile(ISystemInfo systemInfo, IRecorder recorder, Guid guid, string name, string dbExportName, bool isEncrypted)
        {
            _systemInfo = systemInfo;
            Recorder = recorder;
            Guid = guid;
            Name = name;
            DBExportName = dbExportName;
            IsEncrypted = isEncrypted;

            // Files grant only browse, export and sequence retrieval. Every other right in the
            // security info stays at its default.
            _microphoneSecurity = new MicrophoneSecurity(new VideoOS.Common.Proxy.Server.WCF.Net.MicrophoneSecurityInfo()
            {
                Browse = true,
                ExportDatabase = true,
                GetSequences = true,
            });
        }

        public string DatabasePath { get; set; }

        public string ArchivePath { get; set; }

        public string CameraPath { get; set; }

        public bool Disabled { get; set; }

        public bool IsEncrypted { get; set; }

        public PositioningInformation PositioningInformation => null;

        public ISystemInfo SystemInfo => _systemInfo;

        public Guid Guid { get; set; }

        public string Name { get; set; }

        public IRecorder Recorder { get; set; }

        public string DBExportName { get; private set; }

        public VideoOS.Platform.SDK.Interface.ITrackInfo[] Tracks => null;

        public MicrophoneSecurity MicrophoneAccess => _microphoneSecurity;

        public string HostName => _systemInfo.ServerId.ServerHostname;

        public string ConnectionXml
        {
            get
            {
                // The document is rebuilt on every read and includes the current token from
                // _systemInfo, so callers should not cache the string if the token can change.
                return BuildConfigurationXml(_systemInfo.Token).OuterXml;
            }
        }

        public System.Xml.XmlDocument GetToolkitConfigurationXml(Guid streamId)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(stream, System.Text.Encoding.UTF8);
                // Passing true makes the declaration say standalone="yes".
                writer.WriteStartDocument(true);

                writer.WriteStartElement("toolkit");
                writer.WriteAttributeString("type", "source");

                writer.WriteElementString("provider", "mpms");

                writer.WriteStartElement("config");

                writer.WriteStartElement("table");
                writer.WriteAttributeString("include_archives", "yes");
                {
                    // With no export name (null or empty), the table is named by the device Guid
                    // in its default "D" format.
                    writer.WriteElementString("name", string.IsNullOrEmpty(DBExportName) ? Guid.ToString() : DBExportName);
                    writer.WriteStartElement("bank");
                    // With no database path set, the server hostname is used as the bank path
                    // instead.
                    if (string.IsNullOrEmpty(DatabasePath))
                    {
                        writer.WriteElementString("path", _systemInfo.ServerId.ServerHostname);
                    }
                    else
                    {
                        writer.WriteElementString("path", DatabasePath);
                    }
                    // The authorization element is written only for encrypted exports. The
                    // password is taken out of the secure string here and written as plain text
                    // into the document.
                    if (IsEncrypted)
                    {
                        writer.WriteStartElement("authorization");
                        writer.WriteAttributeString("method", "anonymous");

                        writer.WriteElementString("password", new System.Net.NetworkCredential(string.Empty, _systemInfo.Password).Password);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();   // end of table

                writer.WriteEndElement();   // end of config
                writer.WriteEndElement();   // end of toolkit

                writer.WriteEndDocument();

                writer.Flush();
                // The writer leaves the stream positioned at its end, so it must be rewound before
                // loading, or the loader reads nothing.
                stream.Position = 0;
                return VideoOS.Utilities.Xml.SafeXmlDocument.LoadMemoryStream(stream);
            }
        }

        public VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceType[] GetSequenceTypes()
        {
            return null;
        }

        public SequenceCollection GetSequenceAtTimeMinutes(DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceType)
        {
            return new SequenceCollection();
        }

        public System.Xml.XmlDocument ConfigurationXml()
        {
            return BuildConfigurationXml(_systemInfo.Token);
        }

        private System.Xml.XmlDocument BuildConfigurationXml(string securityToken)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(stream, System.Text.Encoding.UTF8);
                writer.WriteStartDocument(true);

                writer.WriteStartElement("audiodevice");
                writer.WriteAttributeString("guid", Guid.ToString());

                // What is included in the toolkit
                writer.WriteString(GetToolkitConfigurationXml(Guid).InnerXml);

                writer.WriteElementString("guid", Guid.ToString());

                // Who is it running on
                writer.WriteElementString("hostname", HostName);

                // Which port to send requests to
                writer.WriteElementString("port", "80");

                // Parameters on the URI e.g. ?a=valueOfA&b=valueOfB
                string connectParam = string.Format("id={0}&connectiontoken={1}", Guid.ToString(), securityToken);
                writer.WriteElementString("connectparam", connectParam);

                // Which User rights are defined
                writer.WriteStartElement("userrights");
                // These rights are fixed for file devices: live is always "no" and the others
                // always "yes", regardless of MicrophoneAccess.
                writer.WriteElementString("aviexport", "yes");
                writer.WriteElementString("jpegexport", "yes");
                writer.WriteElementString("live", "no");
                writer.WriteElementString("browse", "yes");
                writer.WriteEndElement();	// End of userrights
                writer.WriteEndElement();	// End of audiodevice

                writer.WriteEndDocument();

                writer.Flush();
                stream.Position = 0;
                return VideoOS.Utilities.Xml.SafeXmlDocument.LoadMemoryStream(stream);
            }
        }

    }

    /// <summary>
    /// Represents the security for Microphone.
    /// </summary>
    internal class MicrophoneSecurity : DeviceSecurity<VideoOS.Platform.SDK.Interface.IMicrophoneSecurityInfo, VideoOS.Common.Proxy.Server.WCF.Net.MicrophoneSecurityInfo>
    {
        /// <summary>
        /// Constructs a MicrophoneSecurity instance containing the base rights having values from
        /// the given security info.
        /// </summary>
        /// <param name="microphoneSecurity">Security Info regarding the microphone</param>
        internal MicrophoneSecurity(VideoOS.Platform.SDK.Interface.IMicrophoneSecurityInfo microphoneSecurity)
            : base(microphoneSecurity)
        {}

    }

    internal class OutputDevice : IDevice
    {
        internal OutputDevice(IRecorder recorder, VideoOS.Platform.SDK.Interface.IOutputInfo outputInfo)
        {
            Recorder = recorder;
            Guid = outputInfo.DeviceId;
            Name = outputInfo.Name;
            // Captured once at construction. Later changes to the source's security are not
            // reflected.
            CanActivate = outputInfo.OutputSecurity.Activate;
            DBExportName = null;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        public IRecorder Recorder { get; set; }

        /// <summary>
        /// Gets or sets the Guid.
        /// </summary>
        public Guid Guid { get; set; }

        public bool Disabled { get; set; }

        public string DBExportName { get; private set; }

        public PositioningInformation PositioningInformation => null;

        /// <summary>
        /// Every output call addresses the recorder by the Guid in its default string form.
        /// </summary>
        public void OutputActivate()
        {
            Recorder.OutputActivate(Guid.ToString(), false);
        }

        public void OutputDeactivate()
        {
            Recorder.OutputDeactive(Guid.ToString(), false);
        }

        public IOState OutputGetState()
        {
            return Recorder.OutputGetState(Guid.ToString(), false);
        }

        public void OutputTrigger(int duration)
        {
            Recorder.OuputTrigger(Guid.ToString(), duration, false);
        }

        internal bool CanActivate { get; set; }
    }

    /// <summary>
    /// Represents a collection of output devices.
    /// </summary>
    internal class OutputDeviceCollection
    {
        /// <summary>
        /// The list keeps insertion order for enumeration; the dictionary gives lookup by Guid.
        /// Every add and remove must update both.
        /// </summary>
        private System.Collections.Generic.List<OutputDevice> _list = new System.Collections.Generic.List<OutputDevice>();
        private System.Collections.Generic.Dictionary<Guid, OutputDevice> _outputs = new System.Collections.Generic.Dictionary<Guid, OutputDevice>();

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputDeviceCollection"/> class.
        /// </summary>
        internal OutputDeviceCollection()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputDeviceCollection"/> class.
        /// </summary>
        /// <param name="systemInfo">The parent system.</param>
        /// <param name="recorder">The Recorder dealing with this device.</param>
        /// <param name="recorderInfo">Input from configuration API.</param>
        internal OutputDeviceCollection(ISystemInfo systemInfo, IRecorder recorder, VideoOS.Platform.SDK.Interface.IRecorderInfo recorderInfo)
        {
            // Without configuration info the collection stays empty and recorderInfo is not read.
            if (systemInfo.ConfigurationInfo == null)
            {
                return;
            }

            foreach (VideoOS.Platform.SDK.Interface.IOutputInfo info in recorderInfo.Outputs)
            {
                OutputDevice newOut = new OutputDevice(recorder, info);
                AddOutput(newOut);
            }
        }

        /// <summary>
        /// Adds the specified output device.
        /// </summary>
        /// <param name="outputDevice">The output device.</param>
        internal void AddOutput(OutputDevice outputDevice)
        {
            _list.Add(outputDevice);
            // A duplicate Guid is appended to the list again, but the dictionary keeps only the
            // latest device. Enumeration then yields both, while the indexer returns the last one
            // added.
            _outputs[outputDevice.Guid] = outputDevice;
        }

        /// <summary>
        /// Adds the range of the specified collection.
        /// </summary>
        /// <param name="collection">The collection with output devices which should be added.</param>
        internal void AddRange(OutputDeviceCollection collection)
        {
            if (collection == null)
            {
                return;
            }

            // Relies on the public GetEnumerator, which foreach uses without IEnumerable.
            foreach (OutputDevice cam in collection)
            {
                _list.Add(cam);
                _outputs[cam.Guid] = cam;
            }
        }

        internal void Remove(OutputDevice item)
        {
            _list.Remove(item);
            // Removes the dictionary entry by Guid even when it belongs to a different instance
            // with the same Guid than the one removed from the list.
            _outputs.Remove(item.Guid);
        }

        /// <summary>
        /// Gets the <see cref="OutputDevice" /> with the specified id.
        /// </summary>
        /// <value>
        /// The <see cref="OutputDevice" />.
        /// </value>
        /// <param name="id">The id.</param>
        /// <returns>The OutputDevice with the specific id.</returns>
        public OutputDevice this[Guid id]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown id. Call ContainsKey first when the
                // id may be absent.
                return _outputs[id];
            }
        }

        /// <summary>
        /// Determines whether the collection containts an output device with the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>True if the collection contains the output device.</returns>
        internal bool ContainsKey(Guid id)
        {
            return _outputs.ContainsKey(id);
        }

        /// <summary>
        /// Returns an Enumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public System.Collections.Generic.IEnumerator<OutputDevice> GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    internal sealed class PanoramicLens
    {
        private VideoOS.Platform.SDK.Interface.IPanoramicLensInfo _panoramicLensInfo;

        /// <summary>
        /// Enable or disable the Panoramic camera (Panoramic Lens)
        /// </summary>
        public bool PanoramicLensEnabled
        {
            get
            {
                if (_panoramicLensInfo == null)
                {
                    return false;
                }
                return _panoramicLensInfo.PanoramicLensEnabled;
            }
        }

        /// <summary>
        /// Panoramic Lens type
        /// </summary>
        public PanoramicLensType PanoramicLensType
        {
            get
            {
                if (_panoramicLensInfo == null)
                {
                    return PanoramicLensType.Undefined;
                }
                // The match is exact and case-sensitive; any other spelling gives Undefined.
                if (_panoramicLensInfo.PanoramicLensType == "immervision")
                {
                    return PanoramicLensType.ImmerVision;
                }
                return PanoramicLensType.Undefined;
            }
        }

        /// <summary>
        /// Camera mount type
        /// </summary>
        public CameraMountType CameraMount
        {
            get
            {
                if (_panoramicLensInfo == null)
                {
                    return CameraMountType.Undefined;
                }
                // Only the lowercase strings map to a mount type; everything else, including null,
                // gives Undefined.
                switch (_panoramicLensInfo.CameraMount)
                {
                    case "ceiling":
                        return CameraMountType.Ceiling;
                    case "wall":
                        return CameraMountType.Wall;
                    case "ground":
                        return CameraMountType.Ground;
                    default:
                        return CameraMountType.Undefined;
                }
            }
        }

        /// <summary>
        /// Settings for ImmerVision type
        /// </summary>
        public ImmerVision ImmerVision
        {
            get
            {
                if (_panoramicLensInfo == null || _panoramicLensInfo.ImmerVision == null)
                {
                    return null;
                }
                // A new wrapper is created on every read, so two reads never return the same
                // instance.
                return new ImmerVision(_panoramicLensInfo.ImmerVision);
            }
        }

        internal PanoramicLens(VideoOS.Platform.SDK.Interface.IPanoramicLensInfo panoramicLensInfo)
        {
            _panoramicLensInfo = panoramicLensInfo;
        }
    }

    internal sealed class ImmerVision
    {
        private VideoOS.Platform.SDK.Interface.IImmerVisionInfo _immerVisionInfo;

        /// <summary>
        /// RPL content
        /// </summary>
        public string LensProfileRpl
        {
            get
            {
                // Throws if constructed with null; PanoramicLens only creates this wrapper when
                // the info is not null.
                return _immerVisionInfo.LensProfileRpl;
            }
        }

        /// <summary>
        /// Name of profile file
        /// </summary>
        public string LensProfileName
        {
            get
            {
                return _immerVisionInfo.LensProfileName;
            }
        }

        /// <summary>
        /// Raw Data, not support yet
        /// </summary>
        public static string LensProfileData => string.Empty;

        internal ImmerVision(VideoOS.Platform.SDK.Interface.IImmerVisionInfo immerVisionInfo)
        {
            _immerVisionInfo = immerVisionInfo;
        }
    }

    internal class PingUtil
    {
        /// <summary>
        /// Ping name and return latest availability if within 15s
        /// If name resolving fails the same is true as when ping fails
        /// </summary>
        internal static bool IsReachable(string name)
        {
            // Pinging is opt-in. Unless the environment option "UsePing" is exactly "Yes"
            // (case-sensitive), every name counts as reachable and nothing is cached or pinged.
            if (EnvironmentManager.Instance.EnvironmentOptions.ContainsKey("UsePing")
                && EnvironmentManager.Instance.EnvironmentOptions["UsePing"] == "Yes")
            {
                // The cache is keyed by IP address, so a name is found by scanning entries for a
                // matching Name. The first unexpired entry decides the result, even if other
                // addresses of the same name were cached with a different outcome.
                lock (_pingDatas)
                {
                    foreach (PingData pd in _pingDatas.Values)
                    {
                        if (pd.ValidUntil > System.DateTime.Now && pd.Name == name)
                            return pd.Reached;
                    }
                }

                // We need to resolve the name and ping it
                try
                {
                    // Addresses are tried in the order DNS returns them, and the first that
                    // answers ends the loop. Later addresses are then neither pinged nor cached
                    // for this call. An empty address list gives false.
                    foreach (System.Net.IPAddress address in System.Net.Dns.GetHostAddresses(name))
                    {
                        if (IsReachable(address, name))
                            return true;
                    }
                    return false;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Ping ipaddress and return latest availability if within 15s
        /// </summary>
        internal static bool IsReachable(System.Net.IPAddress ipaddress, string name)
        {
            // The lock is released before the ping, so slow pings do not block other lookups. Two
            // callers can therefore ping the same address at once; the last one to finish
            // overwrites the entry.
            lock (_pingDatas)
            {
                if (_pingDatas.TryGetValue(ipaddress, out PingData data))
                {
                    if (data.ValidUntil > System.DateTime.Now)
                        return data.Reached;
                }
            }
            // We need to execute the ping
            bool reached = Reachable(ipaddress);
            lock (_pingDatas)
            {
                // An entry written at 10:00:00 with the 15 s lifetime serves cached results until
                // 10:00:15. The comparison is strict, so it is stale at exactly that instant. Name
                // is stored so the name-based lookup can find this address.
                _pingDatas[ipaddress] = new PingData() { IPAddress = ipaddress, Reached = reached, ValidUntil = System.DateTime.Now + System.TimeSpan.FromSeconds(PingDataLifeTimeInSeconds), Name = name };
            }

            return reached;
        }

        /// <summary>
        /// Do Ping on address
        /// </summary>
        private static bool Reachable(System.Net.IPAddress address)
        {
            // Any status other than Success, and any exception from Send, counts as unreachable.
            try
            {
                System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                if (ping.Send(address).Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    ping.Dispose();
                    return true;
                }
                else
                {
                    ping.Dispose();
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        internal class PingData
        {
            internal System.Net.IPAddress IPAddress;
            internal string Name;
            internal bool Reached;
            internal System.DateTime ValidUntil;
        }
        /// <summary>
        /// This is a mutable static, so changing it affects only entries written afterwards.
        /// Entries already cached keep their ValidUntil.
        /// </summary>
        internal static int PingDataLifeTimeInSeconds = 15;    // consider element as 15s old
        /// <summary>
        /// Shared by all callers across threads. Every access must hold a lock on this dictionary.
        /// Entries are overwritten, never removed.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Net.IPAddress, PingData> _pingDatas = new System.Collections.Generic.Dictionary<System.Net.IPAddress, PingData>();
    }
}
