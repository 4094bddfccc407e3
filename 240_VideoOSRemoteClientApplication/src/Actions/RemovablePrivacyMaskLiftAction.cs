using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Lift Removable Privacy Mask.
    /// This is an action for how to lift removable privacy masks on cameras.
    /// </summary>
    public class RemovablePrivacyMaskLiftAction : ActionBase
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RemovablePrivacyMaskLiftAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id => new Guid("C4C554B2-A25E-4DE5-B8B1-6B7967EE5E6B");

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
        public override MethodInfo MethodInfo => GetType().GetMethod("RemovablePrivacyMaskLift");

        /// <summary>
        /// Is the action a method that can be called from the overall exported interface
        /// and called indirectly through messaging and from manuel action
        /// </summary>
        public override bool ApiVisible => true;

        #endregion

        #region Private methods

        /// <summary>
        /// Lift all removable privacy masks.
        /// </summary>
        public void RemovablePrivacyMaskLift()
        {
            // The lift is only requested; the privacy mask manager decides whether and when the
            // masks are lifted.
            Application.ControllerManager.ApplicationController.PrivacyMaskManager.RequestLiftRemovableMasks();
        }

        #endregion
    }
}
