namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class ClearViewServerTask : ServerTask
    {
        internal ClearViewServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // ClientId is the only parameter this job has, and it must be set before calling.
            // Progress is reported on the returned instance.
            return new ServerTask(Wrapper.ExecuteMethod("ClearView", null));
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
