/*
 * Wraps a configuration item that exposes one boolean, Enabled. It is kept on the item's
 * EnableProperty rather than in a named string property value.
 */
namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.ConfigurationApi.ClientService;

    [ExcludeFromCodeCoverage]
    public class ToolOptionCustomerDashbord : IConfigurationItem
    {
        public ToolOptionCustomerDashbord(ServerId serverId, ConfigurationItem toolOptionCustomerDashbord) : base(serverId, toolOptionCustomerDashbord)
        {
        }


        public ToolOptionCustomerDashbord(ServerId serverId, string path) : base(serverId, path)
        {
        }


        public ToolOptionCustomerDashbord(FQID fqid) : base(fqid)
        {
        }
        #region Properties
        /// <summary>
        /// Gets and sets the "Enabled" parameter
        /// </summary>		
        public bool Enabled
        {
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            // Both accessors go straight to Wrapper.ConfigurationItem.EnableProperty, so no string
            // parsing takes place. The setter still marks the Wrapper dirty after assigning the
            // flag.
            set { Wrapper.ConfigurationItem.EnableProperty.Enabled = value; Wrapper.IsDirty = true; }
        }
        #endregion
    }
}
