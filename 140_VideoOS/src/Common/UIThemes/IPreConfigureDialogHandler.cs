using System.Windows;
using WinForms = System.Windows.Forms;

namespace VideoOS.Common.UIThemes
{
    /// <summary>
    /// Interface for applying a theme to WinForms and WPF dialogs.
    /// </summary>
    public interface IPreConfigureDialogHandler
    {
        /// <summary>
        /// Apply theme to WinForms based dialog.
        /// </summary>
        void PreConfigureDialog(WinForms.Form form);

        /// <summary>
        /// Apply theme to WPF based dialog
        /// </summary>
        void PreConfigureDialog(Window window);
    }
}
