namespace NSpring.Logging.Exceptions {

  /// <summary>
  /// Represents a handler for logging exceptions
  /// </summary>

  internal interface IExceptionHandler {

    /// <summary>
    /// Handles a logging exception from the logger
    /// </summary>
    /// <param name="exception">The logging exception to be handled</param>

    void Handle(LoggerException exception);

    /// <summary>
    /// Opens the logging exception handler
    /// </summary>

    void Open();

    /// <summary>
    /// Closes the logging exception handler
    /// </summary>

    void Close();
  }
}
