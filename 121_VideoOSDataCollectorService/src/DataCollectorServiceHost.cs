/*
 * Hosts DataCollectorWebService under WCF and, when the runtime is set up, adds OpenID
 * authentication against the authorization server URI passed to the constructor, with a list
 * holding only "datacollector".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using VideoOS.IdentityServer.Common.ServiceModel;

namespace VideoOS.DataCollector.Service
{    
    public class DataCollectorServiceHost : ServiceHost
    {
        private Uri _authorizationServerUri;

        /// <inheritdoc/>
        public DataCollectorServiceHost(Uri authorizationServerUri)
            : base(typeof(DataCollectorWebService))
        {
            _authorizationServerUri = authorizationServerUri;
        }

        /// <inheritdoc/>
        protected override void InitializeRuntime()
        {
            // Runs before base.InitializeRuntime so the credentials are in place when the runtime
            // is built.
            Credentials.AddOpenIdAuthentication(_authorizationServerUri, new List<string>() { "datacollector" });

            base.InitializeRuntime();
        }
    }
}
