using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Container for used log queries.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LogQuery
    {
        private LogType _logType;
        private int _page;
        private int _pageSize;
        private DateTime _startDate;
        private DateTime _endDate;
        private LogQueryFormat _logQueryFormat;
        private LogFilter[] _logFilters;

        /// <summary>
        /// Specifies which type of log the query should retrieve data from.
        /// </summary>
        [DataMember]
        public LogType LogType { get { return _logType; } set { _logType = value; } }
        /// <summary>
        /// Localization language required for query and result.
        /// </summary>
		[DataMember]
		public string LanguageName { get; set; }

        /// <summary>
        /// Page of result to retrieve.
        /// </summary>
        [DataMember]
        public int Page { get { return _page; } set { _page = value; } }
        /// <summary>
        /// Number of records per page required to retrieve.
        /// </summary>
        [DataMember]
        public int PageSize { get { return _pageSize; } set { _pageSize = value; } }
        /// <summary>
        /// Start timestamp of interval to retrieve log records from.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get { return _startDate; } set { _startDate = value; } }
        /// <summary>
        /// End timestamp of interval to retrieve log records from.
        /// </summary>
        [DataMember]
        public DateTime EndDate { get { return _endDate; } set { _endDate = value; } }
        /// <summary>
        /// Record representation format.
        /// </summary>
        [DataMember]
        public LogQueryFormat QueryFormat { get { return _logQueryFormat; } set { _logQueryFormat = value; } }

        /// <summary>
        /// List of filters to apply to the query.
        /// </summary>
        [DataMember]
        public LogFilter[] LogFilters
        {
            // Callers never get null here. When nothing is stored, a fresh empty array is returned
            // that is not kept, so writing into it does not change the query.
            get { return _logFilters == null ? new LogFilter[0] : _logFilters; }
            // The private setter still lets DataContractSerializer fill the filters when it reads
            // a query.
            private set { _logFilters = value; }
        }

        /// <summary>
        /// Creates and initializes instance of class LogQuery without log filters
        /// </summary>
        /// <param name="logType">Type of log to query</param>
		/// <param name="languageName">Language to use for queries and result. Must be a value from the montoring log</param>
        public LogQuery(LogType logType, string languageName)
        {
            _logType = logType;
	        LanguageName = languageName;
        }
        /// <summary>
        /// Creates and initializes instance of class LogQuery without log filters
        /// </summary>
        /// <param name="logType">Type of log to query</param>
		/// <param name="languageName">Language to use for queries and result. Must be a value from the montoring log</param>
		/// <param name="page">Page index to start retrieval on</param>
        /// <param name="pageSize">Records per page to retrieve</param>
        public LogQuery(LogType logType, string languageName, int page, int pageSize)
            : this(logType, languageName)
        {
            // With the two-argument constructor, Page and PageSize stay 0 and both dates stay
            // DateTime.MinValue until they are set.
            _page = page;
            _pageSize = pageSize;
        }
        /// <summary>
        /// Creates and initializes instance of class LogQuery
        /// </summary>
        /// <param name="logType">Type of log to query</param>
		/// <param name="languageName">Language to use for queries and result. Must be a value from the montoring log</param>
		/// <param name="page">Page index to start retrieval on</param>
        /// <param name="pageSize">Records per page to retrieve</param>
        /// <param name="logFilters">Used to specify the filter(s) associated with the log</param>
        public LogQuery(LogType logType, string languageName, int page, int pageSize, LogFilter[] logFilters)
            : this(logType, languageName)
        {
            _page = page;
            _pageSize = pageSize;
			_logFilters = logFilters;
        }

        /// <summary>
        /// Adds a filter to use for this query.
        /// </summary>
        /// <param name="logFilter">LogFilter to add</param>
        public void SetFilter(LogFilter logFilter)
        {
            if(logFilter == null)
            {
                throw new ArgumentNullException("logFilter");
            }
            // A filter with a null or empty Value clears any filter for the same LogFilterEntry
            // instead of being added. In that case CultureName is left unset.
            if(logFilter.Value == null || logFilter.Value.Length == 0)
            {
                RemoveFilter(logFilter);
                return;
            }
            if (_logFilters == null)
            {
                _logFilters = new LogFilter[] { logFilter };
            }
            else
            {
                // Remove existing
                RemoveFilter(logFilter);
                // Add new
                AddFilter(logFilter);
            }
            // CultureName takes LanguageName as it is at this call. If LanguageName changes later,
            // filters that were already set keep the old value.
            logFilter.CultureName = LanguageName;
        }

        /// <summary>
        /// Removes all filters currently on query
        /// </summary>
        public void ClearLogFilters()
        {
            // Null and empty both read back as an empty array through LogFilters.
            _logFilters = null;
        }

        /// <summary>
        /// Filters are keyed by LogFilterEntry, and Dictionary.Add throws ArgumentException on a
        /// repeated key. So _logFilters must hold at most one filter per entry, including an array
        /// given to the constructor. Otherwise SetFilter and Clone throw.
        /// </summary>
        private Dictionary<LogFilterEntry, LogFilter> BuildDictionary()
        {
            var res = new Dictionary<LogFilterEntry, LogFilter>();
            if(_logFilters != null)
            {
                foreach(var filter in _logFilters)
                {
                    res.Add(filter.LogFilterEntry, filter);
                }
            }
            return res;
        }

        /// <summary>
        /// Adding an entry that is already present throws. SetFilter avoids this by calling
        /// RemoveFilter first.
        /// </summary>
        private void AddFilter(LogFilter logFilter)
        {
            var filters = BuildDictionary();
            filters.Add(logFilter.LogFilterEntry, logFilter);
            // The array is rebuilt from the dictionary's Values, so callers must not rely on the
            // order of filters in it.
            _logFilters = new LogFilter[filters.Count];
            filters.Values.CopyTo(_logFilters, 0);
        }

        private void RemoveFilter(LogFilter logFilter)
        {
            var filters = BuildDictionary();
            // Removing an entry that is absent changes nothing, but the array is still rebuilt.
            // Removing the last filter leaves an empty array, not null.
            filters.Remove(logFilter.LogFilterEntry);
            _logFilters = new LogFilter[filters.Count];
            filters.Values.CopyTo(_logFilters, 0);
        }

        /// <summary>
        /// Creates a deep copy of current object
        /// </summary>
        /// <returns>Copy of current object</returns>
        public LogQuery Clone()
        {
            // Filters are copied one by one through AddFilter and their own Clone, so the copy
            // does not share LogFilter instances with this query.
            var res = new LogQuery(_logType, LanguageName);
            res.Page = _page;
            res.PageSize = _pageSize;
            res.StartDate = _startDate;
            res.EndDate = _endDate;
            res.QueryFormat = _logQueryFormat;
            if(_logFilters != null)
            {
                foreach (var filter in _logFilters)
                {
                    res.AddFilter(filter.Clone());
                }
            }
            return res;
        }
    }

	/// <summary>
	/// Container for available alias values, their representation on several styles and convertion between representational values.
	/// </summary>
	public sealed class LogEntryAlias
	{
		/// <summary>
		/// Types of aliases available. 
		/// </summary>
		public enum AliasType
		{
			/// <summary>
			/// <see cref="LogEntryAlias.TRIGGERTIME"/>
			/// </summary>
			TriggerTime,
			/// <summary>
			/// <see cref="LogEntryAlias.EVENTNAME"/>
			/// </summary>
			EventName,
			/// <summary>
			/// <see cref="LogEntryAlias.DEVICENAME"/>
			/// </summary>
			DeviceName,
			/// <summary>
			/// <see cref="LogEntryAlias.RULENAME"/>
			/// </summary>
			RuleName,
			/// <summary>
			/// <see cref="LogEntryAlias.RECORDERNAME"/>
			/// </summary>
			RecorderName
		}

		/// <summary>
		/// Alias for Trigger Time value
		/// </summary>
		public const string TRIGGERTIME = "$TriggerTime$";
		/// <summary>
		/// Alias for Event Name value
		/// </summary>
		public const string EVENTNAME = "$EventName$";
		/// <summary>
		/// Alias for Device Name value
		/// </summary>
		public const string DEVICENAME = "$DeviceName$";
		/// <summary>
		/// Alias for Rule Name value
		/// </summary>
		public const string RULENAME = "$RuleName$";
		/// <summary>
		/// Alias for Recorder Name value
		/// </summary>
		public const string RECORDERNAME = "$RecorderName$";

		/// <summary>
		/// Only static members are used, so no instances are created.
		/// </summary>
		private LogEntryAlias()
		{
		}

		/// <summary>
		/// Converts the type <paramref name="alias"/> to its internal string representation
		/// </summary>
		/// <param name="alias"></param>
		/// <returns></returns>
		public static string GetAliasAsInvariantCulture(AliasType alias)
		{
			switch (alias)
			{
				case AliasType.TriggerTime:
					return TRIGGERTIME;
				case AliasType.EventName:
					return EVENTNAME;
				case AliasType.DeviceName:
					return DEVICENAME;
				case AliasType.RuleName:
					return RULENAME;
				case AliasType.RecorderName:
					return RECORDERNAME;
				default:
					// The Convert methods never reach this case, because they only loop over
					// defined AliasType values.
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets a string representation of the type <paramref name="alias"/> suitable for display in a UI
		/// </summary>
		/// <param name="alias"></param>
		/// <returns></returns>
		public static string GetAliasAsCurrentUICulture(AliasType alias)
		{
			// The text comes from resources for the current UI culture, so the result can differ
			// from one culture to another.
			switch (alias)
			{
				case AliasType.TriggerTime:
					return AddAliasDelimitor(Properties.Resources.LogEntryAliasTypeTriggerTime);
				case AliasType.EventName:
					return AddAliasDelimitor(Properties.Resources.LogEntryAliasTypeEventName);
				case AliasType.DeviceName:
					return AddAliasDelimitor(Properties.Resources.LogEntryAliasTypeDeviceName);
				case AliasType.RuleName:
					return AddAliasDelimitor(Properties.Resources.LogEntryAliasTypeRuleName);
				case AliasType.RecorderName:
					return AddAliasDelimitor(Properties.Resources.LogEntryAliasTypeRecorderName);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Converts a UI display compatible string representation <paramref name="currentUICultureValue"/> of an alias into a format compatible with <see cref="VideoOS.Common.Integration.LogQuery"/>
		/// </summary>
		/// <param name="currentUICultureValue"></param>
		/// <returns></returns>
		public static string ConvertToInvariantCulture(string currentUICultureValue)
		{
			string res = currentUICultureValue;

			// Replacements run in enum order and use ordinal, case-sensitive matching. A null
			// input throws NullReferenceException.
			foreach (AliasType aliasType in Enum.GetValues(typeof(AliasType)))
				res = res.Replace(GetAliasAsCurrentUICulture(aliasType), GetAliasAsInvariantCulture(aliasType));

			return res;
		}

		/// <summary>
		/// Converts one of the internal string representations of the aliases to a representation suitable for UI display
		/// </summary>
		/// <param name="invariantCultureValue"></param>
		/// <returns></returns>
		public static string ConvertToCurrentUICulture(string invariantCultureValue)
		{
			// For example, if the DeviceName resource text is "Camera", then "Motion on
			// $DeviceName$" becomes "Motion on $Camera$". A null input throws
			// NullReferenceException.
			string res = invariantCultureValue;

			foreach (AliasType aliasType in Enum.GetValues(typeof(AliasType)))
				res = res.Replace(GetAliasAsInvariantCulture(aliasType), GetAliasAsCurrentUICulture(aliasType));

			return res;
		}

		private static string AddAliasDelimitor(string alias)
		{
			// This wraps the text in the same dollar delimiters as the invariant constants, so
			// "Rule" becomes "$Rule$".
			return string.Format(CultureInfo.InvariantCulture, "${0}$", alias);
		}
	}
}
