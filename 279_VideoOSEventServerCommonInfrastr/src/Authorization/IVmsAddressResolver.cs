namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Resolves VMS owned addresses.
    /// </summary>
    public interface IVmsAddressResolver : IDisposable
    {
        /// <summary>
        /// The management server address this resolver queries. The IDP address is looked up from
        /// it.
        /// </summary>
        Uri ManagementServerAddress { get; }

        /// <summary>
        /// Resolves the address of the Identity Provider.
        /// </summary>
        /// <param name="millisecondsTimeOut">The amount of time, in milliseconds, to wait before timing out, or -1 to wait indefinitely.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns><see cref="Task{Uri}"/>Task object representing the asynchronous operation. The task's result contains the IDP address.</returns>
        Task<Uri> ResolveIdpAddressAsync(int millisecondsTimeOut, CancellationToken cancellationToken);
    }
}
