using System;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Describes one stream a device offers, identified by a Guid and shown by name.
    /// </summary>
    public interface IStreamInfo
    {
        /// <summary>
        /// Identificator
        /// </summary>
        Guid StreamId { get; set; }
        /// <summary>
        /// Display name
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Marks the stream used when the caller does not pick one.
        /// </summary>
        bool Default { get; set; }
    }
}
