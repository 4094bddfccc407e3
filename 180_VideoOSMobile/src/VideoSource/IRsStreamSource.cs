namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// Generic interface for a Rs Stream object
    /// </summary>
    public interface IRsStreamSource<TData>
    {
        /// <summary>
        /// Sets the source for this object and then takes responsiblity for calling stream init and fetch
        /// </summary>
        /// <param name="source"></param>
        void SetSource(IRsStream<TData> source);
    }
}
