namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Model to get the requested user claim for a registered user.
    /// </summary>
    public class GetUserClaimModel
    {
        /// <summary>
        /// The claim type registered in the XPAM Authorization Server. The claim type is also
        /// associated with the issuer while registering the external provider.
        /// </summary>
        /// <value>
        /// The type of the claim.
        /// </value>
        public virtual string ClaimType { get; set; }

        /// <summary>
        /// Value of the claim which the logged in user will have with its own identifier.
        /// </summary>
        /// <value>
        /// The claim value.
        /// </value>
        public virtual string ClaimValue { get; set; }

        /// <summary>
        /// XPAM Authorization Server instance Id of the registered external provider.
        /// The XPAM Authorization Server instance Id will tie in with the claims type for
        /// what user will be necessary to map for claims.
        /// </summary>
        /// <value>
        /// The login provider identifier.
        /// </value>
        public string LoginProviderId { get; set; }
    }
}
