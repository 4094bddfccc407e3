namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class CreateDirectoryOnRecorderServerTask : ServerTask
    {
        internal CreateDirectoryOnRecorderServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // NewDirectoryFullName must be set before this call, because no arguments are passed
            // here. Progress is reported on the returned ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod("CreateDirectoryOnRecorder", null));
        }

        /// <summary>
        /// Gets and sets the "NewDirectoryFullName" parameter
        /// </summary>		
        public string NewDirectoryFullName
        {
            // The text is returned as stored; nothing here checks its path format.
            get { return Wrapper.GetPropertyValue("NewDirectoryFullName"); }
            set { Wrapper.SetPropertyValue("NewDirectoryFullName", value); Wrapper.IsDirty = true; }
        }
    }
}
