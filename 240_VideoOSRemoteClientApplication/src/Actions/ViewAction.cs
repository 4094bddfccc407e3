/*
 * Keeps one dynamic action per usable view registered with ActionsManager, and lets each of them
 * switch the views workroom to its view. AttachControllerManager stores a static controller
 * manager and subscribes to configuration and view group events. Each of those events, and the
 * video wall events hooked on configuration change, rebuilds the whole set through UpdateViews.
 * Attach must run before any rebuild can add actions, since UpdateViews stops early while the
 * static manager is null. LocalizedDisplayName swaps a known group name inside the display name
 * for its localized text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using static VideoOS.RemoteClient.Application.Managers.VideoWallManager;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    internal class ViewAction : ActionBase, IDynamicAction, INotStartupScriptSupportedAction
    {
        /// <summary>
        /// A fresh random Guid is made per instance, so after each rebuild the action for the same
        /// view has a different Id; only Name, taken from the view's FullNameId, stays the same
        /// across rebuilds.
        /// </summary>
        private readonly Guid _id;
        private readonly View _view;

        /// <summary>
        /// These names are searched for with a trailing "." and without regard to case in
        /// LocalizedDisplayName.
        /// </summary>
        internal static readonly string _serverViewGroupSharedName = "shared";
        internal static readonly string _serverViewGroupPrivateName = "private";
        internal static readonly string _videoWallGroupName = "smart walls";

        /// <summary>
        /// Shared by every instance and by the static event handlers; it is null before
        /// AttachControllerManager and again after DetachControllerManager.
        /// </summary>
        private static IControllerManager _staticControllerManager;
        /// <summary>
        /// Attaching does not build the action list itself; the list is first built when one of
        /// these events fires.
        /// </summary>
        internal static void AttachControllerManager(IControllerManager controllerManager)
        {
            _staticControllerManager = controllerManager;
            _staticControllerManager.ApplicationController.ConfigurationChangedEvent += ApplicationController_ConfigurationChangedEvent;
            _staticControllerManager.ApplicationController.ViewGroupModifiedEvent += ViewsModified;
            _staticControllerManager.ApplicationController.ViewGroupAddedEvent += ViewsModified;
            _staticControllerManager.ApplicationController.ViewGroupRemovedEvent += ViewsModified;
        }
        /// <summary>
        /// Works on the stored manager, so Attach must have been called first or the first
        /// unsubscribe dereferences null.
        /// </summary>
        internal static void DetachControllerManager(IControllerManager controllerManager)
        {
            _staticControllerManager.ApplicationController.ConfigurationChangedEvent -= ApplicationController_ConfigurationChangedEvent;
            _staticControllerManager.ApplicationController.ViewGroupModifiedEvent -= ViewsModified;
            _staticControllerManager.ApplicationController.ViewGroupAddedEvent -= ViewsModified;
            _staticControllerManager.ApplicationController.ViewGroupRemovedEvent -= ViewsModified;
            _staticControllerManager = null;
        }

        /// <summary>
        /// The configuration change may bring a different VideoWallManager; removing each handler
        /// before adding it keeps ViewsModified subscribed once per event even when the same
        /// manager is seen again, because removing a handler that is not subscribed does nothing.
        /// </summary>
        private static void ApplicationController_ConfigurationChangedEvent(object sender, System.EventArgs e)
        {
            if (_staticControllerManager.ApplicationController.VideoWallManager != null)
            {
                _staticControllerManager.ApplicationController.VideoWallManager.OnMonitorChanged -= ViewsModified;
                _staticControllerManager.ApplicationController.VideoWallManager.OnVideoWallChanged -= ViewsModified;
                _staticControllerManager.ApplicationController.VideoWallManager.OnVideoWallLoaded -= ViewsModified;
                _staticControllerManager.ApplicationController.VideoWallManager.OnMonitorChanged += ViewsModified;
                _staticControllerManager.ApplicationController.VideoWallManager.OnVideoWallChanged += ViewsModified;
                _staticControllerManager.ApplicationController.VideoWallManager.OnVideoWallLoaded += ViewsModified;
            }
            UpdateViews();
        }

        public ViewAction(View view)
        {
            _id = Guid.NewGuid();
            _view = view;
        }

        private static void ViewsModified(object sender, System.EventArgs e)
        {
            UpdateViews();
        }
        
        /// <summary>
        /// Removal comes before the null check, so stale view actions are cleared even when no
        /// configuration is available and nothing is added back.
        /// </summary>
        private static void UpdateViews()
        {
            ActionsManager.RemoveAllDynamicActionsOfType(typeof(ViewAction));
            if (_staticControllerManager?.ApplicationController.Configuration == null)
                return;

            List<IDynamicAction> views = new List<IDynamicAction>();
            foreach (View v in _staticControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViewsInVisibleGroups())
            {
                // A view is kept only if it has a display name and a parent with a full display
                // name, because DisplayName formats both; for example a view named "Lobby" whose
                // parent has an empty full display name is skipped and logged.
                if (v != null && !string.IsNullOrEmpty(v.DisplayName) && v.Parent != null && !string.IsNullOrEmpty(v.Parent.FullDisplayName))
                    views.Add(new ViewAction(v));
                else
                {
                    // Collects what was available for the debug log, leaving empty strings or
                    // false where a value is missing; if no logger factory or logger exists the
                    // log call does nothing.
                    bool viewNull = v == null;
                    string disp = "";
                    bool parentNull = false;
                    string parentFullDisplay = "";
                    if (v != null)
                    {
                        if (!string.IsNullOrEmpty(v.DisplayName))
                            disp = v.DisplayName;
                        parentNull = v.Parent == null;
                        if (v.Parent != null)
                        {
                            if (!string.IsNullOrEmpty(v.Parent.FullDisplayName))
                                parentFullDisplay = v.Parent.FullDisplayName;
                        }
                    }

                    VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance?.CreateLogger("Client")?.LogDebug(
                        "ViewAction: A view could not be used. These variables were available: ViewNull: {ViewNull}. DisplayName: {DisplayName}. View Parent Null: {ViewParentNull}. Full DisplayName: {ParentFullDisplayName}",
                        viewNull, disp, parentNull, parentFullDisplay);
                }
            }
            // All surviving views are added in one batch after the loop.
            ActionsManager.AddDynamicActions(views);
        }

        /// <summary>
        /// Implementation of the currently available SelectView method
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("SelectView");

        /// <summary>
        /// If this action is visible via the API Gateway/so supports web keys
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Check if view actions is available
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// The grouping of this action
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.AddGroup("Views.All");

        /// <summary>
        /// ids for all views that are now obsolete after 21R1
        /// </summary>
        public List<string> PreSC55FullNames => new List<string>();

        /// <summary>
        /// Identifier of the View action
        /// </summary>
        public override Guid Id => _id;

        /// <summary>
        /// Name of the View action
        /// </summary>
        public override string Name => _view.FullNameId;

        /// <summary>
        /// DisplayName of the View action
        /// </summary>
        public override string DisplayName => String.Format(CultureInfo.InvariantCulture, StringResourceManager.GetString("Views.ViewAction.SelectView", CultureInfo.CurrentUICulture), _view.DisplayName, _view.Parent.FullDisplayName);

        /// <summary>
        /// Localized display name for the show action
        /// </summary>
        public override string LocalizedDisplayName
        {
            // Tries "private.", then "shared.", then "smart walls." and replaces only the first
            // one found, returning at once. For s = "X in Private.Floor1", ppos is 5, before is "X
            // in ", after is "Floor1", and the result is "X in " + the localized private name +
            // ".Floor1".
            get
            {
                var s = DisplayName;
                var priv = _serverViewGroupPrivateName + ".";
                var ppos = s.IndexOf(priv, StringComparison.OrdinalIgnoreCase);
                var privLenght = priv.Length;
                // Requiring ppos > 0 leaves a match that starts the string unchanged.
                if (ppos > 0 && s.Substring(ppos - 1) != ".")
                {
                    var before = s.Substring(0, ppos);
                    var after = s.Substring(ppos + privLenght);
                    s = before + UI.Common.resources.Strings.ViewGroupPrivate + "." + after;
                    return s;
                }

                var shared = _serverViewGroupSharedName + ".";
                var spos = s.IndexOf(shared, StringComparison.OrdinalIgnoreCase);
                var sharedLenght = shared.Length;
                if (spos > 0 && s.Substring(spos - 1) != ".")
                {
                    var before = s.Substring(0, spos);
                    var after = s.Substring(spos + sharedLenght);
                    s = before + UI.Common.resources.Strings.ViewGroupShared + "." + after;
                    return s;
                }
                // Smart wall groups are renamed with the OEM smart wall name instead of a string
                // resource.
                var video = _videoWallGroupName + ".";
                var vpos = s.IndexOf(video, StringComparison.OrdinalIgnoreCase);
                var videoLength = video.Length;
                if (vpos > 0 && s.Substring(vpos - 1) != ".")
                {
                    var before = s.Substring(0, vpos);
                    var after = s.Substring(vpos + videoLength);
                    s = before + OemResourceController.Instance.SmartWallName + "." + after;
                    return s;
                }

                // With no match the formatted DisplayName is returned as is.
                return s;
            }
        }

        /// <summary>
        /// Iconn of the View action
        /// </summary>
        public override VideoOSIconSourceBase IconSource => _view.ViewLayout.IconSource;

        /// <summary>
        /// The View this ViewAction represents
        /// </summary>
        public View View => _view;

        /// <summary>
        /// Select the view represented by this ViewAction
        /// </summary>
        public void SelectView()
        {
            // Nothing happens until the base class reports it is ready.
            if (!IsReady)
                return;

            // Only switch view if we are on Workroom "ViewWorkroom"!
            if (SelectedWorkroom is ViewsTabWorkroom)
            {
                // Switches the master workroom of the main window to the views workspace; a null
                // result means the switch did not happen and the view is left unchanged.
                IWorkroom viewsWorkroom = Controllers.WorkroomController.WorkroomControllerExtensions.TrySwitchMasterWorkroom(
                    ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController, WorkSpaceController.WsViewId);
                if (viewsWorkroom != null)
                {
                    // Setting the view only when it differs from the one already selected avoids
                    // repeated selection change events when the action is run again.
                    IWorkroomViewSelector selector = viewsWorkroom.ViewSelector;
                    // Only do something if the viewer is ready, and we are not selecting the same one (else its heis change selected view event will be called all the time)
                    if (_view != null && selector != null && _view != selector.SelectedView)
                        ((IViewSelector)selector).SetSelectedView(_view, false, SelectionSetterLevel.Window);
                }
            }
        }
    }
}
