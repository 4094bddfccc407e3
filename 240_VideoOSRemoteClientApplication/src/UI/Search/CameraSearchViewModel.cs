/*
 * Turns camera-tree selections and search hits into an array of results and passes it to a
 * caller-supplied open action. The generic view model maps each Camera through a selector. The
 * non-generic subclass passes an identity selector, so its results are the Camera objects
 * themselves, while Create builds models with other result types. Tree selections are dispatched
 * by node type. Camera and camera-group nodes supply cameras directly, and view and view-item
 * nodes resolve their camera IDs through the server configuration taken from the tree node
 * factory. Every path ends in Open(IEnumerable<Camera>), which does nothing when there is no open
 * action or no camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    public class CameraSearchViewModel : CameraSearchViewModel<Camera>
    {
        /// <summary>
        /// The identity selector makes TResult equal to Camera, so the open action receives the
        /// cameras unchanged.
        /// </summary>
        public CameraSearchViewModel(ISearchManager searchManager, ITreeNodeFactory treeNodeFactory,
            bool includeCamerasOnly, Action<Camera[]> openResultAction, bool enableOpenSmartMapCommand)
            : base(searchManager, treeNodeFactory, includeCamerasOnly, sic => sic, openResultAction, enableOpenSmartMapCommand)
        {
        }

        /// <summary>
        /// TResult is inferred from resultSelector, so callers can get other result types while
        /// keeping the same search and tree behavior.
        /// </summary>
        public static CameraSearchViewModel<TResult> Create<TResult>(ISearchManager searchManager, ITreeNodeFactory treeNodeFactory, bool includeCamerasOnly, Func<Camera, TResult> resultSelector,
            Action<TResult[]> openResultAction, bool enableOpenSmartMapCommand)
        {
            return new CameraSearchViewModel<TResult>(searchManager, treeNodeFactory, includeCamerasOnly, resultSelector, openResultAction, enableOpenSmartMapCommand);
        }
    }

    public class CameraSearchViewModel<TResult> : SearchViewModelBase
    {
        #region Private fields

        private readonly Action<TResult[]> _openResultAction;
        private readonly Func<Camera, TResult> _resultSelector;
        /// <summary>
        /// Created and owned by this model, and its SelectionChanged is subscribed in the
        /// constructor.
        /// </summary>
        private readonly TreeViewModel _cameraTree;
        private readonly IServerConfiguration _serverConfiguration;

        #endregion

        #region Constructor

        public CameraSearchViewModel(ISearchManager searchManager, ITreeNodeFactory treeNodeFactory,
            bool includeCamerasOnly, Func<Camera, TResult> resultSelector,
            Action<TResult[]> openResultAction, bool enableOpenSmartMapCommand)
            : base(searchManager, resources.Strings.SearchResultAdd, includeCamerasOnly, enableOpenSmartMapCommand)
        {
            _resultSelector = resultSelector;
            _openResultAction = openResultAction;
            _cameraTree = new TreeViewModel(treeNodeFactory);
            // Used to resolve the camera IDs stored in view items to device objects.
            _serverConfiguration = treeNodeFactory.ServerConfiguration;

            _cameraTree.SelectionChanged += _cameraTree_SelectionChanged;
        }

        #endregion

        #region Public properties

        public TreeViewModel CameraTree => _cameraTree;

        private bool _isOpen;
        public bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty(ref _isOpen, value); }
        }

        #endregion

        #region Protected methods
        
        /// <summary>
        /// Node types not matched here open nothing, but the selection is still cleared.
        /// </summary>
        protected virtual void OnTreeSelectionChanged()
        {
            if (CameraTree.SelectedNode is CameraNode cameraNode)
            {
                Open(cameraNode);
            }
            else if (CameraTree.SelectedNode is ViewItemNode viewItemNode)
            {
                Open(viewItemNode);
            }
            else if (CameraTree.SelectedNode is ViewNode viewNode)
            {
                Open(viewNode);
            }
            else if (CameraTree.SelectedNode is CameraGroupNode cameraGroupNode)
            {
                Open(cameraGroupNode);
            }

            // Clearing the selection lets the same node be picked again and open again. The change
            // event raised by clearing finds a null node, which matches no branch.
            CameraTree.SelectedNode = null;
        }

        protected virtual void Open(IEnumerable<CameraViewItem> viewItems)
        {
            // GetDevice may return a device that is not a Camera; OfType<Camera> drops it, and
            // drops nulls too, so such items are skipped.
            var cameras = viewItems.Select(vi => _serverConfiguration.GetDevice(vi.CameraId)).OfType<Camera>();
            Open(cameras);
        }

        protected virtual void Open(IEnumerable<PlatformViewItem> viewItems)
        {
            // Platform view items are resolved through their embedded camera ID rather than
            // CameraId.
            var cameras = viewItems.Select(vi => _serverConfiguration.GetDevice(vi.EmbeddedCameraId)).OfType<Camera>();
            Open(cameras);
        }

        protected override void OnItemClicked(object focusedItem)
        {
            base.OnItemClicked(focusedItem);

            OpenItem(focusedItem);
        }

        protected virtual void Open(CameraNode cameraNode)
        {
            Open(cameraNode.Camera);
        }

        protected virtual void Open(ViewItemNode viewItemNode)
        {
            if (viewItemNode.ViewItem is CameraViewItem cameraViewItem)
            {
                Open(new[] { cameraViewItem });
            }
            else if (viewItemNode.ViewItem is PlatformViewItem platformViewItem)
            {
                Open(new[] { platformViewItem });
            }
        }

        protected virtual void Open(ViewNode viewNode)
        {
            // Blocks until the children are loaded, so Children holds the ViewItemNodes enumerated
            // below.
            viewNode.EnsureChildrenLoadedAsync().Wait();
            // Camera items are read from the View in one batch. Platform items are opened one
            // child node at a time, so the open action can run once for the cameras and once per
            // platform item.
            Open(viewNode.View.ViewItems.OfType<CameraViewItem>());
            foreach (var viewItem in viewNode.Children.OfType<ViewItemNode>().Where(vi => vi.ViewItem is PlatformViewItem))
            {
                Open(viewItem);
            }
        }

        protected override void OpenView(View view)
        {
            base.OpenView(view);
            Open(view.ViewItems.OfType<CameraViewItem>());
        }

        protected virtual void Open(CameraGroupNode cameraGroupNode)
        {
            Open(cameraGroupNode.CameraGroup.Cameras);
        }

        protected virtual void Open(View view)
        {
            Open(view.ViewItems.OfType<CameraViewItem>());
        }

        protected virtual void Open(IEnumerable<Camera> cameras)
        {
            // Without an open action the selector is never run.
            if (_openResultAction != null)
            {
                var results = cameras.Select(_resultSelector).ToArray();
                // An empty selection, such as a group with no cameras or a view whose IDs resolve
                // to no camera, does not call the open action.
                if (results.Any())
                {
                    _openResultAction(results);
                }
            }
        }

        /// <summary>
        /// The base handling runs first, then the search items are unwrapped to their cameras.
        /// </summary>
        protected override void Open(List<SearchItemCamera> cameras)
        {
            base.Open(cameras);

            Open(cameras.Select(si => si.Item));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Allows a single camera to be opened as Open(camera). AsEnumerable routes the array to
        /// the IEnumerable overload; passing the array directly would bind back to this method.
        /// </summary>
        private void Open(params Camera[] cameras)
        {
            Open(cameras.AsEnumerable());
        }

        private void _cameraTree_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            OnTreeSelectionChanged();
        }

        #endregion
    }
}
