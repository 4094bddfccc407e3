namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// The network configuration of the management server (its local IP ranges and IP version):
    /// the options dialog opened at its network tab.
    /// </summary>
    public class DialogNetworkConfiguration : DialogOptions
    {
        public DialogNetworkConfiguration()
        {
            SelectTab(OptionTab.Network);
        }
    }
}
