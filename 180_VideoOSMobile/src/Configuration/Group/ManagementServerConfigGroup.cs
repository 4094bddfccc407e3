/*
 * Holds the management server settings as six sections: address, credentials, three two-second
 * timeouts and login settings. The constructor creates each one and lists it in Items in that
 * order, so code that walks Items sees the same instances the typed properties return. IsSecured
 * is derived from the address scheme.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Configuration.Group
{
    [System.Runtime.Serialization.DataContract]
    public class ManagementServerConfigGroup : IConfigGroup
    {
        [System.Runtime.Serialization.DataMember]
        public AddressConfig Address { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public CredentialsConfig Credentials { get; private set; }

        public TimeoutConfig ConnectionTimeout { get; private set; }

        public TimeoutConfig SuccessLoginTimeout { get; private set; }

        public TimeoutConfig FailLoginTimeout { get; private set; }

        public LoginSettingsConfig LoginSettings { get; private set; }

        public ManagementServerConfigGroup()
        {
            Address = new AddressConfig();
            Credentials = new CredentialsConfig();
            // Each timeout gets its own section name so the three can be told apart even though
            // they share TimeoutConfig.
            ConnectionTimeout = new TimeoutConfig(new TimeSpan(0, 0, 2), "ConnectionTimeout");
            SuccessLoginTimeout = new TimeoutConfig(new TimeSpan(0, 0, 2), "SuccessLoginTimeout");
            FailLoginTimeout = new TimeoutConfig(new TimeSpan(0, 0, 2), "FailLoginTimeout");
            LoginSettings = new LoginSettingsConfig();
            Items = new List<IConfigSection>() { Address, Credentials, ConnectionTimeout, SuccessLoginTimeout, FailLoginTimeout, LoginSettings };
        }

        #region IConfigGroup Members

        public List<IConfigSection> Items { get; private set; }

        public string GroupName
        {
            get { return "ManagementServer"; }
        }

        public bool IsSecured
        {
            // True when the scheme equals Uri.UriSchemeHttps ("https") in any letter case, so
            // "HTTPS" also counts as secured.
            get { return Address.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.CurrentCultureIgnoreCase); }
        }

        #endregion
    }
}
