using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    ///     This action requests AuxOff functions for a given camera
    /// </summary>
    public class PtzAuxOffAction : ActionBase, IParameterAction
    {
        /// <summary>
        ///     Initiates a new <see cref="PtzAuxOffAction" />
        /// </summary>
        public PtzAuxOffAction()
        {
        }

        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("0FB0CDB9-F67D-41E9-AC27-5192A73EE787");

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
            // Must match the public method name below exactly, or reflection yields null.
            get { return GetType().GetMethod("PtzAuxOff"); }
        }

        /// <summary>
        ///     Requests AuxOff
        /// </summary>
        /// <param name="auxNumber">the number of the Aux command</param>
        public void PtzAuxOff(int auxNumber)
        {
            // Only outputs 1 through 8 exist; anything outside that range, including 0 or a
            // negative number, is ignored without error.
            if (auxNumber < 1 || auxNumber > 8)
                return;

            // Invariant culture keeps the digits stable, so 3 gives "Ptz.PtzAux3Off".
            var actionName = string.Format(CultureInfo.InvariantCulture, "Ptz.PtzAux{0}Off", auxNumber);
            var action = ActionsManager.GetAction(actionName);
            // The named action performs its own readiness and camera checks; this method adds
            // none.
            ActionsManager.Invoke(action);
        }

        /// <summary>
        ///     The collection of types for the parameters
        /// </summary>
        public Collection<Type> Types
        {
            // Declares one int parameter, matching the signature of PtzAuxOff.
            get
            {
                // A new collection is built on each read, so callers may modify it freely.
                var types = new Collection<Type>();
                types.Add(typeof(int));
                return types;
            }
        }
    }
}
