/*
 * Provides two GET endpoints. status reports IsRunning as true until the Recorder singleton starts
 * closing. serviceid returns the Guid that was given to the constructor.
 */
using System;
using System.Web.Http;

using RecorderCore;

using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Recorder.WebApi
{
    [RoutePrefix("api/recorder")]
    public sealed class RecorderStatusController : ApiController
    {
        private Guid ServiceId { get; set; }

        public RecorderStatusController(Guid serviceId) 
        {
            ServiceId = serviceId;
        }

        [HttpGet, Route("status")]
        public RecorderStatusModel GetRecorderStatus()
        {
            // This is read fresh on each call, so it changes as soon as the singleton's IsClosing
            // flips.
            return new RecorderStatusModel
            {
                IsRunning = !Recorder.Instance.IsClosing
            };
        }

        [HttpGet, Route("serviceid")]
        public Guid GetRecorderServiceId()
        {
            return ServiceId;
        }
    }
}
