using System;
using System.Security.Claims;

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    /// <summary>
    /// Adds a scope requirement to a resource. A bearer token claim representing the Oauth scope.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class ScopeRequirementAttribute: ClaimRequirementAttribute
    {
        /// <summary>
        /// Initializes an instance of <see cref="ScopeRequirementAttribute"/>.
        /// </summary>
        /// <param name="scope">The scope claim value that must be present for its requirement.</param>
        public ScopeRequirementAttribute(string scope)
            : base("scope", scope)
        {
        }
    }
}
