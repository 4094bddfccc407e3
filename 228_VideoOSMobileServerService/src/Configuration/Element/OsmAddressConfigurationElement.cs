/*
 * A configuration element that holds one required address string, stored under the address
 * attribute.
 */
using System.Configuration;

namespace VideoOS.Mobile.Server.Service.Configuration.Element
{
    public class OsmAddressConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("address", IsRequired = true)]
        public string Address
        {
            get => (string) this["address"];
            set => this["address"] = value;
        }
    }
}
