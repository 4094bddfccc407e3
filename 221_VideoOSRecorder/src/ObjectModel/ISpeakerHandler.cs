/*
 * Sends audio frames to a speaker under a reservation. The caller reserves with a user SID and a
 * priority, sends frames by reservation id, then releases the reservation.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface ISpeakerHandler
    {
        void ReleaseReservation(Guid reservationId);

        bool ReserveReservation(Guid reservationId, string userSid, int priority);

        bool EnsureConnected();

        SpeakResult SendFrame(Guid reservationId, byte[] frame);
    }
}
