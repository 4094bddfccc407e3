/*
 * Exception that carries two Guids, an item id and a host id, which only its constructor sets; the
 * message is the base default.
 */
using System;

namespace VideoOS.RemoteClient.GisMapData.Common.Exceptions
{
    public class UnknowMapItemHostException : Exception
    {
        public Guid ItemId { get; private set; }

        public Guid HostId { get; private set; }

        public UnknowMapItemHostException(Guid itemId, Guid hostId) : base()
        {
            ItemId = itemId;
            HostId = hostId;
        }
    }
}
