/*
 * Presents one signature-verification time slice for display. Initialize keeps the slice, converts
 * its begin, end and last-verified times into the user's selected time zone, copies its status,
 * and parses its certificate XML into key/value rows. Each property setter raises a change
 * notification only on a real change, and some setters derive further properties. Times produce
 * culture-formatted text, while status and last-verified time rebuild StatusText from the stored
 * slice.
 */
using System;
using System.Xml;
using VideoOS.DatabaseUtility.MediaStorage;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    internal class VertificationTimeSliceViewModel : ViewModelBase
    {
        private VerificationTimeSlice _verificationTimeSlice;
        private string _statusText;
        private VerificationStatus _status;
        private string _beginTimeText;
        private DateTime _beginTime;
        private string _endTimeText;
        private DateTime _endTime;
        private DateTime _lastVerifiedTimestamp;
        private CertificateDataViewModel _selectedCertificateData;

        /// <summary>
        /// The start values are MinValue, so the time text properties stay null until a different
        /// time is assigned.
        /// </summary>
        public VertificationTimeSliceViewModel()
        {
            _beginTime = DateTime.MinValue;
            _endTime = DateTime.MinValue;
            _lastVerifiedTimestamp = DateTime.MinValue;
            _status = default(VerificationStatus);
            CertificateDataItems = new System.Collections.ObjectModel.ObservableCollection<CertificateDataViewModel>();
        }

        public string StatusText
        {
            get => _statusText;
            set
            {
                if (_statusText != value)
                {
                    _statusText = value;
                    OnPropertyChanged(nameof(StatusText));
                }
            }
        }

        public VerificationStatus Status
        {
            get => _status;
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(nameof(Status));

                    // The text comes from the stored slice rather than from this value, so the
                    // slice must already have been stored by Initialize.
                    UpdateStatusText();
                }
            }
        }

        public string BeginTimeText
        {
            get => _beginTimeText;
            set
            {
                if (_beginTimeText != value)
                {
                    _beginTimeText = value;
                    OnPropertyChanged(nameof(BeginTimeText));
                }
            }
        }

        public DateTime BeginTime
        {
            get => _beginTime;
            set
            {
                if (_beginTime != value)
                {
                    _beginTime = value;
                    OnPropertyChanged(nameof(BeginTime));

                    // The "G" format gives the short date and long time of the current culture.
                    BeginTimeText = value.ToString("G", System.Globalization.CultureInfo.CurrentCulture);
                }
            }
        }

        public string EndTimeText
        {
            get => _endTimeText;
            set
            {
                if (_endTimeText != value)
                {
                    _endTimeText = value;
                    OnPropertyChanged(nameof(EndTimeText));
                }
            }
        }

        public DateTime EndTime
        {
            get => _endTime;
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    OnPropertyChanged(nameof(EndTime));

                    EndTimeText = value.ToString("G", System.Globalization.CultureInfo.CurrentCulture);
                }
            }
        }

        public DateTime LastVerifiedTimestamp
        {
            get => _lastVerifiedTimestamp;
            set
            {
                if (_lastVerifiedTimestamp != value)
                {
                    _lastVerifiedTimestamp = value;
                    OnPropertyChanged(nameof(LastVerifiedTimestamp));

                    UpdateStatusText();
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<CertificateDataViewModel> CertificateDataItems { get; }

        public CertificateDataViewModel SelectedCertificateData
        {
            get => _selectedCertificateData;
            set
            {
                // Uses reference comparison, so assigning a different but equal item still raises
                // the notification.
                if (!ReferenceEquals(_selectedCertificateData, value))
                {
                    _selectedCertificateData = value;
                    OnPropertyChanged(nameof(SelectedCertificateData));
                }
            }
        }

        public void Initialize(VerificationTimeSlice verificationTimeSlice)
        {
            var selectedTimeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

            // Stored before any property is set, because the Status and LastVerifiedTimestamp
            // setters call UpdateStatusText, which reads this field.
            _verificationTimeSlice = verificationTimeSlice;

            BeginTime = TimeZoneInfo.ConvertTime(verificationTimeSlice.TimeSlice.BeginTime, selectedTimeZone);
            EndTime = TimeZoneInfo.ConvertTime(verificationTimeSlice.TimeSlice.EndTime, selectedTimeZone);
            LastVerifiedTimestamp = TimeZoneInfo.ConvertTime(verificationTimeSlice.LastVerifiedTimeStamp, selectedTimeZone);
            Status = verificationTimeSlice.Status;

            // Rows are appended to the existing collection, so a second call adds a second set.
            DeserializeCertificateXml(verificationTimeSlice.Certificate);
        }

        private void DeserializeCertificateXml(string certificateXml)
        {
            var doc = new XmlDocument();
            // With no resolver, external resources referenced by the XML are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(certificateXml);
            // Selects each child element of a public_key_certificate root whose type attribute is
            // videoos; any other root yields no rows.
            var elementList = doc.SelectNodes("/public_key_certificate[@type='videoos']/*");
            foreach (XmlNode element in elementList)
            {
                // Key is the element's local name and Value is its inner XML, so nested markup
                // stays in the value.
                var item = new CertificateDataViewModel
                {
                    Key = element.LocalName,
                    Value = element.InnerXml
                };

                CertificateDataItems.Add(item);
            }
        }

        private void UpdateStatusText()
        {
            var selectedTimeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

            // The selected time zone is read again on every call, so the text uses whichever zone
            // is current at that moment.
            StatusText = _verificationTimeSlice.ConvertToDisplayText(selectedTimeZone);
        }
    }
}
