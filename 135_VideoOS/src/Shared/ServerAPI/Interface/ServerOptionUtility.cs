using VideoOS.Diagnostics.Logging;

namespace VideoOS.Shared.ServerAPI.Interface
{
    using IServerOption = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IServerOption;
    public static class ServerOptionUtility
    {
        /// <summary>
        /// Checks that the option, its key and its value are set. Logs a warning if not.
        /// </summary>
        public static bool IsValid(this IServerOption @this)
        {
            // Null option, key or value makes the entry invalid; the log writes "null" for each
            // missing part.
            bool isValid = @this != null && @this.Key != null && @this.Value != null;
            if (!isValid)
            {
                ILog log = LogManager.GetLogger("ClientLogger");
                log.LogWarning("Invalid IServerOption entry ignored: key: '{0}', value: '{1}'.",
                    @this?.Key ?? "null",
                    @this?.Value ?? "null");
            }

            return isValid;
        }
    }
}
