using System;
using System.Collections.Generic;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Mvvm.Sort;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    /// <summary>
    /// ViewModel (for MVVM) representing a data object for a move operation.
    /// </summary>
    /// <seealso cref="VideoOS.Administration.WpfControls.Mvvm.NotifyPropertyChangedBase" />
    public class MoveOperationViewModel : NotifyPropertyChangedBase
    {
        #region Notify Properties / Fields

        #region Public property fields

        /// <summary>
        /// Name of the property 'Status'
        /// </summary>
        public const string PropertyStatus = "Status";

        /// <summary>
        /// Name of the property 'Progress'
        /// </summary>
        public const string PropertyProgress = "Progress";

        /// <summary>
        /// Name of the property 'IsProgressIndeterminate'
        /// </summary>
        public const string PropertyIsProgressIndeterminate = "IsProgressIndeterminate";

        /// <summary>
        /// Name of the property 'ErrorMessage'
        /// </summary>
        public const string PropertyErrorMessage = "ErrorMessage";

        /// <summary>
        /// Name of the property 'ErrorCode'
        /// </summary>
        public const string PropertyErrorCode = "ErrorCode";

        /// <summary>
        /// Name of the property 'HardwareName'
        /// </summary>
        public const string PropertyHardwareName = "HardwareName";

        /// <summary>
        /// Name of the property 'HardwareId'
        /// </summary>
        public const string PropertyHardwareId = "HardwareId";

        /// <summary>
        /// Name of the property 'HardwareSortName'
        /// </summary>
        public const string PropertyHardwareSortName = "HardwareSortName";

        #endregion

        /// <summary>
        /// Pairs a change flag with the property name that is raised for it.
        /// </summary>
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
        /// Each member is a separate bit, so setters can OR their changes together and the caller
        /// raises all events once, after the lock.
        /// </summary>
        [Flags]
        private enum Properties
        {
            None = 0,

            Status = 1,
            Progress = 2,
            IsProgressIndeterminate = 4,
            ErrorMessage = 8,
            ErrorCode = 16,
            WarningMessage = 32
        }

        /// <summary>
        /// Events are raised in the order of this array.
        /// </summary>
        private static readonly PropertyAndName[] PropertiesMap =
        {
            new PropertyAndName(Properties.Status, PropertyStatus),
            new PropertyAndName(Properties.Progress, PropertyProgress),
            new PropertyAndName(Properties.IsProgressIndeterminate, PropertyIsProgressIndeterminate),
            new PropertyAndName(Properties.ErrorCode, PropertyErrorCode),
            new PropertyAndName(Properties.ErrorMessage, PropertyErrorMessage),
            new PropertyAndName(Properties.WarningMessage, "Warnings")
        };

        #endregion

        #region Data members

        /// <summary>
        /// Guards status, progress, error and result. The Set* helpers lock it again while already
        /// holding it, which works because Monitor locks are reentrant.
        /// </summary>
        private readonly object m_synchronizationLock = new object();
        private readonly MoveOperation m_operation;

        private string m_errorMessage = string.Empty;
        private List<string> m_warningMessages = new List<string>();

        private ErrorCodeValue m_errorCode;
        /// <summary>
        /// Null means progress is unknown. Progress then reads 0 and IsProgressIndeterminate reads
        /// true.
        /// </summary>
        private double? m_progress;
        private MoveTaskStatus m_status;

        private readonly SmartSortString m_hardwareSortName;

        #endregion

        /// <summary>
        /// Result stays null until the operation finishes. An empty hardware name is rejected the
        /// same way as a null one.
        /// </summary>
        internal MoveOperationViewModel(MoveOperation operation, string hardwareName)
        {
            Result = null;

            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            if (string.IsNullOrEmpty(hardwareName))
            {
                throw new ArgumentNullException("hardwareName");
            }

            m_operation = operation;
            m_hardwareSortName = new SmartSortString(hardwareName);
        }

        #region Properties

        /// <summary>
        /// Gets the operation.
        /// </summary>
        /// <value>
        /// The operation.
        /// </value>
        internal MoveOperation Operation
        {
            get { return m_operation; }
        }

        /// <summary>
        /// Gets the name of the hardware.
        /// </summary>
        /// <value>
        /// The name of the hardware.
        /// </value>
        public string HardwareName
        {
            get { return m_hardwareSortName.ToString(); }
        }

        /// <summary>
        /// Gets the sortable hardware name.
        /// </summary>
        /// <value>
        /// The sortable hardware name.
        /// </value>
        public SmartSortString HardwareSortName
        {
            get { return m_hardwareSortName; }
        }

        /// <summary>
        /// Gets the hardware id.
        /// </summary>
        /// <value>
        /// The hardware id.
        /// </value>
        public System.Guid HardwareId
        {
            get { return m_operation.HardwareId; }
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        internal MoveOperationResult Result { get; private set; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public MoveTaskStatus Status
        {
            get { return m_status; }
        }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        /// <value>
        /// The progress.
        /// </value>
        public double Progress
        {
            get { return m_progress ?? 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is progress indeterminate.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is progress indeterminate; otherwise, <c>false</c>.
        /// </value>
        public bool IsProgressIndeterminate
        {
            get { return !m_progress.HasValue; }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }

        public IEnumerable<string> Warnings
        {
            get { return m_warningMessages; }
        }
        #endregion

        #region Data retrieval

        /// <summary>
        /// Updates the progress.
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <returns>true if the progress changed.</returns>
        internal bool UpdateProgress(MoveOperationProgressInfo progress)
        {
            if (progress == null)
            {
                throw new ArgumentNullException("progress");
            }

            // The progress must refer to this exact operation instance; the check compares
            // references, not values.
            if (!ReferenceEquals(progress.Operation, m_operation))
            {
                throw new ArgumentException("Operation mismatch");
            }

            Properties updatedProperties = Properties.None;
            // Once a result is set, later progress reports are ignored, so they cannot overwrite
            // the final status or progress.
            lock (m_synchronizationLock)
            {
                if (Result != null)
                {
                    return false;
                }
                // Status is MovingHardware only while CurrentOperation contains the MoveHardware bit;
                // any other step reports Pending.
                updatedProperties |= SetStatus((progress.CurrentOperation & MoveOperations.MoveHardware) == MoveOperations.MoveHardware ? MoveTaskStatus.MovingHardware : MoveTaskStatus.Pending);
                updatedProperties |= SetProgress(progress.ProgressValue);
            }

            // Events are raised after the lock is released, so handlers never run while it is
            // held.
            if (updatedProperties == Properties.None)
            {
                return false;
            }

            NotifyPropertiesChanged(updatedProperties);
            return true;
        }

        /// <summary>
        /// Sets the result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns>true if the property status changed.</returns>
        /// <exception cref="System.ArgumentNullException">result</exception>
        /// <exception cref="System.ArgumentException">Operation mismatch</exception>
        internal bool SetResult(MoveOperationResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            if (!ReferenceEquals(result.Operation, m_operation))
            {
                throw new ArgumentException("Operation mismatch");
            }

            Properties updatedProperties = Properties.None;
            lock (m_synchronizationLock)
            {
                // A result can be set only once; a second call throws.
                if (Result != null)
                {
                    throw new InvalidOperationException();
                }
                Result = result;

                // Progress is forced to 100 on completion, which also turns off indeterminate mode
                // if no progress was ever reported.
                updatedProperties |= SetProgress(100);
                if (Result.Success)
                {
                    // Warnings are copied only for a success that has at least one warning. A
                    // failure stores its description under ReportedError.
                    if (Result.Warnings.Count == 0)
                    {
                        updatedProperties |= SetStatus(MoveTaskStatus.DoneOk);
                    }
                    else
                    {
                        updatedProperties |= SetStatus(MoveTaskStatus.DoneWithWarnings);
                        updatedProperties |= SetWarnings(Result.Warnings);
                    }
                }
                else
                {
                    updatedProperties |= SetStatus(MoveTaskStatus.DoneFailed);
                    updatedProperties |= SetError(ErrorCodeValue.ReportedError, Result.ErrorDescription);
                }
            }

            if (updatedProperties == Properties.None)
            {
                return false;
            }

            NotifyPropertiesChanged(updatedProperties);
            return true;
        }

        /// <summary>
        /// Forces termination (if required) of the move operation in the moment of orchestrator termination
        /// </summary>
        internal void ForceTerminateIfNotFinished(string message = null)
        {
            // Does nothing once a result exists. Otherwise it records the error but leaves Status
            // and Result unchanged, so a later SetResult is still accepted.
            Properties updatedProperties = Properties.None;
            lock (m_synchronizationLock)
            {
                if (Result != null)
                {
                    //Operation already finished - so no need to change state
                    return;
                }

                // A null or empty message selects ForceTerminated; any text selects
                // ForceTerminatedWithMessage.
                updatedProperties |= SetError(string.IsNullOrEmpty(message) ? ErrorCodeValue.ForceTerminated : ErrorCodeValue.ForceTerminatedWithMessage, message);
            }

            if (updatedProperties != Properties.None)
            {
                NotifyPropertiesChanged(updatedProperties);
            }
        }

        /// <summary>
        /// Sets the progress.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private Properties SetProgress(double? value)
        {
            lock (m_synchronizationLock)
            {
                // Nullable comparison: null equals null, so repeated unknown progress reports no
                // change.
                if (value == m_progress)
                {
                    return Properties.None;
                }

                // Example: null to 42 reports both Progress and IsProgressIndeterminate, while 42
                // to 50 reports only Progress.
                bool oldValue = m_progress.HasValue;
                m_progress = value;
                return oldValue != m_progress.HasValue ? (Properties.Progress | Properties.IsProgressIndeterminate) : Properties.Progress;
            }
        }

        /// <summary>
        /// Sets the status.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private Properties SetStatus(MoveTaskStatus value)
        {
            lock (m_synchronizationLock)
            {
                if (value == m_status)
                {
                    return Properties.None;
                }
                m_status = value;
                return Properties.Status;
            }
        }

        //Setting warnings
        private Properties SetWarnings(IEnumerable<string> warningMessages)
        {
            // The list is always replaced. The flag is set only if at least one message was added,
            // so empty input clears the list without reporting a change.
            Properties result = Properties.None;

            lock (m_synchronizationLock)
            {
                m_warningMessages.Clear();
                foreach (string message in warningMessages)
                {
                    m_warningMessages.Add(message);
                    result |= Properties.WarningMessage;
                }

                return result;
            }
        }
        /// <summary>
        /// Sets the error.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private Properties SetError(ErrorCodeValue errorCode, string errorMessage)
        {
            lock (m_synchronizationLock)
            {
                // A repeated code returns early, so the stored message stays as it was even if the
                // new text differs.
                if (m_errorCode == errorCode)
                {
                    return Properties.None;
                }

                m_errorCode = errorCode;

                // Null and empty text compare as equal, so switching between them raises no
                // ErrorMessage event. The message itself is stored as given and may become null.
                bool updateMessage = (string.CompareOrdinal(errorMessage ?? string.Empty, m_errorMessage ?? string.Empty) != 0);

                m_errorMessage = errorMessage;

                return updateMessage ? (Properties.ErrorCode | Properties.ErrorMessage) : Properties.ErrorCode;
            }
        }

        /// <summary>
        /// Notifies the properties that were updated.
        /// </summary>
        /// <param name="updatedProperties">The updated properties.</param>
        private void NotifyPropertiesChanged(Properties updatedProperties)
        {
            // An entry matches only if all of its bits are set; every entry is a single bit.
            for (int i = 0; i < PropertiesMap.Length; i++)
            {
                Properties property = PropertiesMap[i].Property;
                if ((updatedProperties & property) == property)
                {
                    OnPropertyChanged(PropertiesMap[i].PropertyName);
                }
            }
        }

        #endregion

        public ErrorCodeValue ErrorCode
        {
            get { return m_errorCode; }
        }

        #region Nested type: ErrorCodeValue

        /// <summary>
        /// None is the default value of m_errorCode until an error is recorded.
        /// </summary>
        public enum ErrorCodeValue
        {
            None = 0,
            ReportedError,
            ForceTerminated,
            ForceTerminatedWithMessage,
            GeneralFailure
        }
        #endregion
    }
}
