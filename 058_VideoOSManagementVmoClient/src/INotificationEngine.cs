/*
 * Keeps VmoObject registrations up to date and looks up relations by type and string id.
 */
namespace VideoOS.Management.VmoClient
{
    internal interface INotificationEngine
    {
        void Register(VmoObject vmoObject);

        void Unregister(VmoObject vmoObject);

        void UpdateRegistrations(VmoObject vmoObject, bool updateRelatedObjects);
        VmoRelation[] GetRelations(System.Type type, string id);
    }
}
