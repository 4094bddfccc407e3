namespace VideoOS.RemoteClient.Application.Managers.AuditLog
{
    /// <summary>
    /// Provides extension methods for the <see cref="LogLevel"/> enum.
    /// </summary>
    public static class LogLevelExtensions
    {
        /// <summary>
        /// Converts the <see cref="LogLevel"/> into a string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToDisplayString(this LogLevel value)
        {
            // These strings are fixed English and do not depend on culture, unlike the AuditType
            // and ResourceType display text.
            switch (value)
            {
                case LogLevel.Error:
                    return "Error";
                case LogLevel.Info:
                    return "Information";
                // Any other level is shown by its member name.
                default:
                    return value.ToString();
            }
        }
    }
}
