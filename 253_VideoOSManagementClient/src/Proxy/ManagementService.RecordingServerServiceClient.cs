/*
 * Exposes recording server operations as typed calls. Each method passes its arguments unchanged
 * to the IRecordingServerService channel that ClientBase creates, and returns the result. The
 * query methods take a server group id, while the update, information, driver and service-control
 * methods take a recording server id, so ids from QueryRecordingServers feed the rest. The client
 * keeps no state of its own beyond the channel, and once that channel has faulted, later calls on
 * this instance fail.
 */
namespace VideoOS.Management.Client.Proxy {
    using System.Xml.Serialization;
    using System.Diagnostics;
    using System.Security.Permissions;
    using System.ServiceModel;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]

    public class RecordingServerServiceClient : global::System.ServiceModel.ClientBase<IRecordingServerService>, IRecordingServerService {

        /// <summary>
        /// Reads the endpoint for IRecordingServerService from configuration; the channel opens on
        /// the first call.
        /// </summary>
        public RecordingServerServiceClient() {
        }
        
        public RecordingServerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RecordingServerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecordingServerServiceClient(string endpointConfigurationName, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecordingServerServiceClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public RecordingServerInfo[] QueryRecordingServers(string serverGroupId) {
            return base.Channel.QueryRecordingServers(serverGroupId);
        }
        
        public RecordingServerInfo QueryRecordingServerById(string serverGroupId, string recordingServerId) {
            return base.Channel.QueryRecordingServerById(serverGroupId, recordingServerId);
        }
        
        public RecordingServerInfo QueryRecordingServerByName(string serverGroupId, string recordingServerName) {
            return base.Channel.QueryRecordingServerByName(serverGroupId, recordingServerName);
        }
        
        /// <summary>
        /// Sends the name and the description together; a null description is passed on as it is.
        /// </summary>
        public RecordingServerInfo UpdateRecordingServer(string recordingServerId, string recordingServerName, string description) {
            return base.Channel.UpdateRecordingServer(recordingServerId, recordingServerName, description);
        }
        
        /// <summary>
        /// Returns nothing; the only confirmation of the move is that no exception is thrown.
        /// </summary>
        public void MoveRecordingServer(string recordingServerId, string serverGroupId) {
            base.Channel.MoveRecordingServer(recordingServerId, serverGroupId);
        }
        
        /// <summary>
        /// The result includes the DiskUsage array described in RecordingServerInformationInfo.
        /// </summary>
        public RecordingServerInformationInfo GetRecordingServerInformation(string recordingServerId) {
            return base.Channel.GetRecordingServerInformation(recordingServerId);
        }
        
        public HardwareDriverInfo[] QueryRecordingServerHardwareDrivers(string recordingServerId) {
            return base.Channel.QueryRecordingServerHardwareDrivers(recordingServerId);
        }
        
        public HardwareDriverInfo QueryHardwareDriver(string recordingServerId, string driverId) {
            return base.Channel.QueryHardwareDriver(recordingServerId, driverId);
        }
        
        /// <summary>
        /// Start, Stop, Pause and Resume return nothing, so a caller that needs the resulting state
        /// calls this again afterwards.
        /// </summary>
        public ServiceControllerStatus GetRecordingServerServiceStatus(string recordingServerId) {
            return base.Channel.GetRecordingServerServiceStatus(recordingServerId);
        }
        
        /// <summary>
        /// Returns void, so this call does not report the resulting state.
        /// </summary>
        public void StartRecordingServerService(string recordingServerId) {
            base.Channel.StartRecordingServerService(recordingServerId);
        }
        
        public void StopRecordingServerService(string recordingServerId) {
            base.Channel.StopRecordingServerService(recordingServerId);
        }
        
        public void PauseRecordingServerService(string recordingServerId) {
            base.Channel.PauseRecordingServerService(recordingServerId);
        }
        
        public void ResumeRecordingServerService(string recordingServerId) {
            base.Channel.ResumeRecordingServerService(recordingServerId);
        }
    }
}
