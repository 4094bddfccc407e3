using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.Errors;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Data from <see cref="ErrorResultEventArgs"/>
    /// </summary>
    public interface IErrorResult
    {
        /// <summary>
        /// Type of command
        /// </summary>
        Command.CommandResultTypes Result { get; }

        /// <summary>
        /// Error message text
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Error code
        /// </summary>
        ErrorCodes ErrorCode { get; }
    }
}
