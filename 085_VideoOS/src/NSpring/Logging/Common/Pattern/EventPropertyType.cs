namespace NSpring.Logging.Common.Pattern {
  using System;

  /// <summary>
  /// Represents a type of built-in event property
  /// </summary>

  internal enum EventPropertyType {

    /// <summary>
    /// Represents the id of the event level
    /// </summary>

    LevelID,

    /// <summary>
    /// Represents the name of the event level
    /// </summary>

    LevelName,

    /// <summary>
    /// Represents the priority of the event level
    /// </summary>

    LevelPriority,

    /// <summary>
    /// Represents the id of the event
    /// </summary>

    ID,

    /// <summary>
    /// Represents the category of the event
    /// </summary>

    Category,

    /// <summary>
    /// Represents the code of the event
    /// </summary>

    Code,

    /// <summary>
    /// Represents the year extracted from the event datestamp
    /// </summary>

    Year,

    /// <summary>
    /// Represents the month extracted from the event datestamp
    /// </summary>

    Month,

    /// <summary>
    /// Represents the day extracted from the event datestamp
    /// </summary>

    Day,

    /// <summary>
    /// Represents the hour extracted from the event datestamp
    /// </summary>

    Hour,

    /// <summary>
    /// Represents the minute extracted from the event datestamp
    /// </summary>

    Minute,

    /// <summary>
    /// Represents the second extracted from the event datestamp
    /// </summary>

    Second,

    /// <summary>
    /// Represents the millisecond extracted from the event datestamp
    /// </summary>

    Millisecond,

    /// <summary>
    /// Represents the date (year, month, day) extracted from the event datestamp
    /// </summary>

    Date,

    /// <summary>
    /// Represents the time (hour, minute, second, millisecond) extracted from the event datestamp
    /// </summary>

    Time,

    /// <summary>
    /// Represents the complete event datestamp
    /// </summary>

    Timestamp,

    /// <summary>
    /// Represents the time zone of the event datestamp
    /// </summary>

    TimeZone,

    /// <summary>
    /// Represents the full name of the month extracted from the event datestamp
    /// </summary>

    MonthName,

    /// <summary>
    /// Represents the abbreviated name of the month extracted from the event datestamp
    /// </summary>

    MonthShortName,

    /// <summary>
    /// Represents the day of the week extracted from the event datestamp
    /// </summary>

    Weekday,

    /// <summary>
    /// Represents the full name of the week day extracted from the event datestamp
    /// </summary>

    WeekdayName,

    /// <summary>
    /// Represents the abbreviated name of the week day extracted from the event datestamp
    /// </summary>

    WeekdayShortName,

    /// <summary>
    /// Represents the day of the year extracted from the event datestamp
    /// </summary>

    DayOfYear,

    /// <summary>
    /// Represents the week of the month extracted from the event datestamp
    /// </summary>

    WeekOfMonth,

    /// <summary>
    /// Represents the week of the year extracted from the event datestamp
    /// </summary>

    WeekOfYear
  }
}
