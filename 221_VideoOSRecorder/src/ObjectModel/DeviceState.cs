/*
 * Records an immutable snapshot of a device's status flags and IO state, stamped with the UTC time
 * of construction. IsIdentical compares two snapshots flag by flag, so callers can tell whether
 * anything beyond the timestamp changed between readings.
 */
using System;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Describes the state of a device
    /// </summary>
    internal sealed class DeviceState
    {
        public bool IsStarted { get; }
        public bool IsFeedStarted { get; }
        public bool IsEnabled { get; }
        public bool IsError { get; }
        public bool IsInOverflow { get; }
        public bool IsInWriteGopError { get; }
        public bool IsConnectionBroken { get; }
        public bool IsLicensed { get; }
        public bool IsInMotion { get; }
        public bool IsRecording { get; }
        public bool IsManualRecording { get; }
        public bool IsLiveRestricted { get; }
        public bool IsInDbRepair { get; }
        
        public IOState IOState { get; }

        /// <summary>
        /// Set once from DateTime.UtcNow in the constructor and left out of IsIdentical, so two
        /// snapshots taken seconds apart with the same flags still count as identical.
        /// </summary>
        public DateTime Time { get; }

        /// <summary>
        /// Parameter order differs from property order: isLicensed follows isError, and ioState
        /// comes before isInOverflow, so positional callers must follow this list rather than the
        /// property list.
        /// </summary>
        public DeviceState(
            bool isStarted,
            bool isFeedStarted,
            bool isEnabled,
            bool isError,
            bool isLicensed,
            bool isInMotion,
            bool isRecording,
            bool isConnectionBroken,
            IOState ioState,
            bool isInOverflow,
            bool isInWriteGopError,
            bool isInDBRepair,
            bool isManualRecording,
            bool isLiveRestricted)
        {
            Time = DateTime.UtcNow;

            IsStarted = isStarted;
            IsFeedStarted = isFeedStarted;
            IsEnabled = isEnabled;
            IsError = isError;
            IsLicensed = isLicensed;
            IsInMotion = isInMotion;
            IsRecording = isRecording;
            IsConnectionBroken = isConnectionBroken;
            IOState = ioState;
            IsInOverflow = isInOverflow;
            IsInWriteGopError = isInWriteGopError;
            IsInDbRepair = isInDBRepair;
            IsManualRecording = isManualRecording;
            IsLiveRestricted = isLiveRestricted;
        }

        /// <summary>
        /// Two references to the same snapshot, or two nulls, return true at once; exactly one null
        /// returns false. Otherwise every flag plus IOState must match, e.g. states differing only
        /// in IsInMotion give false.
        /// </summary>
        public static bool IsIdentical(DeviceState deviceStateA, DeviceState deviceStateB)
        {
            if (ReferenceEquals(deviceStateA, deviceStateB))
                return true;
            if (deviceStateA == null || deviceStateB == null)
                return false;
            // Stops at the first mismatch; a property added to the class must also be added here,
            // or two snapshots differing only in it will compare as identical.
            return deviceStateA.IsStarted == deviceStateB.IsStarted
                && deviceStateA.IsFeedStarted == deviceStateB.IsFeedStarted
                && deviceStateA.IsEnabled == deviceStateB.IsEnabled
                && deviceStateA.IsError == deviceStateB.IsError
                && deviceStateA.IsLicensed == deviceStateB.IsLicensed
                && deviceStateA.IsInMotion == deviceStateB.IsInMotion
                && deviceStateA.IsRecording == deviceStateB.IsRecording
                && deviceStateA.IsConnectionBroken == deviceStateB.IsConnectionBroken
                && deviceStateA.IOState == deviceStateB.IOState
                && deviceStateA.IsInOverflow == deviceStateB.IsInOverflow
                && deviceStateA.IsInWriteGopError == deviceStateB.IsInWriteGopError
                && deviceStateA.IsInDbRepair == deviceStateB.IsInDbRepair
                && deviceStateA.IsManualRecording == deviceStateB.IsManualRecording
                && deviceStateA.IsLiveRestricted == deviceStateB.IsLiveRestricted;
        }
    }
}
