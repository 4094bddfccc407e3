using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Typed view over the wrapper for the "AddRoleClaim" task; each setter stores the string as
    /// given and marks the wrapper dirty.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddRoleClaimServerTask : ServerTask
    {
        internal AddRoleClaimServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddRoleClaim" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            // No extra arguments are passed; provider, name and value go through the properties
            // below.
            return new ServerTask(Wrapper.ExecuteMethod("AddRoleClaim", null));
        }

        /// <summary>
        /// Gets or sets the value of the property "ClaimProvider".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimProvider
        {
            get { return Wrapper.GetPropertyValue("ClaimProvider"); }
            set { Wrapper.SetPropertyValue("ClaimProvider", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "ClaimName".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimName
        {
            get { return Wrapper.GetPropertyValue("ClaimName"); }
            set { Wrapper.SetPropertyValue("ClaimName", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "ClaimValue".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimValue
        {
            get { return Wrapper.GetPropertyValue("ClaimValue"); }
            set { Wrapper.SetPropertyValue("ClaimValue", value); Wrapper.IsDirty = true; }
        }
    }
}
