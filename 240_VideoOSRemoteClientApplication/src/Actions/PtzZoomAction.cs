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
    /// PTZ Zoom Action
    /// Zoom the view in the selected tile by changing the FOV and stops the action when the axis is at the center.
    /// </summary>
    public class PtzZoomAction : AxisActionBase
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
        public PtzZoomAction() { }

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
                return new System.Guid("D38C50E9-0DE2-47fc-99EC-F81A8A2B3C3A");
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
                // Resolved by name through reflection, so Zoom must keep its name.
                return GetType().GetMethod("Zoom");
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
        public void Zoom(int axisValue, int axisRange, bool absoluteAxis)
        {
            if (!IsReady)
                return;

            VideoOS.Shared.ServerAPI.Camera cameraItem = GetGlobalViewSelection.SelectedCamera;
            Trace.WriteLine("ExecuteAction: " + DisplayName + ", Input Value: " + axisValue);

            if (cameraItem != null)
            {
                if (SelectedWorkroom?.WorkSpaceController.IsLive ?? false)
                {
                    VideoOS.Shared.ServerAPI.Capability zoomCapability = cameraItem.PtzSettings.GetCapability("zoom");
                    if (zoomCapability != null)
                    {
                        // Relative axis input starts a continuous zoom, so the camera must report
                        // both speed and start support for zoom.
                        if (zoomCapability.Speed == true && zoomCapability.Start == true)
                        {
                            bool isCameraIdle = cameraItem.CameraAccess.PtzSecurity.ManualControl;

                            if (isCameraIdle)
                            {
                                if (absoluteAxis == false)
                                {
                                    IPTZArgs ptzArgs = new PTZArgs();

                                    // Above the midpoint zooms in; for range 1000, a value of 750
                                    // zooms at about half speed.
                                    if (axisValue > (axisRange / 2))
                                    {
                                        ptzArgs.Zoom = 1;
                                        ptzArgs.ZoomSpeed = Normalization.NormalizeValue(axisValue,
                                            0, 1,
                                            (axisRange / 2), axisRange);
                                    }
                                    else if (axisValue < (axisRange / 2))
                                    {
                                        // Below the midpoint zooms out, with speed rising toward
                                        // 0.
                                        ptzArgs.Zoom = -1;
                                        ptzArgs.ZoomSpeed = Normalization.NormalizeValue(axisValue,
                                            0, 1,
                                            (axisRange / 2), 0);
                                    }
                                    else
                                    {
                                        // At the exact midpoint zoom and speed are 0, which stops
                                        // the zoom.
                                        ptzArgs.Zoom = 0;
                                        ptzArgs.ZoomSpeed = 0;
                                    }

                                    // The last argument is true here but false in the tilt action,
                                    // so the two axes are started differently.
                                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(cameraItem.DeviceId, ptzArgs, false, null, true, true);
                                }
                                else // absoluteAxis == true
                                {
                                    IPTZArgs ptzArgs = new PTZArgs();
                                    // Absolute zoom maps the axis to 0..1, not -1..1 as tilt does;
                                    // for range 1000 a value of 500 gives 0.5.
                                    ptzArgs.Zoom = Normalization.NormalizeValue(axisValue,
                                        0, 1,
                                        0, axisRange);
                                    ptzArgs.ZoomSpeed = 1;

                                    ControllerManager.ServerCommandController.AsyncPtzMoveAbsolute(cameraItem.DeviceId, ptzArgs, false, null, true);
                                    Trace.WriteLine("PtzMoveAbsolute command send to cam. PtzArgs.Zoom: " + ptzArgs.Zoom + ", ptzArgs.ZoomSpeed: " + ptzArgs.ZoomSpeed);
                                } // absoluteAxis == true

                            } // isCameraIdle
                        } // Speed and Start
                    } // zoom Capability
                } // IsLive Workroom
            }
        }
        #endregion
    }
}
