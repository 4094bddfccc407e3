using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Common.Telemetry;
using VideoOS.RemoteClient.UI.Common.WPF.Desktop.Controllers;
using VideoOS.RemoteClient.UI.Common.WPF.Local;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    // View model with plain properties that the user wants to compare with the existing EvidenceLock. It also contains a reference to the original evidence that the view model might be derived from.
    public class EvidenceLockViewModel : ValidatingViewModel
    {
        private string _headline;
        private string _description;
        /// <summary>
        /// DateTime.MaxValue converted to UTC serves as the "never expires" marker that
        /// NeverExpires compares against.
        /// </summary>
        private static readonly DateTime Never = DateTime.MaxValue.ToUniversalTime();
        private RetentionOptionViewModel _retentionOption;
        private readonly ValidatingObservableCollection<DeviceViewModel> _deviceCollection;
        private readonly DateTime _tagTime;
        private DateTime _beginDate;
        private DateTime _endDate;
        private DateTime _retentionExpiry;
        private readonly MarkedData _originalMarkedData;
        private bool _settingExpiryFromRetentionOption;
        private bool isSettingBeginDate;
        private bool isSettingEndDate;

        internal EvidenceLockViewModel(string headline, string description, IEnumerable<DeviceViewModel> devices, DateTime retentionExpiry, RetentionOptionViewModel retentionOption, DateTime tagTime, DateTime beginTime, DateTime endTime, MarkedData originalMarkedData)
        {
            Headline = headline;
            Description = description;
            BeginDate = beginTime;
            EndDate = endTime;
            _originalMarkedData = originalMarkedData;
            // Distinct drops duplicate devices so that each one appears only once in the
            // collection.
            _deviceCollection = new ValidatingObservableCollection<DeviceViewModel>(devices.Distinct());
            _tagTime = tagTime;
            _retentionExpiry = retentionExpiry;
            _retentionOption = retentionOption;
        }

        /// <summary>
        /// For a new lock: a MinValue expiry and a null retention option mean nothing is set yet.
        /// </summary>
        public EvidenceLockViewModel(string headline, string description, IEnumerable<DeviceViewModel> devices, DateTime beginTime, DateTime endTime, DateTime tagTime) :
            this(headline, description, devices, DateTime.MinValue, null, tagTime, beginTime, endTime, null)
        {
        }

        public EvidenceLockViewModel(IServerConfiguration serverConfiguration, MarkedData originalMarkedData)
            : this(originalMarkedData.Header, originalMarkedData.Description, originalMarkedData.DeviceIds.Select(id => serverConfiguration.GetDevice(id)).ToViewModels(),
            originalMarkedData.RetentionExpire, new RetentionOptionViewModel(originalMarkedData.RetentionOption), originalMarkedData.TagTime, originalMarkedData.StartTime, originalMarkedData.EndTime, originalMarkedData)
        {
        }

        // Gets the originalMarkedData if there is one. Returns null otherwise. Used for comparison of changes in the edit view.
        public MarkedData OriginalMarkedData => _originalMarkedData;

        // The retention option has to run before the retention expiry property when carrying out set.
        public RetentionOptionViewModel RetentionOption
        {
            get => _retentionOption;
            set
            {
                RetentionOptionViewModel originalRetentionOption = _retentionOption;
                // The expiry is recalculated only when the option actually changes; setting the
                // same option again leaves a user-edited expiry untouched.
                if (SetProperty(ref _retentionOption, value))
                {
                    // Put a lock around EvidenceLockRetentionOption set, so that only side effects of this single property set cause RetentionExpiry to be set in accordance with changes to the retention option
                    try
                    {
                        // This flag lets the RetentionExpiry setter accept the computed value even
                        // when the option is not UserDefined.
                        _settingExpiryFromRetentionOption = true;
                        if (_retentionOption != null)
                        {

                            // The retention expiry time  has to be carried out in local server time. As such it has to perform calculations from the lock creation time in local server time
                            // We must use CreatedTime in local server time as there are calculations that might put the expire time in the next DST offset
                            DateTime timeToCalculateFrom = OriginalMarkedData?.Created ?? TagTime;
                            DateTime? newExpiry = null;
                            switch (_retentionOption.RetentionOptionType)
                            {
                                case RetentionOptionType.NumberOfDays:
                                    // Example: a lock created on 31 January with 1 month gives 28
                                    // or 29 February, because AddMonths clamps to the last day of
                                    // the month.
                                    newExpiry = timeToCalculateFrom.AddDays(_retentionOption.RetentionUnits);
                                    break;
                                case RetentionOptionType.NumberOfWeeks:
                                    newExpiry = timeToCalculateFrom.AddDays(_retentionOption.RetentionUnits * 7);
                                    break;
                                case RetentionOptionType.NumberOfMonths:
                                    newExpiry = timeToCalculateFrom.AddMonths(_retentionOption.RetentionUnits);
                                    break;
                                case RetentionOptionType.NumberOfYears:
                                    newExpiry = timeToCalculateFrom.AddYears(_retentionOption.RetentionUnits);
                                    break;
                                case RetentionOptionType.Unlimited:
                                    newExpiry = Never;
                                    break;
                                case RetentionOptionType.UserDefined:
                                    newExpiry = RetentionExpiry;
                                    // MinValue (new lock) and MaxValue have no meaningful user
                                    // date, so the default is one day from now in UTC.
                                    if (newExpiry == DateTime.MinValue || newExpiry == DateTime.MaxValue)
                                    {
                                        newExpiry = DateTime.UtcNow.AddDays(1);
                                    }
                                    break;
                            }

                            if (newExpiry != null)
                            {
                                // Apply the calculated expiry time
                                RetentionExpiry = newExpiry.GetValueOrDefault();
                                // And then revert the retention option if the expiry time was not accepted
                                if (RetentionExpiry != newExpiry && _retentionOption != RetentionOptionViewModel.UserDefined)
                                {
                                    // If the expiry was rejected, the previous option is restored
                                    // later on the current synchronization context. Doing it after
                                    // this setter returns means bindings see the reverted value.
                                    Task.Factory.RunOnCurrentSynchronizationContext(() =>
                                        SetProperty(ref _retentionOption, originalRetentionOption));
                                }
                            }
                        }
                    }
                    finally
                    {
                        _settingExpiryFromRetentionOption = false;
                    }
                }
            }
        }

        // If EvidenceLockRetentionOption is RetentionOptionType.UserDefined, RetentionExpiry is settable, otherwise not
        public DateTime RetentionExpiry
        {
            get => _retentionExpiry;
            set
            {
                // Any other write while a non-UserDefined option is selected is ignored, so the
                // expiry always stays derived from the option.
                if (_settingExpiryFromRetentionOption || (RetentionOption != null && RetentionOption.RetentionOptionType == RetentionOptionType.UserDefined))
                {
                    SetProperty(ref _retentionExpiry, value);
                    OnPropertyChanged(nameof(NeverExpires));
                }
                // Otherwise: Fail silently
            }
        }

        // Returns true if the retenion expiry is set to never expire
        public bool NeverExpires => Never == RetentionExpiry;

        // Returns the time the evidence was tagged
        public DateTime TagTime => _tagTime;

        // The headline that describes the reason the evidence was put in the Evidence Lock.
        public string Headline
        {
            get => _headline;
            set
            {
                SetProperty(ref _headline, value);
            }
        }

        // The description of the reason the evidence was put in Evidence Lock.
        public string Description
        {
            get => _description;
            set
            {
                SetProperty(ref _description, value);
            }
        }

        // CheckBoxes that represent devices. Unchecked devices will be removed from the evidence
        public ValidatingObservableCollection<DeviceViewModel> DeviceCollection => _deviceCollection;

        // All cameras in the DeviceCollection
        public IEnumerable<CameraViewModel> CameraCollection => _deviceCollection.OfType<CameraViewModel>();

        // The begin date of the Evidence Lock
        public DateTime BeginDate
        {
            get => _beginDate;
            set
            {
                // The two flags stop BeginDate and EndDate from adjusting each other in an endless
                // loop. The delta is taken before the change so the span length can be kept.
                isSettingBeginDate = true;
                var delta = EndDate.Subtract(BeginDate);

                if (SetProperty(ref _beginDate, value))
                {
                    // Moving the begin past the end shifts the end to keep the previous span.
                    // Example: 10:00–11:00 with the begin moved to 12:00 becomes 12:00–13:00.
                    if (BeginDate > EndDate && !isSettingEndDate)
                    {
                        EndDate = BeginDate.Add(delta);
                    }
                }
                isSettingBeginDate = false;
            }
        }

        // The end date of the Evidence Lock
        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                isSettingEndDate = true;
                var delta = EndDate.Subtract(BeginDate);
                if (SetProperty(ref _endDate, value))
                {
                    // Mirror of BeginDate: moving the end before the begin shifts the begin back
                    // by the previous span.
                    if (BeginDate > EndDate && !isSettingBeginDate)
                    {
                        BeginDate = EndDate.Subtract(delta);
                    }
                }
                isSettingEndDate = false;
            }
        }
        /// <summary>
        /// The device view models are shared with the clone, not copied.
        /// </summary>
        public EvidenceLockViewModel Clone()
        {
            EvidenceLockViewModel clone = new EvidenceLockViewModel(Headline, Description, DeviceCollection, RetentionExpiry, RetentionOption, TagTime, BeginDate, EndDate, OriginalMarkedData);
            return clone;
        }

        // Process the update by handing over to the process chain
        public void ProcessUpdate(EvidenceLockEditDialog window, IEvidenceLockManager evidenceLockManager, bool autoCloseOnSuccess)
        {
            // The retention option is wrapped in a new RetentionOption for the manager, together
            // with the values as they stand in the view model.
            evidenceLockManager.ProcessUpdate(window, autoCloseOnSuccess, OriginalMarkedData, Headline, Description, BeginDate, EndDate, RetentionExpiry, new RetentionOption(RetentionOption), DeviceCollection.Select(d => d.DeviceId));
        }

        public void ProcessCreate(EvidenceLockEditDialog window, IEvidenceLockManager evidenceLockManager, bool autoCloseOnSuccess, Action<System.Windows.Window> windowCreatedButNotShownAction)
        {
            // The usage event is sent before the create is handed off, so it is sent whether or
            // not the create succeeds.
            SendTelemetryCreatedEvent();
            evidenceLockManager.ProcessCreate(window, autoCloseOnSuccess, Headline, Description, BeginDate, EndDate, RetentionExpiry, new RetentionOption(RetentionOption), DeviceCollection.Select(d => d.DeviceId), windowCreatedButNotShownAction);
        }

        public bool Compare(EvidenceLockViewModel evidenceLockToCompare)
        {
            // Returns true only when every editable field matches; it is used to detect unsaved
            // edits.
            if (BeginDate != evidenceLockToCompare.BeginDate || !evidenceLockToCompare.CameraCollection.SequenceEqualIgnoreOrder(CameraCollection) || Description != evidenceLockToCompare.Description || !evidenceLockToCompare.DeviceCollection.SequenceEquals(DeviceCollection, true) || EndDate != evidenceLockToCompare.EndDate || TagTime != evidenceLockToCompare.TagTime || Headline != evidenceLockToCompare.Headline || RetentionExpiry != evidenceLockToCompare.RetentionExpiry || RetentionOption != evidenceLockToCompare.RetentionOption)
            {
                return false;
            }
            return true;
        }

        private void SendTelemetryCreatedEvent()
        {
            // Uses the same base time as the expiry calculation, so the reported retention span
            // matches the chosen option.
            DateTime timeToCalculateFrom = OriginalMarkedData?.Created ?? TagTime;

            var telemetryEvent = TelemetryBuilder.BuildEvidenceCreatedProperties(
                Headline,
                Description,
                EndDate - BeginDate,
                RetentionExpiry - timeToCalculateFrom,
                RetentionOption,
                DeviceCollection);

            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Evidence lock created", telemetryEvent);
        }
    }
}
