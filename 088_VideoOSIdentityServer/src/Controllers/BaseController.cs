using Microsoft.AspNetCore.Mvc;

namespace VideoOS.IdentityServer.Controllers
{
    /// <summary>
    /// Base of the API controllers.
    /// </summary>
    public abstract class BaseController : ControllerBase
    {
    }
}
