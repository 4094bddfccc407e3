using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Delete IDP User.
    /// </summary>
    [EntityName("TaskDeleteIdpUser")]
    public class DeleteIdpUserTask : AsyncTask
    {
        /// <summary>
        /// Instatiate a DeleteIdpUserTask
        /// </summary>
        internal DeleteIdpUserTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskDeleteIdpUser;

        /// <inheritdoc/>
        public override string EntityName => TaskResources.EntityNameManagementServer;

        /// <inheritdoc/>
        public TaskError ErrorResult => ErrorResultInstance;

        /// <summary>Get the user Id used in this task.</summary>
        public string UserId => GetNestedPropertyValue<string>("InputParameters", "id");

        /// <summary>
        /// The user id is stored under the key "id", not "userId". UserId reads that same key back,
        /// so both must change together.
        /// </summary>
        internal static DeleteIdpUserTask StartNew(IVmoRepositories repositories, string id)
        {
            // This starts with an empty id and property set. The input parameters must be set
            // before CreateObject, because creation sends them.
            var task = new DeleteIdpUserTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify action parameters
            task.SetNestedPropertyValue<string>("InputParameters", "id", id);

            // Create will also send task create command to server
            task.CreateObject(task);

            // The returned task is already running on the server. The caller polls its Status.
            return task;
        }
    }
}
