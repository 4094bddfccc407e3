using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The disk quota of a server's file storage (the management server's, 059, and the recorder's, 221): every storage entry (consumer) reports the size
    /// it needs, and a size that would take the sum of all consumers past the limit is refused and
    /// leaves that consumer's usage as it was.
    /// </summary>
    public sealed class ServerFileStorageQuota : IServerFileStorageQuota
    {
        private readonly ulong _limit;
        private readonly Dictionary<Guid, ulong> _usage = new Dictionary<Guid, ulong>();
        private ulong _total;

        public ServerFileStorageQuota(ulong limit)
        {
            _limit = limit;
        }

        public bool Update(Guid consumerId, ulong consumerUsage)
        {
            lock (_usage)
            {
                _usage.TryGetValue(consumerId, out ulong current);
                ulong total = _total - current + consumerUsage;
                if (total > _limit)
                {
                    return false;
                }
                _usage[consumerId] = consumerUsage;
                _total = total;
                return true;
            }
        }

        public void Free(Guid consumerId)
        {
            lock (_usage)
            {
                if (_usage.TryGetValue(consumerId, out ulong current))
                {
                    _usage.Remove(consumerId);
                    _total -= current;
                }
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} bytes", _limit);
        }
    }
}
