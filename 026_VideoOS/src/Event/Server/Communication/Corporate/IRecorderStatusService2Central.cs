using System;
using VideoOS.Common.Proxy.Recorder.Status2;

namespace VideoOS.Event.Server.Communication.Corporate
{
    /// <summary>
    /// Recorder Status Service Proxy.
    /// </summary>
    public interface IRecorderStatusService2Central
    {
        /// <summary>
        /// Get whether the proxy is connected to Central
        /// </summary>
        bool Connected { get; }
        /// <summary>
        /// Start a Status Session towards Central using the status service
        /// </summary>
        /// <returns></returns>
        Guid StartStatusSession();
        /// <summary>
        /// Stop the Status Session towards Central using the status service
        /// </summary>
        /// <param name="sessionId"></param>
        void StopStatusSession(Guid sessionId);
        /// <summary>
        /// Subscribe to devices from Central
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="ids"></param>
        void SubscribeDeviceStatus(Guid sessionId, Guid[] ids);
        /// <summary>
        /// Subscribe to events from Central
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="ids"></param>
        void SubscribeEventStatus(Guid sessionId, Guid[] ids);
        /// <summary>
        /// Subscribe to configuration changes from Central.
        /// Exising subscription will be replaced.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="subscribe">
        /// true will subscribe to configuration changes from Central
        /// false will unsubscribe to configuration changes from Central
        /// </param>
        void SubscribeConfigurationStatus(Guid sessionId, bool subscribe);
        /// <summary>
        /// Get status updates from Central
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="millisecondsTimeout"></param>
        /// <returns></returns>
        Status GetStatus(Guid sessionId, int millisecondsTimeout);
        /// <summary>
        /// Get storage status for Recording Storages
        /// </summary>
        /// <returns></returns>
        StorageStatus[] GetRecordingStorageStatus();
        /// <summary>
        /// Get storage status for Archive Storages
        /// </summary>
        /// <returns></returns>
        StorageStatus[] GetArchiveStorageStatus();
        /// <summary>
        /// Get video device statistics
        /// </summary>
        /// <param name="ids">Ids of video recording capable devices</param>
        /// <returns></returns>
        VideoDeviceStatistics[] GetVideoDeviceStatistics(Guid[] ids);
        /// <summary>
        /// Get audio device statistics
        /// </summary>
        /// <param name="ids">Ids of audio recording capable devices</param>
        /// <returns></returns>
        AudioDeviceStatistics[] GetAudioDeviceStatistics(Guid[] ids);
    }
}
