namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class ReadDirectoriesOnRecorderServerTask : ServerTask
    {
        internal ReadDirectoriesOnRecorderServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // CurrentDirectory must be set before this call; the listing arrives on the returned
            // ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod("ReadDirectoriesOnRecorder", null));
        }

        /// <summary>
        /// Gets and sets the "CurrentDirectory" parameter
        /// </summary>		
        public string CurrentDirectory
        {
            get { return Wrapper.GetPropertyValue("CurrentDirectory"); }
            set { Wrapper.SetPropertyValue("CurrentDirectory", value); Wrapper.IsDirty = true; }
        }
    }
}
