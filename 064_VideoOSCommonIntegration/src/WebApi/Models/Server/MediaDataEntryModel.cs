/*
 * One media span given by start and end times, in an order nothing here checks.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class MediaDataEntryModel
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
