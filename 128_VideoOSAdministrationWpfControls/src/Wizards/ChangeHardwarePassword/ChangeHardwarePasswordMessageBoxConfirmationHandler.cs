using System.Windows;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    /// <summary>
    /// Asks before passwords are changed: the wizard's warning that a password set here is not
    /// stored, answered with OK (go on) or Cancel (stop).
    /// </summary>
    internal sealed class ChangeHardwarePasswordMessageBoxConfirmationHandler : IChangeHardwarePasswordConfirmationHandler
    {
        public bool Confirm()
        {
            return MessageBox.Show(Resources.Page_SetPassword_WarningMessageBoxContent, Resources.Page_SetPassword_WarningMessageBoxTitle,
                MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.OK;
        }
    }
}
