/*
 * Carries a server's answer to a heartbeat: the acknowledged timestamp, a result code, a
 * heartbeat-only flag, an interval and two lists of device ids. The lists are created in the
 * constructor and exposed only as references, so callers add to them in place. Equals and
 * GetHashCode compare and hash every member by content, with the lists taken in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class HeartbeatResponse
    {
        private readonly List<Guid> _unregisteredDevices;
        private readonly List<Guid> _unrecognizedDevices;

        public DateTime AcknowledgedTimestamp { get; set; }
        public HeartbeatResult HeartbeatResult { get; set; }
        public bool HeartbeatOnly { get; set; }
        public int HeartbeatInterval { get; set; }
        public List<Guid> UnregisteredDevices => _unregisteredDevices;

        public List<Guid> UnrecognizedDevices => _unrecognizedDevices;

        public HeartbeatResponse()
        {
            HeartbeatOnly = false;
            HeartbeatInterval = 0;

            _unregisteredDevices = new List<Guid>();
            _unrecognizedDevices = new List<Guid>();
        }

        public override bool Equals(object other)
        {
            var obj = other as HeartbeatResponse;

            if (obj == null)
            {
                return false;
            }

            // Device lists must match in the same order; the same ids in a different order make
            // the responses unequal.
            return AcknowledgedTimestamp.Equals(obj.AcknowledgedTimestamp) && HeartbeatResult == obj.HeartbeatResult &&
                   UnregisteredDevices.SequenceEqual(obj.UnregisteredDevices) && UnrecognizedDevices.SequenceEqual(obj.UnrecognizedDevices) &&
                   HeartbeatOnly == obj.HeartbeatOnly && HeartbeatInterval == obj.HeartbeatInterval;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the lists' contents in order, matching how Equals compares them.
                var hashCode = _unregisteredDevices != null ? _unregisteredDevices.Aggregate(0, (h, g) => unchecked((h*397) ^ g.GetHashCode())) : 0;
                hashCode = (hashCode*397) ^ (_unrecognizedDevices != null ? _unrecognizedDevices.Aggregate(0, (h, g) => unchecked((h*397) ^ g.GetHashCode())) : 0);
                hashCode = (hashCode*397) ^ AcknowledgedTimestamp.GetHashCode();
                // The result is cast to its underlying integer so its numeric value is mixed in
                // directly.
                hashCode = (hashCode*397) ^ (int) HeartbeatResult;
                hashCode = (hashCode*397) ^ (HeartbeatOnly ? 1 : 0);
                hashCode = (hashCode*397) ^ HeartbeatInterval;
                return hashCode;
            }
        }
    }
}
