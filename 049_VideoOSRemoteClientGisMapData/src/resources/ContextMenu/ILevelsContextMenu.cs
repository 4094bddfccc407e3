using System;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    /// A floor submenu that can be opened once and must be closed to report the outcome.
    /// </summary>
    public interface ILevelsContextMenu
    {
        event EventHandler<LevelContextMenuClosingEventArgs> OnClosing;

        bool TryOpenMenu(out MenuItem menuItem);

        void CloseMenu();
    }
}
