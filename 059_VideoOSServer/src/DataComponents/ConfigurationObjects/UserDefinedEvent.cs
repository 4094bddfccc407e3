using System;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class UserDefinedEvent
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Throws when no user-defined event has the id; the callers treat that as "no name".
        /// </summary>
        public static UserDefinedEvent QueryUserDefinedEvent(Guid eventId)
        {
            using (var component = new ConfigurationDataComponent())
                return new UserDefinedEvent { Id = eventId, Name = component.QueryUserDefinedEventName(eventId) };
        }
    }
}
