namespace VideoOS.Management.Server
{
	/// <summary>
	/// Gemini Server Performance Counters
	/// </summary>
	public class PerformanceCounterHelper
	{
		#region Performance counters

		/// <summary>
		/// Gets the name of the performance counter: number of incoming requests
		/// </summary>
		public static string CurrentServerRequestsSec
		{
			// The string text, not the property name, is the key passed to
			// GeminiPerformanceCounterManager. Changing the text changes which counter is used.
			get { return "VideoOS.Management.Server.Performance_CurrentServerRequestsSec"; }
		}

        /// <summary>
        /// Gets the name of the performance counter: number of incoming requests
        /// </summary>
        public static string CurrentServerRequests
        {
            get { return "VideoOS.Management.Server.Performance_CurrentServerRequests"; }
        }

        /// <summary>
        /// Gets the name of the performance counter: average response time (numerator)
        /// </summary>
        public static string AverageResponseTime
        {
            // This value and AverageResponseTimeBase are read as a pair. The average is the change
            // in the numerator divided by the change in the base: 500 ms over 10 requests gives 50
            // ms. Both must be updated for every request.
            get { return "VideoOS.Management.Server.Performance_AverageResponseTime"; }
        }

        /// <summary>
        /// Gets the name of the performance counter: average response time (base)
        /// </summary>
        public static string AverageResponseTimeBase
        {
            // The base counts completed samples, so it must be incremented once for each time
            // added to the numerator.
            get { return "VideoOS.Management.Server.Performance_AverageResponseTimeBase"; }
        }

        /// <summary>
        /// Gets the name of the performance counter: number of sql requests
        /// </summary>
		public static string CurrentSqlCallsFromComponentSec
		{
			get { return "VideoOS.Management.Server.Performance_CurrentSqlCallsFromComponentSec"; }
		}

        /// <summary>
        /// From here on the names have no "Performance_" prefix. Keep each string exactly as it is,
        /// since the text is the key.
        /// </summary>
        public static string ActiveSqlConnections
        {
            get { return "VideoOS.Management.Server.ActiveSqlConnections"; }
        }

        public static string AverageSqlConnectTime
        {
            get { return "VideoOS.Management.Server.AverageSqlConnectTime"; }
        }

        /// <summary>
        /// This is the base paired with AverageSqlConnectTime and follows the same numerator/base
        /// rule.
        /// </summary>
        public static string AverageSqlConnectTimeBase
        {
            get { return "VideoOS.Management.Server.AverageSqlConnectTimeBase"; }
        }

        /// <summary>
        /// The property name ends in "Sec" but the key does not. Only the string matters for
        /// lookup.
        /// </summary>
        public static string CurrentSqlConnectionFailuresSec
        {
            get { return "VideoOS.Management.Server.CurrentSqlConnectionFailures"; }
        }

        /// <summary>
        /// Here too the key has no "Sec" suffix, unlike the property name.
        /// </summary>
        public static string CurrentSqlConnectionRetriesSec
        {
            get { return "VideoOS.Management.Server.CurrentSqlConnectionRetries"; }
        }

        public static string CurrentSqlExecutionsSec
        {
            get { return "VideoOS.Management.Server.CurrentSqlExecutionsSec"; }
        }

        /// <summary>
        /// Here too the key has no "Sec" suffix, unlike the property name.
        /// </summary>
        public static string CurrentSqlExecutionRetriesSec
        {
            get { return "VideoOS.Management.Server.CurrentSqlExecutionRetries"; }
        }

        public static string TotalSqlBatches
        {
            get { return "VideoOS.Management.Server.TotalSqlBatches"; }
        }

        public static string TotalFailedRetrySequences
        {
            get { return "VideoOS.Management.Server.TotalFailedRetrySequences"; }
        }

        /// <summary>
        /// The memory cache counters come in rate/total pairs, one pair each for hits, misses and
        /// invalidations, all incremented together by MemoryCachePerformanceProvider.
        /// </summary>
        public static string MemoryCacheHitsSec
        {
            get { return "VideoOS.Management.Server.MemoryCacheHitsSec"; }
        }

        public static string MemoryCacheMissesSec
        {
            get { return "VideoOS.Management.Server.MemoryCacheMissesSec"; }
        }

        public static string MemoryCacheInvalidationsSec
        {
            get { return "VideoOS.Management.Server.MemoryCacheInvalidationsSec"; }
        }

        public static string MemoryCacheTotalHits
        {
            get { return "VideoOS.Management.Server.MemoryCacheTotalHits"; }
        }

        public static string MemoryCacheTotalMisses
        {
            get { return "VideoOS.Management.Server.MemoryCacheTotalMisses"; }
        }

        public static string MemoryCacheTotalInvalidations
        {
            get { return "VideoOS.Management.Server.MemoryCacheTotalInvalidations"; }
        }


		#endregion
	}
}
