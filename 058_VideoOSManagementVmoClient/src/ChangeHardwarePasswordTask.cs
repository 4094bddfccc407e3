using System;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a server side task to change the password on a piece of hardware
    /// </summary>
    [EntityName("TaskChangeHardwarePassword")]
    public class ChangeHardwarePasswordTask : AsyncTask
    {
        internal ChangeHardwarePasswordTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>
        /// Gets the name of the hardware the task is operating on.
        /// </summary>
        public string HardwareName => GetNestedPropertyValue<string>("InputParameters", "hardwareName");

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        public override string Name
        {
            get { return BusinessObjects.ServerTask.TaskResources.TaskChangeHardwarePassword; }
        }

        /// <summary>
        /// Gets the name of the entity (in this case the hardware) the task is operating on.
        /// </summary>
        public override string EntityName
        {
            get { return HardwareName; }
        }

        /// <summary>
        /// Gets the task error. Only available when the task <see cref="AsyncTask.Status"/>
        /// equals <see cref="AsyncTaskStatus.Failed"/>.
        /// </summary>
        public Common.Tasks.TaskError ErrorResult => ErrorResultInstance;

        /// <summary>
        /// Gets the task success result. Only available when the task <see cref="AsyncTask.Status"/>
        /// equals <see cref="AsyncTaskStatus.Succeeded"/>. Returns null if result data from task was not found.
        /// </summary>
        public Common.Tasks.ChangeHardwarePasswordTaskResult SuccessResult
        {
            get
            {
                if (Status != AsyncTaskStatus.Succeeded)
                    throw new InvalidOperationException("Not possible to get success result if task status is not 'Succeeded'");

                try
                {
                    return Common.Tasks.ChangeHardwarePasswordTaskResult.FromXml(StatusDetails);
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        internal static ChangeHardwarePasswordTask StartNew(IVmoRepositories repositories, Guid hardwareId, string username, string password)
        {
            // It's confusing to have a property like this in our API as it's a lower case guid.
            // But we just adhere to what happens in MC.
            string hardwareIdAsXml = hardwareId.ToString().ToUpperInvariant();

            ChangeHardwarePasswordTask task = new ChangeHardwarePasswordTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Like the other task ids, the hardware id is sent in upper case; no server version
            // check is made for this task.
            task.SetNestedPropertyValue("InputParameters", "hardwareId", hardwareIdAsXml);
            task.SetNestedPropertyValue("InputParameters", "userName", username);
            task.SetNestedPropertyValue("InputParameters", "password", password);

            task.CreateObject((NonCachedVmoObject)task);
            return task;
        }
    }
}
