/*
 * String names for the kinds of event data payload, kept as constants for the REST layer.
 */
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.RestApi.Helpers
{
    internal static class DataType
    {
        public const string AccessControl = "access";
        public const string Analytics = "analytics";
        public const string NoData = "none";
        public const string FreeForm = "free-form";
    }
}
