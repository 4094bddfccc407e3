/*
 * Holds what the server knows about a recorder reached over the Web API. The identity and status
 * fields go to RecorderDataBase, while this class adds the recorder's version, public Web API
 * address, HTTP decompression methods and connection timeout.
 */
using System;
using System.Net;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Server.RecorderCommunication
{
    internal sealed class WebApiRecorderData : RecorderDataBase
    {
        public WebApiRecorderData(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus,
            RecorderVersion version, DecompressionMethods decompressionMethod, TimeSpan connectionTimeout)
            : base(recorderId, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus)
        {
            RecorderVersion = version;
            RecorderPublicWebApiAddress = recorderAddress;
            DecompressionMethod = decompressionMethod;
            ConnectionTimeout = connectionTimeout;
        }

        /// <summary>
        /// All four added properties have private setters and are assigned only in the constructor,
        /// so they stay fixed once the object is created.
        /// </summary>
        public RecorderVersion RecorderVersion { get; private set; }
        public Uri RecorderPublicWebApiAddress { get; private set; }
        public DecompressionMethods DecompressionMethod { get; private set; }
        public TimeSpan ConnectionTimeout { get; private set; }
    }
}
