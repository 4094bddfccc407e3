/*
 * Exposes a configuration item's ViewItemType property as a Guid, reading it through its own
 * wrapper built over the same item.
 */
using System;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    class ViewItem : IConfigurationItem
    {
        ConfigurationApiItemWrapper _wrapper;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal ViewItem(ServerId serverId, ConfigurationItem viewItem) : base(serverId, viewItem)
        {
            try
            {
                _wrapper = new ConfigurationApiItemWrapper(serverId, viewItem);
            }
            catch (Exception e)
            {
                // Construction errors are logged under the runtime type name and swallowed,
                // leaving _wrapper null.
                EnvironmentManager.Instance.Log(false, GetType().Name, e.Message);
            }
        }

        internal Guid ViewItemType
        {
            get
            {
                // The Guid constructor throws if the stored value is null or not in a Guid format.
                return new Guid(_wrapper.GetPropertyValue("ViewItemType"));
            }
        }
    }
}
