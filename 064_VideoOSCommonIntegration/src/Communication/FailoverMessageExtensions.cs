namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Extensions for using common methods on enum class <see cref="FailoverMessage"/>
    /// </summary>
    public static class FailoverMessageExtensions
    {
        /// <summary>
        /// Check if the failover message is authorisation or ssl error
        /// </summary>
        /// <param name="message">Failover message currently being checked for authorisation or ssl error</param>
        /// <returns>'True' if the message is authorization or sll error. Otherwise 'False'.</returns>
        public static bool IsAuthorisationOrSllError(this FailoverMessage message)
        {
            // True only for these two alerts; every other FailoverMessage value returns false.
            return message == FailoverMessage.AUTHORIZATION_ERROR_ALERT || message == FailoverMessage.SSL_HANDSHAKE_ERROR_ALERT;
        }
    }
}
