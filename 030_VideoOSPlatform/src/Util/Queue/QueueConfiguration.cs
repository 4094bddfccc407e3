namespace VideoOS.Platform.Util.Queue
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Configuration of levels, each specifying above which level
    /// an exception will be thrown, and optionally a custom method of identifying
    /// the resource URLs are mapped to.
    /// Configuration of limits on resourcs used, such
    /// as maximum concurrent requests and idle times of resource processors.
    /// </summary>
    internal class QueueConfiguration
    {
        /// <summary>
        /// Order of entries defines the level order below the root; the constructor of the queue
        /// requires at least one.
        /// </summary>
        public List<LevelConfiguration> LevelConfigurations { get; } = new List<LevelConfiguration>();
        public int MaxConcurrentRequests { get; }
        /// <summary>
        /// Receives the level configuration and the request payload and returns the key used to
        /// group requests within that level.
        /// </summary>
        public Func<LevelConfiguration, object, object> LevelIdentifierFunc { get; }
        public int MaxResourceProcessorsPerLevel { get; }
        public int MaxIdleTimeMillisBeforeResourceProcessorCleanup { get; }

        /// <summary>
        /// None of the limits are range-checked here.
        /// </summary>
        public QueueConfiguration(int maxConcurrentRequests,
            int maxResourceProcessorsPerLevel, int maxIdleTimeMillisBeforeResourceProcessorCleanup,
            Func<LevelConfiguration, object, object> levelIdentifierFunc)
        {
            MaxConcurrentRequests = maxConcurrentRequests;
            MaxResourceProcessorsPerLevel = maxResourceProcessorsPerLevel;
            MaxIdleTimeMillisBeforeResourceProcessorCleanup = maxIdleTimeMillisBeforeResourceProcessorCleanup;
            LevelIdentifierFunc = levelIdentifierFunc;
        }

        /// <summary>
        /// Static and shared by every queue instance; its int.MaxValue limit means the root level
        /// is never the one that caps throughput.
        /// </summary>
        internal static LevelConfiguration RootLevelConfiguration = new LevelConfiguration(int.MaxValue);
    }
}
