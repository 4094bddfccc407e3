/*
 * Delegate types for relation notices (element, owner and relation ids) and for events about a
 * storage.
 */
namespace VideoOS.EventServer.Maps.Domain.Repository
{
    public delegate void RelationVisualElementHandler(object sender, string ID, string visualOwnerID, string relationID);

    public delegate void VisualElementHandler(IVisualElementStorage source);
}
