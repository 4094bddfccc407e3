/*
 * Rebuilds a side panel of plugin user controls whenever the login state, the shown workspace or
 * the workspace state changes. Each rebuild closes the controls from the previous rebuild and
 * clears the form. Then, only when a workspace exists and the user is logged in, it asks
 * GetSidePanelPlugins for the plugins matching the current place and generates, initializes and
 * adds one control per plugin. The list of current controls is the only state kept between
 * rebuilds, so the next rebuild can close them. Init and Close failures in a plugin are passed to
 * the exception handler and do not stop the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;
using VideoOS.RemoteClient.Application.UI.Panel.resources;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Represents the panel control for plugins.
    /// </summary>
    public class PlatformPanelControl : PanelControlBase
    {
        /// <summary>
        /// Static panel control Id (Guid)
        /// </summary>
        public static readonly Guid Id = new Guid("D3E4C92B-F740-444D-BF25-7FB00853ACB3");

        /// <summary>
        /// Gets the panel control Id (Guid)
        /// </summary>
        public override Guid PanelControlId
        {
            get { return Id; }
        }

        /// <summary>
        /// Runs once before the type is first used and registers a factory under Id, so the base
        /// class can create this panel from the controller manager.
        /// </summary>
        static PlatformPanelControl()
        {
            RegisterFactoryMethod(Id, cm => new PlatformPanelControl(cm));
        }

        /// <summary>
        /// Holds exactly the controls added by the last UpdateControls call. This class owns them
        /// and closes them at the start of the next rebuild.
        /// </summary>
        private readonly List<SidePanelUserControl> _currentSidePanelUserControls = new List<SidePanelUserControl>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformPanelControl"/> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager.</param>
        public PlatformPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new PlatformPanelControlForm())
        {
            // The constructor ends with an explicit UpdateControls call so the panel matches the
            // current state at creation instead of staying empty until the first event.
            _controllerManager.ApplicationController.DrarivelSmartClientLoggedOnOffEvent += ApplicationController_DrarivelSmartClientLoggedOnOffEvent;
            _controllerManager.WorkSpaceController.WorkSpaceChangedEvent += WorkSpaceController_WorkSpaceChangedEvent;
            _controllerManager.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            UpdateControls();
        }

        /// <summary>
        /// All three handlers ignore their arguments and do a full rebuild.
        /// </summary>
        private void ApplicationController_DrarivelSmartClientLoggedOnOffEvent(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateControls();
        }

        private void WorkSpaceController_WorkSpaceChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateControls();
        }

        private void UpdateControls()
        {
            PlatformPanelControlForm formControl = (PlatformPanelControlForm)FormControl;
            // The form's children are removed before Close is called on the plugin controls they
            // hosted.
            formControl.ClearControls();

            // Remove old SidePanelUserControls
            foreach (SidePanelUserControl sidePanelUserControl in _currentSidePanelUserControls)
            {
                // Each Close runs in its own try, so one failing plugin does not keep the rest
                // from being closed. The trace is written before the call.
                try
                {
                    ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(sidePanelUserControl.Name, "SidePanelUserControl.Close()");
                    sidePanelUserControl.Close();
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.ExceptionHandler("SidePanelUserControl.Close()" + sidePanelUserControl.Name, e);
                }
            }
            // The list is emptied even when a Close threw, so a failed control is not closed again
            // on the next rebuild. When the condition below is false, the panel stays empty.
            _currentSidePanelUserControls.Clear();

            // Create new SidePanelUserControls
            if (_controllerManager.WorkSpaceController.WorkSpace != null && _controllerManager.ApplicationController.LoggedIn)
            {
                IEnumerable<SidePanelPlugin> sidePanelPlugins = GetSidePanelPlugins();
                foreach (SidePanelPlugin sidePanelPlugin in sidePanelPlugins)
                {
                    SidePanelUserControl sidePanelUserControl = sidePanelPlugin.GenerateUserControl();
                    // A failing Init is logged, but the control is still added and tracked, so it
                    // is closed on the next rebuild.
                    try
                    {
                        ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(sidePanelUserControl.Name, "SidePanelUserControl.Init()");
                        sidePanelUserControl.Init();
                    }
                    catch (Exception e)
                    {
                        EnvironmentManager.Instance.ExceptionHandler("SidePanelUserControl.Init()" + sidePanelPlugin.Name, e);
                    }
                    formControl.AddControl(sidePanelUserControl, sidePanelPlugin.Name);
                    _currentSidePanelUserControls.Add(sidePanelUserControl);
                }
                // With zero matching plugins nothing was added, HasControls returns false and the
                // panel is marked unavailable.
                formControl.Unavailable = !formControl.HasControls();

                if (formControl.HasControls())
                {
                    // Auto theming is registered only when at least one plugin control was added.
                    ClientControl.Instance.RegisterUIControlForAutoTheming(formControl);
                }
            }
        }

        /// <summary>
        /// Maps the workspace id and state to one SidePanelPluginPlace. It then collects each
        /// plugin whose place equals it, or whose place definitions name the shown workspace and
        /// state.
        /// </summary>
        private IEnumerable<SidePanelPlugin> GetSidePanelPlugins()
        {
            List<SidePanelPlugin> matchingSidePanelPlugins = new List<SidePanelPlugin>();
            // For example, Live in Setup gives Setup and Playback in Normal gives PlaybackNormal.
            // Both workspaces share Setup. Any other workspace or state keeps Nowhere, so only
            // place definitions can match.
            SidePanelPluginPlace sidePanelPluginPlace = SidePanelPluginPlace.Nowhere;
            if (_controllerManager.WorkSpaceController.WorkSpace.Id == WorkSpaceController.WsLiveId)
            {
                if (_controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    sidePanelPluginPlace = SidePanelPluginPlace.LiveNormal;
                }
                else if (_controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    sidePanelPluginPlace = SidePanelPluginPlace.Setup;
                }
            }
            else if (_controllerManager.WorkSpaceController.WorkSpace.Id == WorkSpaceController.WsPlaybackId)
            {
                if (_controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    sidePanelPluginPlace = SidePanelPluginPlace.PlaybackNormal;
                }
                else if (_controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    sidePanelPluginPlace = SidePanelPluginPlace.Setup;
                }
            }

            foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                // Definitions with no side panel plugins, or that fail the feature flag check, are
                // skipped.
                if (pluginDefinition.SidePanelPlugins != null && ((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                {
                    foreach (SidePanelPlugin sidePanelPlugin in pluginDefinition.SidePanelPlugins)
                    {
                        // Nowhere is excluded, so a plugin that declares Nowhere never matches by
                        // place.
                        if (sidePanelPlugin.SidePanelPluginPlace == sidePanelPluginPlace && sidePanelPluginPlace != SidePanelPluginPlace.Nowhere)
                        {
                            matchingSidePanelPlugins.Add(sidePanelPlugin);
                            // Skipping the place definitions keeps a plugin that already matched
                            // by place from being added a second time.
                            continue;
                        }
                        foreach (SidePanelPlaceDefinition sidePanelPlaceDefinition in sidePanelPlugin.SidePanelPlaceDefinitions)
                        {
                            // Place definitions are compared with ClientControl.Instance's shown
                            // workspace and state, not with WorkSpaceController's values. The
                            // break stops at the first match, so a plugin is added at most once.
                            if (sidePanelPlaceDefinition.WorkSpaceId == ClientControl.Instance.ShownWorkSpace.FQID.ObjectId &&
                                sidePanelPlaceDefinition.WorkSpaceStates.Contains(ClientControl.Instance.WorkSpaceState))
                            {
                                matchingSidePanelPlugins.Add(sidePanelPlugin);
                                break;
                            }
                        }
                    }
                }
            }
            return matchingSidePanelPlugins;
        }

    }
}
