/*
 * Lists, adds and removes the claims on a role; a claim is named by provider, name and value, and
 * removal takes all three.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface IClaimRepository
    {
        Claim[] QueryRoleClaims(
            IGeminiRequestContext requestContext,
            string roleId);


        Claim AddClaimToRole(
            IGeminiRequestContext requestContext,
            string roleId,
            string claimProvider,
            string claimName,
            string claimValue);

        void RemoveClaimFromRole(
            IGeminiRequestContext requestContext,
            string roleId,
            string claimProvider,
            string claimName,
            string claimValue);
    }
}
