using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Utilities.Math;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// PTZ Tilt Action
    /// Tilts the view in the selected tile perspectively up and down and stops the action when the axis is at the center.
    /// </summary>
    public class PtzTiltAction : AxisActionBase
    {
        #region Protected data members
        /// <summary>
        /// Action icon
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;
		#endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PtzTiltAction() { }

		#endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override System.Guid Id
        {
            get
            {
                // Fixed identity for saved bindings; keep it unchanged.
                return new System.Guid("44991F59-9E4B-4a74-B20A-BF4A8C4ACE87");
            }
        }

        /// <summary>
        /// Does the action have a valid license
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;
        
        /// <summary>
        /// Get the action group.
        /// </summary>
        [Browsable(false)]
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.PtzGroup;
            }
        }

        /// <summary>
        /// Get the icon.
        /// Used by the button.
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource { Uri = new System.Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        /// Does this action support absolute axis.
        /// External devices joystick may give absolute position movement and need to know if the action supports this
        /// </summary>
        public override bool IsAbsoluteSupported => true;

        /// <summary>
        /// Get the action method info.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // Resolved by name through reflection, so renaming Tilt breaks the lookup.
                return GetType().GetMethod("Tilt");
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// The axis action sent from external devices such as joysticks.
        /// </summary>
        /// <param name="axisValue"></param>
        /// <param name="axisRange"></param>
        /// <param name="absoluteAxis"></param>
        public void Tilt(int axisValue, int axisRange, bool absoluteAxis)
        {
            if (!IsReady)
                return;

            VideoOS.Shared.ServerAPI.Camera cameraItem = null;

            Trace.WriteLine("ExecuteAction: " + DisplayName + ", Input Value: " + axisValue);

            cameraItem = GetGlobalViewSelection.SelectedCamera;
            
            if (cameraItem != null)
            {
                // Tilt is only sent when the selected workroom is in live mode; a null workroom
                // counts as not live.
                if (SelectedWorkroom?.WorkSpaceController.IsLive ?? false)
                {
                    VideoOS.Shared.ServerAPI.Capability tiltCapability = cameraItem.PtzSettings.GetCapability("tilt");
                    if (tiltCapability != null)
                    {
                        // Relative axis input starts a continuous move at a speed, so the camera
                        // must report both speed and start support for tilt.
                        if (tiltCapability.Speed == true && tiltCapability.Start == true)
                        {
                            // Commands are only sent while manual PTZ control is allowed for this
                            // camera.
                            bool isCameraIdle = cameraItem.CameraAccess.PtzSecurity.ManualControl;

                            if (isCameraIdle)
                            {
                                if (absoluteAxis == false)
                                {
                                    IPTZArgs ptzArgs = new PTZArgs();

                                    // The axis midpoint is the rest position. For a range of 1000
                                    // the midpoint is 500: a value of 750 tilts up at about half
                                    // speed, 1000 at full speed.
                                    if (axisValue > (axisRange / 2))
                                    {
                                        ptzArgs.Tilt = 1;
                                        ptzArgs.TiltSpeed = Normalization.NormalizeValue(axisValue,
                                            0, 1,
                                            (axisRange / 2), axisRange);
                                    }
                                    else if (axisValue < (axisRange / 2))
                                    {
                                        // Below the midpoint the tilt goes down, and speed grows
                                        // toward 0; for range 1000 a value of 250 gives about half
                                        // speed.
                                        ptzArgs.Tilt = -1;
                                        ptzArgs.TiltSpeed = Normalization.NormalizeValue(axisValue,
                                            0, 1,
                                            (axisRange / 2), 0);
                                    }
                                    else
                                    {
                                        // Exactly at the midpoint both tilt and speed are 0, which
                                        // stops the movement.
                                        ptzArgs.Tilt = 0;
                                        ptzArgs.TiltSpeed = 0;
                                    }

                                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(cameraItem.DeviceId, ptzArgs, false, null, true, false);
                                }
                                else // absoluteAxis == true
                                {
                                    IPTZArgs ptzArgs = new PTZArgs();
                                    // In absolute mode the whole axis maps to a tilt position from
                                    // -1 to 1; for range 1000, 0 gives -1, 500 gives 0 and 1000
                                    // gives 1.
                                    ptzArgs.Tilt = Normalization.NormalizeValue(axisValue,
                                        -1, 1,
                                        0, axisRange);
                                    ptzArgs.TiltSpeed = 1;

                                    ControllerManager.ServerCommandController.AsyncPtzMoveAbsolute(cameraItem.DeviceId, ptzArgs, false, null, true);
                                    Trace.WriteLine("PtzMoveAbsolute commando send to cam. PtzArgs.Tilt: " + ptzArgs.Tilt + ", ptzArgs.TiltSpeed: " + ptzArgs.TiltSpeed); 
                                } // absoluteAxis == true

                            } // isCameraIdle
                        } // Speed and Start
                    } // tiltCapability
                } // IsLive Workroom
            } // cameraItem != null
        }
        #endregion
    }
}
