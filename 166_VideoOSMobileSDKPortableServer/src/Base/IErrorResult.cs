using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{

    /// <summary>
    /// Interface for Error Result
    /// </summary>
    public interface IErrorResult
    {
        /// <summary>
        /// The result type of the result
        /// </summary>
        Command.CommandResultTypes Result { get; }

        /// <summary>
        /// Message of the result
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Error code
        /// </summary>
        ErrorCodes ErrorCode { get; }
    }
}
