using System.IO;

namespace VideoOS.Server
{
    /// <summary>
    /// Contains information about an object that contains a content as a Stream
    /// </summary>
    public class StreamWithId
    {
        /// <summary>
        /// Gets or sets the storage id of the containing object.
        /// </summary>
        /// <value>The storage id.</value>
        public System.Guid StorageId { get; set; }
        /// <summary>
        /// Gets or sets the file stream.
        /// </summary>
        /// <value>The file stream.</value>
        public Stream FileStream { get; set; }
    }
}
