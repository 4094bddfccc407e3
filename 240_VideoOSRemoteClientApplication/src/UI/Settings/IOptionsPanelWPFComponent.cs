using System;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// A page of the settings dialog (the client's own or a plug-in's); Windows Forms pages are wrapped by
    /// <see cref="OptionDialogComponentWrapper"/>.
    /// </summary>
    public interface IOptionsPanelWPFComponent
    {
        Guid Id { get; }

        bool OptionsEnabled { get; }

        string OptionsTitle { get; }

        string AutomationId { get; }

        UserControl GetOptionsUserControl();

        bool TrySaveChanges(out string errorMessage);

        void CloseOptionsUserControl();

        bool ShowHelp();
    }
}
