namespace VideoOS.DataCollector.Service;

/// <summary>
/// An entity that collects MediatR notifications; the events are kept until ClearDomainEvents is
/// called once they have been dispatched.
/// </summary>
public interface IEntity
{
    /// <summary>
    /// Returns the read-only collection of domain events associated with this entity.
    /// </summary>
    IReadOnlyCollection<INotification> DomainEvents { get; }

    /// <summary>
    /// Clears all the domain events from this entity. This method is typically called
    /// after the domain events have been processed.
    /// </summary>
    void ClearDomainEvents();
}
