namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class ClearViewItemServerTask : ServerTask
    {
        internal ClearViewItemServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // No arguments are passed here, so ViewItemId and ClientId must be set before this
            // call. Progress is reported on the returned ServerTask, not on this one.
            return new ServerTask(Wrapper.ExecuteMethod("ClearViewItem", null));
        }

        /// <summary>
        /// Gets and sets the "ViewItemId" parameter
        /// </summary>		
        public string ViewItemId
        {
            // The stored string is returned without any check or conversion.
            get { return Wrapper.GetPropertyValue("ViewItemId"); }
            set { Wrapper.SetPropertyValue("ViewItemId", value); Wrapper.IsDirty = true; }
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
