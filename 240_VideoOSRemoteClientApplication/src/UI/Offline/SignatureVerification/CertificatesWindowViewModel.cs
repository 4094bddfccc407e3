/*
 * Builds the list of time slices shown in a certificates window from one verification result item
 * and tracks which slice is selected. Initialize wraps each slice in its own slice view model, in
 * order of slice end time. If that wrapping throws an XmlException, the error is logged and the
 * slice is still added. Selecting a slice also selects its first certificate entry when none is
 * selected yet.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    internal class CertificatesWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for SelectedVerificationTimeSpan; may be null when nothing is selected.
        /// </summary>
        private VertificationTimeSliceViewModel _selectedVerificationTimeSpan;
        public ObservableCollection<VertificationTimeSliceViewModel> VertificationTimeSpans { get; }

        public VertificationTimeSliceViewModel SelectedVerificationTimeSpan
        {
            get { return _selectedVerificationTimeSpan; }
            set
            {
                if (_selectedVerificationTimeSpan != value)
                {
                    _selectedVerificationTimeSpan = value;
                    OnPropertyChanged(nameof(SelectedVerificationTimeSpan));
                    // A default certificate is only filled in when the slice has none and has at
                    // least one item, so a choice made earlier survives re-selecting the slice.
                    if (value != null && value.SelectedCertificateData == null && value.CertificateDataItems.Count > 0)
                    {
                        value.SelectedCertificateData = value.CertificateDataItems[0];
                    }
                }
            }
        }

        public CertificatesWindowViewModel()
        {
            VertificationTimeSpans = new ObservableCollection<VertificationTimeSliceViewModel>();
        }
        
        internal void Initialize(ResultItemWrapper resultItem)
        {
            // OrderBy is a stable sort, so slices with equal end times keep their order from the
            // result item.
            var orderedTimeSlices = resultItem.TimeSlices.OrderBy(timeSlice => timeSlice.TimeSlice.EndTime);
            foreach (var timeSlice in orderedTimeSlices)
            {
                var vertificationTimeSpan = new VertificationTimeSliceViewModel();
                try
                {
                    vertificationTimeSpan.Initialize(timeSlice);
                }
                catch (XmlException exception)
                {
                    // The logger is created per failure; it sits on this error path only.
                    ILogger logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
                    logger.LogError(exception, "Could not initialize VertificationTimeSpanViewModel {ExceptionMessage}", exception.Message);
                }
                if (!VertificationTimeSpans.Contains(vertificationTimeSpan))
                {
                    VertificationTimeSpans.Add(vertificationTimeSpan);
                }
            }
        }
    }
}
