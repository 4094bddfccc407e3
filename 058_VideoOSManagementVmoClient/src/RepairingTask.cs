using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Repairing.
    /// </summary>
    [EntityName("TaskRepairing")]
    public class RepairingTask : AsyncTask
    {
        /// <summary>
        /// Instatiate a RepairingTask
        /// </summary>
        internal RepairingTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the recording server related to the task.</summary>
        public RecordingServer RecordingServer => GetVMOObjectById<RecordingServer>(GetNestedPropertyValue<string>("InputParameters", "idRecorder"));

        /// <summary>Get the name of the recording server.</summary>
        public string RecordingServerName => GetNestedPropertyValue<string>("InputParameters", "recordingServerName");

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskRepairing;

        /// <inheritdoc/>
        public override string EntityName => RecordingServerName;
    }
}
