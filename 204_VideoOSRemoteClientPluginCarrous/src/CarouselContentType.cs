/*
 * Registers the carousel as a content type. It supplies the tree label and icon, creates
 * CarrouselViewItem configuration objects, and builds the runtime content holder and properties
 * control for them. When a holder is generated, the stored carousel items are rebound, by camera
 * id, to camera objects freshly collected from the server configuration. A brand-new item first
 * opens a modal setup dialog, and if the user accepts it, the result becomes the item's default
 * time and camera list. Whether the content type counts as licensed depends only on the
 * application being online.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Carrousel.resources;
using VideoOS.RemoteClient.Plugin.Carrousel.ViewModels;
using VideoOS.RemoteClient.Plugin.Carrousel.Views;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class CarouselContentType : ContentTypeBase, IContentTypePlugin, IPlugin
    {
        /// <summary>
        /// Only system defined elements can have specific ids.
        /// All "ordinary" content types must use id=Guid.Empty as otherwise duplicate bindings will occur.
        /// </summary>
        public override Guid Id => new Guid("AF5929D4-0986-4de7-928E-C0353CE9F03F");

        /// <summary>
        /// True only while the application controller reports that it is online; offline the
        /// content type reports itself as unlicensed.
        /// </summary>
        public override bool PluginLicenseOk => !Application.Application.ControllerManager.ApplicationController.IsOffline;

        /// <summary>
        /// The carousel cannot be printed in live, browse or setup mode.
        /// </summary>
        public override bool PrintableLive => false;
        public override bool PrintableBrowse => false;
        public override bool PrintableSetup => false;

        protected static VideoOSIconSourceBase _treeNodeIconSource;

        public CarouselContentType()
        {
            // The icon is held in a static field, so every instance returns the icon set by the
            // most recent construction.
            _treeNodeIconSource = new VideoOSIconUriSource { Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Plugin.Carrousel;component/resources/icn16x16_single_caroussel.png") };
        }

        public override VideoOSIconSourceBase TreeNodeIconSource => _treeNodeIconSource;

        public override string TreeNodeText => Strings.SystemControlTreeNodeText;

        // This type is used to generate view item (configuration) instances.
        // ViewItemType must be implemented in a class that subclasses ViewItemBase
        public override Type ViewItemType => typeof(CarrouselViewItem);

        public override ViewItemBase GenerateViewItem()
        {
            // Each call without an id gets a fresh Guid, so view items generated this way never
            // share an identity.
            return GenerateViewItem(Guid.NewGuid());
        }

        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {

            return new CarrouselViewItem(uniqueIdentifier);
        }

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            // A view item of another type skips camera rebinding and the setup dialog, but it
            // still gets a content holder at the end.
            CarrouselViewItem carouselViewItem = viewItem as CarrouselViewItem;
            if (carouselViewItem != null)
            {
                List<CarouselCamera> AvailableCameras = new List<CarouselCamera>();

                CarouselPropertiesControl.UpdateCameras(AvailableCameras, workroom.WindowManager.ControllerManager);

                // Keyed by camera id. When the same camera is reachable through several groups,
                // the indexer keeps the last instance instead of throwing on the duplicate key.
                Dictionary<string, CarouselCamera> lookup = new Dictionary<string, CarouselCamera>(AvailableCameras.Count);
                foreach (CarouselCamera camera in AvailableCameras)
                {
                    lookup[camera.CameraId] = camera;
                }
                foreach (CarouselItem item in carouselViewItem.Items)
                {
                    // An item whose id is not in the lookup keeps its old camera object; for
                    // example, a camera no longer on the server stays in the list unchanged.
                    item.UpdateDevice(lookup);
                }

                if (carouselViewItem.IsNew)
                {
                    SetupWindowViewModel viewModel = new SetupWindowViewModel(workroom.WindowManager.ControllerManager, carouselViewItem.DefaultTime, carouselViewItem.Items);
                    SetupWindowView window = new SetupWindowView() { DataContext = viewModel };
                    window.ShowDialog();
                    // DialogResult is null or false when the dialog is cancelled or closed; the
                    // item then keeps its previous default time and items.
                    if (window.DialogResult.HasValue && window.DialogResult.Value)
                    {
                        // Apply changes
                        carouselViewItem.DefaultTime = viewModel.DefaultTime;
                        carouselViewItem.Items = viewModel.SelectedCameraItems.ToList();
                    }

                    // Cleared whether or not the dialog was accepted, so the setup dialog appears
                    // only on the first holder generation for a new item.
                    carouselViewItem.IsNew = false;
                }
            }

            return new CarouselContentHolder(viewItem, workroom);
        }

        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // The cast throws InvalidCastException if the view item is not a CarrouselViewItem.
            return new CarouselPropertiesControl((CarrouselViewItem)viewItem, workroom);
        }
    }
}
