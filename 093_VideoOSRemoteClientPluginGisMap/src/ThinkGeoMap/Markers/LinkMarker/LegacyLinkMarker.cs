/*
 * Shows a legacy link as a map marker whose visual is a content control rather than an image. A
 * left click outside setup and the context-menu command both open the link's target map. To do
 * that, it builds a hidden temporary group holding one view with a single map pane for the target.
 * It then asks the client to show that view in a centred floating window. Edit mode opens and
 * closes the content's edit control.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LegacyLinkMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LinkMarker
{
    /// <summary>
    /// Legacy Link Marker onto the Map
    /// </summary>
    internal class LegacyLinkMarker : MapItemMarkerBase<LegacyLinkMapItem>
    {
        public DelegateCommand GoToDestinationMenuCommand { get; private set; }

        public LegacyLinkMarker(LegacyLinkOverlay host, LegacyLinkMapItem legacyLinkMapItem,
            Settings.IThinkGeoMapExtentManager mapExtentManager,
            IGisMapViewModel viewModel)
            : base(host, legacyLinkMapItem, legacyLinkMapItem.Position.FromLatLongToBing(), mapExtentManager, viewModel)
        {
            // No image is used; the marker's visual is the content control assigned below.
            ImageSource = null;

            var legacyLinkMarkerContent = new LegacyLinkMarkerContent(legacyLinkMapItem);
            // The interaction-state binding is attached before the content becomes the marker's
            // Content.
            SetupActiveInteractionStateBinding(legacyLinkMarkerContent, Model);
            Content = legacyLinkMarkerContent;

            // An item that is already in edit mode when the marker is built gets its edit control
            // opened at once.
            if (MapItem.IsEditMode)
            {
                OnStartEditMode();
            }

            // The context-menu command and the left click share one path to the destination.
            GoToDestinationMenuCommand = new DelegateCommand(delegate
            {
                GotoDestination();
            });
        }

        protected override void OnLeftMouseClick_NotInSetup(object sender, MouseButtonEventArgs args)
        {
            GotoDestination();
        }

        protected override void OnStartEditMode()
        {
            if (Content is LegacyLinkMarkerContent content)
            {
                content.OpenEditControl();
            }
        }

        protected override void OnEndEditMode()
        {
            if (Content is LegacyLinkMarkerContent content)
            {
                content.CloseEditControl();
            }
        }

        private void GotoDestination()
        {
            // An unset target gives a new random GUID instead of Guid.Empty, so the map pane
            // always receives a non-empty map id.
            var destinationMapId = MapItem.TargetMapId == Guid.Empty ? Guid.NewGuid() : MapItem.TargetMapId;

            // create a temporary view structure for the floating window
            ConfigItem client = ClientControl.Instance.CreateTemporaryGroupItem("LegacyLinkMarkerTemporaryGroup");
            // The temporary group is marked as not visible.
            client.Properties["Visible"] = false.ToString();
            ConfigItem viewGroup = client.AddChild("LegacyLinkMarkerTemporaryViewgroup", Kind.View, FolderType.UserDefined);
            // One pane spanning the whole 0 to 999 layout grid, so the map fills the view.
            System.Drawing.Rectangle[] layout = { new System.Drawing.Rectangle(0, 0, 999, 999) };
            // The view takes the link item's name.
            ViewAndLayoutItem view = (ViewAndLayoutItem)viewGroup.AddChild(((VideoOS.RemoteClient.GisMapData.MapItems.MapItem)MapItem).Name, Kind.View, FolderType.No);
            view.Layout = layout;
            // Since the temporary viewItem is being used, we need to change the MapId before we initialize it.
            var mapProperties = new System.Collections.Generic.Dictionary<string, string>();
            mapProperties.Add("mapguid", destinationMapId.ToString());
            mapProperties.Add("mapServerId", MapItem.TargetServerId.ToString());
            // The map pane goes in slot 0 with the target map and server ids as its properties.
            view.InsertBuiltinViewItem(0, ViewAndLayoutItem.MapBuiltinId, mapProperties);

            // Saving and signalling the change come before the view is read back from the group.
            view.Save();
            client.PropertiesModified();
            // The group was just created with one child, so index 0 is the view added above.
            var viewItem = viewGroup.GetChildren()[0];

            // Open the floating window
            var defaultWindowSize = new System.Drawing.Size(800, 600);
            // Centres the window from the primary screen's right and bottom edges; with 1920 by
            // 1080 this gives (1920-800)/2 = 560 and (1080-600)/2 = 240.
            var location = new System.Drawing.Point(
                (VideoOS.RemoteClient.Application.Application.ControllerManager.MultiWindowController.PrimaryScreen.Screen.Bounds.Right - defaultWindowSize.Width) / 2,
                (VideoOS.RemoteClient.Application.Application.ControllerManager.MultiWindowController.PrimaryScreen.Screen.Bounds.Bottom - defaultWindowSize.Height) / 2);

            var multiWindowCommandData = new MultiWindowCommandData
            {
                Screen = VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Screen)[0].FQID, // currently, use the 1st screen
                Window = VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Window)[0].FQID, // open in Window
                View = viewItem.FQID, // provide plug-ins with the view that will be opened
                X = location.X, // the position of the floating window
                Y = location.Y, // the position of the floating window
                Width = defaultWindowSize.Width,
                Height = defaultWindowSize.Height,
                MultiWindowCommand = "OpenFloatingWindow", //OpenFloatingWindow must be the command name
                PlaybackSupportedInFloatingWindow = true
            };
            // The command data goes out as a SmartClient.MultiWindowCommand message with null
            // destination and sender.
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.MultiWindowCommand", multiWindowCommandData), null, null);
        }

        /// <summary>
        /// Resource keys for the normal and setup context menus of link items.
        /// </summary>
        protected override string ContextMenuResourceKey => "ContextMenuLinkMapItem";
        protected override string ContextMenuSetupResourceKey => "ContextMenuLinkMapItemSetup";
    }
}
