using System;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    ///     This action requests AuxOn/Off functions
    /// </summary>
    public class PtzAux8OnOffAction : DoubleActionBase, IOverlayButtonCapability
    {
        /// <summary>
        /// Spliced into both reflected method names, so renaming PtzAux8 or PtzAux8Off requires
        /// changing this value too.
        /// </summary>
        private string _auxNumber = "8";

        /// <summary>
        ///     Initiates a new <see cref="PtzAux8OnOffAction" />
        /// </summary>
        public PtzAux8OnOffAction()
        {
        }

        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("0947B11B-977B-41AC-8856-6AF08448DBE4");

        /// <summary>
        ///     Whether the plugin license is ok to be used
        /// </summary>
        public override bool PluginLicenseOk => !(ControllerManager.ApplicationController.IsOffline);

        /// <summary>
        ///     This plugin belongs to action group PtzGroup
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.PtzGroup;

        /// <summary>
        /// Shared across instances; the lazy creation below is not synchronized.
        /// </summary>
        private static VideoOSIconSourceBase _actionIcon;

        /// <summary>
        ///     Contains the icon for the action
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        ///     Allow external calling
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // Resolves to "PtzAux8", the On half of the pair; a null result means the names
            // drifted apart.
            get { return GetType().GetMethod("PtzAux" + _auxNumber); }
        }

        /// <summary>
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo2
        {
            // Resolves to "PtzAux8Off", the Off half of the pair.
            get { return GetType().GetMethod("PtzAux" + _auxNumber + "Off"); }
        }

        /// <summary>
        ///     Requests AuxOn
        /// </summary>
        public static void PtzAux8()
        {
            // Delegates to the single On action so its readiness, camera and live checks apply
            // here too.
            ActionsManager.Invoke(typeof(PtzAux8OnAction));
        }

        /// <summary>
        ///     Requests AuxOff
        /// </summary>
        public static void PtzAux8Off()
        {
            // Delegates to the separate Off action, which is looked up by type.
            ActionsManager.Invoke(typeof(PtzAux8OffAction));
        }
    }
}
