/*
 * Command reporting a device's committed media span by start and end time; the times are not
 * validated.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ReportMediaCommittedToDatabaseModel : CommandModelBase
    {
        public Guid DeviceId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
