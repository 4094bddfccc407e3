/*
 * Wraps a server-side asynchronous task that replaces a hardware device. StartNew fills the task's
 * InputParameters group with the new connection details and creates the object through the
 * repositories, and the read-only properties read back from that same group. Once Status reports
 * Succeeded, SuccessResult parses StatusDetails into a result object and caches it in a field.
 * ErrorResult passes through the base class's error instance.
 */
using System;
using System.Globalization;

using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Task to replace a hardware device
    /// </summary>
    [EntityName("TaskReplaceHardware")]
    public class ReplaceHardwareTask : AsyncTask
    {
        /// <summary>
        /// Cache for the parsed success result. It stays null until a parse succeeds, so a failed
        /// parse is tried again on the next read.
        /// </summary>
        private ReplaceHardwareTaskResult _successResult = null;

        #region Constructors
        internal ReplaceHardwareTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) : 
            base(internalId, objectProperties, repositories)
        {
        }
        #endregion

        /// <summary>
        /// ImageServerId of hardware being replaced
        /// </summary>
        public Guid HardwareId { get { return GetNestedPropertyValue<Guid>("InputParameters", "hardwareId"); } }

        /// <summary>
        /// Name of hardware device being replaced
        /// </summary>
        public string HardwareName { get { return GetNestedPropertyValue<string>("InputParameters", "hardwareName"); } }

        /// <summary>
        /// Name of the task
        /// </summary>
        public override string Name
        {
            get
            {
                return VideoOS.Management.VmoClient.BusinessObjects.ServerTask.TaskResources.TaskReplaceHardware;
            }
        }

        /// <summary>
        /// Name of the hardware device
        /// </summary>
        public override string EntityName
        {
            get
            {
                // The entity shown for the task is the hardwareName input, which StartNew does not
                // set.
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
        public ReplaceHardwareTaskResult SuccessResult
        {
            get
            {
                // The status check runs before the cache is consulted, so even a cached result is
                // refused whenever Status does not read Succeeded.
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
                    ReplaceHardwareTaskResult result = null;

                    try
                    {
                        // An InvalidOperationException from parsing is swallowed and leaves result
                        // null, so the property returns null. Other exception types reach the
                        // caller.
                        result = ReplaceHardwareTaskResult.FromXml(StatusDetails);
                    }
                    catch (System.InvalidOperationException) 
                    {
                    }

                    _successResult = result;
                    return _successResult;
                }
            }
        }

        internal static ReplaceHardwareTask StartNew(IVmoRepositories repositories,
            Guid hardwareId, string hardwareAddress, ushort port, bool useHttps, ushort httpsPort,
            string userName, string password, int driverNumber, bool allowDeletingDisabledDevices)
        {
            // The empty internal id and empty property collection give a new object that is filled
            // with inputs before CreateObject is called.
            ReplaceHardwareTask newTask = new ReplaceHardwareTask(string.Empty, new VmoPropertyCollection(), repositories);
            // The Guid is stored as uppercase hyphenated text, so hex digits a-f become A-F.
            // HardwareId reads the same key back as a Guid.
            newTask.SetNestedPropertyValue<string>("InputParameters", "hardwareId", hardwareId.ToString().ToUpperInvariant());
            newTask.SetNestedPropertyValue<string>("InputParameters", "hardwareAddress", hardwareAddress);
            // Both ports are ushort values widened to int when stored, so any value from 0 to
            // 65535 passes through unchanged.
            newTask.SetNestedPropertyValue<int>("InputParameters", "port", port);
            newTask.SetNestedPropertyValue<bool>("InputParameters", "useHttps", useHttps);
            newTask.SetNestedPropertyValue<int>("InputParameters", "httpsPort", httpsPort);
            newTask.SetNestedPropertyValue<string>("InputParameters", "userName", userName);
            newTask.SetNestedPropertyValue<string>("InputParameters", "password", password);
            // The driver number is stored as text formatted with the invariant culture, so the
            // string does not depend on the current thread's culture.
            newTask.SetNestedPropertyValue<string>("InputParameters", "driverNumber", driverNumber.ToString(CultureInfo.InvariantCulture));
            newTask.SetNestedPropertyValue<bool>("InputParameters", "allowDeletingDisabledDevices", allowDeletingDisabledDevices);

            // Called last, after every input parameter is set, so the created task carries the
            // full input set.
            newTask.CreateObject(newTask);

            return newTask;
        }
    }
}
