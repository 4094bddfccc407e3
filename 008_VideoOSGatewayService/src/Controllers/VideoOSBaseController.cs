using Microsoft.AspNetCore.Mvc;

using VideoOS.GatewayService.Helpers;

namespace VideoOS.GatewayService.Controllers
{
    /// <summary>
    /// Base controller holding the HTTP context utilities. Currently used by WebRTC.
    /// </summary>
    public class VideoOSBaseController : ControllerBase
    {
        /// <summary>
        /// Shared by derived controllers for token and session-id extraction.
        /// </summary>
        protected IHttpContextUtilities _contextUtilites;

        public VideoOSBaseController(IHttpContextUtilities contextUtilites)
        {
            _contextUtilites = contextUtilites;
        }
    }
}
