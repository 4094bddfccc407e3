/*
 * Backs the retrieval dialog by keeping a validating collection of selected cameras that is
 * mirrored into a RetrievalData object. Cameras arrive from the constructor and from the camera
 * search callback, both through AddCameras. The validation handler rejects cameras that don't
 * allow retrieval and cameras already selected. The change handler mirrors each change into
 * RetrievalData and toggles the Remove All command. Start validates RetrievalData and then either
 * shows an error in the window context saved by OnActivated or raises ClosingRequested with true;
 * Cancel raises it with false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.CrossServerTime;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Application.UI.Caching;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.Retrievals.resources;
using VideoOS.RemoteClient.UI.Common.WPF.Presentation;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;
using VideoOS.Shared.ServerAPI;
using Strings = VideoOS.RemoteClient.Application.UI.Retrievals.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    public class RetrievalViewModel : ViewModelBase, IDialogViewModel, ITimeIntervalProvider
    {
        private readonly IDialogController _dialogController;
        private readonly RetrievalData _retrievalData;
        private readonly RetrievalDialogFooterViewModel _footer;
        private readonly ValidatingObservableCollection<Camera> _selectedItems;
        private readonly CameraSearchViewModel _cameraSearch;

        private readonly DelegateCommand _startCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _removeAllCommand;
        private IWindowContext _windowContext;

        /// <summary>
        /// The empty delegate initializer lets Start and Cancel raise the event without a null
        /// check.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested = delegate { };

        internal RetrievalViewModel(
            ISearchManager searchManager,
            IDialogController dialogController,
            IWorkroom workroom,
            IEnumerable<Camera> cameras,
            TimeInterval timeInterval)
            
        {
            _dialogController = dialogController;
            var treeNodeFactory = new RetrievalTreeNodeFactory(workroom);
            // AddCameras is handed to the search view model, so cameras picked in search go
            // through the same validated path as the initial list.
            _cameraSearch = new CameraSearchViewModel(searchManager, treeNodeFactory, false, AddCameras, false);
            
            _retrievalData = new RetrievalData();
            // Set before the footer is created, because the footer reads the interval once through
            // ITimeIntervalProvider.
            _retrievalData.TimeInterval = timeInterval;

            _selectedItems = new ValidatingObservableCollection<Camera>();
            // Both handlers are attached before AddCameras runs, so the initial cameras are
            // filtered and mirrored into RetrievalData too.
            _selectedItems.ValidationRequested += _selectedItems_ValidationRequested;
            _selectedItems.CollectionChanged += _selectedItems_CollectionChanged;

            // At this point _removeAllCommand is still null, which is why the change handler
            // checks it before use.
            AddCameras(cameras);

            _footer = new RetrievalDialogFooterViewModel(this);

            RemoveCommand = new DelegateCommand(
                device =>
                {
                    RemoveCamera(device);
                },
                device =>
                {
                    return CanRemoveCamera(device);
                });
            
            // Enabled is set from the count here because the change events raised by the initial
            // AddCameras came before this command existed.
            _removeAllCommand = new DelegateCommand(deviceList => RemoveAll())
            {
                Enabled = _selectedItems.Count > 0
            };
            _startCommand = new DelegateCommand(_ => Start());
            _cancelCommand = new DelegateCommand(_ => Cancel());
        }

        /// <summary>
        /// Exposed as ObservableCollection so the view can bind to it, while adds still pass
        /// through the validation handler.
        /// </summary>
        public ObservableCollection<Camera> SelectedItems => _selectedItems;

        internal RetrievalData RetrievalData => _retrievalData;
        public TimeInterval TimeInterval => _retrievalData.TimeInterval;

        public RetrievalDialogFooterViewModel Footer => _footer;
        public CameraSearchViewModel CameraSearch => _cameraSearch;
        public ICommand RemoveCommand { get; }
        public ICommand RemoveAllCommand => _removeAllCommand;
        public ICommand StartCommand => _startCommand;
        public ICommand CancelCommand => _cancelCommand;

        private void AddCameras(IEnumerable<Camera> cameras)
        {
            // Each Add raises ValidationRequested; a camera for which the handler sets Cancel is
            // not added.
            cameras.ForEach(c => _selectedItems.Add(c));
        }

        private void RemoveCamera(object item)
        {
            // Items that are not a Camera are ignored, and CanRemoveCamera reports false for them.
            var camera = item as Camera;
            if (camera != null)
            {
                _selectedItems.Remove(camera);
            }
        }
        
        private bool CanRemoveCamera(object item)
        {
            var camera = item as Camera;
            return camera != null && _selectedItems.Contains(camera);
        }

        private void RemoveAll()
        {
            // Clear raises a Reset change, which empties the mirrored RetrievalData list.
            _selectedItems.Clear();
        }

        private void _selectedItems_ValidationRequested(object sender, ValidateCollectionChangedEventArgs<Camera> e)
        {
            switch (e.Action)
            {
                case ValidateCollectionChangedAction.Add:
                case ValidateCollectionChangedAction.Replace:

                    // For example, adding a camera that is already selected finds Contains true
                    // and cancels, so the collection never holds duplicates.
                    if (!e.NewItem.IsRetrievalAllowed
                        || _selectedItems.Contains(e.NewItem))
                    {
                        e.Cancel = true;
                    }
                    break;
            }
        }

        private void _selectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Mirrors the single added or removed camera into RetrievalData, keeping the
                    // two lists in step.
                    _retrievalData.SelectedItems.Add(e.NewItems.OfType<Camera>().First());
                    break;

                case NotifyCollectionChangedAction.Remove:
                    _retrievalData.SelectedItems.Remove(e.OldItems.OfType<Camera>().First());
                    break;

                case NotifyCollectionChangedAction.Reset:
                    _retrievalData.SelectedItems.Clear();
                    break;
            }

            // This is null during the constructor's AddCameras call; the constructor sets the
            // initial Enabled state itself.
            if (_removeAllCommand != null)
                _removeAllCommand.Enabled = _selectedItems.Count > 0;
        }

        private void Start()
        {
            // The validator only checks that at least one camera is selected.
            ValidationResult result = RetrievalValidator.ValidateData(_retrievalData);
            if (result != ValidationResult.OK)
            {
                var message = RetrievalValidator.GetErrorString(result);
                // _windowContext stays null until OnActivated has run.
                _dialogController.ShowMessageAsError(Strings.RetrievalDialogTitle, message, _windowContext); 
                return;
            }

            // Passing true signals a confirmed dialog; Cancel passes false.
            ClosingRequested(this, new ClosingDialogEventArgs(true));            
        }

        private void Cancel()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        public void OnActivated(IWindowContext windowContext)
        {
            _windowContext = windowContext;
        }

        /// <summary>
        /// Passes the result through unchanged and never sets e.Cancel, so closing is never blocked
        /// here.
        /// </summary>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            return dialogResult;
        }
    }
}
