/*
 * Hosts the HTML item's properties panel. It builds an HtmlViewItemPropertiesViewModel over the
 * item and shows HtmlViewItemPropertiesView bound to it inside the base control's container. Each
 * UpdateEvent from the view model becomes a NotifyModified call on the item.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.ViewModels;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.Views;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
    public class HtmlPropertiesControl : ContentPropertiesControlBase
    {
        private readonly HtmlViewItemPropertiesViewModel _viewModel;
        public HtmlPropertiesControl(HtmlViewItem viewItem, IWorkroom workroom)
            : base(viewItem, workroom)
        {
            _viewModel = new HtmlViewItemPropertiesViewModel(viewItem);
            _uiComponentControl.SetContent(new HtmlViewItemPropertiesView { DataContext = _viewModel }, "HtmlViewItemPropertiesView");
            _viewModel.UpdateEvent += _viewModel_UpdateEvent;
        }

        public override void Close()
        {
            // Detaching first means later changes in the view model no longer mark the item as
            // modified once this control is closed.
            _viewModel.UpdateEvent -= _viewModel_UpdateEvent;
            base.Close();
        }

        void _viewModel_UpdateEvent(object sender, EventArgs e)
        {
           _viewItem.NotifyModified();
        }
    }
}
