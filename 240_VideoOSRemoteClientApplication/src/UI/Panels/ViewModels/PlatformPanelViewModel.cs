/*
 * Fills a platform side panel with controls from side panel plugins that match the current
 * workspace item and its state. While the panel is active, it listens to three workspace
 * controller events, and each of them triggers a full rebuild. A rebuild closes and drops the
 * previous user controls, picks the matching plugins, then generates and initializes a user
 * control for each. Each control is wrapped in a holder and added to a vertical stack panel, which
 * is exposed as Content. A plugin whose generation or initialization throws is reported to the
 * environment's exception handler and skipped, and the panel is marked unavailable when no control
 * survives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// View model for platform side panels.
    /// </summary>
    public class PlatformPanelViewModel : PanelViewModelBase
    {
        /// <summary>
        /// Holds the user controls created by the last rebuild so CloseControls can call Close on
        /// each; the stack panel children are holders, not these controls.
        /// </summary>
        private List<SidePanelWpfUserControl> _currentSidePanelUserControls = new List<SidePanelWpfUserControl>();
        /// <summary>
        /// Created once and returned by Content, so the view keeps the same instance while only its
        /// children are replaced.
        /// </summary>
        private StackPanel _stackPanel = new StackPanel() { Orientation = Orientation.Vertical };

        /// <summary>
        /// Initializes a new instance of the class <see cref="PlatformPanelViewModel"/>.
        /// </summary>
        /// <param name="parentViewModel">The parent view model</param>
        /// <param name="workroom">The context</param>
        public PlatformPanelViewModel([NotNull]SidePanelsViewModel parentViewModel, [NotNull]IWorkroom workroom)
            : base(parentViewModel, workroom)
        {
        }

        /// <summary>
        /// Gets the content of the platform panel, which is the stack panel holding all platform panel items.
        /// </summary>
        public object Content => _stackPanel;

        /// <inheritdoc />
        protected override void OnActivated()
        {
            base.OnActivated();
            // These subscriptions are paired with the removals in OnDeactivated; the base IsActive
            // setter calls these hooks only when the value changes, so handlers are not added
            // twice.
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;

            // Builds at once, because workspace changes that happened while the panel was inactive
            // were not observed.
            UpdateControls();
        }

        /// <inheritdoc />
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            // Closes the plugin controls so none stay alive while the panel is inactive.
            CloseControls();
        }

        /// <summary>
        /// All three handlers ignore their event arguments and rebuild from scratch.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateControls();
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateControls();
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateControls();
        }


        private void UpdateControls()
        {
            // Always clears first, so when there is no workspace item or no login, the panel ends
            // up empty.
            CloseControls();

            // In that empty case IsAvailable keeps whatever value it had before.
            if (Workroom.WorkSpaceController.WorkSpaceItem != null && ControllerManager.ApplicationController.LoggedIn)
            {
                var platformPlugins = GetSidePanelPlugins();
                foreach (SidePanelPlugin platformPlugin in platformPlugins)
                {
                    SidePanelWpfUserControl userControl;
                    try
                    {
                        userControl = platformPlugin.GenerateWpfUserControl();
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance.ExceptionHandler($"SidePanelPlugin.GenerateWpfUserControl(){platformPlugin.Name}", ex);
                        // Nothing was created, so there is nothing to track or close for this
                        // plugin.
                        continue;
                    }

                    try
                    {
                        ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(userControl.Name, "SidePanelUserControl.Init()");
                        userControl.Init();
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance.ExceptionHandler($"SidePanelUserControl.Init(){platformPlugin.Name}", ex);
                        // A control whose Init throws is neither shown nor tracked, so Close is
                        // never called on it.
                        continue;
                    }

                    _stackPanel.Children.Add(new PlatformPanelItemHolder(userControl, platformPlugin.Name));

                    _currentSidePanelUserControls.Add(userControl);
                }

                // False when no plugin produced a working control; through the base class this
                // also makes IsVisible false.
                IsAvailable = HasControls();
            }

            // Reset on every rebuild, including the empty case.
            Height = 0;
        }

        private IEnumerable<SidePanelPlugin> GetSidePanelPlugins()
        {
            List<SidePanelPlugin> plugins = new List<SidePanelPlugin>();
            // Stays Undefined unless the item is the WsViewId item in Live or Playback mode with a
            // Normal or Setup state; while Undefined, only place definitions can select a plugin.
            SidePanelPluginPlace searchPlace = SidePanelPluginPlace.Undefined;

            // note: the first two checks are there for backwards compatibility
            // Direct Setup View in Live Mode
            if (Workroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId && Workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live)
            {
                // Example: the WsViewId item in Live mode gives LivePanel in Normal state and
                // SetupPanel in Setup state.
                if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    searchPlace = SidePanelPluginPlace.LivePanel;
                }
                else
                {
                    if ((Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup))
                    {
                        searchPlace = SidePanelPluginPlace.SetupPanel;
                    }
                }
            }
            // Direct Setup View in PlayBack Mode
            else if (Workroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId && Workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Playback)
            {
                if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    searchPlace = SidePanelPluginPlace.PlaybackPanel;
                }
                else
                {
                    if ((Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup))
                    {
                        // Playback setup state searches the setup panel place as well, so
                        // setup plug-ins appear in both modes.
                        searchPlace = SidePanelPluginPlace.SetupPanel;
                    }
                }
            }

            // Definitions with no side panel plugins, or whose feature flag check fails,
            // contribute nothing.
            foreach (var list in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                if (list.SidePanelPlugins == null)
                {
                    continue;
                }

                if (!((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(list))
                {
                    continue;
                }

                foreach (SidePanelPlugin sidePanelPlugin in list.SidePanelPlugins)
                {
                    // A plugin matches directly by its fixed place; otherwise it must have a place
                    // definition for this workspace that lists the current state.
                    if (sidePanelPlugin.SidePanelPluginPlace == searchPlace &&
                        searchPlace != SidePanelPluginPlace.Undefined)
                    {
                        plugins.Add(sidePanelPlugin);
                    }
                    else
                    {
                        //Check if Side panel plugin is defined for selected Place and WorkSpaceState
                        foreach (SidePanelPlaceDefinition sidePanelPlaceDefinition in sidePanelPlugin.SidePanelPlaceDefinitions)
                        {
                            // Compares against the object id of the platform workspace item that
                            // corresponds to the current workspace item.
                            if (sidePanelPlaceDefinition.WorkSpaceId == SCClientControl.GetDrarivelWorkSpaceItem(Workroom.WorkSpaceItem).FQID.ObjectId) // selected Workspace?
                            {
                                // The application's state is converted to the platform enum
                                // because place definitions store platform states.
                                if (sidePanelPlaceDefinition.WorkSpaceStates.Contains(ConvertToDrarivelWorkSpaceState(Workroom.WorkSpaceController.WorkSpaceState)))
                                {
                                    plugins.Add(sidePanelPlugin);
                                    // Stops at the first matching definition, so one plugin entry
                                    // is added at most once.
                                    break;  // only one place definition can be selected
                                }
                            }
                        }
                    }
                }
            }
            return plugins;
        }

        internal bool HasControls()
        {
            // Counts holders, so only plugins that passed both generation and Init are counted.
            return _stackPanel.Children.Count > 0;
        }

        private VideoOS.Platform.WorkSpaceState ConvertToDrarivelWorkSpaceState(WorkSpaceState workSpaceState)
        {
            // Any state other than Normal or Setup falls back to the platform's Normal.
            switch (workSpaceState)
            {
                case WorkSpaceState.Normal:
                    return VideoOS.Platform.WorkSpaceState.Normal;
                case WorkSpaceState.Setup:
                    return VideoOS.Platform.WorkSpaceState.Setup;
            }
            return VideoOS.Platform.WorkSpaceState.Normal;
        }


        private void CloseControls()
        {
            // Children are removed before the plugins are closed, so the view drops them even if a
            // Close call throws.
            _stackPanel.Children.Clear();

            foreach (SidePanelWpfUserControl userControl in _currentSidePanelUserControls)
            {
                try
                {
                    ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(userControl.Name, "SidePanelUserControl.Close()");
                    userControl.Close();
                }
                catch (Exception ex)
                {
                    // A failing Close is reported, and the loop goes on closing the remaining
                    // controls.
                    EnvironmentManager.Instance.ExceptionHandler("SidePanelUserControl.Close()" + userControl.Name, ex);
                }
            }
            // Emptied after the loop, so the next rebuild starts tracking from an empty list.
            _currentSidePanelUserControls.Clear();
        }
    }
}
