/*
 * Describes one term of a log query filter: the log type, the field to filter, a value and a
 * comparison. Value and ConditionAsString return text shaped for a SQL-like filter expression. The
 * value loses one pair of surrounding brackets and gets its single quotes doubled. The condition
 * becomes an operator padded with spaces.
 */
using System;
using VideoOS.Shared.Security;

namespace VideoOS.Shared.Log
{
    /// <summary>
	/// Filter type.
	/// </summary>
	[Serializable]
	public class LogFilter
	{
		private LogType _logType;
        private LogFilterEntry _logFilterEntry;
		private string _value;
		private LogFilterCondition _logFilterCondition;

        public LogType LogType
        {
            get { return _logType; }
        }

        public LogFilterEntry LogFilterEntry
        {
            get { return _logFilterEntry; }
        }

        public string Value
		{
			get
			{
				// Needs a filter built with a value. With the two-argument constructor _value
				// stays null, and the StartsWith call below throws.
				string value = _value;
				// Strips only one outer pair, for example "[Camera 1]" becomes "Camera 1" and
				// "[[x]]" becomes "[x]".
				if (value.StartsWith("[") && value.EndsWith("]"))
				{
					value = value.Substring(1, value.Length-2);
				}
				// Doubles each single quote, as SQL string literals require, for example O'Neil
				// becomes O''Neil.
				value = value.Replace("'", "''");
				return value;
			}
		}
		public LogFilterCondition Condition
		{
			get
			{
				return _logFilterCondition;
			}
		}
        public string ConditionAsString
        {
            get
            {
                // The spaces let the result sit directly between a field name and a value. Any
                // condition not listed here yields null.
                switch (_logFilterCondition)
                {
                    case LogFilterCondition.Equal:
                        return " = ";
                    case LogFilterCondition.GreaterThan:
                        return " > ";
                    case LogFilterCondition.GreaterThanOrEqual:
                        return " >= ";
                    case LogFilterCondition.LessThan:
                        return " < ";
                    case LogFilterCondition.LessThanOrEqual:
                        return " <= ";
                    case LogFilterCondition.NotEqual:
                        return " <> ";
                    case LogFilterCondition.Like:
                        return " LIKE ";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// With this or the three-argument constructor, Condition keeps the enum's default value.
        /// </summary>
        public LogFilter(LogType logType, LogFilterEntry logFilterEntry)
        {
            _logType = logType;
            _logFilterEntry = logFilterEntry;
        }
        public LogFilter(LogType logType, LogFilterEntry logFilterEntry, string value)
            : this(logType, logFilterEntry)
        {
			_value = value;
		}
        public LogFilter(LogType logType, LogFilterEntry logFilterEntry, string value, LogFilterCondition condition)
            : this(logType, logFilterEntry, value)
        {
			_logFilterCondition = condition;
		}
	}
}
