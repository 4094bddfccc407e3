using System;
using System.ComponentModel;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Restore Action
    /// Shows all remote windows.
    /// </summary>
    public class RestoreAction : ActionBase, IPluginExporter
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RestoreAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id => new Guid("5656611C-68C0-4bb0-90C5-F3AC21CD8A93");

        /// <summary>
        /// Does the action have a valid license
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Get the action group.
        /// </summary>
        [Browsable(false)]
        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// Get the action method info.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("Restore");

        /// <summary>
        /// Is the action a method that can be called from the overall exported interface
        /// and called indirectly through messaging
        /// </summary>
        public override bool ApiVisible => true;

        #endregion

        #region Private methods

        /// <summary>
        /// Restore all windows.
        /// </summary>
        public void Restore()
        {
            // Returns without restoring if the action is not ready yet.
            if (!IsReady)
                return;

            // Only the globally selected window manager is asked to restore its windows.
            GetGlobalSelectedWindowManager.Restore();
        }

        /// <summary>
        /// this is an exporting only method. only useful in plugin environment.
        /// </summary>
        public bool IncludeInExport => true;

        #endregion
    }
}
