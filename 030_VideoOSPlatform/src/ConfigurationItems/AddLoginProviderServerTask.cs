using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Define an object to perform the Add LoginProvider operation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddLoginProviderServerTask : ServerTask
    {
        internal AddLoginProviderServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {

        }

        /// <summary>
        /// Perform the Add LoginProvider operation.
        /// </summary>
        /// <returns> returns a <see cref="ServerTask"/></returns>
        public ServerTask Execute()
        {
            // Sends the values held in the wrapper, including the Scopes list, which the wrapper
            // receives on each collection change.
            return new ServerTask(Wrapper.ExecuteMethod("AddLoginProvider", null));
        }

        /// <summary>
        /// Get or set the value for the Id property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
            set
            {
                Wrapper.SetPropertyValue("Id", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Name property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the ClientId property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClientId
        {
            get { return Wrapper.GetPropertyValue("ClientId"); }
            set
            {
                Wrapper.SetPropertyValue("ClientId", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the ClientSecret property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClientSecret
        {
            // The client secret is held and returned as plain text, unlike the SecureString used
            // for passwords elsewhere.
            get { return Wrapper.GetPropertyValue("ClientSecret"); }
            set
            {
                Wrapper.SetPropertyValue("ClientSecret", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the CallbackPath property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CallbackPath
        {
            get { return Wrapper.GetPropertyValue("CallbackPath"); }
            set
            {
                Wrapper.SetPropertyValue("CallbackPath", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Authority property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Authority
        {
            get { return Wrapper.GetPropertyValue("Authority"); }
            set
            {
                Wrapper.SetPropertyValue("Authority", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the UserNameClaimType property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string UserNameClaimType
        {
            get { return Wrapper.GetPropertyValue("UserNameClaimType"); }
            set
            {
                Wrapper.SetPropertyValue("UserNameClaimType", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get the value for the Scopes property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public ObservableCollection<string> Scopes
        {
            get
            {
                // The collection is loaded once and cached; later reads return the same instance
                // so its change handler is attached only once.
                if (_Scopes == null)
                {
                    _Scopes = Wrapper.GetPropertyArrayString("Scopes");
                    // Without this handler, adds and removes on the returned collection would
                    // never reach the wrapper.
                    _Scopes.CollectionChanged += new NotifyCollectionChangedEventHandler(_Scopes_CollectionChanged);
                }
                return _Scopes;
            }

        }
        private ObservableCollection<string> _Scopes = null;

        /// <summary>
        /// Writes the whole list back on every change, e.g. adding two scopes writes it twice.
        /// Unlike the scalar setters, this does not set IsDirty.
        /// </summary>
        void _Scopes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Wrapper.SetPropertyArrayString("Scopes", _Scopes);
        }

        /// <summary>
        /// Get or set the value for the PromptForLogin property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PromptForLogin
        {
            // Boolean.TryParse accepts "True"/"False" in any case; anything else, including empty,
            // reads as false.
            get { string val = Wrapper.GetPropertyValue("PromptForLogin");
                bool ret = false;
                if (Boolean.TryParse(val, out ret))
                	return ret;
                return false; }
            set
            {
                // bool.ToString gives "True" or "False", which the getter parses back.
                Wrapper.SetPropertyValue("PromptForLogin", value.ToString());
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Enabled property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool Enabled
        {
            get { string val = Wrapper.GetPropertyValue("Enabled");
                bool ret = false;
                if (Boolean.TryParse(val, out ret))
                	return ret;
                return false; }
            set
            {
                Wrapper.SetPropertyValue("Enabled", value.ToString());
                Wrapper.IsDirty = true;
            }

        }


    }
}
