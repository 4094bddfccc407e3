/*
 * Holds one key and value pair of event details, fixed at construction because both setters are
 * private.
 */
namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    public class EventExportDetailsData
    {
        public string Key { get; private set; }
        public string Value { get; private set; }

        public EventExportDetailsData(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
