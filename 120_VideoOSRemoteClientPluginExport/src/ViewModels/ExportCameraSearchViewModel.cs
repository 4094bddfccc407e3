/*
 * Camera search used by export that, instead of opening a chosen result, raises ViewItemAdded with
 * the node's view item, whether that item is on the current view, and its index.
 * ViewItemAddedEventArgs carries those three values read-only.
 */
using System;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    public class ExportCameraSearchViewModel : CameraSearchViewModel
    {
        /// <summary>
        /// Starts with an empty handler, so Open can raise the event without a null check.
        /// </summary>
        public event EventHandler<ViewItemAddedEventArgs> ViewItemAdded = delegate (Object c, ViewItemAddedEventArgs d) { };

        public ExportCameraSearchViewModel(ISearchManager searchManager, ITreeNodeFactory treeNodeFactory, Action<Camera[]> openResultAction)
            : base(searchManager, treeNodeFactory, false, openResultAction, false)
        {
        }

        /// <summary>
        /// Replaces the base open behaviour, so a selection is only reported through the event.
        /// </summary>
        protected override void Open(ViewItemNode viewItemNode)
        {
            ViewItemAdded(this, new ViewItemAddedEventArgs(viewItemNode.ViewItem, viewItemNode.IsOnCurrentView, viewItemNode.ViewItemIndex));
        }
    }

    public class ViewItemAddedEventArgs : EventArgs
    {
        private readonly Application.Data.Configuration.ViewItemBase _viewItem;
        private readonly bool _isOnCurrentView;
        private readonly int _viewItemIndex;

        public ViewItemAddedEventArgs(Application.Data.Configuration.ViewItemBase viewItem, bool isOnCurrentView, int viewItemIndex)
        {
            _viewItem = viewItem;
            _isOnCurrentView = isOnCurrentView;
            _viewItemIndex = viewItemIndex;
        }

        public Application.Data.Configuration.ViewItemBase ViewItem => _viewItem;
        public bool IsOnCurrentView => _isOnCurrentView;
        public int ViewItemIndex => _viewItemIndex;
    }
}
