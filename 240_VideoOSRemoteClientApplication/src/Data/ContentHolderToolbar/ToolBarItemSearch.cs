/*
 * Offers a toolbar item that opens the centralized search workspace in a floating window for the
 * cameras shown in a view item. ResolveItemState decides whether the item is shown. It also
 * collects the camera ids that SearchAction later passes to OpenSearchWindow, so the two must be
 * called in that order. OpenSearchWindow sizes the window from the main window's restore size.
 * CreateSearchState fills the centralized search state with the cameras and a two-hour time span,
 * then serializes it to an XML string that becomes the window's opening state. The icon follows
 * the current theme through the theme controller's change event, which Dispose unsubscribes.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;
    using VideoOS.Platform.UI.Controls;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
    using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
    using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
    using VideoOS.RemoteClient.Application.Controllers.Theme;
    using VideoOS.RemoteClient.Application.Controllers.Workroom;
    using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
    using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
    using VideoOS.RemoteClient.Application.Data.ContentTypes;
    using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
    using VideoOS.RemoteClient.Application.Data.Configuration;
    using VideoOS.RemoteClient.Application.Data.Options;
    using VideoOS.RemoteClient.Application.Data.States;
    using VideoOS.RemoteClient.Application.Data.ToolbarItem;
    using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
    using VideoOS.RemoteClient.Application.UI.ContextMenuBuilder;
    using VideoOS.Common.SharedComponent.Options;
    using VideoOS.UI.Common.WPF.Annotations;
    using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
    using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
    using VideoOS.Shared.ServerAPI;
    using VideoOS.Utilities.Validation;

    public class ToolBarItemSearch : ContentHolderToolbarItemBase
    {
        /// <summary>
        /// Icons are static, so each bitmap is loaded once and shared by every instance; UpdateIcon
        /// only switches between the two.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource
            {BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn_smart_search_16x16_dark.png")};

        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource
            {BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn_smart_search_16x16_light.png")};

        /// <summary>
        /// Camera ids built by the last ResolveItemState call that passed its server and workspace
        /// checks; it stays null until such a call happens.
        /// </summary>
        private List<Guid> _cameraIds;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref = "ToolBarItemSearch" /> class.
        /// </summary>
        /// <param name = "appState">The app state.</param>
        public ToolBarItemSearch(IToolbarAppState appState)
            : base(appState)
        {
            // The theme controller holds this handler, and through it the item, until Dispose
            // removes the subscription.
            ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;

            Title = resources.Strings.ToolbarItemSmartSearchTitle;
            Tooltip = resources.Strings.ToolbarItemSmartSearchTooltip;

            // The default Action throws, so whoever places this item must assign a real Action (or
            // use SearchAction) before the item is invoked.
            Action = () => throw new Exception("Action must be specified by user of this toolbar item.");

            UpdateIcon();

            // Only a content holder that implements the search provider interface receives a
            // reference to this item; any other holder is left untouched.
            var provider = appState.ContentHolder as IToolBarItemSearchProvider;
            provider?.SearchSetToolBarItem(this);
        }

        /// <summary>
        /// Called from Dispose
        /// </summary>
        /// <param name="disposing">True if disposing, false if in finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose skip the unsubscription, and the finalizer path
            // (disposing false) never touches the controller; the base call still runs every time.
            if (!_disposed & disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// themeController_ThemeChangedEvent
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Updates the icon
        /// </summary>
        private void UpdateIcon()
        {
            // Only the Light theme gets the light icon; every other theme value falls back to the
            // dark one.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }

        public void SearchAction(DateTime searchTime)
        {
            // Passes the list gathered by ResolveItemState; if that method never reached its
            // collecting branch, this passes null.
            OpenSearchWindow(Workroom, _cameraIds, searchTime);
        }

        /// <summary>
        /// Evaluate and resolve the state of this toolbar item.
        /// </summary>
        public State ResolveItemState([NotNull] IWorkroom workroom, [NotNull] ICameraViewItem viewItem)
        {
            // Throws on a null workroom before the WindowManager dereference below. A null
            // viewItem is tolerated instead and just yields Hidden.
            workroom.NullCheck();

            var state = State.Hidden;
            var cc = workroom.WindowManager.ControllerManager;
            // Hidden is kept unless search is both configured and its workspace exists, the master
            // server is CentralOrLocal, the workspace is in Normal state, and at least one camera
            // resolves.
            if (viewItem != null && IsSearchTabAvailable(cc))
            {
                var masterServerType = cc.ServerCommandController.GetMasterServerType();
                if (masterServerType == ServerTypes.CentralOrLocal &&
                    workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    // The list is rebuilt from scratch on each qualifying call, so ids from an
                    // earlier view item do not linger.
                    _cameraIds = new List<Guid>();
                    var handledGuids = new HashSet<Guid>();
                    foreach (var cameraId in viewItem.AlternativeCameraIds)
                    {
                        // Add returns false for an id already seen, so a camera listed twice among
                        // the alternatives is kept once.
                        if (!handledGuids.Add(cameraId))
                            continue;

                        var device = cc.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(cameraId);
                        // Ids unknown to the server configuration are dropped; if none resolve,
                        // the state stays Hidden and the list is empty.
                        if (device == null) continue;

                        _cameraIds.Add(cameraId);
                        state = State.Enabled;
                    }
                }
            }

            return state;
        }

        public static void OpenSearchWindow(IWorkroom workroom, List<Guid> cameraIds, DateTime searchTime)
        {
            var controllerManager = workroom.WindowManager.ControllerManager;
            // Does nothing when the search option is off or the search workspace is missing, which
            // also covers a direct static call that skipped ResolveItemState.
            if (!IsSearchTabAvailable(controllerManager))
                return;

            var multiWindowController = controllerManager.MultiWindowController;
            var size = multiWindowController.MainUIWindowManager.PersistWindowState.RestoreSize;
            // Takes 65 from the restored height, then clamps to 400–2048 wide and 300–1536 high;
            // e.g. 1920×1080 becomes 1920×1015, and 300×200 becomes 400×300 (200−65=135, raised to
            // 300).
            size.Height -= 65;
            size.Width = Math.Max(400, size.Width);
            size.Height = Math.Max(300, size.Height);
            size.Width = Math.Min(2048, size.Width);
            size.Height = Math.Min(1536, size.Height);

            var defaultSize = new System.Windows.Size(size.Width, size.Height);
            var screenScaling = multiWindowController.PrimaryScreen.Screen;
            // The clamped size is then adjusted for the primary screen's scaling to give the final
            // window bounds.
            var bounds = screenScaling.DetermineScaledWindowLocationAndSize(defaultSize);

            var state = CreateSearchState(cameraIds, searchTime);
            var openingStateMap = new List<string> { state };
            // The serialized search state is the only entry in the opening state list, so the new
            // search window starts with these cameras and this time span.
            multiWindowController.OpenFloatingWindow(null, WorkSpaceController.WsCentralizedSearchId, WorkSpaceMode.Unspecificed,
                bounds, openingStateMap, false, true, false);
        }

        private static bool IsSearchTabAvailable(IControllerManager controllerManager)
        {
            var enumOption = controllerManager.ApplicationController.OptionManager.GetOption(OptionId.CentralizedSearchAvailable) as EnumOption;
            // The option must be Available and the main UI must have a master workroom for the
            // search workspace id; if no main UI window manager exists, the null-conditional
            // yields null and the result is false.
            var enabled = (OptionAvailable)enumOption.Value == OptionAvailable.Available;
            return enabled && controllerManager.MultiWindowController.MainUIWindowManager?.
                WorkroomController.TryGetMasterWorkroom(WorkSpaceController.WsCentralizedSearchId) != null;
        }

        private static string CreateSearchState(List<Guid> deviceIds, DateTime searchTime)
        {
            // The state object comes from the application's state manager, and its camera list and
            // time range are overwritten before it is serialized.
            var state = (CentralizedSearchState)Application.ControllerManager.ApplicationController.StateManager.
                GetState(StateTypes.CentralizedSearchState);
            state.SelectedCameraIds = deviceIds;
            var utcNow = DateTime.UtcNow;
            // DateTime.MaxValue means "now". Otherwise the end is one hour after searchTime,
            // capped at now, and the start is two hours before the end. With now at 15:00, a
            // searchTime of 10:00 gives 09:00–11:00, while 14:30 gives 13:00–15:00 because 15:30
            // is capped.
            var to = searchTime == DateTime.MaxValue ? utcNow : searchTime.AddHours(1);
            if (to > utcNow)
                to = utcNow;
            var from = to.AddHours(-2);
            state.FromTimeUtc = from.RoundToMinute();
            state.ToTimeUtc = to.RoundToMinute();

            // Serialize
            using (var outStream = new MemoryStream())
            {
                // The state is written inside a "root" element into memory, then reloaded into an
                // XmlDocument so OuterXml returns it as a single string. Flush and rewinding the
                // stream must come before Load.
                var writer = new XmlTextWriter(outStream, Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("root");
                state.Serialize(writer, true);
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                outStream.Position = 0;
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(outStream);
                return xmlDoc.OuterXml;
            }
        }
    }
}
