/*
 * Anonymous endpoint at /error-api that answers with Problem(), which produces a default
 * ProblemDetails response with status 500 when no status is given.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using VideoOS.IdentityServer.Exceptions;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Model.Responses;

namespace VideoOS.IdentityServer.Controllers
{
    [AllowAnonymous]
    [ApiController]
    public class ErrorController : BaseController
    {
        [Route("/error-api")]
        public IActionResult Error()
        {
            return Problem();
        }
    }
}
