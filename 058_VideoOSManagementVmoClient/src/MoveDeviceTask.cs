using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Move Device
    /// </summary>
    [EntityName("TaskMoveDevice")]
    public class MoveDeviceTask : AsyncTask
    {
        /// <summary>
        /// Instantiate a MoveDeviceTask
        /// </summary>
        internal MoveDeviceTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the Id of the recording server in the task.</summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>Get the Id of the storage in the task.</summary>
        public Guid StorageId => GetNestedPropertyValue<Guid>("InputParameters", "idStorage");

        /// <summary>Get the Id of the device added in the task.</summary>
        public Guid DeviceId => GetNestedPropertyValue<Guid>("InputParameters", "idDevice");

        /// <summary>Get the Name of the device added in the task.</summary>
        public string DeviceName => GetNestedPropertyValue<string>("InputParameters", "deviceName");

        /// <summary>Get the Id of the target storage in the task.</summary>
        public Guid TargetStorageId => GetNestedPropertyValue<Guid>("InputParameters", "idStorageTarget");

        /// <summary>Specifies whether footages are moved too.</summary>
        public bool MoveData => GetNestedPropertyValue<int>("InputParameters", "moveData") == 1;

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskMoveDevice;

        /// <inheritdoc/>
        public override string EntityName => DeviceName;

        /// <summary>
        /// moveData is always sent as 0 here, so devices started through this method are moved
        /// without their footage.
        /// </summary>
        internal static MoveDeviceTask StartNew(IVmoRepositories repositories, Guid deviceId, Guid targetStorageId)
        {
            // An empty internal id marks a task that is not yet created on the server.
            var task = new MoveDeviceTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify action parameters
            task.SetNestedPropertyValue<string>("InputParameters", "idDevice", deviceId.ToString().ToUpperInvariant());
            // The target storage id is sent in upper case, like the other ids.
            task.SetNestedPropertyValue<string>("InputParameters", "idStorageTarget", targetStorageId.ToString().ToUpperInvariant());
            // MoveData reads true only when the stored value is exactly 1. Other nonzero values
            // read as false.
            task.SetNestedPropertyValue<int>("InputParameters", "moveData", 0);

            // Create will also send task create command to server
            task.CreateObject(task);

            // The device move runs on the server after this method returns.
            return task;
        }
    }
}
