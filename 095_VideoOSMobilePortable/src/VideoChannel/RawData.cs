using System;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// Class RawData contains information about content and releasre funciton
    /// </summary>
    public class RawData : IRawData
    {
        /// <summary>
        /// Public constructor
        /// </summary>
        public RawData()
        {
        }

        /// <summary>
        /// Data content.
        /// Note that data is not always M-JPEG compressed.Data format is identified by VideoEncoding.
        /// </summary>
        public byte[] Content { get; set; }

        /// <summary>
        /// Delegate used to free unmanaged data.
        /// </summary>
        public Action Disposer { get; set; }
    }
}
