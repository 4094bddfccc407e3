/*
 * Reads and changes the recording server's Windows service, on the host recorded for that server,
 * through ServiceController. Both entry points look the server up, so an unknown id raises
 * RecordingServerNotFoundException. They then open a controller for the recorder service name on
 * the server's HostName and dispose of it when done. The change path reads the status once, checks
 * the operation against IsAllowed and then sends the command. ServiceController's commands return
 * without waiting for the new state, so a caller that reads the status right afterwards may see a
 * pending state.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The recording server's Windows service on its host: its state, and start, stop, pause and
    /// resume. An operation that the service's state does not allow is refused with the operation
    /// and the state; a host that cannot be reached, or a change that fails, with their own errors.
    /// </summary>
    internal static class RecordingServerServiceController
    {
        /// <summary>
        /// Resume is sent as ServiceController.Continue.
        /// </summary>
        internal enum ServiceControllerOpr
        {
            Start,
            Stop,
            Pause,
            Resume
        }

        internal static ServiceControllerStatus GetRecordingServerServiceStatus(IGeminiRequestContext requestContext, string recordingServerId)
        {
            using (ServiceController service = CreateServiceController(requestContext, recordingServerId))
            {
                return QueryStatus(service);
            }
        }

        internal static void SetRecordingServerServiceStatus(IGeminiRequestContext requestContext, string recordingServerId, ServiceControllerOpr operation)
        {
            using (ServiceController service = CreateServiceController(requestContext, recordingServerId))
            {
                // The state can change between this read and the command; if the service then
                // refuses the command, the catch below handles it.
                ServiceControllerStatus status = QueryStatus(service);
                if (!IsAllowed(operation, status))
                {
                    throw RecordingServerServiceControllerExceptions.CreateOperationCommandException(operation, status);
                }

                try
                {
                    switch (operation)
                    {
                        case ServiceControllerOpr.Start:
                            service.Start();
                            break;
                        case ServiceControllerOpr.Stop:
                            service.Stop();
                            break;
                        case ServiceControllerOpr.Pause:
                            service.Pause();
                            break;
                        case ServiceControllerOpr.Resume:
                            service.Continue();
                            break;
                    }
                }
                catch (Exception ex) when (ex is InvalidOperationException || ex is Win32Exception)
                {
                    // Only the two exception types that ServiceController raises for a refused or
                    // failed command are wrapped; any other exception passes through unchanged.
                    throw RecordingServerServiceControllerExceptions.CreateSetStateFailedException(ex);
                }
            }
        }

        /// <summary>
        /// Pending states (StartPending, StopPending, ContinuePending, PausePending) allow no
        /// operation. For example, Start while StopPending returns false, and the caller gets the
        /// operation command exception carrying both values.
        /// </summary>
        private static bool IsAllowed(ServiceControllerOpr operation, ServiceControllerStatus status)
        {
            switch (operation)
            {
                case ServiceControllerOpr.Start:
                    return status == ServiceControllerStatus.Stopped;
                case ServiceControllerOpr.Stop:
                    return status == ServiceControllerStatus.Running || status == ServiceControllerStatus.Paused;
                case ServiceControllerOpr.Pause:
                    return status == ServiceControllerStatus.Running;
                case ServiceControllerOpr.Resume:
                    return status == ServiceControllerStatus.Paused;
                default:
                    return false;
            }
        }

        private static ServiceController CreateServiceController(IGeminiRequestContext requestContext, string recordingServerId)
        {
            RecordingServer recordingServer = RecordingServer.QueryRecordingServer(requestContext, recordingServerId);
            if (recordingServer == null)
            {
                throw new RecordingServerNotFoundException();
            }
            return new ServiceController(SharedSettings.RecorderServiceName, recordingServer.HostName);
        }

        /// <summary>
        /// Reading Status asks the host's service manager, so an unreachable host or a missing
        /// service shows up here and is reported as the service being unavailable.
        /// </summary>
        private static ServiceControllerStatus QueryStatus(ServiceController service)
        {
            try
            {
                return service.Status;
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is Win32Exception)
            {
                throw RecordingServerServiceControllerExceptions.CreateServiceNotAvailableException(ex);
            }
        }
    }
}
