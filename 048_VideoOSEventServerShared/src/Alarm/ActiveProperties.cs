/*
 * Holds four compile-time string constants: three property names and an AllProperties marker whose
 * value is "all".
 */
namespace VideoOS.EventServer.Shared.Alarm
{
    public static class ActiveProperties
    {
        public const string State = "State";
        public const string Priority = "Priority";
        public const string EventMessage = "EventMessage";
        public const string AllProperties = "all";
    }
}
