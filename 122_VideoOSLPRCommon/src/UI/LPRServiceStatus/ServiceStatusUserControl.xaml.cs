/*
 * Shows one service status snapshot. Setting Status or loading the control rebuilds every label
 * and the video source list from a new LPRServiceStatusHelper, formatted for the current UI
 * culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.UI.LPRServiceStatus
{
    public partial class ServiceStatusUserControl
    {
        private GetStatusResp _status;

        public ServiceStatusUserControl()
        {
            InitializeComponent();
        }

        public GetStatusResp Status
        {
            get => _status;
            set
            {
                _status = value;
                UpdateUI();
            }
        }

        /// <summary>
        /// Status may be assigned before the control is loaded, when UpdateUI skips its work. This
        /// repeats the refresh once the named elements exist.
        /// </summary>
        private void UserControl_Loaded(Object sender, RoutedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Clearing the selection on every change keeps the list display-only. UnselectAll raises
        /// this event again, but there is nothing left to clear.
        /// </summary>
        private void _videoSourcesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Prevent user from selecting an item in the listview
            _videoSourcesListView.UnselectAll(); 
        }

        private void UpdateUI()
        {
            // Do not update if not loaded yet
            if (!IsLoaded)
            {
                return;
            }

            // A new helper is built on each refresh so the text matches the latest status and
            // culture.
            var helper = new LPRServiceStatusHelper(_status, CultureInfo.CurrentUICulture);
            _statusLabel.Content = helper.StatusText;
            _uptimeLabel.Content = helper.UptimeText;
            _cpuLabel.Content = helper.CpuUsageText;
            _memoryLabel.Content = helper.MemoryAvailableText;
            _detectedLicensePlatesCountLabel.Content = helper.LicensePlatesDetectedText;
            _videoSourcesListView.ItemsSource = helper.VideoSourceStatusModels;
        }
    }
}
