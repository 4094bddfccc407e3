using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LogServer.Communication.LogReaderServiceReference;

namespace VideoOS.LogServer.Communication.Readers
{
	/// <summary>
	/// Interface for classes implementing Log Reader functionality
	/// </summary>
	public interface ILogReader
	{
		/// <summary>
		/// Gets or sets the maximum number of loglines that we can fetch. NOTE, that we might obtain less than this value. 
		/// Eg. this value is 50 and we have 390 entries. We can fetch 7 batches with 50 entries (350) and
		/// the last batch of 40 entries.
		/// </summary>
		/// <value>
		/// The batch size.
		/// </value>
		int BatchSize
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the total number of loglines. This value this obtained after the query session was started gets reset after the query session is ended.
		/// </summary>
		/// <value>
		/// The total loglines count.
		/// </value>
		int TotalLoglinesCount { get; }

		/// <summary>
		/// Fetch and end calls assume a session has been started first.
		/// </summary>
		bool IsQuerySessionStarted { get; }

		/// <summary>
		/// Starts a session with the filters and language that later fetches page through.
		/// </summary>
		Task StartQuerySessionAsync(QueryFilters queryFilters, string language);

		Task StartQuerySessionTokenAsync(string token, QueryFilters queryFilters, string language);

		/// <summary>
		/// Returns up to BatchSize audit entries starting at offset; with 390 entries and a batch
		/// size of 50, offset 350 returns the last 40.
		/// </summary>
		Task<IEnumerable<AuditLogline>> FetchAuditLoglinesAsync(int offset);

		Task<IEnumerable<AuditLogline>> FetchAuditLoglinesTokenAsync(string token, int offset);

		Task<IEnumerable<SystemLogline>> FetchSystemLoglinesAsync(int offset);

		Task<IEnumerable<SystemLogline>> FetchSystemLoglinesTokenAsync(string token, int offset);


		Task<IEnumerable<RuleLogline>> FetchRuleLoglinesAsync(int offset);

		Task<IEnumerable<RuleLogline>> FetchRuleLoglinesTokenAsync(string token, int offset);


		/// <summary>
		/// Ends the session, after which TotalLoglinesCount is reset.
		/// </summary>
		Task EndQuerySessionAsync();

		Task EndQuerySessionTokenAsync(string token);

		/// <summary>
		/// Returns the selectable values for each requested filter type for the given log type.
		/// </summary>
		Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesAsync(string language, LogType logType, IEnumerable<FilterType> filterTypes);

		/// <summary>
		/// Limits the values to entries between fromTime and toTime.
		/// </summary>
		Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesAsync(string language, LogType logType, DateTime fromTime,
			DateTime toTime, IEnumerable<FilterType> filterTypes);

		Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesTokenAsync(string token, string language, LogType logType, IEnumerable<FilterType> filterTypes);
	}
}
