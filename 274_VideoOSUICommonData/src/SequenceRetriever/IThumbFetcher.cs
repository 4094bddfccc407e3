using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Thumb Fetcher.
    /// </summary>
    interface IThumbFetcher
    {
        /// <summary>
        /// Thumbs have been loaded.
        /// </summary>
        event EventHandler<ThumbsLoadedEventArgs> ThumbsLoadedEvent;

        /// <summary>
        /// Set Job State.
        /// </summary>
        /// <param name="jobState"></param>
        void SetJobState(JobState jobState);

        /// <summary>
        /// Start fetch thumbs for SequenceBrowser.
        /// 
        /// Maintains Image pool based on batchsize parameter.
        /// </summary>
        /// <param name="thumbRequest"></param>
        void StartFetchThumb(ThumbRequest thumbRequest);

        /// <summary>
        /// Close the fetcher.
        /// </summary>
        void Close();
    }
}
