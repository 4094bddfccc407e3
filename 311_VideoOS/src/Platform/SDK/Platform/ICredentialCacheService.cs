using System;
using System.Net;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// !! Internal use only !!
    /// </summary>
    internal interface ICredentialCacheService
    {
        /// <summary>
        /// !! Internal use only !!
        /// </summary>
        Uri TryCreateParentUri(Item siteItem, CredentialCache credentialCache);

        /// <summary>
        /// !! Internal use only !!
        /// </summary>
        void MergeCredentialCache(Uri inUri, CredentialCache inCredentialCache, Uri outUri, CredentialCache outCredentialCache);

        /// <summary>
        /// !! Internal use only !!
        /// </summary>
        void Remove(CredentialCache cache, LoginSettings ls);
    }
}
