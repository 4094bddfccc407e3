/*
 * Shows a preview still for one camera in an export, and controls the privacy mask button. Preview
 * requests pass through a one-slot mailbox. The UI thread writes the latest request under a lock
 * and signals an `AutoResetEvent`. A background thread takes the request and fetches the first
 * JPEG at or after the start time. It discards a frame that falls outside the interval, and posts
 * the result to the UI only if no newer request arrived meanwhile. `Dispose` unhooks the
 * collection event and ends the thread. Without it, the thread keeps polling every 500 ms.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.Export.PrivacyMaskSetup;
using VideoOS.RemoteClient.Application.Data.ImageServer;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    /// <summary>
    /// Interaction logic for CameraExportDetail.xaml
    /// </summary>
    internal partial class CameraExportDetail : UserControl, IDisposable
    {
        private ExportData _exportData;
        private ExportSettings _selectedExportSettings;
        /// <summary>
        /// The single pending request, guarded by `_lockObject`, where null means nothing is
        /// pending. A newer request overwrites one that has not been taken yet, so only the latest
        /// is fetched.
        /// </summary>
        private ImageInformation _currentImageInformation;
        private bool _includeExportSetting;

        /// <summary>
        /// The setter refreshes the privacy mask button so that its enabled state follows
        /// inclusion.
        /// </summary>
        public bool IncludeExportSetting
        {
            get
            {
                return _includeExportSetting;
            }
            set
            {
                _includeExportSetting = value;
                UpdatePrivacyMaskButton();
            }
        }

        #region ImageGetter

        private class ImageInformation
        {
            public Guid CameraId { get; set; }
            public DateTime ImageStartTime { get; set; }
            public DateTime ImageEndTime { get; set; }
            public String PrivacyMask { get; set; }
            public DigitalZoomRectangle DigitalZoomRectangle { get; set; }
        }
        /// <summary>
        /// Signals the worker that the slot may hold work. Because it auto-resets, several `Set`
        /// calls before a wait wake the worker only once.
        /// </summary>
        AutoResetEvent _resetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Volatile, so the worker sees `Dispose` clearing this flag without taking the lock.
        /// </summary>
        volatile bool _keepRunning = true;
        object _lockObject = new object();

        #endregion

        public CameraExportDetail(ExportData exportData, ExportSettings selectedExportSettings)
        {
            InitializeComponent();

            _selectedExportSettings = selectedExportSettings;

            _exportData = exportData;
            // This subscription is removed in `Dispose`.
            _exportData.IncludedViewItemsSettings.CollectionChanged += IncludedViewItemsSettings_CollectionChanged;

            // With no device setting, no initial preview is requested.
            if (selectedExportSettings.ExportDeviceSetting != null)
            {
                UpdateCameraImage(selectedExportSettings.ExportDeviceSetting.DeviceId, selectedExportSettings.ExportDeviceSetting.PrivacyMask, selectedExportSettings.ExportDeviceSetting.DigitalZoomRectangle,
                    exportData.TimeInterval.StartTime, exportData.TimeInterval.EndTime);
            }
            UpdatePrivacyMaskButton();

            // A background thread, so it does not keep the process alive if `Dispose` is never
            // called.
            Thread thread = new Thread(GetImageThread)
            {
                Name = "Export - GetImage thread",
                IsBackground = true
            };
            thread.Start();
        }

        public void Dispose()
        {
            _exportData.IncludedViewItemsSettings.CollectionChanged -= IncludedViewItemsSettings_CollectionChanged;
            // The flag is cleared before `Set`. The waiting worker then wakes at once, sees false
            // and returns, instead of waiting up to 500 ms.
            _keepRunning = false;
            _resetEvent.Set();
        }

        void IncludedViewItemsSettings_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdatePrivacyMaskButton();
        }

        private void UpdatePrivacyMaskButton()
        {
            // When mask changes are allowed, the button is visible but enabled only if the camera
            // is included. Otherwise it is hidden and disabled.
            if (_exportData.ChangingPrivacyMaskIsAllowed)
            {
                _privacyMaskButton.Visibility = Visibility.Visible;
                _privacyMaskButton.IsEnabled = IncludeExportSetting;
            }
            else
            {
                _privacyMaskButton.Visibility = Visibility.Collapsed;
                _privacyMaskButton.IsEnabled = false;
            }
        }

        private void UpdateCameraImage(Guid cameraId, VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.PrivacyMask privacyMask, DigitalZoomRectangle digitalZoomRectangle,
                                        DateTime startTime, DateTime endTime)
        {
            string mask = null;
            // A null or blank mask string becomes null, so the image request carries no mask.
            if (privacyMask != null)
            {
                mask = privacyMask.GetPrivacyMask(true, 0);
                if (String.IsNullOrWhiteSpace(mask))
                    mask = null;
            }

            // The loading text is shown until the worker posts a result through `SetImage`.
            _noDataText.Text = resources.Strings.CameraLoadingData;
            _cameraImage.Visibility = Visibility.Collapsed;
            _noDataText.Visibility = Visibility.Visible;
            ImageInformation imageInformation = new ImageInformation()
                {
                    CameraId = cameraId,
                    ImageStartTime = startTime,
                    ImageEndTime = endTime,
                    PrivacyMask = mask,
                    DigitalZoomRectangle = digitalZoomRectangle
                };
            QueueImageInformation(imageInformation);
        }

        private void PrivacyMask_Click(object sender, RoutedEventArgs e)
        {
            PrivacyMaskDialog privacyMaskDialog = new PrivacyMaskDialog(_exportData, _selectedExportSettings);
            privacyMaskDialog.Owner = WindowHelper.GetParentWindow(this);
            bool? result = privacyMaskDialog.ShowDialog();
            
            // Acts only when the dialog returned true, a device setting exists and the mask
            // actually changed; `object.Equals` handles nulls. It then stores the mask, requests a
            // fresh preview and notifies that the export size changed.
            if (result.HasValue && result.Value && _selectedExportSettings.ExportDeviceSetting != null && !object.Equals(_selectedExportSettings.ExportDeviceSetting.PrivacyMask, privacyMaskDialog.PrivacyMask))
            {
                _selectedExportSettings.ExportDeviceSetting.PrivacyMask = privacyMaskDialog.PrivacyMask;
                UpdateCameraImage(_selectedExportSettings.ExportDeviceSetting.DeviceId, _selectedExportSettings.ExportDeviceSetting.PrivacyMask, _selectedExportSettings.ExportDeviceSetting.DigitalZoomRectangle,
                    _exportData.TimeInterval.StartTime, _exportData.TimeInterval.EndTime);
                _exportData.FireExportSizePropertyChanged();
            }
        }

        private void QueueImageInformation(ImageInformation imageInformation)
        {
            lock (_lockObject)
            {
                _currentImageInformation = imageInformation;
            }
            // `Set` is called outside the lock. The worker takes the lock only after it wakes.
            _resetEvent.Set();
        }

        private void SetImage(JPEGData jpegData)
        {
            // `BeginInvoke` queues the update on the UI thread and returns at once. Null data
            // shows the "no data" text instead of an image.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() => {
                //Display image in UI
                if (jpegData != null)
                {
                    using (System.IO.MemoryStream rawImage = new System.IO.MemoryStream(jpegData.Data))
                    {
                        _cameraImage.Source = VideoOS.UI.Common.WPF.Utils.Converters.BitmapConverter.ImageSourceFromStream(rawImage);
                    }
                    _cameraImage.Visibility = Visibility.Visible;
                    _noDataText.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _noDataText.Text = resources.Strings.CameraNoData;
                    _cameraImage.Visibility = Visibility.Collapsed;
                    _noDataText.Visibility = Visibility.Visible;
                }
            }));
        }

        private void GetImageThread()
        {
            ImageInformation imageInformation;
            while (_keepRunning)
            {
                //Is there any image available to load?
                if (_resetEvent.WaitOne(500))
                {
                    if (!_keepRunning)
                        return; //We are done. Exit
                    //Pick image information structure
                    lock (_lockObject)
                    {
                        // The request is taken and the slot cleared together. The slot can already
                        // be empty when a later `Set` arrived after an earlier take had picked up
                        // that request.
                        imageInformation = _currentImageInformation;
                        _currentImageInformation = null;
                    }
                    // An empty slot means the signal was stale, so the loop goes back to waiting.
                    if (imageInformation == null)
                        continue;

                    //Get the image from the server
                    JPEGData jpegData = ImageExporter.JPEGGetImage(imageInformation.CameraId, imageInformation.ImageStartTime, VideoOS.RemoteClient.Application.Data.ImageServer.ImageExporter.RetrievalMethod.AtOfAfter, imageInformation.PrivacyMask, false, imageInformation.DigitalZoomRectangle);
                    // The frame time is converted to UTC and compared with the interval bounds as
                    // given, so those bounds are expected in UTC. For example, with an interval of
                    // 10:00–10:05 and a first frame found at 10:07, the result is null and "no
                    // data" is shown.
                    if (jpegData != null && (jpegData.Time.ToUniversalTime() < imageInformation.ImageStartTime || jpegData.Time.ToUniversalTime() > imageInformation.ImageEndTime))
                        jpegData = null;

                    if (!_keepRunning)
                        return; //We are done. Exit

                    //Only carry on if no other image information is available
                    lock (_lockObject)
                    {
                        // If a newer request arrived during the fetch, this result is dropped.
                        // That request's `Set` left the event signalled, so the next wait wakes at
                        // once to fetch it.
                        if (_currentImageInformation == null)
                        {
                            // `SetImage` only queues work on the dispatcher, so the lock is held
                            // briefly.
                            SetImage(jpegData);
                        }
                    }
                }
            }
        }
    }
}
