/*
 * Shared base for site connection infos: holds the site, which must be non-null, and the flag that
 * permits plain-HTTP addresses.
 */
using System;

namespace VideoOS.Management.VmoClient
{
    public abstract class SiteConnectionInfoBase : ISiteConnectionInfoBase
    {
        public SiteConnectionInfoBase(ISite site, bool allowUnsecure)
        {
            Site = site ?? throw new ArgumentNullException(nameof(site));
            AllowUnsecure = allowUnsecure;
        }

        public ISite Site { get; }
        public bool AllowUnsecure { get; }
    }
}
