using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the speaker handler classes (only used by those Hardware-devices that support outgoing audio)
    /// </summary>
    internal sealed partial class SpeakerHandler : ISpeakerHandler
    {
        #region Private fields
        /// <summary>
        /// All reservation fields are read and written only while holding the lock on the owning
        /// Device, so the speaker and other handlers of that device share one lock.
        /// </summary>
        private Device _device;
        private Guid _reservationId;
        private string _userSid;
        private int _priority;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SpeakerHandler class.
        /// </summary>
        /// <param name="device">
        /// The Device that this SpeakerHandler belongs to
        /// </param>
        public SpeakerHandler(Device device)
        {
            _device = device;
            // Guid.Empty marks "no reservation"; any non-empty id means the speaker is held.
            _reservationId = Guid.Empty;
            _userSid = string.Empty;
            _priority = 0;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Attempt to reserve the use of the speaker. 
        /// </summary>
        /// <param name="reservationId">
        /// A unique identification reserving usage of the speaker
        /// </param>
        /// <param name="userSid">
        /// The user who wants to reserve the use of the speaker
        /// </param>
        /// <param name="priority">
        /// The position of the user in 'speaker-queue'
        /// </param>
        /// <returns>
        /// True if the speaker is reserved for speaking by to the defined user and Recorder Server
        /// </returns>
        public bool ReserveReservation(Guid reservationId, string userSid, int priority)
        {
            // Locks on the Device itself, so a reservation change cannot interleave with other
            // work locked on the same device.
            lock (_device)
            {
                if (_reservationId != Guid.Empty)
                {
                    // An existing holder is displaced when the same user asks again (SID compared
                    // case-insensitively) or when the new priority is strictly higher; an equal
                    // priority from another user does not displace.
                    if (string.Equals(_userSid, userSid, StringComparison.OrdinalIgnoreCase) || priority > _priority)
                    {
                        // Forced release flushes pipelines with false, unlike a normal release.
                        ForceReleaseReservation();
                    }
                }

                // After a possible release, the reservation succeeds only if the slot is now free;
                // a lower or equal priority from another user gets false.
                bool returnValue = _reservationId == Guid.Empty;
                if (returnValue)
                {
                    _reservationId = reservationId;
                    _userSid = userSid;
                    _priority = priority;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Releases the reservation of the Speaker-device identified by 'reservationId'.
        /// </summary>
        /// <param name="reservationId">
        /// Identification of the reservation to be released
        /// </param>
        public void ReleaseReservation(Guid reservationId)
        {
            lock (_device)
            {
                // A release with a stale or unknown id is ignored, so an old holder cannot drop a
                // newer reservation.
                if (_reservationId == reservationId)
                {
                    ClearReservation(false);
                }
            }
        }


        /// <summary>
        /// Forcefully releases the currently active reservation.
        /// </summary>
        internal void ForceReleaseReservation()
        {
            lock (_device)
            {
                ClearReservation(true);
            }
        }

        /// <summary>
        /// Callers must hold the device lock. The flag passed to FlushPipelines is the inverse of
        /// forcedRelease: true for a normal release, false for a forced one.
        /// </summary>
        private void ClearReservation(bool forcedRelease)
        {
            _reservationId = Guid.Empty;
            _userSid = string.Empty;
            _priority = 0;
            _device.MediaStreamHandler.FlushPipelines(!forcedRelease);
        }

        /// <summary>
        /// Sends an audio frame to the Speaker-device identified by 'reservationId'.
        /// </summary>
        /// <param name="reservationId">
        /// Identification of the reservation to which the frame belongs
        /// </param>
        /// <param name="frame">
        /// The actual frame
        /// </param>
        /// <returns>
        /// The result of sending the frame, e.g. 'Ok' if the frame was successfully sent.
        /// </returns>
        public SpeakResult SendFrame(Guid reservationId, byte[] frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException(nameof(frame));
            }

            // Wraps the caller's array for the duration of the send only; the buffer is disposed
            // once the overload returns.
            using (ReadOnlySharedBuffer buffer = new ReadOnlySharedBuffer(frame))
            {
                return SendFrame(reservationId, buffer);
            }
        }
        #endregion
    }
}
