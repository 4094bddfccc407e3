namespace VideoOS.Platform.ConfigurationItems
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class RemoveEvidenceLockProfileServerTask : ServerTask
    {
        internal RemoveEvidenceLockProfileServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // ItemSelection must be set before this call, because no arguments are passed here.
            return new ServerTask(Wrapper.ExecuteMethod("RemoveEvidenceLockProfile", null));
        }

        /// <summary>
        /// Gets the Values of the "ItemSelection" parameter
        /// </summary>		
        public Dictionary<string, string> ItemSelectionValues
        {
            // This holds the allowed choices for ItemSelection. The setter does not check against
            // it.
            get { return Wrapper.GetEnumValues("ItemSelection"); }
        }
        /// <summary>
        /// Gets and sets the "ItemSelection" parameter
        /// </summary>		
        public string ItemSelection
        {
            get { return Wrapper.GetPropertyValue("ItemSelection"); }
            set { Wrapper.SetPropertyValue("ItemSelection", value); Wrapper.IsDirty = true; }
        }
    }
}
