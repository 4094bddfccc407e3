using System;

namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// Configuration for a live stream object
    /// </summary>
    public interface ILiveSourceConfiguration
    {
        /// <summary>
        /// The amount of time until the connect attempt times out
        /// </summary>
        TimeSpan ToolkitConnectTimeout {
            get;
            set;
        }


    }
}
