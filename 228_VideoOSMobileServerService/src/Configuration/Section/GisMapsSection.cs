/*
 * Declares a .NET configuration section with one required collection, OsmAddresses, whose elements
 * are added, cleared and removed with "add", "clear" and "remove" tags.
 */
using System.Configuration;
using VideoOS.Mobile.Server.Service.Configuration.Element;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class GisMapsSection : ConfigurationSection
    {
        [ConfigurationProperty("OsmAddresses", IsRequired = true)]
        [ConfigurationCollection(typeof(OsmAddressConfigurationElement), AddItemName = "add", ClearItemsName = "clear", RemoveItemName = "remove")]
        public GenericConfigurationElementCollection<OsmAddressConfigurationElement> OsmAddresses
        {
            // The configuration base class holds the collection by property name, and the getter
            // casts it back to its typed form.
            get { return (GenericConfigurationElementCollection<OsmAddressConfigurationElement>)base["OsmAddresses"]; }
        }
    }
}
