/*
 * Stores CUDA messages: event batches and single state updates arrive through synchronous and
 * asynchronous variants, event messages sit in a concurrent dictionary from wrapper to integer,
 * GetMessagesToSend returns a list, and SetTimeInterval takes a TimeSpan.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.CUDAPlugin.MessageHandlers
{

    public interface ICudaData
    {
        void UpdateEvents(IList<IMessageWrapper> message);

        void UpdateState(IMessageWrapper message);

        Task UpdateEventsAsync(IEnumerable<IMessageWrapper> message);

        Task UpdateStateAsync(IMessageWrapper message);

        ConcurrentDictionary<IMessageWrapper, int> EventMessages { get; }

        Task<List<IMessageWrapper>> GetMessagesToSend();

        Task SetTimeInterval(System.TimeSpan interval);
    }
}
