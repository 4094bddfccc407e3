using System;

using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface ITwoStepVerificationSync
    {
        /// <summary>
        /// Command for requesting second step verification code.
        /// </summary>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse RequestSecondStepVerificationCode(TimeSpan timeout);

        /// <summary>
        /// Command for verifying second step verification code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse VerifySecondStepVerificationCode(string code, TimeSpan timeout);
    }
}
