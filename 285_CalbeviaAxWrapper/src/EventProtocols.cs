/*
 * Holds the event protocol names as hyphenated string constants. Because they are internal const
 * fields, their text is compiled into each use within this assembly and is matched by exact
 * string.
 */
namespace Calbevia.AxWrapper {
    internal static class EventProtocols {
        internal const string AnalyticsEvent = "Analytics-Event";
        internal const string DeviceStatus = "Device-Status";
        internal const string GenericEvent = "Generic-Event";
        internal const string InputEvent = "Input-Event";
        internal const string ItemState = "Item-State";
        internal const string ManualEvent = "Manual-Event";
        internal const string TriggerEvent = "Trigger-Event";
        internal const string SystemEvent = "System-Event";
    }
}
