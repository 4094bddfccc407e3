using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides disk quota management for <see cref="IServerFileStorage"/> implementations.
    /// </summary>
    public interface IServerFileStorageQuota
    {
        /// <summary>
        /// Attempts to update a consumer with new usage.
        /// </summary>
        /// <param name="consumerId">Consumer Id.</param>
        /// <param name="consumerUsage">New consumer usage in number of bytes.</param>
        /// <returns>True is usage was successfully updated.</returns>
        bool Update(Guid consumerId, ulong consumerUsage);

        /// <summary>
        /// Will inform quota management that a consumer's usage will be updated in future, but still must give back its quota allowance.
        /// </summary>
        /// <param name="consumerId">Consumer Id.</param>
        void Free(Guid consumerId);
    }
}
