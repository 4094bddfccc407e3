using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Typed view over the wrapper for the "AddRoleMember" task; Sid is its only setting.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddRoleMemberServerTask : ServerTask
    {
        internal AddRoleMemberServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddRoleMember" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            // Sid should be set before this call, since nothing else is sent.
            return new ServerTask(Wrapper.ExecuteMethod("AddRoleMember", null));
        }

        /// <summary>
        /// Gets or sets the value of the property "Sid".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Sid
        {
            get { return Wrapper.GetPropertyValue("Sid"); }
            set { Wrapper.SetPropertyValue("Sid", value); Wrapper.IsDirty = true; }
        }
    }
}
