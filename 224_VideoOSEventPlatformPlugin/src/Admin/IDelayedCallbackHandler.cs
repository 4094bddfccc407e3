/*
 * Declares a contract whose implementers expose parameterless Start and Finish operations
 * returning nothing.
 */
namespace VideoOS.Event.PlatformPlugin.Admin
{
    public interface IDelayedCallbackHandler
    {
        void Start();
        void Finish();
    }
}
