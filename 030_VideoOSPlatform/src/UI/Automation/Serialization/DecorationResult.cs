/*
 * Carries the outcome of a decoration step: whether an object was created, plus the value and host
 * involved, which default to null when omitted.
 */
namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class DecorationResult
    {
        public bool WasObjectCreated { get; }

        public object ObjectValue { get; }

        public object HostObject { get; }

        public DecorationResult(bool wasObjectCreated, object objectValue = null, object hostObject = null)
        {
            WasObjectCreated = wasObjectCreated;
            ObjectValue = objectValue;
            HostObject = hostObject;
        }
    }
}
