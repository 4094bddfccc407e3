using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Toggle Removable Privacy Mask.
    /// This is an action for how to toggle removable privacy masks on cameras.
    /// </summary>
    public class RemovablePrivacyMaskToggleAction : ActionBase
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RemovablePrivacyMaskToggleAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id => new Guid("08A39A8F-8FC9-42C1-9F07-23F65563BB15");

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
        public override MethodInfo MethodInfo => GetType().GetMethod("RemovablePrivacyMaskToggle");

        /// <summary>
        /// Is the action a method that can be called from the overall exported interface
        /// and called indirectly through messaging and from manuel action
        /// </summary>
        public override bool ApiVisible => true;

        #endregion

        #region Private methods

        /// <summary>
        /// Lift or black out all removable privacy masks.
        /// </summary>
        public void RemovablePrivacyMaskToggle()
        {
            // The current lifted state decides the direction, so the toggle always moves to the
            // other state.
            if (Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted)
            {
                // Masks that are lifted get blacked out again right away.
                Application.ControllerManager.ApplicationController.PrivacyMaskManager.UnliftRemovableMasks();
            }
            else
            {
                // Lifting goes through a request, the same way as the lift action, rather than
                // happening at once.
                Application.ControllerManager.ApplicationController.PrivacyMaskManager.RequestLiftRemovableMasks();
            }
        }

        #endregion
    }
}
