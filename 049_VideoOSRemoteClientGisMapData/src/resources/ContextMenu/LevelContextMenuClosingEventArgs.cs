using System;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    /// Arguments for the event LevelContextMenu.OnClosing
    /// </summary>
    public sealed class LevelContextMenuClosingEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the level levels view model with which the levels context menu has been configured
        /// </summary>
        public MapItemEditViewModel MapItemEditViewModel { get; private set; }

        /// <summary>
        /// Gets whether the levels have been changed while the context menu was opened.
        /// </summary>
        public bool LevelsChanged { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">The levels view model with which the levels context menu has been configured</param>
        /// <param name="levelsChanged">True indicates that the levels have been changed while the context menu was opened.</param>
        public LevelContextMenuClosingEventArgs(MapItemEditViewModel model, bool levelsChanged)
        {
            // Passes the view model the menu was opened with, so handlers can read the final level
            // choices before the menu drops its reference.
            MapItemEditViewModel = model;
            LevelsChanged = levelsChanged;
        }
    }
}
