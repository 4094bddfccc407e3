/*
 * Declares the contract for one configured server: its login settings and state, the login server
 * it goes through, and the device collections built from its configuration. SystemInfo implements
 * it for a management server. After Login succeeds, Populate or RebuildDeviceCollections fills
 * Recorders and gathers every recorder's cameras, microphones, speakers, outputs, events and
 * metadata devices into the system-wide collections. Devices such as MetadataDeviceOnServer and
 * MicrophoneOnServer keep a reference to it for its Token. RecorderInFile serves a file's devices
 * straight from these collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Xml;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// One configured server as the SDK sees it: its login settings and state, the login server it
    /// goes through, and the configuration read from it (recorders, devices, events, matrix monitors).
    /// DBSystemInfo is the one for exported databases and bank folders.
    /// </summary>
    internal interface ISystemInfo
    {
        Dictionary<string, string> Properties { get; }
        DateTime LastHardwareUpdate { get; }
        string UserName { get; set; }
        System.Security.SecureString Password { get; set; }
        AuthenticationType AuthenticationType { get; }
        HttpStatusCode LastStatusCode { get; set; }
        string Url { get; set; }
        Uri Uri { get; }
        string Hostname { get; }
        int Port { get; }
        Exception LastException { get; set; }
        bool IsConnected { get; }
        void SetConnectRetry(bool autoConnect);
        bool ProductSupportOfKind(Guid kind);
        bool Invalidated { get; }
        ServerTypes ServerType { get; }
        string GetDRARIVELServerType();
        /// <summary>
        /// SystemInfo writes the id into both ServerId and LoginSettings, so the two always carry
        /// the same id.
        /// </summary>
        void UpdateServerId(Guid id);
        InternalList<Guid> SlaveIds { get; }
        bool SlavesPopulated { get; }
        string MacAddress { get; set; }
        CameraCollection Cameras { get; }
        RecorderCollection Recorders { get; }
        MicrophoneCollection Microphones { get; }
        SpeakerCollection Speakers { get; }
        UserDefinedEventCollection Events { get; }
        OutputDeviceCollection OutputDevices { get; }
        MatrixMonitorCollection MatrixMonitors { get; }
        IDictionary<Guid, IMetadataDevice> MetadataDevices { get; }
        string Token { get; }
        UserContext UserContext { get; }
        NetworkCredential Credentials { get; }
        bool MasterOnly { get; set; }
        string Name { get; set; }
        Guid Id { get; }
        ServerId ServerId { get; }
        ILoginServer LoginServer { get; }
        VideoOS.Platform.Login.LoginSettings LoginSettings { get; set; }
        void AddSingleCameraConfig(Guid recorderGuid, XmlDocument doc);
        void AddSingleMicrophoneConfig(Guid recorderGuid, XmlDocument doc);
        /// <summary>
        /// In SystemInfo this returns false while no configuration has been read, and it builds the
        /// collections only once; later calls just return the stored result.
        /// </summary>
        bool Populate();
        bool Populated { get; }
        bool PopulatedHasBeenTried { get; }
        bool Login();
        bool IsLoggedIn();
        bool ServerConnectionCheck();
        bool Logout();
        void Disconnect();
        void AddToDisposableObjects(IDisposable obj);
        Collection<IDisposable> DisposableObjects();
        IConfigurationInfo ConfigurationInfo { get; }
        /// <summary>
        /// Takes a start time and returns the changes reported from then on as an array.
        /// </summary>
        IChange[] QueryChanges(DateTime changesFrom);
        IRecorderInfo QueryRecorderInfo(Guid recorderId);
        void RebuildDeviceCollections();
        void RefreshRecorder(FQID recorderFqid);
        /// <summary>
        /// In SystemInfo this keeps only the latest time seen, so LastHardwareUpdate never moves
        /// backwards.
        /// </summary>
        void UpdateLastHardwareUpdateIfNewer(DateTime newLastModified);
        void RegisterIntegration(string instanceId, Guid integrationId, string integrationName, string version, string manufacturerName);
    }
}
