/*
 * Declares one callback that takes an event's source type, source id and XML fragment.
 */
namespace VideoOS.Recorder.DriverEvent
{
    interface IEventDataLookupProcessor
    {
        void ProcessEventData(string sourceType, string sourceId, string eventXmlFragment);
    }
}
