using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface needed to access the attachment manager. Event attachments can be images etc.
    /// </summary>
    internal interface IAttachmentManager
    {
        /// <summary>
        /// Gets the data folder.
        /// </summary>
        /// <value>The data folder.</value>
        string DataFolder { get; }
    }
}
