/*
 * Shorthands for ConfigureAwait(false), so code awaiting the returned awaitable resumes without
 * the captured synchronization context. Overloads cover plain tasks, tasks with any result, and
 * tasks with an int result.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Extensions
{
    public static class TaskExtensions
    {
        public static ConfiguredTaskAwaitable IgnoreContext(this Task task)
        {
            return task.ConfigureAwait(false);
        }

        public static ConfiguredTaskAwaitable<TResult> IgnoreContext<TResult>(this Task<TResult> task)
        {
            return task.ConfigureAwait(false);
        }

        public static ConfiguredTaskAwaitable<int> IgnoreContext<TResult>(this Task<int> task)
        {
            return task.ConfigureAwait(false);
        }
    }
}
