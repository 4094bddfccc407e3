/*
 * Joins the aux 5 on and off actions into one double action for the PTZ group. MethodInfo resolves
 * to the static PtzAux5 and MethodInfo2 to PtzAux5Off. Each of those only asks ActionsManager to
 * invoke PtzAux5OnAction or PtzAux5OffAction, so the readiness, camera and live-workspace checks
 * happen in those classes, not here.
 */
using System;

using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzAux5OnOffAction : DoubleActionBase, IOverlayButtonCapability
    {
        /// <summary>
        /// Used only to build reflected names: "PtzAux" + "5" gives PtzAux5, and adding "Off" gives
        /// PtzAux5Off.
        /// </summary>
        string _auxNumber = "5";
        /// <summary>
        /// Static, so every instance shares one icon object, created on the first IconSource read.
        /// </summary>
        private static Platform.UI.Controls.VideoOSIconSourceBase _actionIcon = null;
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.PtzGroup;
            }
        }

        /// <summary>
        /// Returns guid that identifies the action
        /// </summary>
        public override Guid Id
        {
            get
            {
                return new Guid("DE45C34B-0D7E-44FC-A96E-59F339EC5E9E");
            }
        }

        public override Platform.UI.Controls.VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                    _actionIcon = new Platform.UI.Controls.VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                return _actionIcon;
            }
        }

        /// <summary>
        /// Action visible through the Server API
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Checks if plugin license is ok
        /// </summary>
        /// <returns>True if ok</returns>
        public override bool PluginLicenseOk
        {
            // True exactly when the application controller does not report offline.
            get
            {
                // Disable listed features when offline
                return !ControllerManager.ApplicationController.IsOffline;
            }
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                // The first method is named PtzAux5, not PtzAux5On. Type.GetMethod(string) also
                // searches public static methods, so both lookups land on the static members
                // below.
                return GetType().GetMethod("PtzAux" + _auxNumber);
            }
        }

        public override System.Reflection.MethodInfo MethodInfo2
        {
            get
            {
                return GetType().GetMethod("PtzAux" + _auxNumber + "Off");
            }
        }

        /// <summary>
        /// Forwards by type to PtzAux5OnAction, which holds the live checks and sends the command.
        /// </summary>
        public static void PtzAux5()
        {
            ActionsManager.Invoke(typeof(PtzAux5OnAction));
        }

        /// <summary>
        /// Forwards by type to PtzAux5OffAction, which holds the live checks and sends the command.
        /// </summary>
        public static void PtzAux5Off()
        {
            ActionsManager.Invoke(typeof(PtzAux5OffAction));
        }
    }
}
