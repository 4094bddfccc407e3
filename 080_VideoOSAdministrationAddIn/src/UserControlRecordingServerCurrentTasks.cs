using System;
using System.Collections.Generic;
using VideoOS.Administration.Client;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Used for viewing current tasks on a recording server.
    /// </summary>
    public class UserControlRecordingServerCurrentTasks : UserControlCurrentTasks
    {
        private RecordingServer _recordingServer;

        /// <summary>
        /// Initializes a new instance of UserControlRecordingServerCurrentTasks.
        /// </summary>
        /// <param name="recorder">The recorder for the recorder server.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="recorder"/> is null.</exception>
        public UserControlRecordingServerCurrentTasks(Recorder recorder)
            : base()
        {
            if (recorder == null)
            {
                throw new ArgumentNullException("recorder");
            }

            // Looked up by the recorder's ID, and assigned before UpdateTaskInfo because
            // LoadTasksFromServer reads this field.
            _recordingServer = StaticApp.App.VmoClient.ManagementServer.RecordingServers[recorder.ID];
            UpdateTaskInfo();
        }

        /// <inheritdoc/>
        protected override IEnumerable<VideoOS.Management.VmoClient.AsyncTask> LoadTasksFromServer()
        {
            return _recordingServer.LoadTasks();
        }
    }
}
