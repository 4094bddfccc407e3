using Microsoft.AspNetCore.Mvc;
using VideoOS.IdentityServer.Model;
using VideoOS.IdentityServer.Model.Responses;

namespace VideoOS.IdentityServer.Controllers
{
    /// <summary>
    /// Base of the API controllers.
    /// </summary>
    public abstract class BaseController : ControllerBase
    {
        /// <summary>
        /// 404 with the UserNotFound code that the identity server clients match on.
        /// </summary>
        protected ActionResult UserNotFound(string userId)
        {
            return NotFound(new ErrorResponse(new ApiError("UserNotFound", $"User '{userId}' was not found.")));
        }
    }
}
