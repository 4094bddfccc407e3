using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Application.Common.Plugin;


namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Perform the action.
    /// Only works in main window
    /// We dont expect these to be executed. More likely OnAction&OffAction
    /// But in case they do, make sure it works anyway
    /// This button raises and lower like a toggle switch
    /// </summary>
    public class PtzAux3OnOffAction : DoubleActionBase, IOverlayButtonCapability
    {
        readonly string _auxNumber = "3";
        static VideoOSIconSourceBase _actionIcon;

        /// <summary>
        /// Definition of unique id and license requirement
        /// </summary>
        public override System.Guid Id => new System.Guid("ED701DFF-D962-4cb6-95F0-4B8922F04B57");

        /// <summary>
        /// Is license ok
        /// </summary>
        public override bool PluginLicenseOk
        {
            // Not offered while the client is offline, since the command needs the server.
            get { return !ControllerManager.ApplicationController.IsOffline; }
        }

        /// <summary>
        /// Action group for placement
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.PtzGroup;
        /// <summary>
        /// Icon source
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                // Lazily loaded and shared by every instance of this class through the static
                // field.
                if (_actionIcon == null)
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new System.Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                return _actionIcon;

            }
        }

        /// <summary>
        /// Action is available in API
        /// </summary>
        public override bool ApiVisible { get { return true; } }

        /// <summary>
        /// Method to invoke for API for option 1
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // This resolves to the static PtzAux3, which turns the output on. The method names
            // must match the strings built here.
            get { return GetType().GetMethod("PtzAux" + _auxNumber); }
        }

        /// <summary>
        /// Method to invoke for API for option 2
        /// </summary>
        public override MethodInfo MethodInfo2
        {
            // This resolves to the static PtzAux3Off below, which is the second state of the
            // toggle.
            get { return GetType().GetMethod("PtzAux" + _auxNumber + "Off"); }
        }

        /// <summary>
        /// Standard invoke way
        /// </summary>
        public static void PtzAux3()
        {
            // Delegates to the On action, so its readiness, live-mode and camera checks still
            // apply.
            ActionsManager.Invoke(typeof(PtzAux3OnAction));
        }

        /// <summary>
        /// Standard invoke way
        /// </summary>
        public static void PtzAux3Off()
        {
            // Delegates to the Off action, so its readiness, live-mode and camera checks still
            // apply.
            ActionsManager.Invoke(typeof(PtzAux3OffAction));
        }
    }
}
