namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// Mock levels
    /// </summary>
    public enum TimelineMockLevel
    {
        /// <summary>
        /// Real recording server is used for data
        /// </summary>
        RealData,

        /// <summary>
        /// Mock recording server is used for data
        /// </summary>
        MockServerData,

        /// <summary>
        /// Mock Sequence sources used for data
        /// </summary>
        MockSequenceSources,

        /// <summary>
        /// Mock ISourceQueryDispatcher used for data
        /// </summary>
        MockSourceQueryDispatcher,

        /// <summary>
        /// Mock ISequenceCache used for data. No IPC etc.
        /// </summary>
        MockCache,

        /// <summary>
        /// Mock simple ISequenceCache used for data. First sequence for a source used
        /// </summary>
        MockSimpleCache,
    }
}
