/*
 * Declares two groups of string constants, one of property names and one of state names, each
 * spelled exactly like its field and compiled as a literal into calling code.
 */
namespace VideoOS.ConfigurationAPI
{
    public static class InvokeInfoProperty
    {
        public const string Progress = "Progress";
        public const string Path = "Path";
        public const string ErrorCode = "ErrorCode";
        public const string ErrorText = "ErrorText";
        public const string State = "State";
    }

    public static class InvokeInfoStates
    {
        public const string InProgress = "InProgress";
        public const string Idle = "Idle";
        public const string Error = "Error";
        public const string Success = "Success";
        public const string Unknown = "Unknown";
        public const string Completed = "Completed";
    }
}
