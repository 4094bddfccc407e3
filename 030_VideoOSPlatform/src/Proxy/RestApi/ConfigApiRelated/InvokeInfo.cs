/*
 * String constants for the property names of an invoke-info record and for its state values, so
 * code that sets or compares them shares one spelling of each.
 */
namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    internal static class InvokeInfoProperty
    {
        public const string Progress = "Progress";
        public const string Path = "Path";
        public const string ErrorCode = "ErrorCode";
        public const string ErrorText = "ErrorText";
        public const string State = "State";
    }

    internal static class InvokeInfoStates
    {
        public const string InProgress = "InProgress";
        public const string Idle = "Idle";
        public const string Error = "Error";
        public const string Success = "Success";
        public const string Unknown = "Unknown";
        public const string Completed = "Completed";
    }
}
