namespace NSpring.Logging.Common.Pattern {

  /// <summary>
  /// Represents the type of a token
  /// </summary>

  internal enum TokenType {

    /// <summary>
    /// Represents a text literal
    /// </summary>

    Text,

    /// <summary>
    /// Represents a separator literal
    /// </summary>

    Separator,

    /// <summary>
    /// Represents a context property element
    /// </summary>

    ContextProperty,

    /// <summary>
    /// Represents an event property element
    /// </summary>

    EventProperty,

    /// <summary>
    /// Represents an event element
    /// </summary>

    Event,

    /// <summary>
    /// Represents a message element
    /// </summary>

    Message,

    /// <summary>
    /// Represents a data element
    /// </summary>

    Data
  }
}
