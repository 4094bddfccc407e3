// Stand-in for Microsoft.Threading.Tasks (Microsoft.Bcl.Async), which no registry serves: the TaskEx
// members that the door controller plug-in calls, each handed on to the framework's Task, which has
// done this work since .NET 4.5.
using System.Collections.Generic;
using Microsoft.Runtime.CompilerServices;

namespace System.Threading.Tasks
{
    /// <summary>Task helpers for code written against .NET 4.0.</summary>
    public static class TaskEx
    {
        /// <summary>An awaitable that continues the caller asynchronously.</summary>
        public static YieldAwaitable Yield()
        {
            return new YieldAwaitable();
        }

        public static Task WhenAll(params Task[] tasks)
        {
            return Task.WhenAll(tasks);
        }

        public static Task WhenAll(IEnumerable<Task> tasks)
        {
            return Task.WhenAll(tasks);
        }

        public static Task<Task> WhenAny(params Task[] tasks)
        {
            return Task.WhenAny(tasks);
        }

        public static Task Delay(int millisecondsDelay, CancellationToken cancellationToken)
        {
            return Task.Delay(millisecondsDelay, cancellationToken);
        }

        public static Task Delay(TimeSpan delay, CancellationToken cancellationToken)
        {
            return Task.Delay(delay, cancellationToken);
        }
    }
}

namespace Microsoft.Runtime.CompilerServices
{
    /// <summary>What <see cref="System.Threading.Tasks.TaskEx.Yield"/> returns: awaiting it continues the caller asynchronously.</summary>
    public struct YieldAwaitable
    {
        public System.Runtime.CompilerServices.YieldAwaitable.YieldAwaiter GetAwaiter()
        {
            return System.Threading.Tasks.Task.Yield().GetAwaiter();
        }
    }
}
