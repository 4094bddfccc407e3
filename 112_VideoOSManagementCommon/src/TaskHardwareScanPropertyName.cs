/*
 * Input keys for a hardware scan task. The values are camelCase, and unlike most task classes here
 * this one has no Target key.
 */
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskHardwareScanConfiguration"/>.
    /// </summary>
    public static class TaskHardwareScanPropertyName
    {
        public const string UserName = "userName";
        public const string Password = "password";
        public const string Address = "address";
        public const string Port = "port";
        public const string RecordingServerName = "recordingServerName";
        public const string UseDefaultCredentials = "useDefaultCredentials";
        /// <summary>
        /// Drivers and SelectedDriversXml are separate keys with different strings.
        /// </summary>
        public const string Drivers = "drivers";
        public const string SelectedDriversXml = "selectedDriversXml";
    }
}
