/*
 * Adapts the camera search for the export dialog. Opening a view item result raises ViewItemAdded
 * with the item, whether it is on the current view, and its index, instead of running the base
 * Open, so the export screen decides what happens next.
 */
using System;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.UI.Search;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    internal class ExportCameraSearchViewModel : CameraSearchViewModel
    {
        public ExportCameraSearchViewModel(ISearchManager searchManager, ITreeNodeFactory treeNodeFactory, Action<Camera[]> openResultAction)
            : base(searchManager, treeNodeFactory, false, openResultAction, false)
        {
        }

        /// <summary>
        /// The empty default handler means raising the event never needs a null check, even when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler<ViewItemAddedEventArgs> ViewItemAdded = delegate { };

        protected override void Open(ViewItemNode viewItemNode)
        {
            ViewItemAdded(this, new ViewItemAddedEventArgs(viewItemNode.ViewItem, viewItemNode.IsOnCurrentView, viewItemNode.ViewItemIndex));
        }
    }

    /// <summary>
    /// Immutable carrier for the three values taken from the opened node; the constructor fixes all
    /// of them.
    /// </summary>
    public class ViewItemAddedEventArgs : EventArgs
    {
        private readonly ViewItemBase _viewItem;
        private readonly bool _isOnCurrentView;
        private readonly int _viewItemIndex;

        public ViewItemAddedEventArgs(ViewItemBase viewItem, bool isOnCurrentView, int viewItemIndex)
        {
            _viewItem = viewItem;
            _isOnCurrentView = isOnCurrentView;
            _viewItemIndex = viewItemIndex;
        }

        public ViewItemBase ViewItem
        {
            get { return _viewItem; }
        }

        public bool IsOnCurrentView
        {
            get { return _isOnCurrentView; }
        }

        public int ViewItemIndex
        {
            get { return _viewItemIndex; }
        }
    }
}
