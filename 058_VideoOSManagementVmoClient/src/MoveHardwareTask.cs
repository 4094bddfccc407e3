using System;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Move Hardware.
    /// </summary>
    [EntityName("TaskMoveHardware")]
    public class MoveHardwareTask : AsyncTask
    {
        /// <summary>
        /// This caches the parsed result after the first successful read, including its localized
        /// warnings.
        /// </summary>
        private MoveHardwareTaskResult _successResult;

        /// <summary>
        /// Instatiate a MoveHardwareTask
        /// </summary>
        internal MoveHardwareTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the Guid for the hardware that is being moved</summary>
        public Guid HardwareId => GetNestedPropertyValue<Guid>("InputParameters", "hardwareId");

        /// <summary>Get the name for the hardware that is being moved</summary>
        public string HardwareName => GetNestedPropertyValue<string>("InputParameters", "hardwareName");

        /// <summary>Get the Guid for the source recording server</summary>
        public Guid SourceRecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "sourceRecorderId");

        /// <summary>Get the name for the source recording server</summary>
        public string SourceRecordingServerName => GetNestedPropertyValue<string>("InputParameters", "sourceRecorderName");

        /// <summary>Get the Guid for the destination recording server (the new one)</summary>
        public Guid DestinationRecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "destinationRecorderId");

        /// <summary>Get the name for the destination recording server</summary>
        public string DestinationRecordingServerName => GetNestedPropertyValue<string>("InputParameters", "destinationRecorderName");

        /// <summary>Get the Guid for the destination storage (the new one)</summary>
        public Guid DestinationStorageId => GetNestedPropertyValue<Guid>("InputParameters", "destinationStorageId");

        /// <summary>Get the name for the destination storage</summary>
        public string DestinationStorageName => GetNestedPropertyValue<string>("InputParameters", "destinationStorageName");

        /// <summary>Get the value indicating if the source recording server should be ignored (e.g. if not online)</summary>
        public bool IgnoreSourceRecordingServer => GetNestedPropertyValue<int>("InputParameters", "ignoreSourceRecordingServer") != 0;

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskMoveHardware;

        /// <inheritdoc/>
        public override string EntityName => HardwareName;

        /// <summary>The task error if this task has been completed and no success result is available.</summary>
        public TaskError ErrorResult => ErrorResultInstance;

        /// <summary>The task result if the task completed succsessfully, otherwise null.</summary>
        public MoveHardwareTaskResult SuccessResult
        {
            get
            {
                // A success result exists only in the Succeeded state. Any other state throws.
                if (Status != AsyncTaskStatus.Succeeded)
                {
                    throw new InvalidOperationException("Not possible to get success result if task status is not 'Succeeded'");
                }

                // Returning the cached result keeps warning messages from being localized a second
                // time.
                if (_successResult != null)
                {
                    return _successResult;
                }

                MoveHardwareTaskResult result = null;

                try
                {
                    // A parse failure leaves result null. A null result is also cached.
                    result = MoveHardwareTaskResult.FromXml(StatusDetails);
                }
                catch (InvalidOperationException)
                {
                }

                if (result != null)
                {
                    // Replace error message for warnings:
                    foreach (var warning in result.Warnings)
                    {
                        // Each warning message is rebuilt from its code and arguments, replacing
                        // the server text with a local one.
                        warning.Message = AsyncTask.ResolveLocalizedErrorMessage(warning.Message, warning.Code, warning.Arguments);
                    }
                }

                // The result is cached even when null, but a null cache is not returned early, so
                // the next read parses again.
                _successResult = result;

                return _successResult;
            }
        }

        /// <summary>
        /// Only the hardware id, destination ids and the ignore flag are sent. The names and the
        /// source recorder come from the server.
        /// </summary>
        internal static MoveHardwareTask StartNew(IVmoRepositories repositories, Guid hardwareId, Guid destinationRecordingServerId, Guid destinationStorageId, bool ignoreSourceRecordingServer)
        {
            // A new task with an empty internal id, sent by CreateObject.
            var task = new MoveHardwareTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify action parameters
            task.SetNestedPropertyValue<string>("InputParameters", "hardwareId", hardwareId.ToString().ToUpperInvariant());
            task.SetNestedPropertyValue<string>("InputParameters", "destinationRecorderId", destinationRecordingServerId.ToString().ToUpperInvariant());
            task.SetNestedPropertyValue<string>("InputParameters", "destinationStorageId", destinationStorageId.ToString().ToUpperInvariant());
            // The flag is sent as 1 or 0 because IgnoreSourceRecordingServer reads it back as an
            // int.
            task.SetNestedPropertyValue<int>("InputParameters", "ignoreSourceRecordingServer", ignoreSourceRecordingServer ? 1 : 0);

            // Create will also send task create command to server
            task.CreateObject(task);

            // The move runs on the server. Warnings appear in SuccessResult once it succeeds.
            return task;
        }
    }
}
