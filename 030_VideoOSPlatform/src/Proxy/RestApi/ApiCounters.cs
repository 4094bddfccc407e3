namespace VideoOS.Platform.Proxy.RestApi
{
    /// <summary>
    /// Contains counters for all the Rest Proxy Gets and Updates
    /// </summary>
    public class ApiCounters
    {
        /// <summary>
        /// Sums for the GetItem Calls
        /// </summary>
        public int GetItem { get; set; }
        /// <summary>
        /// Sums for the GetItems calls
        /// </summary>
        public int GetItems { get; set; }
        /// <summary>
        /// Sums for the PutItem Calls
        /// </summary>
        public int PutItem { get; set; }
        /// <summary>
        /// Sums for the Patch Calls
        /// </summary>
        public int Patch { get; set; }
        /// <summary>
        /// Sums for the Post Calls
        /// </summary>
        public int Post { get; set; }
        /// <summary>
        /// Sums for the Delete Calls
        /// </summary>
        public int Delete { get; set; }
    }
}
