using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Preset Action
    /// </summary>
#pragma warning disable CS0618

    public class PresetAction : ActionBase, IOverlayButtonCapability, IDynamicAction, INotStartupScriptSupportedAction, IButtonAction
#pragma warning restore CS0618
    {
        #region Private fields

        private Guid _id;
        private Preset _preset;
        private static VideoOSIconSourceBase _actionIcon = null;

        //Backing field for the ControllerManager
        private static IControllerManager _staticControllerManager = null;

        private IActionGroup _group;
        private Camera _camera;
        #endregion //Private fields

        /// <summary>
        /// Must be called before any preset rebuild or SelectPreset, since both use
        /// _staticControllerManager without a null check.
        /// </summary>
        internal static void AttachControllerManager(IControllerManager controllerManager)
        {
            _staticControllerManager = controllerManager;
            _staticControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
        }

        internal static void DetachControllerManager(IControllerManager controllerManager)
        {
            // Assumes AttachControllerManager ran; the parameter is ignored and the stored manager
            // is used instead.
            _staticControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            _staticControllerManager = null;
        }
        /// <summary>
        /// Creates a PresetAction
        /// </summary>
        public PresetAction(Camera camera, Preset preset)
        {
            _id = System.Guid.NewGuid();
            _preset = preset;
            _camera = camera;
        }

        /// <summary>
        /// Called to update the configuration of cameras and their presets
        /// </summary>
        public static void PresetConfigurationChanged()
        {
            ActionsManager.RemoveAllDynamicActionsOfType(typeof(PresetAction));

            if (_staticControllerManager.ApplicationController.SystemInformation == null)
                return;

            List<IDynamicAction> actions = new List<IDynamicAction>();

            foreach (Camera c in GetServerConfiguration().AllCameras)
            {
                foreach (Preset p in c.PtzSettings.Presets)
                {
                    actions.Add(new PresetAction(c, p));
                }
            }

            ActionsManager.AddDynamicActions(actions);
        }

        //Returns the server configuration.
        internal static IServerConfiguration GetServerConfiguration()
        {
            return _staticControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
        }

        private static void ApplicationController_SystemInformationChangedEvent(object sender, SystemInformationChangeEventArgs e)
        {
            PresetConfigurationChanged();
        }

        /// <summary>
        /// Overrides ActionBase to get the API method info
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get { return this.GetType().GetMethod("SelectPreset"); }
        }

        /// <summary>
        /// Exposed in API.
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override IActionGroup Group
        {
            get
            {
                if (null == _group)
                {
                    _group = ActionGroupManager.AddGroup("Ptz.Presets");
                }
                return _group;
            }
        }

        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (null == _actionIcon)
                {
                    _actionIcon = new VideoOSIconUriSource()
                    {
                        Uri = new System.Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                }
                return _actionIcon;
            }
        }
        #region Overrides
        /// <summary>
        /// The unique id for this action
        /// </summary>
        public override System.Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// The unique id substring for this action
        /// </summary>
        public override string Name
        {
            // Built from the camera and preset names each time, so two presets whose names map to
            // the same id give equal Names.
            get { return ConfigurationItemBase.GetNameId(_camera.Name) + "." + ConfigurationItemBase.GetNameId(_preset.Name); }
        }

        /// <summary>
        /// Display name built from the preset name and the camera name
        /// </summary>
        public override string DisplayName
        {
            get { return string.Format(CultureInfo.InvariantCulture, StringResourceManager.GetString("Ptz.PresetAction", System.Threading.Thread.CurrentThread.CurrentUICulture), _preset.Name, _camera.Name); }
        }

        /// <summary>
        /// Camera this action is associated with
        /// </summary>
        public Camera Camera
        {
            get { return _camera; }
        }

        /// <summary>
        /// Preset this action is associated with
        /// </summary>
        public Preset Preset
        {
            get { return _preset; }
        }

        /// <summary>
        /// Implementation of preSC55 code. As we do not have any presdc55 settings for presets, 
        /// we return an empty list to ensure compatibility with the rules engine.
        /// </summary>
        public List<string> PreSC55FullNames
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Select device to which this action refers to
        /// </summary>
        public void SelectPreset()
        {
            if (_preset != null && _camera != null)
            {
                // Moves the preset only when the camera is currently visible in some window;
                // otherwise it returns silently.
                if (!_staticControllerManager.MultiWindowController.VisibleCamera(_camera.DeviceId))
                    return;
                _staticControllerManager.ServerCommandController.AsyncPtzPresetMoveTo(_camera.DeviceId, _preset.Name, null, true);
            }
        }
        #endregion
    }
}
