using System;
using System.Xml.XPath;

using VideoOS.Common.Crypto;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Xml;

using VideoOS.Management.Common;


namespace VideoOS.Management.Server
{
    /// <summary>
    /// Server-side component that issues and looks up security tokens for a SID. It is not a WCF
    /// contract and is only called in-process. It derives from IDisposable, so whoever creates the
    /// component owns it and must dispose it to release the token pool. AddToken takes a timeout
    /// that bounds how long the returned token stays valid, and a flag that marks tokens handed
    /// back to the management client. QueryToken looks a token up again by its identifier string.
    /// </summary>
    public interface ISecurityTokenComponent : IDisposable
    {
        /// <summary>
        /// Add a new token to the token pool
        /// </summary>
        /// <param name="sid">
        /// Security sid
        /// </param>
        /// <param name="timeout">
        /// Timeout for token
        /// </param>
        /// <param name="managementClientToken">Token is returned to management client</param>
        /// <returns>
        /// Added security token
        /// </returns>
        SecurityToken AddToken(string sid, TimeSpan timeout, bool managementClientToken);

        /// <summary>
        /// Query a specific token
        /// </summary>
        /// <param name="tokenId">
        /// Token identifier
        /// </param>
        /// <returns>
        /// Security token
        /// </returns>
        SecurityToken QueryToken(string tokenId);
    }
}
