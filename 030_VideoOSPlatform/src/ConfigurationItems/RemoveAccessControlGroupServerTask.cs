namespace VideoOS.Platform.ConfigurationItems
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class RemoveAccessControlGroupServerTask : ServerTask
    {
        internal RemoveAccessControlGroupServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // RemoveMembers and ItemSelection must be set before this call, because no arguments
            // are passed here.
            return new ServerTask(Wrapper.ExecuteMethod("RemoveAccessControlGroup", null));
        }

        /// <summary>
        /// Gets and sets the "RemoveMembers" parameter
        /// </summary>		
        public bool RemoveMembers
        {
            get
            {
                var tmpValue = Wrapper.GetPropertyValue("RemoveMembers");
                // A missing or unparsable value reads as false, so members are not removed unless
                // the flag was set.
                if (bool.TryParse(tmpValue, out var result)) return result;
                return false;
            }
            set { Wrapper.SetPropertyValue("RemoveMembers", value.ToString()); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets the Values of the "ItemSelection" parameter
        /// </summary>		
        public Dictionary<string, string> ItemSelectionValues
        {
            // This holds the allowed choices for ItemSelection. The setter below does not check
            // against it.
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
