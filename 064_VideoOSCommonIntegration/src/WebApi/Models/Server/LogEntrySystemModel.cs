/*
 * Adds the event type name and id to the shared log entry fields.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class LogEntrySystemModel : LogEntryModel
    {
        public Guid EventTypeId { get; set; }
        public string EventType { get; set; }
    }
}
