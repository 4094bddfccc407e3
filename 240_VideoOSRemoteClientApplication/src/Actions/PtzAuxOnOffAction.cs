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
    ///     This action requests On/Off functions for a given camera
    /// </summary>
    public class PtzAuxOnOffAction : DoubleActionBase, IParameterAction
    {
        /// <summary>
        ///     Initiates a new <see cref="PtzAuxOnOffAction" />
        /// </summary>
        public PtzAuxOnOffAction()
        {
        }

        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("7E76F0EA-A489-4C1E-B591-A1CE5D54C7B6");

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
            // The On half is the method named "PtzAux", not "PtzAuxOn"; renaming it breaks this
            // lookup.
            get { return GetType().GetMethod("PtzAux"); }
        }

        /// <summary>
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo2
        {
            // The Off half of the pair; must match the static method name below.
            get { return GetType().GetMethod("PtzAuxOff"); }
        }

        /// <summary>
        ///     Requests On
        /// </summary>
        /// <param name="auxNumber">the number of the Aux command</param>
        public static void PtzAux(int auxNumber)
        {
           // The On and Off entry points share one implementation so the range check and naming
           // stay identical.
           PTZAuxOnOff(auxNumber, true);
        }

        /// <summary>
        ///     Requests Off
        /// </summary>
        /// <param name="auxNumber">the number of the Aux command</param>
        public static void PtzAuxOff(int auxNumber)
        {
            PTZAuxOnOff(auxNumber, false);
        }

        /// <summary>
        /// Single place that maps a number and a state to an action name.
        /// </summary>
        private static void PTZAuxOnOff(int auxNumber, bool on)
        {
            // Values outside 1 to 8 are dropped without error, before any name is built.
            if (auxNumber < 1 || auxNumber > 8)
                return;

            // For example, 2 with on false yields "Ptz.PtzAux2Off".
            var actionName = string.Format(CultureInfo.InvariantCulture, "Ptz.PtzAux{0}{1}", auxNumber, (on ? "On" : "Off"));
            var action = ActionsManager.GetAction(actionName);
            // Camera and live checks are left to the invoked action.
            ActionsManager.Invoke(action);
        }

        /// <summary>
        ///     The collection of types for the parameters
        /// </summary>
        public Collection<Type> Types
        {
            // Declares one int parameter, shared by both the On and Off methods.
            get
            {
                var types = new Collection<Type>();
                types.Add(typeof(int));
                return types;
            }
        }
    }
}
