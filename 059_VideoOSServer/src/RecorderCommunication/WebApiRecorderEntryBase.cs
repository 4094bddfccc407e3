/*
 * Abstract base for recorder entries that talk to a recording server over a Web API. A static
 * factory turns a recorder version into the matching concrete entry class. The constructor builds
 * a service connection status and two asynchronous processors. Queued commands run through
 * ProcessCommandAsync, which does the shared base processing and then hands off to the subclass's
 * SendCommandToRecorderAsync. Responses run through ProcessResponseAsync to
 * SendResponseToRecorderAsync. Send failures are logged and swallowed, except
 * OutOfMemoryException, which is rethrown. Dispose releases the event tracer after the base has
 * been disposed.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Server.Security;
using VideoOS.Server.Security.ConfigurationDatabase;
using VideoOS.Server.Security.GlobalSettings;

namespace VideoOS.Server.RecorderCommunication
{
    internal abstract class WebApiRecorderEntryBase : RecorderEntryBase
    {
        /// <summary>
        /// Created in the constructor and handed to the command processor; disposed in
        /// Dispose(bool).
        /// </summary>
        private EventTracer _eventTracer;
        /// <summary>
        /// Implemented by each version-specific subclass to do the actual transmission;
        /// ProcessCommandAsync catches and logs whatever it throws.
        /// </summary>
        protected abstract Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo);
        /// <summary>
        /// Subclass hook for transmitting a response; exceptions from it are caught and logged by
        /// ProcessResponseAsync.
        /// </summary>
        protected abstract Task SendResponseToRecorderAsync(ResponseBase response);

        /// <summary>
        /// Matches the version by exact equality against the listed RecorderVersion values, so the
        /// order of the checks does not matter. Only the RecorderEntry253, 252 and 251 classes
        /// receive decompression and connectionTimeout; every other class ignores them. For
        /// example, V2025R2 yields RecorderEntry253WebApi with both values, while V2024R2 yields
        /// RecorderEntry242WebApi without them.
        /// </summary>
        public static WebApiRecorderEntryBase CreateRecorderEntry(Guid recorderId,
            Uri recorderAddress,
            Guid serviceId,
            RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus,
            RecorderStatuses recorderStatus,
            RecorderVersion version,
            System.Net.DecompressionMethods decompression,
            TimeSpan connectionTimeout)
        {
            if (version == RecorderVersion.V2025R3_901)
                return new RecorderEntry261WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2025R2)
                return new RecorderEntry253WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus, decompression, connectionTimeout);
            if (version == RecorderVersion.V2025R1_851)
                return new RecorderEntry252WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus, decompression, connectionTimeout);
            if (version == RecorderVersion.V2025R1_841)
                return new RecorderEntry251WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus, decompression, connectionTimeout);
            if (version == RecorderVersion.V2024R2)
                return new RecorderEntry242WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2024R1_752)
                return new RecorderEntry241WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R3_751)
                return new RecorderEntry233WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R3_742)
                return new RecorderEntry232WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R3_731)
                return new RecorderEntry231WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R3_722)
                return new RecorderEntry223WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R3_721)
                return new RecorderEntry222WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R3_712)
                return new RecorderEntry221WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R2)
                return new RecorderEntry212WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R1_711)
                return new RecorderEntry211WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2023R1)
                return new RecorderEntry203WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2022R3_684)
                return new RecorderEntry202WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2022R3)
                return new RecorderEntry201WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            if (version == RecorderVersion.V2022R2_611)
                return new RecorderEntry132WebApi(recorderId, recorderAddress, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus);
            // Any version not listed above ends up here, so adding a new recorder version needs a
            // new branch.
            throw new ArgumentException("Recorder communication object is null or not supported");
        }

        /// <summary>
        /// recorderUri is converted with ToString() in the base call, so a null URI throws
        /// NullReferenceException before the body runs.
        /// </summary>
        public WebApiRecorderEntryBase(Guid recorderId,
            Guid serviceId,
            RecordingServerServiceType serviceType,
            Uri recorderUri,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus,
            RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderUri.ToString(), connectionStatus, attachStatus, recorderStatus)
        {
            // Must come before the command processor is created, because that processor receives
            // this tracer.
            _eventTracer = new EventTracer();

            // Uses the service discovery timeout from the global Web API configuration and passes
            // this entry as the owner.
            ServiceConnectionStatus = new ServiceConnectionStatus(serviceId, ServerConfig.Instance.WebApiConfig.ServiceDiscoveryTimeout, this);
            // Queued command packages are delivered to ProcessCommandAsync, traced by
            // _eventTracer.
            _sendCommandSender = new BulkMessageProcessorAsync<CommandPackage>(ProcessCommandAsync, _eventTracer, 100);
            _sendResponseSender = new MessageProcessorAsync<ResponseBase>(ProcessResponseAsync);


            // Both processors are started only after both exist, at the end of construction.
            _sendCommandSender.Start(true);
            _sendResponseSender.Start(true);

        }
        /// <summary>
        /// The three caller fields of the package (user SID, domain account name, location IP
        /// address) are copied into a call context for the send. Every exception except
        /// OutOfMemoryException is logged here rather than thrown, so the returned task completes
        /// normally even when sending fails.
        /// </summary>
        public async Task ProcessCommandAsync(CommandPackage commandPackage)
        {
            try
            {
                // Base processing runs first; if it throws, the command is not sent and the error
                // is logged below.
                ProcessMessageBase(commandPackage);

                CommunicationCallContextDto callContext = new CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress);
                await SendCommandToRecorderAsync(commandPackage.CommandBase, callContext);

                RecorderCommManager.Logger.LogDebug(
                    "Command sent. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    RecorderId,
                    commandPackage.CommandBase.GetType().Name,
                    commandPackage.CommandBase.Token);
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                // The failure is logged with the command type but not its token.
                RecorderCommManager.Logger.LogError(
                    "Failed to send command. Recorder: {RecorderId}; Type: {Type}; Exception: {Exception}",
                    RecorderId,
                    commandPackage.CommandBase.GetType().Name,
                    ex);
            }
        }
        /// <summary>
        /// Logs at Information level before sending and at Debug level after, so a missing Debug
        /// entry marks a send that did not finish. Errors other than OutOfMemoryException are
        /// logged and swallowed.
        /// </summary>
        private async Task ProcessResponseAsync(ResponseBase response)
        {
            try
            {
                RecorderCommManager.Logger.LogInformation("Sending response. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    RecorderId, response.GetType().Name, response.Token);

                await SendResponseToRecorderAsync(response);

                RecorderCommManager.Logger.LogDebug("Response sent. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    RecorderId, response.GetType().Name, response.Token);
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                RecorderCommManager.Logger.LogError(
                    "Failed to send response to recorder. Recorder: {RecorderId}; Type: {Type}; Exception: {Exception}", RecorderId, response.GetType().Name, ex);
            }
        }

        /// <summary>
        /// The base is disposed before the tracer is released, and the tracer is released only on
        /// explicit disposal; the null-conditional call covers a tracer that was never set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _eventTracer?.Dispose();
            }
        }
    }
}
