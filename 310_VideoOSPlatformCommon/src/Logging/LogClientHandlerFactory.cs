using VideoOS.Platform.Login;

namespace VideoOS.Platform.Common.Logging
{
    internal static class LogClientHandlerFactory
    {
        /// <summary>
        /// Create instance of <see cref="LogClientHandler"/>
        /// </summary>
        /// <param name="loginSettings">Login settings to be used</param>
        /// <param name="culture">Culture to use for server communication</param>
        /// <param name="serverId">ServerId to use</param>
        /// <returns>ILogClientHandler</returns>
        internal static ILogClientHandler Create(LoginSettings loginSettings, string culture, ServerId serverId)
        {
            return new LogClientHandler(loginSettings, culture, serverId);
        }
    }
}
