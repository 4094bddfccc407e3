using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously gets device presets. A device can be a camera or a metadata device.
    /// </summary>
    [EntityName("TaskGetDevicePresets")]
    public class GetDevicePresetsTask : AsyncTask
    {
        /// <summary>
        /// Instantiate a GetDevicePresetsTask
        /// </summary>
        internal GetDevicePresetsTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskGetDevicePresets;

        /// <inheritdoc/>
        public override string EntityName => TaskResources.EntityNameManagementServer;

        /// <inheritdoc/>
        public TaskError ErrorResult => ErrorResultInstance;
    }
}
