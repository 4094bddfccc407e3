using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The idp client of the ManagementServer.
    /// </summary>
    [DebuggerDisplay("IdpClient: {ClientId}")]
    [VideoOS.Management.Common.EntityNameAttribute("IdpClient")]
    public class IdpClient : VmoObjectIntBased
    {
        /// <summary>
        /// Cache of the redirect URIs, built on first access and never reset afterwards, so later
        /// property reloads are not reflected.
        /// </summary>
        private string[] _uris;

        internal IdpClient(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Create new IdpClient (not persisted yet), with the specified Client-Id.
        /// </summary>
        /// <param name="managementServer">ManagementServer under which the IdpClient should be created.</param>
        /// <param name="clientId">The Client-Id.</param>
        public IdpClient(ManagementServer managementServer, string clientId)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), managementServer?.Repositories, true)
        {
            ClientId = clientId;
            // A new client starts with an empty nested collection so RedirectUris finds one before
            // anything is loaded.
            ObjectProperties.SetNestedPropertyCollection("ClientRedirectUris", new VmoPropertyCollection());
        }

        /// <summary>
        /// Gets the Client-Id property.
        /// </summary>
        public string ClientId
        {
            get
            {
                return GetPropertyValue<string>("ClientId");
            }
            private set
            {
                SetPropertyValue<string>("ClientId", value);
            }
        }

        /// <summary>
        /// Gets a collection of Client-Redirect-Uri properties.
        /// </summary>
        public ICollection<string> RedirectUris
        {
            get
            {
                if (_uris == null)
                {
                    VmoPropertyCollection redirectUris = ObjectProperties.GetNestedPropertyCollection("ClientRedirectUris");
                    // Entries that are not strings become null elements; the result is an array,
                    // so Add or Remove on the returned collection throws NotSupportedException.
                    _uris = redirectUris.Select(p => p.Value as string).ToArray();
                }
                return _uris;
            }
        }
    }
}
