/*
 * Enumerates the server connection states, including the login and second-step verification
 * stages.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public enum ConnectionStates
    {
        Disconnected,
        Connecting,
        Connected,
        LoggingIn,
        SecondStepVerificationRequired,
        LoggedIn,
        Disconnecting
    }
}
