/*
 * A tab workroom adds a content manager, a panel manager that may be null, and a side pane that
 * can be shown, hidden or toggled to the content-holder workroom, along with a CanShowSidePane
 * flag and its change event.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.UserSettings;
using VideoOS.RemoteClient.Application.Managers.ContextManagers;
using VideoOS.RemoteClient.Application.UI.Content;
using VideoOS.RemoteClient.Application.UI.Panels;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom;

public interface ITabWorkroom : IContentHolderWorkroom
{
    event EventHandler CanShowSidePaneChanged;

    [NotNull] ContentManager ContentManager { get; }

    [CanBeNull] PanelManager PanelManager { get; }

    bool CanShowSidePane { get; set; }

    void ShowSidePane();

    void HideSidePane();

    void ToggleSidePane();
}
