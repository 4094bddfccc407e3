/*
 * Enumerable collection of Watch entries keyed by message type name, added or removed either by
 * name or by Watch.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.ServiceChannel
{
    public interface IWatchList : IEnumerable<Watch>
    {
        void Add(string messageTypeName);
        void Add(Watch watch);
        bool Remove(string messageTypeName);
        bool Remove(Watch watch);
        bool ContainsKey(string messageTypeName);
        int Count { get; }

        void Clear();
    }
}
