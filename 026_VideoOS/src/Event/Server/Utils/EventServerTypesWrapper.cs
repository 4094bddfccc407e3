/*
 * Exposes the static EventServerTypes.KnownTypesFullName map through the IEventServerTypes
 * interface, reading the static property again on each access.
 */
namespace VideoOS.Event.Server.Utils
{
    internal sealed class EventServerTypesWrapper : VideoOS.EventServer.Common.Domain.IEventServerTypes
    {
        public System.Collections.ObjectModel.ReadOnlyDictionary<string, System.Type> KnownTypesFullName
        {
            get
            {
                return EventServerTypes.KnownTypesFullName;
            }
        }
    }
}
