/*
 * Event type provider that can also report whether it handles a given event.
 */
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    internal interface ITypeProvider : IMapperEventTypeProvider
    {
        bool IsSpecifiedBy(BaseEvent baseEvent);
    }
}
