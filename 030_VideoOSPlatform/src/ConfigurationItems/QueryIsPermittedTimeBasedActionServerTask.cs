namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class QueryIsPermittedTimeBasedActionServerTask : ServerTask
    {
        internal QueryIsPermittedTimeBasedActionServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // RelatedObjectPath and ActionId must be set before this call; no arguments are passed
            // here.
            return new ServerTask(Wrapper.ExecuteMethod("QueryIsPermittedTimeBasedAction", null));
        }

        /// <summary>
        /// Gets and sets the "RelatedObjectPath" parameter
        /// </summary>		
        public string RelatedObjectPath
        {
            // The path string is passed through without checking.
            get { return Wrapper.GetPropertyValue("RelatedObjectPath"); }
            set { Wrapper.SetPropertyValue("RelatedObjectPath", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "ActionId" parameter
        /// </summary>		
        public string ActionId
        {
            get { return Wrapper.GetPropertyValue("ActionId"); }
            set { Wrapper.SetPropertyValue("ActionId", value); Wrapper.IsDirty = true; }
        }

    }
}
