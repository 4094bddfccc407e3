/*
 * Holds the time interval shown in the retrieval dialog footer and whether the times should be
 * visible. Both are read once from the provider at construction and not tracked afterwards.
 */
using System;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    public class RetrievalDialogFooterViewModel : ViewModelBase
    {
        private TimeInterval _timeInterval;
        private bool _areTimesVisible;

        internal RetrievalDialogFooterViewModel(ITimeIntervalProvider timeIntervalModel)
        {
            // Copies the provider's interval once; later changes in the provider are not observed.
            _timeInterval = timeIntervalModel.TimeInterval;
            UpdateTimeInterval(timeIntervalModel);
        }

        public TimeInterval TimeInterval
        {
            get => _timeInterval;
            set => SetProperty(ref _timeInterval, value, "TimeInterval");
        }

        public bool AreTimesVisible
        {
            get => _areTimesVisible;
            set => SetProperty(ref _areTimesVisible, value, "AreTimesVisible");
        }

        private void UpdateTimeInterval(ITimeIntervalProvider timeIntervalModel)
        {
            if (timeIntervalModel != null)
            {
                TimeInterval = timeIntervalModel.TimeInterval;
                // For example, an interval of zero duration hides the times, while one of five
                // minutes shows them.
                AreTimesVisible = TimeInterval.Duration > TimeSpan.Zero;
            }
        }
    }
}
