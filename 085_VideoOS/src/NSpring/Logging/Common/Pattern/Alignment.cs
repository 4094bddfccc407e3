namespace NSpring.Logging.Common.Pattern {

  /// <summary>
  /// Represents the alignment of the evaluated item
  /// </summary>

  internal enum Alignment {

    /// <summary>
    /// Represents center alignment of the evaluated item with the total width
    /// </summary>

    Center,

    /// <summary>
    /// Represents left alignment of the evaluated item with the total width
    /// </summary>

    Left,

    /// <summary>
    /// Represents right alignment of the evaluated item with the total width
    /// </summary>

    Right,

    /// <summary>
    /// Represents the default alignment
    /// </summary>

    Default
  }
}
