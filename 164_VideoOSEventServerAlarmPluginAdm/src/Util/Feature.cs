/*
 * Declares a two-member enum, Map and ManageAlarms, with default values zero and one.
 */
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;
using VideoOS.Platform.Admin;



namespace VideoOS.EventServer.AlarmPlugin.Admin.Util
{
    public enum Feature
    {
        Map,
        ManageAlarms
    }
}
