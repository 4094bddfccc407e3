namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks {
	/// <summary>
	/// Used to conclude overall result
	/// </summary>
    public class TaskResult
    {
        /// <summary>
        /// Holds no data; derived results such as SizeEstimatorTaskResult add their own values.
        /// </summary>
        public TaskResult()
        {
        }
    }
}
