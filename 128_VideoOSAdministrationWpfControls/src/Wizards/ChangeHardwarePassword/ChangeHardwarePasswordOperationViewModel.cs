/*
 * Tracks the live state of one hardware password change operation for display: status, progress,
 * error and warnings, all kept behind one lock. UpdateProgress feeds in intermediate reports until
 * SetResult records the final result. After that, UpdateProgress and ForceTerminateIfNotFinished
 * return without doing anything. Each update collects a flag set of changed properties through the
 * private Set methods while it holds the lock. It then raises PropertyChanged for those flags
 * through NotifyPropertiesChanged, after releasing the lock. The hardware name, model, address and
 * recording server are fixed at construction as SmartSortString values and exposed as plain
 * strings.
 */
using System;
using System.Collections.Generic;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Mvvm.Sort;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public class ChangeHardwarePasswordOperationViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// These name constants let callers compare against the names raised in PropertyChanged
        /// without writing string literals.
        /// </summary>
        public const string PropertyStatus = nameof(Status);
        public const string PropertyProgress = nameof(Progress);
        public const string PropertyIsProgressIndeterminate = nameof(IsProgressIndeterminate);
        public const string PropertyErrorMessage = nameof(ErrorMessage);
        public const string PropertyErrorCode = nameof(ErrorCode);

        public const string PropertyHardwareName = nameof(HardwareName);
        public const string PropertyHardwareId = nameof(HardwareId);
        public const string PropertyHardwareSortName = "HardwareSortName";
        public const string PropertyAddress = nameof(HardwareAddress);
        public const string PropertyRecordingServer = nameof(RecorderName);
        public const string PropertyModel = nameof(ModelName);

        /// <summary>
        /// Bit flags, so that several changed properties can be gathered with |= and raised
        /// together. Each flag maps to one property name in PropertiesMap.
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
            WarningMessage = 1 << 5
        }

        private readonly ChangeHardwarePasswordOperation m_operation;

        /// <summary>
        /// Guards every mutable field below. The private Set methods take it again while it is
        /// already held, which works because Monitor locks are reentrant on the same thread.
        /// </summary>
        private readonly object m_synchronizationLock = new object();

        private ErrorCodeValue m_errorCode;
        private string m_errorMessage = string.Empty;
        /// <summary>
        /// Null means progress is unknown. IsProgressIndeterminate then reads true and Progress
        /// reads 0.
        /// </summary>
        private double? m_progress;
        private ChangeHardwarePasswordTaskStatus m_status;
        private readonly List<string> m_warningMessages = new List<string>();
        private readonly SmartSortString m_hardwareSortName;
        private readonly SmartSortString m_hardwareSortModel;
        private readonly SmartSortString m_hardwareSortAddress;
        private readonly SmartSortString m_hardwareSortRecordingServer;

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

        /// <summary>
        /// Maps each flag to the name raised in PropertyChanged. NotifyPropertiesChanged walks this
        /// array in order, so Status is raised before Progress and ErrorCode before ErrorMessage.
        /// WarningMessage is raised under the name Warnings.
        /// </summary>
        private static readonly PropertyAndName[] PropertiesMap =
        {
            new PropertyAndName(Properties.Status, PropertyStatus),
            new PropertyAndName(Properties.Progress, PropertyProgress),
            new PropertyAndName(Properties.IsProgressIndeterminate, PropertyIsProgressIndeterminate),
            new PropertyAndName(Properties.ErrorCode, PropertyErrorCode),
            new PropertyAndName(Properties.ErrorMessage, PropertyErrorMessage),
            new PropertyAndName(Properties.WarningMessage, nameof(Warnings))
        };

        internal ChangeHardwarePasswordOperationViewModel(ChangeHardwarePasswordOperation operation, string hardwareName)
        {
            // Result stays null until SetResult is called. While it is null, UpdateProgress and
            // ForceTerminateIfNotFinished still act.
            Result = null;
            if (operation == null) throw new ArgumentNullException(nameof(operation));
            // An empty name is rejected with ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(hardwareName)) throw new ArgumentNullException(nameof(hardwareName));

            m_operation = operation;

            m_hardwareSortName = new SmartSortString(hardwareName);
            m_hardwareSortModel = new SmartSortString(operation.ModelName);
            m_hardwareSortAddress = new SmartSortString(operation.Address);
            m_hardwareSortRecordingServer = new SmartSortString(operation.RecordingServer);
        }

        internal ChangeHardwarePasswordOperation Operation => m_operation;

        public string HardwareName => m_hardwareSortName.ToString();

        public string ModelName => m_hardwareSortModel.ToString();

        public string HardwareAddress => m_hardwareSortAddress.ToString();

        public string RecorderName => m_hardwareSortRecordingServer.ToString();

        public Guid HardwareId => m_operation.HardwareId;

        internal ChangeHardwarePasswordOperationResult Result { get; private set; }

        public ChangeHardwarePasswordTaskStatus Status => m_status;

        public double Progress => m_progress ?? 0;

        public bool IsProgressIndeterminate => !m_progress.HasValue;

        public string ErrorMessage => m_errorMessage;

        public IEnumerable<string> Warnings => m_warningMessages;

        public ErrorCodeValue ErrorCode => m_errorCode;

        /// <summary>
        /// Updates progress
        /// </summary>
        /// <param name="progress"></param>
        /// <returns>true if there was a change, false if nothing was updated (no change, <see cref="Result"/> is not <c>null</c>, etc)</returns>
        internal bool UpdateProgress(ChangeHardwarePasswordOperationProgressInfo progress)
        {
            if (progress == null) throw new ArgumentNullException(nameof(progress));
            // The report must belong to this exact operation object; any other instance is
            // rejected, even one for the same hardware.
            if (!ReferenceEquals(progress.Operation, m_operation)) throw new ArgumentException("Operation mismatch");

            var changedProperties = Properties.None;
            lock (m_synchronizationLock)
            {
                // Once a final result is set, late progress reports are ignored so they cannot
                // overwrite the final status.
                if (Result != null) return false;
                // ChangingPassword only when all ChangeHardwarePassword bits are set in
                // CurrentOperation; any other combination leaves it Pending.
                changedProperties |= SetStatus((progress.CurrentOperation & ChangeHardwarePasswordOperations.ChangeHardwarePassword) == ChangeHardwarePasswordOperations.ChangeHardwarePassword ? ChangeHardwarePasswordTaskStatus.ChangingPassword : ChangeHardwarePasswordTaskStatus.Pending);

                changedProperties |= SetProgress(progress.ProgressValue);
            }

            if (changedProperties == Properties.None)
                return false; // Nothing to update

            // Notifications are raised only after the lock is released, so change handlers never
            // run while it is held.
            NotifyPropertiesChanged(changedProperties);
            return true;
        }

        internal bool SetResult(ChangeHardwarePasswordOperationResult result)
        {
            if (null == result) throw new ArgumentNullException(nameof(result));
            if (!ReferenceEquals(result.Operation, m_operation)) throw new ArgumentException("Operation mismatch");

            var changedProperties = Properties.None;
            lock (m_synchronizationLock)
            {
                // Result is stored without checking for an earlier one, so a second call replaces
                // it and recomputes the status.
                Result = result;

                // A finished operation always shows 100. Coming from null progress, this returns
                // Progress | IsProgressIndeterminate, so indeterminate progress clears.
                changedProperties |= SetProgress(100);
                if (Result.Success)
                {
                    // Success with no warnings gives DoneOk. Success with warnings gives
                    // DoneWithWarnings and copies the warnings, which raises Warnings.
                    if (0 == Result.Warnings.Count)
                        changedProperties |= SetStatus(ChangeHardwarePasswordTaskStatus.DoneOk);
                    else
                    {
                        changedProperties |= SetStatus(ChangeHardwarePasswordTaskStatus.DoneWithWarnings);
                        changedProperties |= SetWarnings(Result.Warnings);
                    }
                }
                else
                {
                    // Failure records ReportedError and uses the result's ErrorDescription as the
                    // error message.
                    changedProperties |= SetStatus(ChangeHardwarePasswordTaskStatus.DoneFailed);
                    changedProperties |= SetError(ErrorCodeValue.ReportedError, Result.ErrorDescription);
                }
            }

            if (changedProperties == Properties.None)
                return false; // Nothing to update

            NotifyPropertiesChanged(changedProperties);
            return true;
        }

        /// <summary>
        /// Interrupts if otherwise no operation has completed to termination of the current view model
        /// </summary>
        /// <param name="message">Display an overridden message or general <c>null</c> message if not specified</param>
        internal void ForceTerminateIfNotFinished(string message = null)
        {
            var changedProperties = Properties.None;
            lock (m_synchronizationLock)
            {
                if (Result != null) return;
                // Only the error code and message change here; Status and Result keep their
                // values. A null or empty message selects ForceTerminated; anything else selects
                // ForceTerminatedWithMessage.
                changedProperties |= SetError(string.IsNullOrEmpty(message) ? ErrorCodeValue.ForceTerminated : ErrorCodeValue.ForceTerminatedWithMessage, message);
            }

            if (changedProperties != Properties.None)
                NotifyPropertiesChanged(changedProperties);
        }


        private Properties SetProgress(double? value)
        {
            lock (m_synchronizationLock)
            {
                // Nullable comparison: null equals null, so repeating an unknown progress reports
                // no change.
                if (value == m_progress) return Properties.None;
                var oldIsIndeterminate = !m_progress.HasValue;
                m_progress = value;
                // IsProgressIndeterminate is flagged only when the value crosses between null and
                // a number. Example: null to 40 returns Progress | IsProgressIndeterminate, while
                // 40 to 60 returns Progress alone.
                return oldIsIndeterminate == !m_progress.HasValue ? Properties.Progress : Properties.Progress | Properties.IsProgressIndeterminate;
            }
        }

        private Properties SetStatus(ChangeHardwarePasswordTaskStatus value)
        {
            lock (m_synchronizationLock)
            {
                if (value == m_status) return Properties.None;
                m_status = value;
                return Properties.Status;
            }
        }

        private Properties SetWarnings(IEnumerable<string> warningMessages)
        {
            var properties = Properties.None;
            lock (m_synchronizationLock)
            {
                // The list is replaced outright. The flag is returned only if at least one message
                // was added, so an empty input clears the list without raising a notification.
                m_warningMessages.Clear();
                foreach (var warningMessage in warningMessages)
                {
                    m_warningMessages.Add(warningMessage);
                    properties |= Properties.WarningMessage;
                }
                return properties;
            }
        }

        private Properties SetError(ErrorCodeValue errorCode, string errorMessage)
        {
            lock (m_synchronizationLock)
            {
                // Change detection is keyed on the error code. If the code is unchanged, the
                // message is left as it is and nothing is reported.
                if (m_errorCode == errorCode) return Properties.None;
                m_errorCode = errorCode;

                // Null and empty compare as equal here, so switching between them does not raise
                // ErrorMessage.
                var messageHasChanged = string.CompareOrdinal(errorMessage ?? string.Empty, m_errorMessage ?? string.Empty) != 0;
                m_errorMessage = errorMessage;
                return messageHasChanged ? Properties.ErrorCode | Properties.ErrorMessage : Properties.ErrorCode;
            }
        }

        private void NotifyPropertiesChanged(Properties updatedProperties)
        {
            for (int mapIndex = 0; mapIndex < PropertiesMap.Length; mapIndex++)
            {
                var property = PropertiesMap[mapIndex].Property;
                // A name is raised when its bit is present in updatedProperties; each map entry
                // holds a single bit.
                if ((updatedProperties & property) == property)
                    OnPropertyChanged(PropertiesMap[mapIndex].PropertyName);
            }
        }

        /// <summary>
        /// None is the value before any error. ReportedError comes from a failed result, and the
        /// two ForceTerminated values come from ForceTerminateIfNotFinished.
        /// </summary>
        public enum ErrorCodeValue
        {
            None,

            ReportedError,

            ForceTerminated,

            ForceTerminatedWithMessage,

            GeneralFailure
        }
    }
}
