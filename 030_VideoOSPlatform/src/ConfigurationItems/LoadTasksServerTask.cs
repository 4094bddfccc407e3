namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class LoadTasksServerTask : ClassCollectionServerTask
    {
        internal LoadTasksServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // TaskType and IncludeRecordingServerTasks must be set before this call, because no
            // arguments are passed here.
            return new ServerTask(Wrapper.ExecuteMethod("LoadTasks", null));
        }

        /// <summary>
        /// Gets and sets the "IncludeRecordingServerTasks" parameter
        /// </summary>		
        public bool IncludeRecordingServerTasks
        {
            get
            {
                var tmpValue = Wrapper.GetPropertyValue("IncludeRecordingServerTasks");
                // A missing or unparsable value reads as false. bool.TryParse ignores case, so the
                // "True" or "False" written by the setter reads back unchanged.
                if (bool.TryParse(tmpValue, out var result)) return result;
                return false;
            }
            // bool.ToString writes "True" or "False", which the getter parses back.
            set { Wrapper.SetPropertyValue("IncludeRecordingServerTasks", value.ToString()); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "TaskType" parameter
        /// </summary>		
        public string TaskType
        {
            get { return Wrapper.GetPropertyValue("TaskType"); }
            set { Wrapper.SetPropertyValue("TaskType", value); Wrapper.IsDirty = true; }
        }
    }
}
