using System.Collections.Generic;
using VideoOS.Administration.Client;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Used for viewing current tasks on a management server.
    /// </summary>
    public class UserControlManagementServerCurrentTasks : UserControlCurrentTasks
    {
        private VideoOS.Management.VmoClient.ManagementServer _managementServer;

        /// <summary>
        /// Initializes a new instance of UserControlManagementServerCurrentTasks.
        /// </summary>
        public UserControlManagementServerCurrentTasks()
            : base()
        {
            // The server has to be assigned before UpdateTaskInfo runs, because loading tasks
            // reads it through LoadTasksFromServer.
            _managementServer = StaticApp.App.VmoClient.ManagementServer;
            UpdateTaskInfo();
        }

        /// <inheritdoc/>
        protected override IEnumerable<VideoOS.Management.VmoClient.AsyncTask> LoadTasksFromServer()
        {
            return _managementServer.LoadTasks();
        }
    }
}
