namespace VideoOS.UI.Common.WPF.Frontpage;

/// <summary>
/// Determines whether the login display flow should be terminated (in case of an error) or completed(in case of success).
/// </summary>
public enum ResultType
{
    /// <summary>
    /// Success
    /// </summary>
    Success,

    /// <summary>
    /// Error
    /// </summary>
    Error,

    /// <summary>
    /// Selected project is password protected
    /// </summary>
    WrongProjectPassword,

    /// <summary>
    /// This means the login process is completed not successfully and further login attempts should not take place.  
    /// The caller (Initiator of the login process) shall raise the message ExitRequestedMessage to cointinue to exit the application.
    /// </summary>
    UnrecoverableError
}
