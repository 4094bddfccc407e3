using System;
using System.Runtime.Remoting.Messaging;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// The server's remoting connection point at which a recorder service attaches and detaches:
    /// the recorder names its own remoting object by host identifier and interface name, and sends
    /// its information with the database port and passphrase.
    /// </summary>
    public interface IServerRecorderConnection100
    {
        MarshalByRefObject AttachRecorder(Guid serviceId);
        [OneWay]
        void DetachRecorder(Guid serviceId);
        void SetRecorderCommunicationObject(Guid recorderId, Guid serviceId, int recorderServiceType, string hostIdentifier, string recorderObjectInterfaceName);
        void SetRecorderInformation(Guid serviceId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, ushort failoverServerPort, bool is64Bit, int databasePort, string passphrase, Guid failoverId);
    }
}
