using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Unlift Removable Privacy Mask.
    /// This is an action for how to unlift removable privacy masks on cameras.
    /// </summary>
    public class RemovablePrivacyMaskUnliftAction : ActionBase, IPluginExporter
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RemovablePrivacyMaskUnliftAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id => new Guid("1B37AF82-4F92-4A2A-ABAA-427DDCF4DCB2");

        /// <summary>
        /// Get the action group.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.CameraGroup;

        /// <summary>
        /// Does the action have a valid license
        /// </summary>
        public override bool PluginLicenseOk => true; // This action has no server dependencies

        /// <summary>
        /// Get the action method info.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("RemovablePrivacyMaskUnlift");

        /// <summary>
        /// Is the action a method that can be called from the overall exported interface
        /// and called indirectly through messaging and from manuel action
        /// </summary>
        public override bool ApiVisible => true;

        #endregion

        #region Private methods

        /// <summary>
        /// Black out all removable privacy masks.
        /// </summary>
        public void RemovablePrivacyMaskUnlift()
        {
            // Blacks out removable masks right away, with no request step, whatever the current
            // state.
            Application.ControllerManager.ApplicationController.PrivacyMaskManager.UnliftRemovableMasks();
        }

        /// <summary>
        /// this is an exporting only method. only useful in plugin environment.
        /// </summary>
        public bool IncludeInExport => true;

        #endregion
    }
}
