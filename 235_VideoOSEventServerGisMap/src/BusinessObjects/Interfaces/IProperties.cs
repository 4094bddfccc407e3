/*
 * Exposes a named property list as read-only collections and accepts property updates, reporting
 * the update result as a bool.
 */
using System.Collections.ObjectModel;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Interfaces
{
    public interface IProperties
    {
        ReadOnlyCollection<PropertyName> PropertyNames { get; }
        bool UpdateProperties(System.Collections.Generic.IEnumerable<PropertyData> propertyData);
        ReadOnlyCollection<PropertyData> Properties { get; }
    }
}
