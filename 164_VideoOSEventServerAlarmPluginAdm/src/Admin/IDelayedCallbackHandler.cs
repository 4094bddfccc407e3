/*
 * Extends the shared UI delayed-callback handler contract with Start and Finish calls.
 */
namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public interface IDelayedCallbackHandler : VideoOS.UI.Common.Forms.IDelayedCallbackHandler
    {
        void Start();

        void Finish();
    }
}
