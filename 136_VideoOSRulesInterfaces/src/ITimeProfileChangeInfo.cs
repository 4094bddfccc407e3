using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Notification of a time profile that has gone from active to inactive or back.
    /// </summary>
    public interface ITimeProfileChangeInfo
    {
        /// <summary>
        /// TimeProfile Id
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// New time profile state.
        /// </summary>
        TimeProfileState TimeProfileState { get; }
    }
}
