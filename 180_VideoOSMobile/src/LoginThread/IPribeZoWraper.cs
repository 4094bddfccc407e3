using VideoOS.Platform;

namespace VideoOS.Mobile.LoginThread
{
    /// <summary>
    /// Wraps two PRIBEZO configuration calls so that a caller's configuration cache can be
    /// refreshed when it is read or saved.
    /// </summary>
    public interface IPribeZoWraper
    {
        /// <summary>
        /// This function is identical to VideoOS.Platform.Configuration.GetCurrentServerConfiguration
		///
        /// This function is offered in a special form to support end-users that have implemented some sort 
        /// of builtin caching mechanism for the Configuration API. This function will request an update 
        /// of the Configuration API cache, if needed.
		///
        /// This function returns the entire common server configuration of the current 
        /// Management Client instance. This is a tree-like structure with parent and child items.
		///
        /// </summary>
        /// <returns>The entire server configuration.</returns>
        Item GetCurrentServerConfiguration();

        /// <summary>
        /// This function is identical to VideoOS.Platform.Configuration.SaveUpdatedItemConfiguration
		///
        /// This function is offered in a special form to support end-users that have implemented some sort 
        /// of builtin caching mechanism for the Configuration API. This function will request an update 
        /// of the Configuration API cache, if needed.
		///
        /// Function to update any properties on a specific Item.
		///
        /// </summary>
        /// <param name="item">The changed item.</param>
        /// <param name="updateConfigurationId">Determining whether the Item's ConfigurationId is included in the optimistic concurrency violation checks. </param>
        void SaveUpdatedItemConfiguration(Item item, bool updateConfigurationId);
    }
}
