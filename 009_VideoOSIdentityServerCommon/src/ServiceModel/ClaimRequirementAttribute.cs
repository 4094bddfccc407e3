using System;
using System.Security.Claims;

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    /// <summary>
    /// Adds a claim requirement to one or more methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class ClaimRequirementAttribute : Attribute
    {
        /// <summary>
        /// <see cref="Claim"/> required for the principal invoking the request.
        /// </summary>
        public Claim RequiredClaim { get; }

        /// <summary>
        /// Initializes an instance of <see cref="ClaimRequirementAttribute"/>.
        /// </summary>
        /// <param name="type">The type of claim that must exist.</param>
        /// <param name="value">The value that the claim type must have.</param>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
        public ClaimRequirementAttribute(string type, string value)
        {
            // An empty type or value is accepted; only null is rejected.
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The requirement is matched later on both type and value, using Claim's default
            // comparisons.
            RequiredClaim = new Claim(type, value);
        }

    }
}
