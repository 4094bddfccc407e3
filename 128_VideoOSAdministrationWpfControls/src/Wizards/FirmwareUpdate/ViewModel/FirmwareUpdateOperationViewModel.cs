using System;
using System.Collections.Generic;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Mvvm.Sort;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// View model representing an update firmware operation.
    /// </summary>
    public class FirmwareUpdateOperationViewModel : NotifyPropertyChangedBase
    {
        public const string PropertyStatus = "Status";
        public const string PropertyProgress = "Progress";
        public const string PropertyIsProgressIndeterminate = "IsProgressIndeterminate";
        public const string PropertyErrorMessage = "ErrorMessage";
        public const string PropertyErrorCode = "ErrorCode";

        public const string PropertyHardwareName = "HardwareName";
        public const string PropertyHardwareId = "HardwareId";
        public const string PropertyHardwareSortName = "HardwareSortName";

        public const string PropertyNewFirmwareVersion = "NewFirmwareVersion";

        public const string PropertyAddress = "HardwareAddress";
        public const string PropertyRecordingServer = "RecorderName";
        public const string PropertyModel = "ModelName";

        /// <summary>
        /// Defines an error code.
        /// </summary>
        public enum ErrorCodeValue
        {
            /// <summary>No error available</summary>
            None,
            /// <summary>An error was reported by the update operation.</summary>
            ReportedError,
            /// <summary>The operation was force terminated</summary>
            ForceTerminated,
            /// <summary>The operation was force terminated by a user</summary>
            ForceTerminatedWithMessage,
            /// <summary>any general update failure error</summary>
            GeneralFailure,
        }

        /// <summary>
        /// Bit flags let one update collect several changed properties and raise all their
        /// notifications in a single pass after the lock is released.
        /// </summary>
        [Flags]
        private enum Properties
        {
            None = 0,
            Status = 1 << 0,
            Progress = 1 << 1,
            IsProgressIndeterminate = 1 << 2,
            ErrorMessage = 1 << 3,
            ErrorCode = 1 << 4,
            WarningMessage = 1 << 5,
            /// <summary>
            /// NewFirmwareVersion has no setter; SetResult adds this flag by hand so the binding
            /// re-reads the value from the operation.
            /// </summary>
            NewFirmwareVersion = 1 << 6,
        }

        private struct PropertyAndName
        {
            public readonly Properties Property;
            public readonly string PropertyName;

            public PropertyAndName(Properties property, string propertyName)
            {
                Property = property;
                PropertyName = propertyName;
            }
        }

        private readonly SmartSortString _hardwareSortName;
        private readonly SmartSortString _hardwareSortModel;
        private readonly SmartSortString _hardwareSortAddress;
        private readonly SmartSortString _hardwareSortRecordingServer;
        private double? _progress;
        private readonly object _synchronizationLock = new object();

        private readonly List<string> _warningMessages = new List<string>();
        
        /// <summary>
        /// Error message applicable when <see cref="ErrorCode"/> is not <see cref="ErrorCodeValue.None"/>. 
        /// </summary>
        public string ErrorMessage { get; private set; } = string.Empty;

        /// <summary>
        /// Only flags listed here raise PropertyChanged.
        /// </summary>
        private static readonly PropertyAndName[] PropertiesMap =
        {
            new PropertyAndName(Properties.Status, PropertyStatus),
            new PropertyAndName(Properties.Progress, PropertyProgress),
            new PropertyAndName(Properties.IsProgressIndeterminate, PropertyIsProgressIndeterminate),
            new PropertyAndName(Properties.NewFirmwareVersion, PropertyNewFirmwareVersion),
            new PropertyAndName(Properties.ErrorCode, PropertyErrorCode),
            new PropertyAndName(Properties.ErrorMessage, PropertyErrorMessage),
            new PropertyAndName(Properties.WarningMessage, nameof(Warnings)),
        };

        /// <summary>
        /// Create a new <see cref="FirmwareUpdateOperationViewModel">ViewModel</see>.
        /// </summary>
        /// <param name="operation">the update operation</param>
        /// <param name="hardwareName">hardware name since the hardware object cannot be accessed safely from any thread.</param>
        public FirmwareUpdateOperationViewModel(FirmwareUpdateOperation operation, string hardwareName)
        {
            // Result starts null, and every progress report is accepted until SetResult stores
            // one.
            Result = null;
            // An empty name is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(hardwareName))
                throw new ArgumentNullException(nameof(hardwareName));
            Operation = operation ?? throw new ArgumentNullException(nameof(operation));
            _hardwareSortName = new SmartSortString(hardwareName);
            _hardwareSortModel = new SmartSortString(Operation.ModelName);
            _hardwareSortAddress = new SmartSortString(Operation.Address);
            _hardwareSortRecordingServer = new SmartSortString(Operation.RecordingServerName);
        }


        internal FirmwareUpdateOperation Operation { get; }
        public string Name => _hardwareSortName.ToString();
        public string ModelName => _hardwareSortModel.ToString();
        public string HardwareAddress => _hardwareSortAddress.ToString();
        public string RecorderName => _hardwareSortRecordingServer.ToString();
        /// <summary>
        /// An empty or null version from the operation is shown as "-".
        /// </summary>
        public string NewFirmwareVersion => !string.IsNullOrEmpty(Operation.NewFirmwareVersion) ? Operation.NewFirmwareVersion : "-";
        public Guid HardwareId => Operation.HardwareId;

        internal FirmwareUpdateOperationResult Result { get; private set; }



        /// <summary>
        /// The current status of this update operation.
        /// </summary>
        public FirmwareUpdateTaskStatus Status { get; private set; }

        /// <summary>
        /// Progress value between 0-100. Value is valid only when the state is <see cref="FirmwareUpdateTaskStatus.Executing"/>.
        /// </summary>
        public double Progress => _progress ?? 0;

        /// <summary>
        /// True when <see cref="Progress"/> is Indeterminate.
        /// </summary>
        public bool IsProgressIndeterminate => !_progress.HasValue;

        /// <summary>
        /// Valid when <see cref="Status"/> is <see cref="FirmwareUpdateTaskStatus.DoneFailed"/>
        /// </summary>
        public ErrorCodeValue ErrorCode { get; private set; }

        /// <summary>
        /// Warning messages emitted during the update operation (when <see cref="Status"/> is <see cref="FirmwareUpdateTaskStatus.DoneWithWarnings"/>)
        /// </summary>
        public IEnumerable<string> Warnings => _warningMessages;


        /// <summary>
        /// Update progress of this operation.
        /// </summary>
        /// <param name="progress"></param>
        internal bool UpdateProgress(FirmwareUpdateOperationProgressInfo progress)
        {
            if (progress == null)
                throw new ArgumentNullException(nameof(progress));
            // Reports are matched by reference to the operation this view model was built for.
            if (progress.Operation != Operation)
                throw new ArgumentException(@"Operation mismatch");

            var notification = Properties.None;

            // Progress and results may arrive from other threads, so state changes happen under
            // the lock but notifications are raised outside it.
            lock (_synchronizationLock)
            {
                if (Result != null || Status == FirmwareUpdateTaskStatus.DoneFailed)
                {
                    // A result already exists or the operation was terminated, so the progress
                    // report is outdated.
                    return false;
                }
                // Status is UpdatingFirmware only when the FirmwareUpgrade bit is set in
                // CurrentOperation; any other combination (pre-validation) leaves it Pending.
                notification |= SetStatus(
                    (progress.CurrentOperation & FirmwareUpdateOperations.FirmwareUpgrade) == FirmwareUpdateOperations.FirmwareUpgrade 
                        ? FirmwareUpdateTaskStatus.UpdatingFirmware : FirmwareUpdateTaskStatus.Pending);

                notification |= SetProgress(progress.ProgressValue);
            }

            // Returns false when nothing changed, so callers can skip further UI work.
            if (notification == Properties.None)
                return false;

            NotifyPropertiesChanged(notification);
            return true;
        }

        /// <summary>
        /// Notify that an operation has finished processing.
        /// </summary>
        /// <param name="result"></param>
        internal bool SetResult(FirmwareUpdateOperationResult result)
        {
            if (result == null)
                throw new ArgumentNullException(nameof(result));
            if (result.Operation != Operation)
                throw new ArgumentException(@"Operation mismatch");

            var notification = Properties.None;

            lock (_synchronizationLock)
            {
                // Result is stored first, so any UpdateProgress arriving later is discarded as
                // outdated.
                Result = result;
                // A finished operation always shows full progress, whatever the last report said.
                notification |= SetProgress(100);
                if (Result.Success)
                {
                    // Success with at least one warning becomes DoneWithWarnings; with none it
                    // becomes DoneOk.
                    if (Result.Warnings.Count == 0)
                        notification |= SetStatus(FirmwareUpdateTaskStatus.DoneOk);
                    else
                    {
                        notification |= SetStatus(FirmwareUpdateTaskStatus.DoneWithWarnings);
                        notification |= SetWarnings(Result.Warnings);
                    }

                    notification |= Properties.NewFirmwareVersion;
                }
                else
                {
                    notification |= SetStatus(FirmwareUpdateTaskStatus.DoneFailed);
                    notification |= SetError(ErrorCodeValue.ReportedError, Result.ErrorDescription);
                }
            }
    
            if (notification == Properties.None)
                return false;

            NotifyPropertiesChanged(notification);
            return true;
        }

        /// <summary>
        /// Mark this operation as failed and terminated. The result of this operation is undefined.
        /// </summary>
        /// <param name="message"></param>
        internal void ForceTerminateIfNotFinished(string message = null)
        {
            var notification = Properties.None;
            lock (_synchronizationLock)
            {
                if (Result != null)
                    return; // Operation actually reached an end and finished

                // Status becomes DoneFailed; without a message the code is
                // ForceTerminated, otherwise ForceTerminatedWithMessage.
                notification |= SetStatus(FirmwareUpdateTaskStatus.DoneFailed);
                notification |= SetError(string.IsNullOrEmpty(message) ? ErrorCodeValue.ForceTerminated : ErrorCodeValue.ForceTerminatedWithMessage, message);
            }

            if (notification != Properties.None)
                NotifyPropertiesChanged(notification);
        }


        private Properties SetProgress(double? value)
        {
            lock (_synchronizationLock)
            {
                // A null value switches to indeterminate progress. For example, going from null to
                // 40 raises both Progress and IsProgressIndeterminate, while going from 40 to 60
                // raises only Progress.
                if (value == _progress)
                    return Properties.None;
                var oldIndeterminate = _progress == null;
                _progress = value;
                return oldIndeterminate != (_progress == null) ? Properties.Progress | Properties.IsProgressIndeterminate : Properties.Progress;
            }
        }

        private Properties SetStatus(FirmwareUpdateTaskStatus value)
        {
            lock (_synchronizationLock)
            {
                if (value == Status)
                    return Properties.None;
                Status = value;
                return Properties.Status;
            }
        }

        /// <summary>
        /// The list is replaced rather than appended; an empty input yields Properties.None even if
        /// earlier warnings were cleared.
        /// </summary>
        private Properties SetWarnings(IEnumerable<string> warningMessages)
        {
            var updatedProperties = Properties.None;
            lock (_synchronizationLock)
            {
                _warningMessages.Clear();
                foreach (var warningMessage in warningMessages)
                {
                    _warningMessages.Add(warningMessage);
                    updatedProperties |= Properties.WarningMessage;
                }

                return updatedProperties;
            }
        }

        private Properties SetError(ErrorCodeValue errorCode, string errorMessage)
        {
            lock (_synchronizationLock)
            {
                // If the error code is unchanged, the new message is dropped too.
                if (ErrorCode == errorCode)
                    return Properties.None;
                ErrorCode = errorCode;
                // Null and empty messages count as equal, so switching between them raises no
                // ErrorMessage notification.
                var notifyError = string.CompareOrdinal(errorMessage ?? string.Empty, ErrorMessage ?? string.Empty) != 0;
                ErrorMessage = errorMessage;

                return notifyError ? Properties.ErrorMessage | Properties.ErrorCode : Properties.ErrorCode;
            }
        }


        private void NotifyPropertiesChanged(Properties updatedProperties)
        {
            for (var i = 0; i < PropertiesMap.Length; ++i)
            {
                var property = PropertiesMap[i].Property;
                // A property is notified only if its whole bit is set in the mask.
                if ((updatedProperties & property) == property)
                    OnPropertyChanged(PropertiesMap[i].PropertyName);
            }
        }
    }
}
