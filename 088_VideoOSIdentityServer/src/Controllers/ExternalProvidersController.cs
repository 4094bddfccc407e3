/*
 * Lists the authentication schemes backed by remote authentication handlers as name and
 * displayName pairs. The endpoint is anonymous and sits under the OpenID configuration discovery
 * path. Because the action has no verb attribute, its route is not limited to GET.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Controllers
{
    [AllowAnonymous]
    [ApiController]
    [Route(".well-known/openid-configuration/[Controller]")]
    public class ExternalProvidersController : ControllerBase
    {
        private readonly IAuthenticationSchemeProvider _authenticationSchemeProvider;

        public ExternalProvidersController(IAuthenticationSchemeProvider authenticationSchemeProvider) => _authenticationSchemeProvider = authenticationSchemeProvider;

        public async Task<IActionResult> Get()
        {
            var allSchemes = await _authenticationSchemeProvider.GetAllSchemesAsync();

            // A scheme passes only when its handler's immediate base type is generic and that
            // base's open definition is RemoteAuthenticationHandler<>. Schemes without a handler
            // type are excluded. So are handlers that reach RemoteAuthenticationHandler<> through
            // another generic base.
            var schemes = allSchemes
                .Where(scheme =>
                    scheme.HandlerType != null &&
                    scheme.HandlerType.BaseType.IsGenericType &&
                    scheme.HandlerType.BaseType.GetGenericTypeDefinition().IsAssignableFrom(typeof(RemoteAuthenticationHandler<>)))
                .Select(scheme => new { name = scheme.Name, displayName = scheme.DisplayName });

            return Ok(schemes);
        }
    }
}
