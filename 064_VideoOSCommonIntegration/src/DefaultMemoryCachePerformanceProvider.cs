namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Default implementation for IMemoryCachePerformanceProvider interface. Implementation does not provide any performance logging. 
    /// </summary>
    public class DefaultMemoryCachePerformanceProvider : IMemoryCachePerformanceProvider
    {
        #region IMemoryCachePerformanceProvider Members
        /// <summary>
        /// Implementation for NotifyCacheInvalidated - does nothing. 
        /// </summary>
        public void NotifyCacheInvalidated() { }

        /// <summary>
        /// Implementation for NotifyCacheLookupFailed - does nothing. 
        /// </summary>
        public void NotifyCacheLookupFailed() { }

        /// <summary>
        /// Implementation for NotifyCacheLookupSucceeded - does nothing. 
        /// </summary>
        public void NotifyCacheLookupSucceeded() { }
        #endregion
    }
}
