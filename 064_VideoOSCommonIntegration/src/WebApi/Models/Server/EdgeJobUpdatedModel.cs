/*
 * Command carrying a device id with a start and end time; none of these fields is validated.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class EdgeJobUpdatedModel : CommandModelBase
    {
        public Guid DeviceId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
