/*
 * Declares what the SDK needs from a recording server: its address and identity, the collections
 * of devices it hosts, and commands on those devices. CameraOnServer reads HostName, Port and
 * ServerId's Uri for its XML and forwards sequence and PTZ calls here, always passing true for
 * throwException. Depending on the call, a device command takes a device Guid, the device's id
 * string or the ICamera itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A recording server of the SDK's configuration (or the one recorder that holds a file's devices): its
    /// devices, and the commands its devices take (PTZ, outputs, images, sequences, multicast).
    /// </summary>
    internal interface IRecorder
    {
        Guid Guid { get; }
        ServerId ServerId { get; }
        string Name { get; }
        string HostName { get; }
        int Port { get; }
        Uri WebServerUri { get; }
        string XmlEncoding { get; }
        DateTime LastModified { get; }
        object LockObject { get; }

        /// <summary>
        /// Devices grouped by kind; metadata devices and hardware are plain dictionaries keyed by
        /// Guid.
        /// </summary>
        CameraCollection Cameras { get; }
        MicrophoneCollection Microphones { get; }
        SpeakerCollection Speakers { get; }
        OutputDeviceCollection OutputDevices { get; }
        Dictionary<Guid, IMetadataDevice> MetadataDevices { get; }
        MatrixMonitorCollection MatrixMonitors { get; }
        UserDefinedEventCollection Events { get; }
        Dictionary<Guid, IHardwareInfo> Hardware { get; }

        VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceType[] GetSequenceTypes(Guid deviceId);
        SequenceCollection GetSequenceAtTimeMinutes(Guid deviceId, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceType);
        TimeLineInformationCollection GetTimeLineInformation(Guid deviceId, Guid[] timeLineTypes, DateTime beginTime, int intervalSeconds, int count);

        /// <summary>
        /// Both image calls return a timestamp paired with a string; the live call takes a size,
        /// the other a point in time.
        /// </summary>
        Tuple<DateTime, string> GetLiveJpeg(Guid cameraId, int width, int height);
        Tuple<DateTime, string> GetJpeg(Guid cameraId, DateTime atTimeStamp);

        void CameraPtzAuxOn(ICamera camera, int auxNumber, bool throwException);
        void CameraPtzAuxOff(ICamera camera, int auxNumber, bool throwException);
        void CameraPtzMoveStart(Guid cameraId, PTZArgs ptzArgs, bool throwException);
        void CameraPtzMoveActionAbsolute(ICamera camera, PTZArgs ptzArgs, bool throwException);
        PTZArgs PtzGetAbsolutePosition(ICamera camera, bool throwException);
        void MoveToPreset(string cameraId, string presetId, bool throwException);
        /// <summary>
        /// Reserve, extend and session info manage a PTZ session on one camera by Guid; patrolling
        /// schemas are switched on and off by schema id.
        /// </summary>
        void ReservePTZ(Guid cameraId, bool reserve, bool throwException);
        void ExtendPTZ(Guid cameraId, bool throwException);
        PtzSessionInfo GetPTZSessionInfo(Guid cameraId, bool throwException);
        void PTZActivatePatrollingSchema(Guid cameraId, Guid patrollingSchemaId, bool throwException);
        void PTZDeactivatePatrollingSchema(Guid cameraId, Guid patrollingSchemaId, bool throwException);
        string DriverCommandWithResponse(Guid deviceId, string command, string parameter, bool throwException);

        /// <summary>
        /// Outputs are addressed by their id string; trigger also takes a duration.
        /// </summary>
        void OutputActivate(string outputId, bool throwException);
        void OutputDeactive(string outputId, bool throwException);
        IOState OutputGetState(string outputId, bool throwException);
        void OuputTrigger(string outputId, int duration, bool throwException);

        /// <summary>
        /// Multicast is asynchronous: start takes device ids and the client's capabilities and
        /// returns multicast info, while stop and continue take session ids, as a list and an array
        /// respectively.
        /// </summary>
        Task<MulticastInfo[]> AsyncMulticastStart(List<Guid> deviceIds, ClientCapabilities clientCapabilities);
        Task AsyncMulticastStop(List<Guid> sessionIds);
        Task AsyncMulticastContinue(Guid[] sessionIds);
    }
}
