using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VideoOS.IO.Drivers.DriverFrameworkShared
{
    /// <summary>
    /// The service that the driver framework process (VideoOS.IO.Drivers.DriverFrameworkProcess.exe)
    /// offers on its named pipe: it hosts the plug-in drivers and serves their hardware sessions.
    /// </summary>
    [ServiceContract]
    public interface IDriverFrameworkProcess
    {
        [OperationContract]
        void KeepAlive();

        [OperationContract]
        ICollection<PluginDriverInformation> GetAllPluginDrivers(string path);

        [OperationContract]
        PluginDriverInformation GetPluginDriverInformation();

        [OperationContract]
        int Connect(Uri url, string userName, string password, ICollection<HardwareSetting> hardwareSettings);

        [OperationContract]
        void Disconnect(int sessionId);

        [OperationContract]
        ProductInformation GetProductInformation(int sessionId);

        [OperationContract]
        HardwareInfo GetHardwareInformation(int sessionId);

        [OperationContract]
        void StoreEventSubscription(int sessionId, HashSet<Guid> events);

        [OperationContract]
        ICollection<DriverEvent> FetchDriverEvents(int sessionId);

        [OperationContract]
        void UpdateSettings(int sessionId, ICollection<HardwareSetting> hardwareSettings, ICollection<DeviceSetting> deviceSettings, ICollection<StreamSetting> streamSettings, ICollection<MetadataSetting> metadataSettings);

        [OperationContract]
        Guid CreateStream(int sessionId, string deviceId, Guid streamId);

        [OperationContract]
        LiveStreamResult GetLiveFrame(int sessionId, Guid streamSessionId, TimeSpan timeout);

        [OperationContract]
        void DestroyStream(int sessionId, Guid streamSessionId);

        [OperationContract]
        ICollection<string> GetPresets(int sessionId, string deviceId);

        [OperationContract]
        void AddPreset(int sessionId, string deviceId, string name);

        [OperationContract]
        void UpdatePreset(int sessionId, string deviceId, string name);

        [OperationContract]
        void DeletePreset(int sessionId, string deviceId, string name);

        [OperationContract]
        void ActivatePreset(int sessionId, string deviceId, string name);

        [OperationContract]
        void CenterAndZoomToRectangle(int sessionId, string deviceId, PtzRectangleData rectangleData);

        [OperationContract]
        void CenterOnPositionInView(int sessionId, string deviceId, PtzCenterData centerData);

        [OperationContract]
        PtzGetAbsoluteData GetAbsolutePosition(int sessionId, string deviceId);

        [OperationContract]
        void Move(int sessionId, string deviceId, string direction);

        [OperationContract]
        void MoveAbsolute(int sessionId, string deviceId, PtzMoveAbsoluteData moveAbsoluteData);

        [OperationContract]
        void MoveHome(int sessionId, string deviceId);

        [OperationContract]
        void MoveStart(int sessionId, string deviceId, PtzMoveStartData ptzArgs);

        [OperationContract]
        void MoveRelative(int sessionId, string deviceId, string direction);

        [OperationContract]
        void MoveStop(int sessionId, string deviceId);

        [OperationContract]
        void LensCommand(int sessionId, string deviceId, string command);

        [OperationContract]
        void SetAux(int sessionId, string deviceId, int auxNumber, bool enable);

        [OperationContract]
        bool? GetOutputState(int sessionId, string deviceId);

        [OperationContract]
        void TriggerOutput(int sessionId, string deviceId, int durationInMS);

        [OperationContract]
        string DriverCommand(int sessionId, string deviceId, string command, string parameters);

        [OperationContract]
        void SetOutputActivated(int sessionId, string deviceId, bool activated);

        [OperationContract]
        Guid CreateSpeakerStream(int sessionId, string deviceId);

        [OperationContract]
        bool SendSpeakerFrame(int sessionId, Guid streamInstance, byte[] data);

        [OperationContract]
        void DestroySpeakerStream(int sessionId, Guid streamInstance);

        [OperationContract]
        Guid CreatePlayback(int sessionId, string deviceId);

        [OperationContract]
        bool MoveTo(int sessionId, Guid playbackId, DateTime dateTime, MoveCriteria moveCriteria);

        [OperationContract]
        bool Navigate(int sessionId, Guid playbackId, NavigateCriteria navigateCriteria);

        [OperationContract]
        PlaybackReadResponse ReadData(int sessionId, Guid playbackId);

        [OperationContract]
        ICollection<SequenceEntry> GetSequences(int sessionId, Guid playbackId, SequenceType sequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter);

        [OperationContract]
        void DestroyPlayback(int sessionId, Guid playbackId);
    }
}
