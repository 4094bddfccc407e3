/*
 * Drives the signature verification dialog. Initialize fills VerificationItems with every ready
 * media-storage offline source and pre-marks the sources whose devices appear in the selected view
 * or the active audio panel. StartVerification hands the marked sources to a
 * SignatureVerificationWorker. The worker's per-source, progress and completion events are routed
 * through the dispatcher, where they update the matching rows, ProgressValue and the dialog state.
 * A four-value DialogState is mapped by UpdateButtonStates onto the enabled and visibility
 * properties of the Verify and Cancel buttons. The _isCanceled flag set by CancelVerification is
 * stamped into results that arrive afterwards, so they show as Canceled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.AudioController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.Mvvm;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
	internal class VerificationDialogViewModel : ViewModelBase, IDisposable
	{
	    /// <summary>
	    /// Only affects the buttons; StartVerification, CancelVerification and SetReadyState are
	    /// the places that change it.
	    /// </summary>
	    private enum DialogState
	    {
	       ReadyToSelect,
	       ReadyToVerify,
	       Verifying,
	       Canceling 
	    }
		private DialogState _dialogState = DialogState.ReadyToSelect;
		/// <summary>
		/// Created in the constructor with its three events subscribed there, and disposed in
		/// Dispose(bool).
		/// </summary>
		private SignatureVerificationWorker _signatureVerificationWorker;

		[NotNull] 
		private Dispatcher _dispatcher;
		[NotNull] 
		private IApplicationController _applicationController;

        private bool _disposed = false;

		public IWorkroom Workroom { get; }

		public VerificationItemViewModelCollection VerificationItems { get; }

		/// <summary>
		/// NullCheck rejects a null workroom before anything else is read from it; the dispatcher
		/// is later used to run every worker event handler.
		/// </summary>
		public VerificationDialogViewModel([NotNull] IWorkroom workroom, Dispatcher dispatcher)
		{
			workroom.NullCheck();
			Workroom = workroom;
			_applicationController = Workroom.WindowManager.ControllerManager.ApplicationController;
			_dispatcher = dispatcher;
			_signatureVerificationWorker = new SignatureVerificationWorker();
			_signatureVerificationWorker.SourceVerified += SignatureVerificationWorker_SourceVerified;
			_signatureVerificationWorker.VerificationCompleted += SignatureVerificationWorker_VerificationCompleted;
			_signatureVerificationWorker.VerificationProgressChanged += SignatureVerificationWorker_VerificationProgressChanged;
			VerificationItems = new VerificationItemViewModelCollection();
			// Marking or unmarking any row reaches SetReadyState through this event, which keeps
			// the Verify button in step with the marks.
			VerificationItems.SelectionChanged += VerificationItems_SelectionChanged;
		}

        /// <summary>
        /// The finalizer passes false, so it only sets _disposed; the worker is disposed only by an
        /// explicit Dispose call.
        /// </summary>
        ~VerificationDialogViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

		private VerificationItemViewModel _selectedVerificationItem;
		public VerificationItemViewModel SelectedVerificationItem
		{
			get { return _selectedVerificationItem; }
			set
			{
				if (_selectedVerificationItem != value)
				{
					_selectedVerificationItem = value;
					OnPropertyChanged(nameof(SelectedVerificationItem));
				}
			}
		}

		/// <summary>
		/// Does nothing when no row is selected; flipping the flag raises the item's
		/// PropertyChanged, which the collection turns into SelectionChanged and a fresh ready
		/// state.
		/// </summary>
		public void ToggleMarkingOfSelectedItem()
		{
			var item = SelectedVerificationItem;
            if (item == null)
                return;
            item.IsSelectedForVerification = !item.IsSelectedForVerification;
		}

		/// <summary>
		/// Returns without changing state when there is no worker.
		/// </summary>
		public void StartVerification()
		{
			if (_signatureVerificationWorker == null)
				return;
			// Clears the flag left by an earlier cancel; without this, every result of the new run
			// would be shown as Canceled.
			_isCanceled = false;
			var selectedItemSources = VerificationItems
			    .Where(item => item.IsSelectedForVerification)
			    .Select(item => item.SourceInfo);
			// ToList takes a snapshot of the marked sources, so marks changed during the run do
			// not alter the list the worker received.
			var infos = selectedItemSources.ToList();
			_signatureVerificationWorker.StartVerifying(infos);
			_dialogState = DialogState.Verifying;
			UpdateDialogState();
		}

		/// <summary>
		/// Read inside the SourceVerified handler when it runs on the dispatcher, and copied into
		/// each result wrapper.
		/// </summary>
		private bool _isCanceled;

		/// <summary>
		/// The flag is set before the worker is told to cancel, so any result delivered after this
		/// point is wrapped as canceled. The dialog stays in Canceling until the completion handler
		/// calls SetReadyState.
		/// </summary>
		public void CancelVerification()
		{
            _isCanceled = true;
			if (_signatureVerificationWorker != null)
			{
				_signatureVerificationWorker.Cancel();
			}
			_dialogState = DialogState.Canceling;
			UpdateDialogState();
		}

		/// <summary>
		/// Only cancels the worker; it neither changes the dialog state nor disposes anything.
		/// </summary>
		public void Close()
		{
			if (_signatureVerificationWorker != null)
			{
				_signatureVerificationWorker.Cancel();
			}
		}

		/// <summary>
		/// Clearing first makes repeated calls rebuild the list instead of appending to it. A Clear
		/// while rows were marked raises a Reset that the collection reports as a selection change,
		/// which drops the state back to ReadyToSelect.
		/// </summary>
		internal void Initialize()
		{
			VerificationItems.Clear();

			var audioController = Workroom.WindowManager.ControllerManager.AudioController;
			var offlineManager = _applicationController.OfflineManager;
			var serverConfiguration = Workroom.WindowManager.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
			var selectedView = Workroom.ViewSelector.SelectedView;
			var sourceIdsInSelectedView = FindSourceIdsInSelectedView(audioController, serverConfiguration, selectedView);

			// Only media-storage sources that report themselves ready become rows.
			var offlineSourceInfos =
				serverConfiguration.AllOfflineSources.Where(source =>
					source.DatabaseType == OfflineDatabaseType.MediaStorage && source.SourceIsReady);
			foreach (var offlineSourceInfo in offlineSourceInfos)
			{
				var offlineDeviceNames = offlineManager.GetOfflineDeviceNames(offlineSourceInfo.SourceId);
				var isSourceInSelectedView = sourceIdsInSelectedView.Contains(offlineSourceInfo.SourceId);
				// IsSelectedForVerification is set before Add, so adding a pre-marked row makes
				// the collection raise SelectionChanged and move the state to ReadyToVerify.
				var verificationItem = new VerificationItemViewModel(
					Workroom.WindowManager.ControllerManager.ThemeController,
					offlineSourceInfo)
				{
					DeviceName = offlineDeviceNames,
					IsSelectedForVerification = isSourceInSelectedView
				};
				VerificationItems.Add(verificationItem);
			}
			// Refreshes the buttons for the current state, which the SelectionChanged events
			// raised while adding rows may already have changed.
			UpdateDialogState();
		}

		/// <summary>
		/// Collects distinct source ids for camera and audio items in the selected view, for
		/// offline metadata devices related to them, and for devices active in the audio panel. A
		/// null view or item list still yields the audio panel ids. For example, a view with one
		/// offline camera whose related metadata device is also offline contributes up to two ids,
		/// and repeated ids are dropped by AddSourceIdFromDevice.
		/// </summary>
		private static List<Guid> FindSourceIdsInSelectedView(IAudioController audioController, IServerConfiguration serverConfiguration, View selectedView)
		{
			List<Guid> sourceIdsInSelectedView = new List<Guid>();
			if (selectedView != null && selectedView.ViewItems != null)
			{
				foreach (var viewItem in selectedView.ViewItems.OfType<ViewItemBase>())
				{
					AddSourceIdFromCameraViewItem(serverConfiguration, viewItem, sourceIdsInSelectedView);
					AddSourceIdFromAudioViewItem(serverConfiguration, viewItem, sourceIdsInSelectedView);
				}
			}

			AddSourceIdFromAudioPanel(audioController, serverConfiguration, sourceIdsInSelectedView);
			return sourceIdsInSelectedView;
		}

		/// <summary>
		/// Adds the camera's related metadata sources first, then the camera's own source when the
		/// device is an IOfflineDevice.
		/// </summary>
		private static void AddSourceIdFromCameraViewItem(IServerConfiguration serverConfiguration, ViewItemBase viewItem, List<Guid> sourceIdsInSelectedView)
		{
			if (viewItem is CameraViewItem cameraViewItem)
			{
				var camera = serverConfiguration.GetDevice(cameraViewItem.CameraId);
				AddSourceIdFromMetaData(serverConfiguration, camera, sourceIdsInSelectedView);

				if (camera is IOfflineDevice offlineDevice)
				{
					AddSourceIdFromDevice(offlineDevice, sourceIdsInSelectedView);
				}
			}
		}

		/// <summary>
		/// The as-cast can yield null for a missing or non-offline device, which
		/// AddSourceIdFromDevice ignores.
		/// </summary>
		private static void AddSourceIdFromAudioViewItem(IServerConfiguration serverConfiguration, ViewItemBase viewItem, List<Guid> sourceIdsInSelectedView)
		{
			if (viewItem is AudioViewItem audioViewItem)
			{
				var device = serverConfiguration.GetDevice(audioViewItem.DeviceId);
				AddSourceIdFromMetaData(serverConfiguration, device, sourceIdsInSelectedView);
				var offlineDevice = device as IOfflineDevice;
				AddSourceIdFromDevice(offlineDevice, sourceIdsInSelectedView);
			}
		}

		/// <summary>
		/// A null device or a null relation list adds nothing; only related devices that resolve to
		/// an IOfflineDevice contribute.
		/// </summary>
		private static void AddSourceIdFromMetaData(IServerConfiguration serverConfiguration, Device device, List<Guid> sourceIdsInSelectedView)
		{
			if (device != null && device.RelatedDevices != null)
			{
				foreach (var metadataRelation in device.RelatedDevices)
				{
					if (serverConfiguration.GetMetadataDevice(metadataRelation.DeviceId) is IOfflineDevice metadata)
					{
						AddSourceIdFromDevice(metadata, sourceIdsInSelectedView);
					}
				}
			}
		}

		/// <summary>
		/// A null controller or configuration adds nothing; otherwise both the active incoming
		/// speakers and the active incoming microphones are scanned.
		/// </summary>
		private static void AddSourceIdFromAudioPanel(IAudioController audioController, IServerConfiguration serverConfiguration, List<Guid> sourceIdsInSelectedView)
		{
			if (audioController == null)
				return;

			if (serverConfiguration == null)
				return;


			foreach (var incomingSpeaker in audioController.ActiveIncomingSpeakers)
			{
				var device = serverConfiguration.GetDevice(incomingSpeaker.DeviceId);
				var offlineDevice = device as IOfflineDevice;
				AddSourceIdFromDevice(offlineDevice, sourceIdsInSelectedView);
			}

			foreach (var incomingMicrophone in audioController.ActiveIncomingMicrophones)
			{
				var device = serverConfiguration.GetDevice(incomingMicrophone.DeviceId);
				var offlineDevice = device as IOfflineDevice;
				AddSourceIdFromDevice(offlineDevice, sourceIdsInSelectedView);
			}
		}

		/// <summary>
		/// Null is ignored, and the Contains check keeps the list free of duplicates at the cost of
		/// a linear scan per add.
		/// </summary>
		private static void AddSourceIdFromDevice(IOfflineDevice offlineDevice, List<Guid> sourceIdsInSelectedView)
		{
			if (offlineDevice != null)
			{
				var sourceId = offlineDevice.SourceId;
				if (!sourceIdsInSelectedView.Contains(sourceId))
				{
					sourceIdsInSelectedView.Add(sourceId);
				}
			}
		}

		private void VerificationItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SetReadyState();
		}

		/// <summary>
		/// ReadyToVerify when at least one row is marked, otherwise ReadyToSelect; this is also how
		/// Verifying and Canceling end.
		/// </summary>
		private void SetReadyState()
		{
            _dialogState = VerificationItems.HasSelectedItems ? DialogState.ReadyToVerify : DialogState.ReadyToSelect;
			UpdateDialogState();
		}

		/// <summary>
		/// Runs through the dispatcher because it sets bound row properties. Every row with a
		/// matching SourceId gets a new wrapper, and that assignment pushes the status into the
		/// row's recorded and exported result view models.
		/// </summary>
		private void SignatureVerificationWorker_SourceVerified(object sender, SourceVerifiedEventArgs e)
		{
			_dispatcher.InvokeOrCall(() =>
			{
                var itemsToUpdate = VerificationItems
                    .Where(item => item.SourceInfo.SourceId == e.Source.SourceId);
                foreach (var item in itemsToUpdate)
                {
                    item.VerificationResult = new VerificationResultWrapper(e.Result, _isCanceled);
                }
            });
		}

		/// <summary>
		/// The value is already clamped to 0.0 to 1.0 by the event args.
		/// </summary>
		private void SignatureVerificationWorker_VerificationProgressChanged(object sender, VerificationProgressChangedEventArgs e)
		{
			_dispatcher.InvokeOrCall(() =>
			{
				ProgressValue = e.Progress;
			});
		}

		/// <summary>
		/// Reached after a normal finish or a cancel alike; the state that follows depends only on
		/// whether any rows are still marked.
		/// </summary>
		private void SignatureVerificationWorker_VerificationCompleted(object sender, VerificationCompletedEventArgs e)
		{
			_dispatcher.InvokeOrCall(() =>
			{
				SetReadyState();
			});
		}

		private void UpdateDialogState()
		{
			UpdateButtonStates();
		}

		/// <summary>
		/// Verify is enabled only in ReadyToVerify. Cancel is visible in Verifying and Canceling
		/// but enabled only in Verifying, so it cannot be pressed again while a cancel is pending.
		/// </summary>
		private void UpdateButtonStates()
		{
			switch (_dialogState)
			{
				case DialogState.ReadyToSelect:
					VerifyButtonIsEnabled = false;
					VerifyButtonVisibility = Visibility.Visible;
					CancelButtonIsEnabled = false;
					CancelButtonVisibility = Visibility.Collapsed;
					break;
				case DialogState.ReadyToVerify:
					VerifyButtonIsEnabled = true;
					VerifyButtonVisibility = Visibility.Visible;
					CancelButtonIsEnabled = false;
					CancelButtonVisibility = Visibility.Collapsed;
					break;
				case DialogState.Verifying:
					VerifyButtonIsEnabled = false;
					VerifyButtonVisibility = Visibility.Collapsed;
					CancelButtonIsEnabled = true;
					CancelButtonVisibility = Visibility.Visible;
					break;
				case DialogState.Canceling:
					VerifyButtonIsEnabled = false;
					VerifyButtonVisibility = Visibility.Collapsed;
					CancelButtonIsEnabled = false;
					CancelButtonVisibility = Visibility.Visible;
					break;
			}
		}

		private bool _verifyButtonIsEnabled;
		/// <summary>
		/// These Collapsed defaults last only until the first UpdateDialogState call sets the real
		/// values.
		/// </summary>
		private Visibility _verifyButtonVisibility = Visibility.Collapsed;
		private bool _cancelButtonIsEnabled;
		private Visibility _cancelButtonVisibility = Visibility.Collapsed;
		private double _progressValue;

        public bool VerifyButtonIsEnabled
        {
            get { return _verifyButtonIsEnabled; }
            set
            {
                if (_verifyButtonIsEnabled != value)
                {
                    _verifyButtonIsEnabled = value;
                    OnPropertyChanged(nameof(VerifyButtonIsEnabled));
                }
            }
        }

        public Visibility VerifyButtonVisibility
        {
            get { return _verifyButtonVisibility; }
            set
            {
                if (_verifyButtonVisibility != value)
                {
                    _verifyButtonVisibility = value;
                    OnPropertyChanged(nameof(VerifyButtonVisibility));
                }
            }
        }

        public bool CancelButtonIsEnabled
        {
            get { return _cancelButtonIsEnabled; }
            set
            {
                if (_cancelButtonIsEnabled != value)
                {
                    _cancelButtonIsEnabled = value;
                    OnPropertyChanged(nameof(CancelButtonIsEnabled));
                }
            }
        }

        public Visibility CancelButtonVisibility
        {
            get { return _cancelButtonVisibility; }
            set
            {
                if (_cancelButtonVisibility != value)
                {
                    _cancelButtonVisibility = value;
                    OnPropertyChanged(nameof(CancelButtonVisibility));
                }
            }
        }

        public double ProgressValue
        {
            get { return _progressValue; }
            set
            {
                if (_progressValue != value)
                {
                    _progressValue = value;
                    OnPropertyChanged(nameof(ProgressValue));
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern; _disposed turns repeated calls into no-ops, and the worker is
        /// disposed only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_signatureVerificationWorker != null)
                    {
                        _signatureVerificationWorker.Dispose();
                    }
                }
                _disposed = true;
            }
        }
    }
}
