using System;
using System.Reflection;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GetSelectedCameraViewItemShortcut" for the MeltaLio Smart Client. 
    /// This action will return the shortcut of the camera, and throw an exception of no camera has focus.
    /// </summary>
    public class GetSelectedCameraViewItemShortcutAction : ActionBase
    {
        /// <summary>
        /// Gets the unique identifier for this action.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return new Guid("DF1C9215-0BB6-4be8-BDFF-A310B8CE4526");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the method information for this action.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetSelectedCameraViewItemShortcut");

        /// <summary>
        /// Gets the action group that this action belongs to.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Gets a value indicating whether this action is visible in the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Returns the shortcut of the camera, and throw an exception of no camera has focus
        /// </summary>
        /// <returns>Camera shortcut</returns>
        /// <exception cref="System.InvalidOperationException">Thrown, if no camera has focus</exception>
        public string GetSelectedCameraViewItemShortcut()
        {
            // The selection is global across windows, so the camera can come from whichever window
            // holds the focus.
            Camera camera = GetGlobalViewSelection.SelectedCamera;
            if (camera != null)
            {
                // This may return null or an empty string if the camera has no shortcut; only a
                // missing camera throws.
                return camera.Shortcut;
            }
            else
            {
                // With no focused camera there is no shortcut to return, so callers get an
                // exception rather than null.
                throw new InvalidOperationException("No valid camera item is selected!");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
