/*
 * Property bag for an analytics event: vendor, rule type, object values and data, and referenced
 * camera id.
 */
using System;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    public class AnalyticsEventParameters
    {
        public string VendorName { get; set; }
        public string RuleType { get; set; }
        public string ObjectsValues { get; set; }
        public string ObjectsData { get; set; }
        public Guid ReferencedCamera { get; set; }
    }
}
