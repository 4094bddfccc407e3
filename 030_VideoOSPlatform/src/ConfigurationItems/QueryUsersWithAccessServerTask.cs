namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.Platform.Proxy.ConfigApi;

    [ExcludeFromCodeCoverage]
    public class QueryUsersWithAccessServerTask : ServerTask
    {
        internal QueryUsersWithAccessServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute this server task
        /// </summary>
        /// <returns>A new ServerTask instance. You should check the State property to get a snapshot of what has been reported so far.</returns>
        public ServerTask Execute()
        {
            // The path and the three flags must be set before this call, because no arguments are
            // passed here. The answer arrives on the returned ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod("QueryUsersWithAccess", null));
        }

        /// <summary>
        /// Gets and sets the "QueryUsersWithAccessPath" parameter
        /// </summary>		
        public string QueryUsersWithAccessPath
        {
            get { return Wrapper.GetPropertyValue("QueryUsersWithAccessPath"); }
            set { Wrapper.SetPropertyValue("QueryUsersWithAccessPath", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "IncludeAdministrators" parameter
        /// </summary>		
        public bool IncludeAdministrators
        {
            get
            {
                var tmpValue = Wrapper.GetPropertyValue("IncludeAdministrators");
                // A missing or unparsable value reads as false. bool.TryParse ignores case, so the
                // "True" or "False" written by the setter reads back unchanged.
                if (bool.TryParse(tmpValue, out var result)) return result;
                return false;
            }
            set { Wrapper.SetPropertyValue("IncludeAdministrators", value.ToString()); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "ExpandGroups" parameter
        /// </summary>		
        public bool ExpandGroups
        {
            get
            {
                var tmpValue = Wrapper.GetPropertyValue("ExpandGroups");
                // As with IncludeAdministrators, an unset flag reads as false.
                if (bool.TryParse(tmpValue, out var result)) return result;
                return false;
            }
            set { Wrapper.SetPropertyValue("ExpandGroups", value.ToString()); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "IncludeGroups" parameter
        /// </summary>		
        public bool IncludeGroups
        {
            get
            {
                var tmpValue = Wrapper.GetPropertyValue("IncludeGroups");
                // As with IncludeAdministrators, an unset flag reads as false.
                if (bool.TryParse(tmpValue, out var result)) return result;
                return false;
            }
            // The flag is stored as the text "True" or "False".
            set { Wrapper.SetPropertyValue("IncludeGroups", value.ToString()); Wrapper.IsDirty = true; }
        }
    }
}
