using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to User Defined Events
    /// </summary>
    internal class UserDefinedEventProxy : IUserDefinedEventProxy
    {
        /// <summary>
        /// Queries the user defined event.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="eventId">The event identifier.</param>
        /// <returns>The user defined event</returns>
        public UserDefinedEvent QueryUserDefinedEvent(IGeminiRequestContext requestContext, string eventId)
        {
            // Looks up one user-defined event by string id, forwarded unchanged to the business
            // layer.
            return UserDefinedEvent.QueryUserDefinedEvent(requestContext, eventId);
        }
    }
}
