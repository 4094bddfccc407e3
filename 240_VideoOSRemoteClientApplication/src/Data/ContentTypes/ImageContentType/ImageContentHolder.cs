/*
 * Shows one still image inside a view cell. The constructor wraps an ImageContentHolderWpf control
 * and loads the image from the ImageViewItem. It applies the item's aspect-ratio setting and
 * subscribes to the item's property changes and the control's click events. Every later property
 * change reloads both the image and the ratio. Clicks are passed on through the base class events,
 * and Close removes the same subscriptions before calling the base. The smart-wall toolbar item
 * arrives through SendCameraToSmartWallSetToolBarItem and is used both for enabling and for
 * building its sub-items.
 */
using System;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType.resources;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    ///<summary>
    /// ImageContentHolder
    /// </summary>
    ///
    public class ImageContentHolder : ContentHolderBase, IToolBarItemSendCameraToSmartWallProvider
    {
        /// <summary>
        /// Typed view of the base _viewItem. The cast throws InvalidCastException if the holder was
        /// built with some other ViewItemBase.
        /// </summary>
        private ImageViewItem ViewItem
        {
            get { return (ImageViewItem)_viewItem; }
        }
        private IImageContentHolderControl ImageContentHolderControl;

        private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType.ImageContentHolder" /> class.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        /// <param name="workroom"></param>
        public ImageContentHolder(ViewItemBase viewItem, IWorkroom workroom) :
            base(viewItem, workroom, new ImageContentHolderWpf())
        {
            // Casts ContentHolderControl back to the control type given to the base constructor.
            // The cast throws if it holds anything else.
            ImageContentHolderControl = (ImageContentHolderWpf)ContentHolderControl;
            // Loads the image before subscribing to the item's changes below, so the first display
            // does not wait for a change event.
            SetImage();
            ImageContentHolderControl.MainTainImageAspectRatio = ViewItem.MainTainImageAspectRatio;
            SetUpApplicationEventListeners();

            ImageContentHolderControl.ClickEvent += ImageContentHolder_ClickEvent;
            ImageContentHolderControl.DoubleClickEvent += ImageContentHolder_DoubleClickEvent;

            // Enables the send-to-smart-wall item only when a video wall with monitors exists.
            // This needs the toolbar item to have been supplied through
            // SendCameraToSmartWallSetToolBarItem before this runs.
            if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
            {
                _toolBarItemSendCameraToSmartWall.State = ToolbarItem.State.Enabled;
            }
        }

        /// <summary>
        /// Picks the source: the embedded image when EmbedImage is set, otherwise a bitmap loaded
        /// from ImageFileName as a URI.
        /// </summary>
        private void SetImage()
        {
            if (ViewItem.EmbedImage)
            {
                if (ViewItem.EmbeddedImage == null)
                {
                    // If the embedded image cannot be loaded from the file, embedding is switched
                    // off and the method calls itself once. The second call takes the file-path
                    // branch, and the cleared flag stops any further recursion.
                    if (!ViewItem.LoadEmbeddedImage(ViewItem.ImageFileName))
                    {
                        ViewItem.EmbedImage = false;
                        SetImage();
                        return;
                    }
                }
                ImageContentHolderControl.Image = ViewItem.EmbeddedImage;
            }
            else
            {
                try
                {
                    // Uri and bitmap creation throw exceptions derived from SystemException for a
                    // null, malformed or unreadable path. Any such exception shows the not-found
                    // text instead of an image.
                    ImageContentHolderControl.Image = new BitmapImage(new Uri(ViewItem.ImageFileName));
                }
                catch (System.SystemException)
                {
                    ImageContentHolderControl.DisplayErrorOpenImage(ViewItem.ImageFileName);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType.ImageContentHolder"/> is selectable.
        /// </summary>
        /// <value><c>true</c> if selectable; otherwise, <c>false</c>.</value>
        public override bool Selectable
        {
            get
            {
                return true;
            }
        }

        private void ImageContentHolder_ClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        private void ImageContentHolder_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        /// <summary>
        /// Runs on any change to the view item, and re-applies both the image and the ratio rather
        /// than only the property that changed.
        /// </summary>
        private void viewItem_PropertyChangedEvent(object sender, EventArgs e)
        {
            SetImage();
            ImageContentHolderControl.MainTainImageAspectRatio = ViewItem.MainTainImageAspectRatio;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            // Detaches the same handlers the constructor attached before the base closes, so the
            // view item and the control stop calling into this holder.
            RemoveApplicationEventListeners();
            ImageContentHolderControl.ClickEvent -= ImageContentHolder_ClickEvent;
            ImageContentHolderControl.DoubleClickEvent -= ImageContentHolder_DoubleClickEvent;
            base.Close();
        }
        public override void ResetContentHolderFocus()
        {
            if (ImageContentHolderControl != null)
            {
                ImageContentHolderControl.ResetFocus();
            }
        }

        private void SetUpApplicationEventListeners()
        {
            _viewItem.PropertyChangedEvent += viewItem_PropertyChangedEvent;
        }

        private void RemoveApplicationEventListeners()
        {
            _viewItem.PropertyChangedEvent -= viewItem_PropertyChangedEvent;
        }

        /// <summary>
        /// Image cells report the include button as available in every case.
        /// </summary>
        protected override bool EnableIncludeButton()
        {
            return true;
        }

        public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
        {
            _toolBarItemSendCameraToSmartWall = toolBarItem;
        }

        public void SendCameraToSmartWallSubitemsRootShown()
        {
            // Builds the smart-wall sub-items from the view item alone, passing no camera.
            _toolBarItemSendCameraToSmartWall.BuildSubItems(null, _viewItem);
        }
    }
}
