/*
 * Keeps an image view item and its ImagePropertiesControlForm in sync. The constructor subscribes
 * to the form's two events and fills the form with the item's current file name and aspect-ratio
 * flag. Each event handler copies a user change back into the view item and calls NotifyModified.
 * Close unsubscribes both handlers before the base class closes.
 */
using System;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Util;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;


namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    public class ImagePropertiesControl : ContentPropertiesControlBase
    {
        public ImagePropertiesControl(ImageViewItem viewItem, ControllerManager controllerManager)
            : base(viewItem, controllerManager, new ImagePropertiesControlForm())
        {
            (_uiComponentForm as ImagePropertiesControlForm).SettingsChangedEvent += new EventHandler(ImagePropertiesControl_SettingsChangedEvent);
            (_uiComponentForm as ImagePropertiesControlForm).SelectImageEvent += new EventHandler(ImagePropertiesControl_SelectImageEvent);
            (_uiComponentForm as ImagePropertiesControlForm).ImageLocationText = (_viewItem as ImageViewItem).ImageFileName;
            (_uiComponentForm as ImagePropertiesControlForm).MaintainAspectRatioCheckState = (_viewItem as ImageViewItem).MainTainImageAspectRatio;
        }

        private void ImagePropertiesControl_SettingsChangedEvent(object sender, EventArgs e)
        {
            // Compares first, so that raising the event again with an unchanged checkbox does not
            // mark the view item as modified.
            if ((_viewItem as ImageViewItem).MainTainImageAspectRatio != (_uiComponentForm as ImagePropertiesControlForm).MaintainAspectRatioCheckState)
            {
                (_viewItem as ImageViewItem).MainTainImageAspectRatio = (_uiComponentForm as ImagePropertiesControlForm).MaintainAspectRatioCheckState;
                _viewItem.NotifyModified();
            }
        }

        private void ImagePropertiesControl_SelectImageEvent(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = ImageContentType.ImageContentFilter;
            openFileDialog.ShowDialog();
            // FileName stays empty when the dialog is dismissed without a choice, so a cancel
            // leaves both the form text and the view item untouched.
            if (openFileDialog.FileName != "")
            {
                (_uiComponentForm as ImagePropertiesControlForm).ImageLocationText = openFileDialog.FileName;
                (_viewItem as ImageViewItem).ImageFileName = openFileDialog.FileName;
                _viewItem.NotifyModified();
            }
        }

        public override void Close()
        {
            ImagePropertiesControlForm tmpForm = _uiComponentForm as ImagePropertiesControlForm;
            if (tmpForm != null)
            {
                // Removing a newly created delegate works because delegates compare equal when
                // target and method match, so this detaches the handler added in the constructor.
                tmpForm.SettingsChangedEvent -= new EventHandler(ImagePropertiesControl_SettingsChangedEvent);
                tmpForm.SelectImageEvent -= new EventHandler(ImagePropertiesControl_SelectImageEvent);
            }
            base.Close();
        }
    }
}
