namespace NSpring.Logging.Common.Pattern {

  /// <summary>
  /// Represents a type of built-in context property
  /// </summary>

  internal enum ContextPropertyType {

    /// <summary>
    /// Represents the application name
    /// </summary>

    ApplicationName,

    /// <summary>
    /// Represents the system name
    /// </summary>

    SystemName,

    /// <summary>
    /// Represents the user name
    /// </summary>

    UserName,

    /// <summary>
    /// Represents the id of the thread
    /// </summary>

    ThreadId,

    /// <summary>
    /// Represents the name of the thread
    /// </summary>

    ThreadName,

    /// <summary>
    /// Represents the priority of the thread
    /// </summary>

    ThreadPriority,

    /// <summary>
    /// Represents any context property
    /// </summary>

    Property
  }
}
