namespace VideoOS.Management.Server
{
    using System.Web.Http;
    using VideoOS.IdentityServer.Common;

    /// <summary>
    /// State services exposed with oauth.
    /// </summary>
    internal class StateServiceOAuth : StateService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StateServiceOAuth()
        {

        }
    }
}
