/*
 * Contract for a dialog opened with an online help address string.
 */
namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.Help
{
    internal interface IOfflineHelpDialog
    {
        void ShowDialog(string onlineUri);
    }
}
