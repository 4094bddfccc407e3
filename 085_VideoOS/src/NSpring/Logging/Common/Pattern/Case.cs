namespace NSpring.Logging.Common.Pattern {

  /// <summary>
  /// Represents the case of the evaluated item
  /// </summary>

  internal enum Case {

    /// <summary>
    /// Represents lower case
    /// </summary>

    Lower,

    /// <summary>
    /// Represents upper case
    /// </summary>

    Upper,

    /// <summary>
    /// Represents the default case
    /// </summary>

    Default
  }
}
