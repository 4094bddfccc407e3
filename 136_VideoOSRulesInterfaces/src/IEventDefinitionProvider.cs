using VideoOS.Management.Common;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// An object that delivers event definitions to the current rule framework.
    /// Used for building proper UI in conditions and actions.
    /// </summary>
    public interface IEventDefinitionProvider
    {
        /// <summary>
        /// Finds the event definition.
        /// </summary>
        /// <param name="eventTypeId">The event type id.</param>
        /// <returns>EventDefinition</returns>
        EventDefinition FindEventDefinitionFromEventTypeId(System.Guid eventTypeId);
    }
}
