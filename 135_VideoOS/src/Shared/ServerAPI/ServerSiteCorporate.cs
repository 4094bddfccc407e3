/*
 * Wraps a site object and reads its addresses, description, id, last-modified time and name from
 * the wrapped site on every access. The version is the only value copied, and it is copied once in
 * the constructor. ServerAddresses and SiteVersion build new objects from those values each time
 * they are read.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.VmoClient;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.Shared.ServerAPI
{
    internal class ServerSiteCorporate : IServerSite, ISite
    {
        private ISite _site;

        public List<Uri> ServerAddresses
        {
            get
            {
				// A new list is built on each read, so changes to the returned list do not reach
				// the wrapped site's address collection.
				var addresses = new List<Uri>();
				foreach (ReadOnlyAddress address in Addresses)
				{
					addresses.Add(address.ServerUrl);
				}
                return addresses;
            }
        }

        public ReadOnlyAddressCollection Addresses
        {
            get
            {
                return _site.Addresses;
            }
        }

        public string Description
        {
            get
            {
                return _site.Description;
            }
        }

        public Guid Id
        {
            get
            {
                return _site.Id;
            }
        }

        public DateTime LastModified
        {
            get
            {
                return _site.LastModified;
            }
        }

        public string Name
        {
            get
            {
                return _site.Name;
            }
        }

        [CanBeNull]
        public Version Version { get; }

        [CanBeNull]
        public ServerVersion SiteVersion
        {
            get
            {
                // Version stays null when the constructor was given a site that is neither a
                // management server nor a child site, so callers must handle a null SiteVersion.
                if (Version is null) {
                    return null;
                }
                return new ServerVersion(Version);
            }
        }

        public ISite RawSite
        {
            get
            {
                return _site;
            }
        }

        public ServerSiteCorporate(ISite site)
        {
            _site = site;
            // Other kinds of site match no case, which leaves Version at null.
            switch (site)
            {
                case ManagementServer siteManagementServer:
                    Version = siteManagementServer.Version;
                    break;
                case ChildSite childSite:
                    Version = childSite.Version;
                    break;
            }
        }
    }
}
