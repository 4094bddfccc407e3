/*
 * Forwards a location label and message text to the environment manager's log, passing false as
 * its first argument.
 */
namespace VideoOS.Platform.Util
{
    internal static class DrarivelTrace
    {
#pragma warning disable IDE1006 // Naming Styles
        internal static void MgsCom(string where, string text)
        {
            EnvironmentManager.Instance.Log(false, where, text);
        }
#pragma warning restore IDE1006 // Naming Styles
    }
}
