using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a server side task to add admin user into the Identity Provider.
    /// </summary>
    [EntityName("TaskAddIdpAdmin")]
    public class AddIdpAdminTask : AsyncTask
    {
        internal AddIdpAdminTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        public override string Name
        {
            get { return TaskResources.TaskAddIdpAdmin; }
        }

        /// <summary>
        /// Gets the name of the entity the task is operating on.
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

        /// <summary>
        /// Gets the id of the admin user which is to be added to the Identity Provider
        /// </summary>
        public string AdminId => GetNestedPropertyValue<string>("InputParameters", "adminId");

        /// <summary>
        /// No server version check is made here; the admin id is passed on exactly as given.
        /// </summary>
        internal static AddIdpAdminTask StartNew(IVmoRepositories repositories, string id)
        {
            AddIdpAdminTask task = new AddIdpAdminTask(string.Empty, new VmoPropertyCollection(), repositories);

            task.SetNestedPropertyValue("InputParameters", "adminId", id);

            // Like the other tasks, it is created through the non-cached overload, so each task is
            // a separate object on the server.
            task.CreateObject((NonCachedVmoObject)task);
            return task;
        }
    }
}
