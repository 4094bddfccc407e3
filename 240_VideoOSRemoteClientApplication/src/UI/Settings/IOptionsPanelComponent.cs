using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// A Windows Forms page of the settings dialog (a plug-in's options panel); see <see cref="DRARIVEL.PlatformOptionsPanelPlugin"/>.
    /// </summary>
    public interface IOptionsPanelComponent
    {
        bool OptionsEnabled { get; }

        string OptionsTitle { get; }

        string AutomationId { get; }

        UserControl GetOptionsUserControl();

        bool TrySaveChanges(out string errorMessage);

        void CloseOptionsUserControl();

        bool ShowHelp();
    }
}
