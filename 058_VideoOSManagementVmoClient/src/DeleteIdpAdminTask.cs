using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Delete IDP Admin.
    /// </summary>
    [EntityName("TaskDeleteIdpAdmin")]
    public class DeleteIdpAdminTask : AsyncTask
    {
        /// <summary>
        /// Instatiate a DeleteIdpAdminTask
        /// </summary>
        internal DeleteIdpAdminTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskDeleteIdpAdmin;

        /// <inheritdoc/>
        public override string EntityName => TaskResources.EntityNameManagementServer;

        /// <inheritdoc/>
        public TaskError ErrorResult => ErrorResultInstance;

        /// <summary>Get the admin Id used in this task.</summary>
        public string AdminId => GetNestedPropertyValue<string>("InputParameters", "adminId");

        /// <summary>
        /// Only the admin id is sent, and it is passed through unchanged. A null or empty id is not
        /// checked here.
        /// </summary>
        internal static DeleteIdpAdminTask StartNew(IVmoRepositories repositories, string id)
        {
            // An empty internal id means the object is new. CreateObject sends the create command
            // and gives it its identity.
            var task = new DeleteIdpAdminTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify action parameters
            task.SetNestedPropertyValue<string>("InputParameters", "adminId", id);

            // Create will also send task create command to server
            task.CreateObject(task);

            // The task runs on the server. Check ErrorResult after a failed status to find out
            // why.
            return task;
        }
    }
}
