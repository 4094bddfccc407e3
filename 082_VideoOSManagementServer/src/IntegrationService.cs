using System;
using System.ServiceModel;

using VideoOS.Management.Common;
using VideoOS.Management.Server.ApplicationServices;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Vms.Utilities;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// VMS server service implementation of IIntegrationService.
    /// </summary>
    internal sealed class IntegrationService : IIntegrationService, IGeminiServerService
    {
        #region IIntegrationService Members

        /// <summary>
        /// See <see cref="IIntegrationService.TryNotifyServerAsync"/> interface.
        /// </summary>
        public void TryNotifyServerAsync()
        {
            // The call is passed straight to Integration; this service adds no state or checks of
            // its own.
            Integration.TryNotifyServerAsync();
        }

        /// <summary>
        /// See <see cref="IIntegrationService.TryNotifyRecordingServerAsync(string)"/> interface.
        /// </summary>
        /// <param name="recordingServerId"> The ID of the Recording Server that the notification needs to be sent to. </param>
        public void TryNotifyRecordingServerAsync(string recordingServerId)
        {
            // The string id is forwarded unchanged, so any format checking is left to Integration.
            Integration.TryNotifyRecordingServerAsync(recordingServerId);
        }

        /// <summary>
        /// See <see cref="IIntegrationService.TryNotifyRecordingServerAsync(Guid)"/> interface.
        /// </summary>
        /// <param name="recordingServerId"> The ID of the Recording Server that the notification needs to be sent to. </param>
        public void TryNotifyRecordingServerAsync(Guid recordingServerId)
        {
            // The Guid is converted with the default "D" format (hyphenated, no braces) so both
            // overloads reach the same string-based call.
            Integration.TryNotifyRecordingServerAsync(recordingServerId.ToString());
        }

        #endregion

        #region IGeminiServerService Members

        /// <summary>
        /// This method is used to start the Gemini server service.
        /// </summary>
        /// <param name="systemRequestContext">An <see cref="IGeminiRequestContext"/> instance for the system.</param>
        void IGeminiServerService.StartService(IGeminiRequestContext systemRequestContext)
        {
        }

        /// <summary>
        /// This method is used to stop the Gemini server service.
        /// </summary>
        /// <param name="systemRequestContext">An <see cref="IGeminiRequestContext"/> instance for the system.</param>
        void IGeminiServerService.StopService(IGeminiRequestContext systemRequestContext)
        {
        }

        #endregion
    }
}
