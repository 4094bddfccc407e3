using System.Threading;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Data passed to a scheduled action.
    /// </summary>
    /// <typeparam name="T">Type of the input data.</typeparam>
    public interface IScheduledActionData<T>
    {
        /// <summary>
        /// The CancellationToken for the action.
        /// </summary>
        CancellationToken Token { get; set; }

        /// <summary>
        /// The input data for the action.
        /// </summary>
        T InputData { get; }
    }
}
