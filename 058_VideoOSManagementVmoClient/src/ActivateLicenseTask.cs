using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a server side task to activate license.
    /// </summary>
    [EntityName("TaskActivateLicense")]
    public class ActivateLicenseTask : AsyncTask
    {
        internal ActivateLicenseTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        public override string Name
        {
            get { return TaskResources.TaskActivateLicense; }
        }

        /// <summary>
        /// Gets the name of the entity (a Device etc) the task is operating on.
        /// </summary>
        public override string EntityName
        {
            get { return TaskResources.EntityNameManagementServer; }
        }

        /// <summary>
        /// Gets the task error. Only available when the task <see cref="AsyncTask.Status"/>
        /// equals <see cref="AsyncTaskStatus.Failed"/>.
        /// </summary>
        public Common.Tasks.TaskError ErrorResult => ErrorResultInstance;

        internal static ActivateLicenseTask StartNew(IVmoRepositories repositories, string userName, string password)
        {
            // License activation needs at least a v10.0 server; an older server gets
            // NotSupportedException before anything is sent.
            if (!repositories.CheckVersion(ServerVersions.v10_0))
                throw new NotSupportedException();

            // An empty internal id marks a new object; the server gives the id when CreateObject
            // runs.
            ActivateLicenseTask task = new ActivateLicenseTask(string.Empty, new VmoPropertyCollection(), repositories);
            task.SetNestedPropertyValue("InputParameters", "userName", userName);
            task.SetNestedPropertyValue("InputParameters", "password", password);

            // The cast to NonCachedVmoObject picks the CreateObject overload for non-cached
            // objects, so the task is started on the server and not kept in the object cache.
            task.CreateObject((NonCachedVmoObject)task);
            return task;
        }
    }
}
