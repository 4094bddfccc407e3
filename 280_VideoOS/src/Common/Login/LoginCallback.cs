/*
 * Declares a callback that takes connection info and returns a dialog login result.
 */
namespace VideoOS.Common.Login
{
    public delegate VideoOS.Common.DialogLoginResult LoginCallback(IConnectionInfo connectionInfo);
}
