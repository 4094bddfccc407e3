/*
 * Wraps one login provider configuration item, exposing its settings as properties and its
 * registered claims as a child folder. Getters read named values through the wrapper, and setters
 * write the value back and set Wrapper.IsDirty. Enabled works on the item's EnableProperty
 * directly instead of a named value. Scopes is loaded once per instance and kept in step with the
 * wrapper by a change handler, and boolean values are stored as text and parsed on read.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// A login provider (ex OIDC)
    [ExcludeFromCodeCoverage]
    public class LoginProvider : IConfigurationItem
    {
        /// The corresponding ConfigurationItem must be provided by client
        public LoginProvider(ServerId serverId, ConfigurationItem loginProvider) : base(serverId, loginProvider)
        {}

        /// Required to make it load from the server
        public LoginProvider(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LoginProvider with a FQID
        public LoginProvider(FQID fqid) : base(fqid)
        {}

        /// Property for Registered Claims
        public RegisteredClaimFolder RegisteredClaimFolder
        {
            get
            {
                // Scans the children on each access and returns a new folder for the first
                // RegisteredClaimFolder match, or null when there is none.
                foreach (var item in Wrapper.Children())
                {
                    if (item.ItemType == "RegisteredClaimFolder")
                        return new RegisteredClaimFolder(ServerId, item);
                }
                return null;
            }
        }

        /// Property for Enabled
        public bool Enabled
        {
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            // Changes the flag on the ConfigurationItem held by the wrapper and sets the same
            // dirty flag that the named setters set.
            set { Wrapper.ConfigurationItem.EnableProperty.Enabled = value; Wrapper.IsDirty = true;}
        }

        /// Property for Id
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
	    {
            // Read-only: no setter is exposed, unlike ClientId below.
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// Property for client Id
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClientId
	    {
            get { return Wrapper.GetPropertyValue("ClientId"); }
            set { Wrapper.SetPropertyValue("ClientId", value); Wrapper.IsDirty = true;}
        }

        /// Property for client secret
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClientSecret
	    {
            get { return Wrapper.GetPropertyValue("ClientSecret"); }
            // Writes whatever is assigned, including null or empty text, and marks the wrapper
            // dirty.
            set { Wrapper.SetPropertyValue("ClientSecret", value); Wrapper.IsDirty = true;}
        }

        /// Property for checking if client secret is set
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ClientSecretHasValue
        {
            get
            {
                // Parsed the same way as PromptForLogin, so missing or unparseable text reads as
                // false.
                string value = Wrapper.GetPropertyValue("ClientSecretHasValue");
                bool valueAsBool;
                if (bool.TryParse(value, out valueAsBool))
                {
                    return valueAsBool;
                }
                return false;
            }
        }

        /// Property for Authority (Address)
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Authority
	    {
            get { return Wrapper.GetPropertyValue("Authority"); }
            set { Wrapper.SetPropertyValue("Authority", value); Wrapper.IsDirty = true;}
        }

        /// Property for CallbackPath
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CallbackPath
	    {
            get { return Wrapper.GetPropertyValue("CallbackPath"); }
            set { Wrapper.SetPropertyValue("CallbackPath", value); Wrapper.IsDirty = true;}
        }

        /// <summary>
        /// Cache for Scopes, null until the first read and then the same collection object for the
        /// life of this instance.
        /// </summary>
        private ObservableCollection<string> _Scopes;

        /// Property for Scopes
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public ObservableCollection<string> Scopes
	    {
            get
            {
                if (_Scopes == null)
                {
                    // Loaded only on the first read; later reads return the cached collection
                    // without asking the wrapper again.
                    _Scopes = Wrapper.GetPropertyArrayString("Scopes");
                    // The handler is subscribed once, at load time, so each Add, Remove or Clear
                    // on the returned collection triggers a write-back; there is no setter to
                    // replace the collection.
                    _Scopes.CollectionChanged += _Scopes_CollectionChanged;
                }

                return _Scopes;
            }
        }

        void _Scopes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Writes the whole current collection, not just the changed entry, so removing one of
            // three scopes writes the two that remain.
            Wrapper.SetPropertyArrayString("Scopes", _Scopes);
        }

        /// Property for attribute to use when constructing usernames
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
         public string UserNameClaimType
	    {
            get { return Wrapper.GetPropertyValue("UserNameClaimType"); }
            set { Wrapper.SetPropertyValue("UserNameClaimType", value); Wrapper.IsDirty = true;}
        }

        /// Property for PromptForLogin
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PromptForLogin
	    {
            get
            {
                string value = Wrapper.GetPropertyValue("PromptForLogin");
                bool valueAsBool;
                if (bool.TryParse(value, out valueAsBool))
                {
                    return valueAsBool;
                }
                return false;
            }
            // Stored as "True" or "False" from bool.ToString, text that the getter's bool.TryParse
            // accepts.
            set { Wrapper.SetPropertyValue("PromptForLogin", value.ToString()); Wrapper.IsDirty = true;}
        }
    }
}
