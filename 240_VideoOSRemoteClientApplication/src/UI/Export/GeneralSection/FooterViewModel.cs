/*
 * Drives the footer of the export dialog by mirroring a time interval and deciding whether start
 * and end times are shown. One constructor copies the interval from any ITimeIntervalProvider
 * once. The other follows an ExportViewModel: it re-reads the interval whenever that model reports
 * a TimeInterval change, and it turns on the size estimate. Both paths go through
 * UpdateTimeInterval, which sets TimeInterval and AreTimesVisible together so the two never
 * disagree.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.UI.Retrievals;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public class FooterViewModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Set only by the export constructor. It stays null when the footer is built from a plain
        /// ITimeIntervalProvider, so bindings through SizeEstimator then see null.
        /// </summary>
        private readonly SizeEstimatorViewModel _sizeEstimator;

        private TimeInterval _timeInterval;
        private readonly bool _isEstimateSizeVisible;

        private bool _areTimesVisible;

        #endregion Private fields

        #region Constructor
        /// <summary>
        /// Takes a one-time snapshot. No change handler is attached, so later changes to the
        /// provider's interval are not picked up.
        /// </summary>
        internal FooterViewModel(ITimeIntervalProvider timeIntervalModel)
        {
            _timeInterval = timeIntervalModel.TimeInterval;
            UpdateTimeInterval(timeIntervalModel);
        }

        internal FooterViewModel(ExportViewModel export, SizeEstimatorViewModel sizeEstimator)
        {
            _sizeEstimator = sizeEstimator;

            // This is a weak subscription filtered to the TimeInterval property, so the export
            // model does not keep this footer alive through the handler. The property name comes
            // from an expression, so renaming the property keeps the filter in step.
            PropertyChangedEventManager.AddHandler(export, export_TimeIntervalPropertyChanged, Reflection<ExportViewModel>.GetPropertyInfo<TimeInterval>(e => e.TimeInterval).Name);
            UpdateTimeInterval(export);
            // Only this constructor turns the size estimate on. The other one leaves it at false.
            _isEstimateSizeVisible = true;
        }
        #endregion

        #region Public interface

        /// <summary>
        /// A reference to the SizeEstimatorViewModel object.        
        /// Due to problem with XAML and absolute paths, this property is needed to be able to bind to other SizeEstimatorViewModel properties
        /// </summary>
        public SizeEstimatorViewModel SizeEstimator { get { return _sizeEstimator; } }

        public TimeInterval TimeInterval
        {
            get { return _timeInterval; }
            set
            {
                SetProperty(ref _timeInterval, value);                
            }
        }

        public bool IsEstimateSizeVisible => _isEstimateSizeVisible;

        public bool AreTimesVisible
        {
            get { return _areTimesVisible; }
            set
            {
                SetProperty(ref _areTimesVisible, value);
            }
        }

        #endregion Public interface

        #region Private help methods

        private void export_TimeIntervalPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A sender that isn't an ITimeIntervalProvider becomes null, and UpdateTimeInterval
            // then does nothing.
            var model = sender as ITimeIntervalProvider;
            UpdateTimeInterval(model);
        }

        private void UpdateTimeInterval(ITimeIntervalProvider timeIntervalModel)
        {
            if (timeIntervalModel != null)
            {
                var interval = timeIntervalModel.TimeInterval;
                TimeInterval = interval;
                // Times are shown only for a positive duration. A ten-minute interval gives true;
                // an interval whose start equals its end gives false.
                AreTimesVisible = interval.Duration > TimeSpan.Zero;
            }
        }
        #endregion
    }
}
