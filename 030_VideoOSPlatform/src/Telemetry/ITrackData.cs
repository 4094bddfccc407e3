/*
 * Collects properties keyed by PropertyKeys, then sends them, optionally through a spam filter.
 */
namespace VideoOS.Platform.Telemetry
{
    internal interface ITrackData
    {
        void AddProperty(PropertyKeys property, string classFullName);
        void AddDeprecatedProperty();
        void Send(bool useSpamFilter);
    }
}
