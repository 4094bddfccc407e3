using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder.Status2;
using VideoOS.Event.Server.Utils;
using Status2 = VideoOS.Common.Proxy.Recorder.Status2;

namespace VideoOS.Event.Server.Communication.Corporate
{
    /// <summary>
    /// This class contains the optimized access methods for the RecordingServerStatus Service2 webmethods.
    /// </summary>
    public class RecorderStatusService2Central : IRecorderStatusService2Central
    {
        /// <summary>
        /// This class reads the login token on every call through _commandService, so a re-login
        /// done here is picked up by the next call.
        /// </summary>
        protected Guid _serverGuid;
        protected CommandService _commandService;
        protected RecorderStatusService2 _recorderStatusService2;

        /// <summary>
        /// Creates an instance which can be used to execute the RecorderStatusService2 webmethods
        ///     on the web server given by the passed webServerUri.
        /// If the passed commandService has no configuration, no service is set up and the instance is not connected.
        /// </summary>
        public RecorderStatusService2Central(CommandService commandService, Uri webServerUri, Guid serverId)
        {
            _commandService = commandService;
            _serverGuid = serverId;

            // Stays null when the command service has no configuration. Connected then reports
            // false and every service call fails.
            _recorderStatusService2 = null;
            if (commandService.Configuration != null)
            {
                RecorderStatusService2 recorderStatusService2 = new RecorderStatusService2();
                UriBuilder webServerUriBuilder = new UriBuilder(webServerUri);
                // Replaces any path already present in webServerUri; scheme, host and port are
                // kept.
                webServerUriBuilder.Path = @"RecorderStatusService/RecorderStatusService2.asmx";
                recorderStatusService2.Url = webServerUriBuilder.Uri.ToString();
                _recorderStatusService2 = recorderStatusService2;
            }
        }

        /// <summary>
        /// Only the two token messages, compared exactly and case-sensitively, trigger a re-login.
        /// Any other exception is rethrown to the caller.
        /// </summary>
        private void CheckTokenRefreshOrRethrowException(Exception e)
        {
            // After Login, the caller retries once with the refreshed LoginToken. A second failure
            // propagates without another retry.
            if (e.Message == @"Token invalid" || e.Message == @"No token supplied")
            {
                _commandService.Login(_serverGuid);
            }
            else
                throw e;
        }

        /// <summary>
        /// Returns true if the optimized RecordingServerStatus Service2 was set up during connection.
        /// </summary>
        public bool Connected
        {
            get { return _recorderStatusService2 != null; }
        }

