using VideoOS.Mobile.Windows.Log;

namespace VideoOS.Mobile.Server.Service.Logging
{
    /// <summary>
    /// performance log values
    /// </summary>
    public class PerformanceLogEntry : ILogEntry
    {
        /// <summary> The entry format </summary>
        public static string EntryFormat { get; private set; }

        /// <summary>
        /// On change in the separator, write the header on top of the log file again
        /// </summary>
        /// <param name="separator"></param>
        public static void OnSeparatorChange(string separator)
        {
            // With ";" as the separator the format is "{0};{1}", so an entry reads, for example,
            // "GetViewGroups;42". EntryFormat stays null until this runs.
            EntryFormat = "{0}"+separator+"{1}";
        }

        /// <summary> Name of method </summary>
        public string MethodName { get; set; }

        /// <summary> Execution duration </summary>
        public uint DurationMs { get; set; }

        /// <summary>
        /// Get log entry
        /// </summary>
        /// <returns></returns>
        public string GetLogEntry()
        {
            return string.Format(EntryFormat, MethodName, DurationMs);
        }
    }
}
