using System;
using System.Threading.Tasks;
using System.Web.Http;
using VideoOS.Failover.Service;
using VideoOS.Management.Common;

namespace VideoOS.Failover.WebApi
{
    /// <summary>
    /// Controller for providing Failover status
    /// </summary>
    [RoutePrefix("api/failover")]

    public sealed class FailoverStatusController : ApiController
    {
        /// <summary>
        /// Request failover status
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getfailoverstatus")]
        public FailoverStatusDto GetFailoverStatus()
        {
            return FailoverStatusProvider.GetFailoverStatus();
        }

        /// <summary>
        /// Request updated failover status
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("getfailoverstatusupdates")]
        public async Task<FailoverStatusDto> GetFailoverStatusUpdates(Guid sessionId, int timeout)
        {
            // A first call for a session returns the current status at once; later calls wait for
            // a change or the timeout.
            return await FailoverStatusProvider.GetFailoverStatusUpdates(sessionId, TimeSpan.FromSeconds(timeout));
        }
    }
}
