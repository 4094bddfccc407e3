using System;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously performs a firmware upgrade for a camera or other type of hardware.
    /// </summary>
    [EntityName("TaskFirmwareUpgrade")]
    public class FirmwareUpgradeTask : AsyncTask
    {
        /// <summary>
        /// Instatiate a FirmwareUpgradeTask
        /// </summary>
        internal FirmwareUpgradeTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the hardware name from the task.</summary>
        public string HardwareName => GetNestedPropertyValue<string>("InputParameters", "hardwareName");

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskFirmwareUpgrade;

        /// <inheritdoc/>
        public override string EntityName => HardwareName;

        /// <summary>The task error if this task has been completed and no success result is available.</summary>
        public TaskError ErrorResult => ErrorResultInstance;

        /// <summary>The task result if the task completed succsessfully, otherwise null.</summary>
        public FirmwareUpgradeTaskResult SuccessResult
        {
            get
            {
                // A result exists only for tasks that succeeded. Asking for it in any other state
                // is treated as a caller error.
                if (Status != AsyncTaskStatus.Succeeded)
                {
                    throw new InvalidOperationException("Not possible to get success result if task status is not 'Succeeded'");
                }

                try
                {
                    // StatusDetails is parsed again on every call. Nothing is cached here.
                    return FirmwareUpgradeTaskResult.FromXml(StatusDetails);
                }
                catch (InvalidOperationException)
                {
                    // When StatusDetails cannot be parsed as a result, this returns null rather
                    // than throwing, so callers must check for null.
                    return null;
                }
            }
        }

        /// <summary>
        /// The hardware id is sent in upper case. The file id is passed unchanged and is not
        /// validated here.
        /// </summary>
        internal static FirmwareUpgradeTask StartNew(IVmoRepositories repositories, Guid hardwareId, string fileId)
        {
            // An empty internal id marks a task that the create call has not yet sent.
            var task = new FirmwareUpgradeTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify target hardware and firmware filename
            task.SetNestedPropertyValue<string>("InputParameters", "hardwareId", hardwareId.ToString().ToUpperInvariant());
            task.SetNestedPropertyValue<string>("InputParameters", "fileId", fileId);

            // Create will send task create command to the server
            task.CreateObject(task);

            // The upgrade runs on the server. Read SuccessResult only once Status is Succeeded.
            return task;
        }
    }
}
