using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Restore Selected ViewItem Action
    /// Restore selected camera tile to its original state if the tile is zoomed in.
    /// </summary>
    public class RestoreSelectedViewItemAction : ActionBase, IPluginExporter
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RestoreSelectedViewItemAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id => new Guid("1F8378A6-57F9-4ad9-A8EF-E1E2D17C6506");

        /// <summary>
        /// Does the action have a valid license
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Get the action method info.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("RestoreSelectedViewItem");

        /// <summary>
        /// Get the action group.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.AddGroup("Views");

        /// <summary>
        /// Is the action a method that can be called from the overall exported interface
        /// and called indirectly through messaging
        /// </summary>
        public override bool ApiVisible => true;

        #endregion

        #region Private methods

        /// <summary>
        /// Restores the selected view item.
        /// </summary>
        public void RestoreSelectedViewItem()
        {
            // Without a selected workroom or view item the call does nothing.
            var viewSelector = SelectedWorkroom?.ViewSelector;
            if (viewSelector != null)
            {
                if (viewSelector.SelectedViewItem != null)
                {
                    // The restore is handed to view automation as a request for the selected tile.
                    ControllerManager.ViewAutomation.RestoreViewItemRequest(SelectedWorkroom, viewSelector.SelectedViewItem);
                }
            }
        }

        /// <summary>
        /// this is an exporting only method. only useful in plugin environment.
        /// </summary>
        public bool IncludeInExport => true;

        #endregion
    }
}
