namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class ApplyViewToViewServerTask : ServerTask
    {
        internal ApplyViewToViewServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // No arguments are passed here, so every parameter the job needs must already be set
            // through the properties below. The result is a new ServerTask; this object is not
            // updated with the job's progress.
            return new ServerTask(Wrapper.ExecuteMethod("ApplyViewToView", null));
        }

        /// <summary>
        /// Gets and sets the "ViewToApply" parameter
        /// </summary>		
        public string ViewToApply
        {
            // The raw string stored on the wrapper is returned as is; nothing here checks that it
            // names an existing view.
            get { return Wrapper.GetPropertyValue("ViewToApply"); }
            // Marking the wrapper dirty records the edit as unsaved. The same pattern is used by
            // every setter in these task classes.
            set { Wrapper.SetPropertyValue("ViewToApply", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "ClientId" parameter
        /// </summary>		
        public string ClientId
        {
            get { return Wrapper.GetPropertyValue("ClientId"); }
            set { Wrapper.SetPropertyValue("ClientId", value); Wrapper.IsDirty = true; }
        }
    }
}
