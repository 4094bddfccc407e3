using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// A driver attachement decoder plugin interface.
    /// </summary>
    public interface IDriverAttachmentDecoder : IDisposable
    {
        /// <summary>
        /// Initializes the plugin driver with the provided attachment uri.
        /// </summary>
        /// <param name="attachmentUri">Attachment Uri to be initalized with.</param>
        /// <param name="driversDirectory">The path to the VideoOS drivers directory.</param>
        void Initialize(Uri attachmentUri, string driversDirectory);

        /// <summary>
        /// Opens the attachment.
        /// </summary>
        /// <returns>True if the operation was successful.</returns>
        bool Open();

        /// <summary>
        /// Closes the attachment file.
        /// </summary>
        /// <returns>True if the operation was successful.</returns>
        bool Close();

        /// <summary>
        /// Gets the next frame.
        /// </summary>
        /// <returns>Return a read-only shared buffer containing the frame. If no frame is availible null is returned.</returns>
        ReadOnlySharedBuffer GetNextFrame();
    }
}
