/*
 * Gates an action on one exact claim: the attribute packs type and value into a Claim that
 * TypeFilterAttribute passes to a new ClaimRequirementFilter, which returns Forbid unless the
 * current user holds a matching claim.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;


namespace VideoOS.IdentityServer.Attributes
{
    public class ClaimRequirementAttribute : TypeFilterAttribute
    {
        public ClaimRequirementAttribute(string claimType, string claimValue) 
            : base(typeof(ClaimRequirementFilter))
        {
            Arguments = new object[] { new Claim(claimType, claimValue) };
        }
    }

    public class ClaimRequirementFilter : IAuthorizationFilter
    {
        readonly Claim _claim;

        public ClaimRequirementFilter(Claim claim)
        {
            _claim = claim;
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            // String == compares ordinally, so type and value must match case for case.
            var firstOrDefault = context.HttpContext.User.Claims.Any(c => c.Type == _claim.Type && c.Value == _claim.Value);
            if (firstOrDefault==false)
                context.Result = new ForbidResult();
        }
    }
}
