using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <summary>
    /// The awaitable ToArrayAsync that the API gateway command service calls on the lists it has
    /// gathered: the copy is made at once, unless the operation has been cancelled.
    /// </summary>
    internal static class AsyncEnumerableExtensions
    {
        public static Task<T[]> ToArrayAsync<T>(this IEnumerable<T> source, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(source.ToArray());
        }
    }
}
