using System.Collections.Generic;

namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// Callback definition for stream events
    /// </summary>
    /// <param name="data">The event data</param>
    public delegate void OnEventData(object data);

    /// <summary>
    /// Generic delegate invoked for data
    /// </summary>
    public delegate void OnStreamData<in TData>(IEnumerable<TData> data);

    /// <summary>
    /// Callback definition for stream fails
    /// </summary>
    /// <param name="data">The fail data</param>
    public delegate void OnFailCallback(object data);

    /// <summary>
    /// Generic interface for a Rs Stream
    /// </summary>
    public interface IRsStream<TData>
    {
        /// <summary>
        /// Event which triggers when new data becomes available
        /// </summary>
        OnStreamData<TData> OnData { get; set; }

        /// <summary>
        /// Event which triggers when a new event is initiated
        /// </summary>
        OnEventData OnEvent { get; set; }

        /// <summary>
        /// Event which triggers when an error occurs
        /// </summary>
        OnFailCallback OnFail { get; set; }

        /// <summary>
        /// When paused, the OnData will not be invoked for new frames
        /// </summary>
        bool IsPaused { get; set; }
    }
}
