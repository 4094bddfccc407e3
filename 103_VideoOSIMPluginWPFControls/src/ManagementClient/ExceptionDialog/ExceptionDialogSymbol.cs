/*
 * Dialog icon choices. Error is 3, the same value as Stop, and Exclamation continues at 4.
 */
namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ExceptionDialog
{
    public enum ExceptionDialogSymbol
    {
        None,
        Warning,
        Information,
        Stop,
        Error = 3,
        Exclamation,
        Asterisk,
        Question,
        Hand,
    }
}
