/*
 * Holds the fixed ids of the built-in workspaces and the panel layouts for setup, live and
 * playback, and builds the workspace items a window can offer. CreateWorkSpaceItems asks a caller
 * predicate about each id, builds centralized search and export views from content type plug-ins,
 * and adds the view workspace. It then adds plug-in workspaces from CreateDrarivelWorkSpaceItems,
 * and adds Reporting when the master server enables system monitoring. The order of the returned
 * list is the tab order. Items leave here with default flags; the controller's
 * UpdateWorkspaceState later narrows Enabled and IsSetupSupported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.Workspace;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    public partial class WorkSpaceController
    {
        // Predefined Workspaces
        public static Guid WsViewId = new Guid("73576FEA-BD0E-43C4-AD9D-589FBE4DC29B");
        // The older layout's live and playback workspaces: the view workspace in its two modes.
        public static Guid WsLiveId = WsViewId;
        /// <summary>
        /// Both aliases equal WsViewId, so an id check cannot tell live from playback; the item's
        /// WorkSpaceMode does that, as in IsLive and IsPlayback.
        /// </summary>
        public static Guid WsPlaybackId = WsViewId;
        public static Guid WsCentralizedSearchId = new Guid("2A11D645-3614-4B9C-848D-FAAC3B76FD33");
        /// <summary>
        /// No item with the alarm, incident manager, LPR, Transact or access control id is built in
        /// this file; these ids are matched against plug-in workspaces for enabling and for
        /// ordering.
        /// </summary>
        public static Guid AlarmManagementWorkSpaceId = new Guid("5A77E227-1A5E-4D7B-B345-46A7BB993037");
        public static Guid WsReportingId = new Guid("56533F6C-02E0-4305-82EA-EA961F15A515");
        public static Guid LPRWorkSpaceId = new Guid("427F26E6-44F8-4670-AE19-B5BA87562038");
        public static Guid AccessControlWorkSpaceId = new Guid("CE411EB1-3593-4681-A3E1-1BA2D1A761B8");
        public static Guid IncidentManagerWorkSpaceId = new Guid("4d137a81-0c3d-4c29-8643-399c2171fdfc");
        public static Guid TransactWorkSpaceId = new Guid("952F54A2-08EE-44F7-B010-86DCA20BA2B2");
        public static Guid WsExportWorkSpaceId = new Guid("7DB87263-F9AB-426D-B641-91D9E4BD7B86");
        // The sequence explorer workspace of the older layout (help topic, smart search toolbar item): this
        // build's own value; no workspace of this build carries it.
        public static Guid WsSequenceExplorerId = new Guid("63591DC4-96D1-4673-8090-6E1A38F9E271");
        /// <summary>
        /// Static and shared: every view workspace item receives these same list instances. Each
        /// descriptor ties a built-in panel id to a pane state key and a collapse option.
        /// </summary>
        private static IList<IPanelDescriptor> _panelSetupList = new List<IPanelDescriptor>
        {
            new PanelDescriptor { Guid = BuiltInPanelIds.Project, BuiltInPaneStateKey = BuiltInPaneStateKey.SetupProjectFile, OptionId = OptionId.ProjectsCollapsed, MinimumVisible = true},
            new PanelDescriptor { Guid = BuiltInPanelIds.Views, BuiltInPaneStateKey = BuiltInPaneStateKey.SetupViews, OptionId = OptionId.ViewsCollapsed, MinimumVisible = true},
            new PanelDescriptor { Guid = BuiltInPanelIds.System, BuiltInPaneStateKey = BuiltInPaneStateKey.SetupSystem, OptionId = OptionId.SystemsCollapsed, MinimumVisible = false},
            new PanelDescriptor { Guid = BuiltInPanelIds.Overlay, BuiltInPaneStateKey = BuiltInPaneStateKey.SetupOverlayButtons, OptionId = OptionId.OverlayButtonsCollapsed, MinimumVisible = false},
            new PanelDescriptor { Guid = BuiltInPanelIds.Properties, BuiltInPaneStateKey = BuiltInPaneStateKey.SetupProperties, OptionId = OptionId.PropertiesCollapsed, MinimumVisible = true},
            new PanelDescriptor { Guid = BuiltInPanelIds.Platform, BuiltInPaneStateKey = BuiltInPaneStateKey.SetupDrarivelPlugin, OptionId = OptionId.DrarivelPluginCollapsed, MinimumVisible = false}
        };

        /// <summary>
        /// The live list has Event and Output panels; the playback list omits them and uses the
        /// Pb-suffixed options, so collapse state is stored separately for each mode.
        /// </summary>
        private static IList<IPanelDescriptor> _panelLiveList = new List<IPanelDescriptor>
        {
            new PanelDescriptor { Guid = BuiltInPanelIds.Views, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsViews, OptionId = OptionId.ViewsViewsCollapsed, MinimumVisible = true},
            new PanelDescriptor { Guid = BuiltInPanelIds.System, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsSystem, OptionId = OptionId.ViewsSystemCollapsed, MinimumVisible = false},
            new PanelDescriptor { Guid = BuiltInPanelIds.Event, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsEvents, OptionId = OptionId.ViewsEventsCollapsed, MinimumVisible = false},
            new PanelDescriptor { Guid = BuiltInPanelIds.Output, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsOutput, OptionId = OptionId.ViewsOutputCollapsed, MinimumVisible = false},
            new PanelDescriptor { Guid = BuiltInPanelIds.Audio, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsAudio, OptionId = OptionId.ViewsAudioCollapsed, MinimumVisible = false},
            new PanelDescriptor { Guid = BuiltInPanelIds.Platform, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsDrarivelPlugin, OptionId = OptionId.ViewsDrarivelPluginCollapsed, MinimumVisible = false}
        };

        private static IList<IPanelDescriptor> _panelPlaybackList = new List<IPanelDescriptor>
        {
            new PanelDescriptor { Guid = BuiltInPanelIds.Views, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsViews, OptionId = OptionId.ViewsViewsCollapsedPb, MinimumVisible = true},
            new PanelDescriptor { Guid = BuiltInPanelIds.System, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsSystem, OptionId = OptionId.ViewsSystemCollapsedPb, MinimumVisible = false},
            new PanelDescriptor { Guid = BuiltInPanelIds.Audio, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsAudio, OptionId = OptionId.ViewsAudioCollapsedPb, MinimumVisible = false},
            new PanelDescriptor { Guid = BuiltInPanelIds.Platform, BuiltInPaneStateKey = BuiltInPaneStateKey.ViewsDrarivelPlugin, OptionId = OptionId.ViewsDrarivelPluginCollapsedPb, MinimumVisible = false}
        };

        /// <summary>
        /// Create all available workspaces that the current login can access.
        /// </summary>
        /// <param name="controllerManager"></param>
        /// <param name="IsDesiredWorkspace"></param>
        /// <returns></returns>
        public static IEnumerable<IWorkSpaceItem> CreateWorkSpaceItems(
            [NotNull] IControllerManager controllerManager, Func<Guid, bool> IsDesiredWorkspace)
        {
            // Create all instances of non-DRARIVEL workspaces supported by SmartClient in the group
            // as IWorkSpaceItem.
            // Instances of centralized search view and export view are integral to the
            // implementation of these workspaces and we must therefore create instances here.
            controllerManager.NullCheck();

            // The result order sets tab order: Views, then Export, Centralized Search, DRARIVEL tabs,
            // and Reporting last.
            var res = new List<IWorkSpaceItem>();

            // Stay null when no matching content type plug-in exists or the caller does not want
            // that workspace, and then no tab is created for them.
            View centralizedSearchView = null;
            View exportReportView = null;
            
            // Scans the content type plug-ins once, looking for the centralized search and export
            // types.
            foreach (var contentType in PluginManager.GetPluginsOfType(typeof(IContentTypePlugin), false).OfType<ContentTypeBase>())
            {
                if (contentType.Id == KnownContentTypes.CentralizedSearch)
                {
                    // Skipping an unwanted centralized search plug-in also skips the export check
                    // for that plug-in, which cannot hold both ids.
                    if (!IsDesiredWorkspace.Invoke(WsCentralizedSearchId))
                    {
                        continue;
                    }
                    // A 1x1 layout whose single slot holds the view item generated by the content
                    // type plug-in.
                    centralizedSearchView =
                        new View(Controllers.resources.Strings.TabNameCentralizedSearch, new ViewLayout1x1());
                    centralizedSearchView.ViewItems[0] = contentType.GenerateViewItem();
                }

                if (contentType.Id == KnownContentTypes.Export)
                {
                    if (!IsDesiredWorkspace.Invoke(WsExportWorkSpaceId))
                    {
                        continue;
                    }

                    exportReportView = new View(Controllers.resources.Strings.TabNameExport, new ViewLayout1x1());
                    exportReportView.ViewItems[0] = contentType.GenerateViewItem();
                }

                // Stops scanning as soon as both views exist; otherwise every plug-in is visited.
                if (centralizedSearchView != null && exportReportView != null)
                {
                    break;
                }
            }

            if (IsDesiredWorkspace(WsViewId))
            {
                // The view workspace opens in Live when live mode is available, otherwise in
                // Playback.
                var defaultMode = Controllers.WorkSpace.WorkSpaceItem.IsLiveModeAvailable() ? WorkSpaceMode.Live : WorkSpaceMode.Playback;
                IWorkSpaceItem item = new WorkSpaceItem(defaultMode, _panelLiveList, _panelPlaybackList, _panelSetupList)
                {
                    Title = Controllers.resources.Strings.TabNameViews,
                    Id = WsViewId,

                    IsSetupSupported = true,
                    IsViewSelectorSupported = true,
                    IsTimelineSupported = true,
                    IsLivePlaybackSelectorSupported = true,
                };

                res.Add(item);
            }

            // Export is added before centralized search to keep the tab order given above.
            if (exportReportView != null)
            {
                res.Add(new WorkSpaceItem(WorkSpaceMode.Unspecificed, new List<IPanelDescriptor>(), new List<IPanelDescriptor>(), new List<IPanelDescriptor>())
                {
                    Title = Controllers.resources.Strings.TabNameExport,
                    Id = WsExportWorkSpaceId,
                    AttachedView = exportReportView,
                    IsSetupSupported = false,
                    IsDragOutSupported = false,
                    KeepInMemory = true
                });
            }

            if (centralizedSearchView != null)
            {
                res.Add(new WorkSpaceItem(WorkSpaceMode.Unspecificed, new List<IPanelDescriptor>(), new List<IPanelDescriptor>(), new List<IPanelDescriptor>())
                {
                    Title = Controllers.resources.Strings.TabNameCentralizedSearch,
                    Id = WsCentralizedSearchId,
                    AttachedView = centralizedSearchView,
                    IsSetupSupported = false,
                    IsDragOutSupported = true,
                    KeepInMemory = true,
                    IsOpenInFloatingWindowSupported = true
                });
            }
            
            // Plug-in workspaces go after centralized search and before Reporting.
            res.AddRange(CreateDrarivelWorkSpaceItems(IsDesiredWorkspace));

            if (IsDesiredWorkspace(WsReportingId))
            {
                // Reporting needs both the caller's request and the master server's SystemMonitor
                // option.
                if (controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().SystemMonitor)
                {
                    var reportingView = new View(Controllers.resources.Strings.TabNameReporting,
                        new ViewLayout1x1());
                    reportingView.ViewItems[0] = new ReportingViewItem();
                    res.Add(new WorkSpaceItem(WorkSpaceMode.Unspecificed, new List<IPanelDescriptor>(), new List<IPanelDescriptor>(), new List<IPanelDescriptor>())
                    {
                        Title = Controllers.resources.Strings.TabNameReporting,
                        Id = WsReportingId,
                        AttachedView = reportingView,
                        IsSetupSupported = false,
                        IsDragOutSupported = true,
                        IsDragToSmartWallSupported = false,
                        IsOpenInFloatingWindowSupported = true
                    });
                }
            }
            return res;
        }
        
        /// <summary>
        /// Create dynamic DRARIVEL workspaces
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<IWorkSpaceItem> CreateDrarivelWorkSpaceItems(Func<Guid, bool> IsDesiredWorkspace)
        {
            var res = new List<IWorkSpaceItem>();

            foreach (var pluginDefinition in
                     EnvironmentManager.Instance.AllPluginDefinitions)
            {
                // Definitions without workspace plug-ins are skipped before the feature flag is
                // checked.
                if (pluginDefinition.WorkSpacePlugins == null)
                {
                    continue;
                }
                if (!((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                {
                    continue;
                }

                foreach (var workSpacePlugin in pluginDefinition.WorkSpacePlugins)
                {
                    if (!IsDesiredWorkspace(workSpacePlugin.Id))
                    {
                        continue;
                    }
                    // The plug-in id is appended to each pane-state key, so every DRARIVEL workspace
                    // keeps its own pane state.
                    var panelListCommon = new List<IPanelDescriptor>
                    {
                        new PanelDescriptor
                        {
                            // This one descriptor serves as both the live and the playback panel
                            // list. With key K and plug-in id G, the pane state key becomes "K-G".
                            Guid = BuiltInPanelIds.Platform,
                            PaneStateKey = string.Format(CultureInfo.InvariantCulture, "{0}-{1}",
                                BuiltInPaneStateKey.DrarivelWorkSpaceNormalDrarivelPlugin, workSpacePlugin.Id),
                            MinimumVisible = true
                        }
                    };
                    // Stays empty when the plug-in has no setup state, so such a workspace gets no
                    // setup panels.
                    var panelListSetup = new List<IPanelDescriptor>();

                    if (workSpacePlugin.IsSetupStateSupported)
                    {
                        panelListSetup.Add(new PanelDescriptor
                        {
                            Guid = BuiltInPanelIds.Properties,
                            PaneStateKey = string.Format(CultureInfo.InvariantCulture, "{0}-{1}",
                                BuiltInPaneStateKey.DrarivelWorkSpaceSetupProperties, workSpacePlugin.Id),
                            MinimumVisible = true
                        });
                        panelListSetup.Add(new PanelDescriptor
                        {
                            Guid = BuiltInPanelIds.Platform,
                            PaneStateKey = string.Format(CultureInfo.InvariantCulture, "{0}-{1}",
                                BuiltInPaneStateKey.DrarivelWorkSpaceSetupDrarivelPlugin, workSpacePlugin.Id),
                            MinimumVisible = true
                        });
                    }

                    // Live plug-ins open in Live and others in Playback. A timeline is shown only
                    // for non-live plug-ins that ask for one.
                    WorkSpaceItem wiDesc = new WorkSpaceItem(workSpacePlugin.Live ? WorkSpaceMode.Live : WorkSpaceMode.Playback,
                        panelListCommon, panelListCommon, panelListSetup)
                    {
                        Title = workSpacePlugin.Name,
                        Id = workSpacePlugin.Id,
                        AttachedView = ((SCViewAndLayoutItem)workSpacePlugin.ViewAndLayoutItem).View,

                        IsSetupSupported = workSpacePlugin.IsSetupStateSupported,
                        IsTimelineSupported = workSpacePlugin.ShowTimeline && !workSpacePlugin.Live,
                        Tag = workSpacePlugin,
                        Enabled = true,
                        Visible = true,
                        IsDrarivelWorkspace = true
                    };
                    wiDesc.IsDragOutSupported = true;
                    wiDesc.IsDragToSmartWallSupported = false;
                    wiDesc.IsOpenInFloatingWindowSupported = true;

                    // Items are kept in plug-in discovery order until the reordering below.
                    res.Add(wiDesc);
                }
            }

            // Alarms is first;)
            foreach (var workspaceId in new[]
                     {
                         AlarmManagementWorkSpaceId, IncidentManagerWorkSpaceId, LPRWorkSpaceId,
                         TransactWorkSpaceId, AccessControlWorkSpaceId
                     }.AsEnumerable().Reverse())
            {
                // Inserting at index 0 while walking the ids in reverse leaves Alarm, Incident
                // Manager, LPR, Transact, Access Control at the front, in that order. Missing ids
                // are skipped, and SingleOrDefault throws if two items share one of these ids.
                var item = res.SingleOrDefault(x => x.Id == workspaceId);
                if (item != null)
                {
                    res.Remove(item);
                    res.Insert(0, item);
                }
            }

            return res;
        }
    }
}
