/*
 * Shows a text view item's rich-text document inside a view grid cell and keeps it in step with
 * the item. The constructor copies the document, background and width from the item into a
 * TextUserControl. It hooks the item's PropertyChangedEvent so that any later change reloads those
 * three values. Drag-enter checks and drops are handed to the containing grid, and mouse clicks
 * are passed on as click or double-click events. Close must run so the item's event is unhooked
 * before the base class closes.
 */
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Plugin.TextViewItem.UIElements;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.TextViewItem
{
    public class TextContentHolder : ContentHolderBase, IToolBarItemSendCameraToSmartWallProvider
    {
        private TextUserControl _textUserControl;
        private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;

        public TextContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom)
        {
            Initialize();
            ToolbarItemSendCameraToSmartWallProviderUpdate();
        }

        /// <summary>
        /// Everything here depends on a view item: when it is null, no control is built and no
        /// listener is added. The item is cast to TextViewItem, so any other item type throws
        /// InvalidCastException.
        /// </summary>
        private void Initialize()
        {
            if (_viewItem != null)
            {
                _textUserControl = new TextUserControl();
                _textUserControl.Document = ((TextViewItem)_viewItem).GetDocumentInstance();
                _textUserControl.DocumentBackground = ((TextViewItem)_viewItem).DocumentBackground;
                _textUserControl.DocumentWidth = ((TextViewItem)_viewItem).DocumentWidth;
                _textUserControl.MouseLeftButtonDown += _textUserControl_MouseLeftButtonDown;

                // Drag checks and drops on the text control are routed to the containing grid
                // through the two handlers at the end of this class.
                _textUserControl.DragEnterAllowedHandler = DragEnterHandler;
                _textUserControl.DragDropHandler = DragDropHandler;

                SetUpApplicationEventListeners();
                _uiComponentControl.SetContent(_textUserControl, "TextViewItem");
            }
        }

        /// <summary>
        /// Unhooking first stops the view item from calling Reload on a holder that is being
        /// closed.
        /// </summary>
        public override void Close()
        {
            RemoveApplicationEventListeners();
            base.Close();
        }

        private void SetUpApplicationEventListeners()
        {
            _viewItem.PropertyChangedEvent += viewItem_PropertyChangedEvent;
        }

        private void viewItem_PropertyChangedEvent(object sender, System.EventArgs e)
        {
            Reload();
        }

        /// <summary>
        /// Re-reads a fresh document instance, the background and the width from the item. It runs
        /// on every property change, so an accepted edit in TextEditorLauncher, which sets five
        /// properties in a row, reloads five times.
        /// </summary>
        public void Reload()
        {
            if (_textUserControl != null && _viewItem != null)
            {
                _textUserControl.Document = ((TextViewItem)_viewItem).GetDocumentInstance();
                _textUserControl.DocumentBackground = ((TextViewItem)_viewItem).DocumentBackground;
                _textUserControl.DocumentWidth = ((TextViewItem)_viewItem).DocumentWidth;
            }
        }

        private void RemoveApplicationEventListeners()
        {
            _viewItem.PropertyChangedEvent -= viewItem_PropertyChangedEvent;
        }

        private void _textUserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount of 1 is a click; 2 or higher, such as a triple click, is reported as a
            // double click.
            if (e.ClickCount == 1)
            {
                FireClickEvent();
            }
            else
            {
                FireDoubleClickEvent();
            }
        }

        public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
        {
            _toolBarItemSendCameraToSmartWall = toolBarItem;
        }

        /// <summary>
        /// Enables the toolbar item only when the video wall manager reports walls and monitors;
        /// otherwise its state is left as it is.
        /// </summary>
        private void ToolbarItemSendCameraToSmartWallProviderUpdate()
        {
            if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
            {
                _toolBarItemSendCameraToSmartWall.State = State.Enabled;
            }
        }

        /// <summary>
        /// Passes null and this holder's view item to the toolbar item to build its sub-items, so
        /// the toolbar item must already have been set through SendCameraToSmartWallSetToolBarItem.
        /// </summary>
        public void SendCameraToSmartWallSubitemsRootShown()
        {
            _toolBarItemSendCameraToSmartWall.BuildSubItems(null, _viewItem);
        }

        bool DragEnterHandler()
        {
            return ContainingGrid.ComputeDropEffectForDraggedViewItem(ContentHolderControl);
        }

        void DragDropHandler(DraggedViewItem item)
        {
            ContainingGrid.DropSwappedViewItemFromWpfPlugin(item, ContentHolderControl);
        }
    }
}
