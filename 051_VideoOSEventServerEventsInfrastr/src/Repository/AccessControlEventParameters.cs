/*
 * Property bag for an access-control event: the analytics fields plus the access-control system's
 * name and id, the event type id and a card holder id.
 */
using System;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    public class AccessControlEventParameters
    {
        public string VendorName { get; set; }
        public string RuleType { get; set; }
        public string ObjectsValues { get; set; }
        public string ObjectsData { get; set; }
        public Guid ReferencedCamera { get; set; }
        public string AccessControlSystemName { get; set; }
        public Guid AccessControlSystemId { get; set; }
        public Guid AccessControlEventTypeId { get; set; }
        public string AccessControlCardHolderId { get; set; }
    }
}