        /// <summary>
        /// RecorderStatusService2 Update Service
        /// Your status session receives a unique sessionId which you must save and
        ///     subscribe your status events and others activities in the status using this sessionId.
        /// </summary>
        public Guid StartStatusSession()
        {
            try
            {
                // Every call below follows the same pattern: try, re-login on a token error, retry
                // once.
                return _recorderStatusService2.StartStatusSession(_commandService.LoginToken);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                // Retrying starts a new session attempt. The first call failed, so no session id
                // was handed out.
                return _recorderStatusService2.StartStatusSession(_commandService.LoginToken);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Update Service
        /// You should call this method when your status session ends for any reason.
        /// </summary>
        public void StopStatusSession(Guid sessionId)
        {
            try
            {
                _recorderStatusService2.StopStatusSession(_commandService.LoginToken, sessionId);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                _recorderStatusService2.StopStatusSession(_commandService.LoginToken, sessionId);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Update Service
        /// Subscribe to status information about the specified cameras.
        /// </summary>
        public void SubscribeDeviceStatus(Guid sessionId, Guid[] ids)
        {
            try
            {
                _recorderStatusService2.SubscribeDeviceStatus(_commandService.LoginToken, sessionId, ids);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                _recorderStatusService2.SubscribeDeviceStatus(_commandService.LoginToken, sessionId, ids);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Update Service
        /// Subscribe to status information about event status of the specified cameras.
        /// </summary>
        public void SubscribeEventStatus(Guid sessionId, Guid[] ids)
        {
            try
            {
                _recorderStatusService2.SubscribeEventStatus(_commandService.LoginToken, sessionId, ids);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                _recorderStatusService2.SubscribeEventStatus(_commandService.LoginToken, sessionId, ids);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Update Service
        /// Subscribe to status information about updates to the configuration of devices
        ///     with enabled status according to how they should be included.
        /// </summary>
        public void SubscribeConfigurationStatus(Guid sessionId, bool subscribe)
        {
            try
            {
                _recorderStatusService2.SubscribeConfigurationStatus(_commandService.LoginToken, sessionId, subscribe);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                _recorderStatusService2.SubscribeConfigurationStatus(_commandService.LoginToken, sessionId, subscribe);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Update Service
        /// Subscribe to status information about the specified hardware.
        /// </summary>
        [SuppressMessage(@"Microsoft.Design", @"CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SubscribeHardwareStatus(Guid sessionId, Guid[] ids)
        {
            try
            {
                _recorderStatusService2.SubscribeHardwareStatus(_commandService.LoginToken, sessionId, ids);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                _recorderStatusService2.SubscribeHardwareStatus(_commandService.LoginToken, sessionId, ids);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Update Service
        /// Get status.
        /// If no status has changed within the specified timeout interval null is returned.
        /// </summary>
        public Status2.Status GetStatus(Guid sessionId, int millisecondsTimeout)
        {
            try
            {
                // millisecondsTimeout is passed to the service unchanged. Per the summary, null
                // means no status changed within the timeout.
                return _recorderStatusService2.GetStatus(_commandService.LoginToken, sessionId, millisecondsTimeout);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                return _recorderStatusService2.GetStatus(_commandService.LoginToken, sessionId, millisecondsTimeout);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Direct Service
        /// Returns the status of all recording server storages used for recording
        ///     including any physically failed drives that are used in a RAID-set.
        /// Note this method is optimized and should not be called more than at startup and after receiving configuration or hardware updates.
        /// Use the RecordingStorageStatus indexes sent through the status updates to keep it accurate at any time.
        /// </summary>
        public StorageStatus[] GetRecordingStorageStatus()
        {
            try
            {
                return _recorderStatusService2.GetRecordingStorageStatus(_commandService.LoginToken);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                return _recorderStatusService2.GetRecordingStorageStatus(_commandService.LoginToken);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Direct Service
        /// Returns the status of all recording server storages used for archiving
        ///     including any physically failed drives that are used in a RAID-set.
        /// Note this method is optimized and should not be called more than at startup and after receiving configuration or hardware updates.
        /// Use the ArchivingStorageStatus indexes sent through the status updates to keep it accurate at any time.
        /// </summary>
        public StorageStatus[] GetArchiveStorageStatus()
        {
            try
            {
                return _recorderStatusService2.GetArchiveStorageStatus(_commandService.LoginToken);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                return _recorderStatusService2.GetArchiveStorageStatus(_commandService.LoginToken);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Direct Service
        /// Returns recording statistics for the specified cameras.
        /// </summary>
        public VideoDeviceStatistics[] GetVideoDeviceStatistics(Guid[] ids)
        {
            try
            {
                return _recorderStatusService2.GetVideoDeviceStatistics(_commandService.LoginToken, ids);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                return _recorderStatusService2.GetVideoDeviceStatistics(_commandService.LoginToken, ids);
            }
        }

        /// <summary>
        /// RecorderStatusService2 Direct Service
        /// Returns recording statistics for the specified microphones.
        /// </summary>
        public AudioDeviceStatistics[] GetAudioDeviceStatistics(Guid[] ids)
        {
            try
            {
                return _recorderStatusService2.GetAudioDeviceStatistics(_commandService.LoginToken, ids);
            }
            catch (Exception ex)
            {
                CheckTokenRefreshOrRethrowException(ex);
                return _recorderStatusService2.GetAudioDeviceStatistics(_commandService.LoginToken, ids);
            }
        }
    }
}
