/*
 * Wraps a server-side asynchronous task that updates a hardware device. StartNew stores the
 * hardware id and a session data id in InputParameters and creates the object, and HardwareId and
 * HardwareName read from that same group. After Status reports Succeeded, SuccessResult turns
 * StatusDetails into a result object and caches it. ErrorResult passes through the base class's
 * error instance.
 */
using System;

using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Task to update a hardware device
    /// </summary>
    [EntityName("TaskUpdateHardware")]
    public class UpdateHardwareTask : AsyncTask
    {
        /// <summary>
        /// Holds the parsed success result. Null means either not yet parsed or a failed parse, and
        /// in both cases the next read parses again.
        /// </summary>
        private UpdateHardwareTaskResult _successResult = null;

        #region Constructors
        internal UpdateHardwareTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) :
            base(internalId, objectProperties, repositories)
        {
        }
        #endregion

        /// <summary>
        /// ImageServerId of hardware being updated
        /// </summary>
        public Guid HardwareId { get { return GetNestedPropertyValue<Guid>("InputParameters", "hardwareId"); } }

        /// <summary>
        /// Name of hardware device being updated
        /// </summary>
        public string HardwareName { get { return GetNestedPropertyValue<string>("InputParameters", "hardwareName"); } }

        /// <summary>
        /// Name of the task
        /// </summary>
        public override string Name
        {
            get
            {
                return VideoOS.Management.VmoClient.BusinessObjects.ServerTask.TaskResources.TaskUpdateHardware;
            }
        }

        /// <summary>
        /// Name of the hardware device
        /// </summary>
        public override string EntityName
        {
            get
            {
                // The hardwareName input is reported as the entity, though StartNew sets only the
                // hardware and session ids.
                return HardwareName;
            }
        }

        /// <summary>
        /// Get error result of task.
        /// </summary>
        public TaskError ErrorResult
        {
            get
            {
                return ErrorResultInstance;
            }
        }

        /// <summary>
        /// Get success result of task. If Status is not Succeeded, then this property will throw an InvalidOperationException.
        /// </summary>
        public UpdateHardwareTaskResult SuccessResult
        {
            get
            {
                // Any status other than Succeeded throws before the cache is consulted, even when
                // a result is already cached.
                if (Status != AsyncTaskStatus.Succeeded)
                {
                    throw new System.InvalidOperationException("Not possible to get success result if task status is not 'Succeeded'");
                }
                if (_successResult != null)
                {
                    return _successResult;
                }
                else
                {
                    UpdateHardwareTaskResult result = null;

                    try
                    {
                        // A parse that throws InvalidOperationException leaves result null, so
                        // SuccessResult returns null rather than throwing. Other exceptions
                        // propagate.
                        result = UpdateHardwareTaskResult.FromXml(StatusDetails);
                    }
                    catch (System.InvalidOperationException) 
                    {
                    }

                    _successResult = result;
                    return _successResult;
                }
            }
        }

        internal static UpdateHardwareTask StartNew(IVmoRepositories repositories, Guid hardwareId, string sessionDataId)
        {
            UpdateHardwareTask newTask = new UpdateHardwareTask(string.Empty, new VmoPropertyCollection(), repositories);
            // The hardware id is stored as uppercase Guid text and read back as a Guid by
            // HardwareId.
            newTask.SetNestedPropertyValue<string>("InputParameters", "hardwareId", hardwareId.ToString().ToUpperInvariant());
            // The session data id is passed through exactly as given, without checks.
            newTask.SetNestedPropertyValue<string>("InputParameters", "sessionDataId", sessionDataId);

            // Creation happens only after both inputs are set.
            newTask.CreateObject(newTask);

            return newTask;
        }
    }
}
