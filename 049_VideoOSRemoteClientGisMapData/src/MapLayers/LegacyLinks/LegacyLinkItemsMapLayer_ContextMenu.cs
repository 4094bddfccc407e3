/*
 * Adds the context menu to the legacy link layer by loading the menu's XAML resources, exposing a
 * navigation command with its enablement flag, and implementing that navigation. Navigation builds
 * a hidden temporary view group holding one view, with a single map pane aimed at the link's
 * target map and server. It saves that view and then asks the Smart Client, through an environment
 * message, to open it in an 800 by 600 floating window placed by the primary screen's bounds. The
 * static overload needs no layer instance.
 */
namespace VideoOS.RemoteClient.GisMapData.MapLayers.LegacyLinks
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Input;

    using VideoOS.RemoteClient.Data.Common;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.RemoteClient.GisMapData.Interfaces;
    using VideoOS.RemoteClient.GisMapData.MapItems;
    using VideoOS.RemoteClient.GisMapData.resources;
    using VideoOS.UI.Common.WPF.Controls;
    using VideoOS.RemoteClient.UI.Common.WPF.Controls.NotificationBar;
    using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
    using VideoOS.UI.Common.WPF.Utils;
    using VideoOS.RemoteClient.UI.Common.WPF.Utils.ContextMenu;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
    using VideoOS.RemoteClient.UI.Common.WPF.Windows.Map.MapLayers.LegacyLinks;
    using VideoOS.Platform;
    using VideoOS.Platform.Client;
    using VideoOS.Platform.Messaging;
    using VideoOS.Utilities.Validation;

    public partial class LegacyLinkItemsMapLayer
    {
        public ICommand NavigateToDestinationCommand { get; private set; }

        private void PrepareContextMenu()
        {
            AddResourceDictionary("resources/ContextMenu/LegacyLinkMapItemContextMenuItems.xaml");

            // The command passes its parameter to the instance GoToDestination, which ignores
            // anything that is not a LegacyLinkMapItem.
            NavigateToDestinationCommand = new DelegateCommand(this.GoToDestination);
        }


        /// <summary>
        /// True when the one selected item is a legacy link, or when nothing is selected; a single
        /// item of another type, or several items, gives false.
        /// </summary>
        public bool CanNavigateToDestination
        {
            get
            {
                if (SingleSelection && SelectedItems.Single() is LegacyLinkMapItem)
                {
                    return true;
                }

                return SelectedItems.Count == 0;
            }
        }

        private void GoToDestination(object parameter)
        {
            var legacyLink = parameter as LegacyLinkMapItem;
            if (legacyLink != null)
            {
                GoToDestination(legacyLink);
            }
        }

        public static void GoToDestination([NotNull] LegacyLinkMapItem legacyLink)
        {
            legacyLink.NullCheck();

            // A link whose target map id is Guid.Empty still opens a view, but with a freshly
            // generated map id instead.
            var targetMapId = legacyLink.TargetMapId == Guid.Empty ? Guid.NewGuid() : legacyLink.TargetMapId;

            // Create temporary view
            var tempViewAndLayoutGroup = (ConfigItem)ClientControl.Instance.CreateTemporaryGroupItem("LegacyLinkMarkerTemporaryGroup");
            // The temporary group is hidden, and its one view group receives a single view named
            // after the link.
            tempViewAndLayoutGroup.Properties["Visible"] = false.ToString();
            var tempViewAndLayoutRootViewGroup = tempViewAndLayoutGroup.AddChild("LegacyLinkMarkerTemporaryViewgroup", Kind.View, FolderType.UserDefined);
            // One rectangle gives the view a single pane, which is the index 0 slot the built-in
            // map view item is inserted into below.
            var standardRectangleLayout = new Rectangle[] { new Rectangle(0, 0, 999, 999) };
            var tempViewAndLayoutView = (ViewAndLayoutItem)tempViewAndLayoutRootViewGroup.AddChild(legacyLink.Name, Kind.View, FolderType.No);
            tempViewAndLayoutView.Layout = standardRectangleLayout;

            // These properties carry the target map and server ids, formatted as strings, into the
            // built-in map view item.
            var properties = new Dictionary<string, string>
            {
                { "mapguid", $"{targetMapId}" },
                { "mapServerId", $"{legacyLink.TargetServerId}" }
            };

            tempViewAndLayoutView.InsertBuiltinViewItem(0, ViewAndLayoutItem.MapBuiltinId, properties);
            // The view is saved and the group marked modified before the view's FQID is read and
            // the floating window requested.
            tempViewAndLayoutView.Save();

            tempViewAndLayoutGroup.PropertiesModified();

            // Open floating window
            var viewFQID = tempViewAndLayoutRootViewGroup.GetChildren()[0].FQID;
            var floatingWindowSize = new Size(800, 600);
            // X and Y are half the space left over once the window width and height are taken from
            // the primary screen's right and bottom bounds; a 1920 by 1080 screen gives 560 and
            // 240.
            var topLeftFloatingWindowPoint = new Point((VideoOS.RemoteClient.Application.Application.ControllerManager.MultiWindowController.PrimaryScreen.Screen.Bounds.Right - floatingWindowSize.Width) / 2,
                (VideoOS.RemoteClient.Application.Application.ControllerManager.MultiWindowController.PrimaryScreen.Screen.Bounds.Bottom - floatingWindowSize.Height) / 2);
            // The first configured Screen and Window items are used, so at least one of each must
            // exist or the [0] index throws.
            var param = new MultiWindowCommandData
            {
                Screen = Configuration.Instance.GetItemsByKind(Kind.Screen)[0].FQID,
                Window = Configuration.Instance.GetItemsByKind(Kind.Window)[0].FQID,
                View = viewFQID,
                X = topLeftFloatingWindowPoint.X,
                Y = topLeftFloatingWindowPoint.Y,
                Width = floatingWindowSize.Width,
                Height = floatingWindowSize.Height,
                MultiWindowCommand = "OpenFloatingWindow",
                PlaybackSupportedInFloatingWindow = true
            };
            // The request goes out as a MultiWindowCommand message with both trailing arguments
            // null, leaving the window opening to whatever handles that message.
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.MultiWindowCommand, param), null, null);
        }
    }
}
