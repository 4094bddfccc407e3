/*
 * Exposes the event raised for a relation that points at a missing element.
 */
namespace VideoOS.EventServer.Maps.Domain.Repository
{
    public interface IVisualElementRelationNotifier
    {
        event RelationVisualElementHandler NonExistingRelationElementEvent;
    }
}
