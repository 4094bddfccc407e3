using System;
using System.Xml.XPath;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Result of a request for metadata.
    /// </summary>
    public class MetadataQueueResult
    {
        /// <summary>
        /// True if request failed.
        /// </summary>
        public bool FailedToRetrieveMetadata { get; }

        /// <summary>
        /// True if no metadata available.
        /// </summary>
        public bool NoMetadataAvailable { get; }

        /// <summary>
        /// Exception in case the request failed with an exception.
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// The result of the metadata request. Provided as <see cref="IXPathNavigable"/>.
        /// </summary>
        public IXPathNavigable MetadataXmlDocument { get; }

        /// <summary>
        /// Success constructor: both flags stay false and Exception stays null, so a caller tells
        /// success from failure by the flags, not by the document.
        /// </summary>
        internal MetadataQueueResult(IXPathNavigable xmlDocument)
        {
            MetadataXmlDocument = xmlDocument;
        }

        /// <summary>
        /// No document is set here, so MetadataXmlDocument is null whenever this constructor or the
        /// one below is used.
        /// </summary>
        internal MetadataQueueResult(bool failedToRetrieveMetadata, bool noMetadataAvailable)
        {
            FailedToRetrieveMetadata = failedToRetrieveMetadata;
            NoMetadataAvailable = noMetadataAvailable;
        }

        /// <summary>
        /// Sets the same flags as the two-flag constructor, then adds the exception that caused the
        /// failure.
        /// </summary>
        internal MetadataQueueResult(bool failedToRetrieveMetadata, bool noMetadataAvailable, Exception exception)
            : this(failedToRetrieveMetadata, noMetadataAvailable)
        {
            Exception = exception;
        }
    }
}
