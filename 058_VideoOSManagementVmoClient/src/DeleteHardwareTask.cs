using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Delete Hardware.
    /// </summary>
    [EntityName("TaskDeleteHardware")]
    public class DeleteHardwareTask : AsyncTask
    {
        /// <summary>
        /// Instatiate a DeleteHardwareTask
        /// </summary>
        internal DeleteHardwareTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the Guid for the recording server</summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>Get the Guid for the hardware that is being deleted</summary>
        public Guid HardwareId => GetNestedPropertyValue<Guid>("InputParameters", "hardwareId");

        /// <summary>Get the name for the hardware that is being deleted</summary>
        public string HardwareName => GetNestedPropertyValue<string>("InputParameters", "hardwareName");

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskDeleteHardware;

        /// <inheritdoc/>
        public override string EntityName => HardwareName;

        /// <summary>
        /// Creates the task on the client and sends it to the server at once. Only the hardware id
        /// is sent. The recorder id and hardware name are read back from the task's properties
        /// later.
        /// </summary>
        internal static DeleteHardwareTask StartNew(IVmoRepositories repositories, Guid hardwareId)
        {
            // An empty internal id marks a task that has not been created yet. CreateObject below
            // is what sends it to the server.
            var task = new DeleteHardwareTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify action parameters
            task.SetNestedPropertyValue<string>("InputParameters", "hardwareId", hardwareId.ToString().ToUpperInvariant());

            // Create will also send task create command to server
            task.CreateObject(task);

            // The returned task is already submitted. Callers follow its Status rather than
            // waiting on this call.
            return task;
        }
    }
}
