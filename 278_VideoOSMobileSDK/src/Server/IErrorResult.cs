using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// If a result returned by the server is indicating an error (Command.IsError is true) it can also have
    /// one or more of the following properties; Result, ErrorMessage and ErrorCode. This interface is used to
    /// retrieve these properties.  
    /// </summary>
    public interface IErrorResult
    {
        /// <summary>
        /// Access to Result information conitaining common codes for Successful, Failed, etc.
        /// </summary>
        Command.CommandResultTypes Result { get; }

        /// <summary>
        /// If error this is an explanation of the error condition.
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// If error this is the code of the error condition.
        /// </summary>
        ErrorCodes ErrorCode { get; }
    }
}
