using System;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the state of a Hardware within the Media Database events log. 
    /// </summary>
    internal sealed class HardwareState
    {
        #region Public Constructors

        public bool Enabled { get; private set; }
        public bool IsStarted { get; private set; }
        public bool IsInError { get; private set; }
        public bool IsLicensed { get; private set; }
        public bool IsConnectionBroken { get; private set; }
        public DateTime Time { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareState"/> class.
        /// </summary>
        public HardwareState(bool enabled, bool started, bool error, bool licensed, bool connectionBroken)
        {
            // The capture time in UTC is not part of IsIdentical.
            Time = DateTime.UtcNow;
            Enabled = enabled;
            IsStarted = started;
            IsInError = error;
            IsLicensed = licensed;
            IsConnectionBroken = connectionBroken;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareState"/> class.
        /// </summary>
        public HardwareState(Hardware hardware)
            : this(hardware.Enabled, hardware.IsStarted, hardware.IsInError, hardware.IsLicensed, hardware.IsConnectionBroken)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a boolean value indicating whether two HardwareState instances are identical.
        /// </summary>
        /// <returns>True if the two instances are identical, otherwise false</returns>
        public static bool IsIdentical(HardwareState hardwareStateA, HardwareState hardwareStateB)
        {
            // Two nulls count as identical; exactly one null does not.
            if (object.ReferenceEquals(hardwareStateA, hardwareStateB))
            {
                return true;
            }

            if (hardwareStateA == null || hardwareStateB == null)
            {
                return false;
            }

            // Compares the five flags only; Time is ignored.
            return
                hardwareStateA.Enabled == hardwareStateB.Enabled &&
                hardwareStateA.IsStarted == hardwareStateB.IsStarted &&
                hardwareStateA.IsInError == hardwareStateB.IsInError &&
                hardwareStateA.IsLicensed == hardwareStateB.IsLicensed &&
                hardwareStateA.IsConnectionBroken == hardwareStateB.IsConnectionBroken;
        }
        #endregion
    }
}
