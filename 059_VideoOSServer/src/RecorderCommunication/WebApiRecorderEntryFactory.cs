/*
 * Turns generic recorder data into a Web API recorder entry. The data is cast to
 * WebApiRecorderData, and its fields are handed to WebApiRecorderEntryBase.CreateRecorderEntry,
 * which picks the concrete class by recorder version.
 */
using System;

namespace VideoOS.Server.RecorderCommunication
{
    internal sealed class WebApiRecorderEntryFactory : IRecorderEntryFactory
    {
        public IRecorderEntry CreateRecorder(IRecorderData recorderData)
        {
            var recorderDataWebApi = recorderData as WebApiRecorderData;
            // A null argument is rejected with ArgumentNullException before any field is read.
            if (recorderData == null)
            {
                throw new ArgumentNullException(nameof(recorderData));
            }

            // An unsupported RecorderVersion reaches the caller as the ArgumentException thrown by
            // CreateRecorderEntry.
            return WebApiRecorderEntryBase.CreateRecorderEntry(
                recorderDataWebApi.RecorderId,
                recorderDataWebApi.RecorderPublicWebApiAddress,
                recorderDataWebApi.ServiceId,
                recorderDataWebApi.ServiceType,
                recorderDataWebApi.ConnectionStatus,
                recorderDataWebApi.AttachStatus,
                recorderDataWebApi.RecorderStatus,
                recorderDataWebApi.RecorderVersion,
                recorderDataWebApi.DecompressionMethod,
                recorderDataWebApi.ConnectionTimeout);
        }
    }
}
