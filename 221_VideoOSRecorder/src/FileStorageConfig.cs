using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// File storage configuration class
    /// </summary>
    internal sealed class FileStorageConfig: IFileStorageConfig
    {
        /// <summary>
        /// Maximum size of the file storage cache in MB
        /// </summary>
        public uint FileStorageQuotaMBLimit { get; private set; }

        /// <summary>
        /// Duration of the persisted entries
        /// </summary>
        public TimeSpan PersistedEntryDuration { get; private set; }

        /// <summary>
        /// Duration of the temporary entries
        /// </summary>
        public TimeSpan TemporaryEntryDuration { get; private set; }

        /// <summary>
        /// Initializer of the file storage config
        /// </summary>
        /// <param name="recorderNode">
        /// The xml element specifying the configuration values related to the file storage functionality.
        /// </param>
        public void Initialize(XmlElement recorderNode)
        {
            // The quota is read with no range given, unlike the durations below.
            FileStorageQuotaMBLimit = recorderNode.ReadChildElementValueAsUInt32("storageQuotaMBLimit");
            // Durations are read in seconds within the range 60 to 86400, so between one minute
            // and one day.
            PersistedEntryDuration = TimeSpan.FromSeconds(recorderNode.ReadChildElementValueAsUInt32("persistedEntryDurationInSeconds", 60, 86400));
            TemporaryEntryDuration = TimeSpan.FromSeconds(recorderNode.ReadChildElementValueAsUInt32("temporaryEntryDurationInSeconds", 60, 86400));
        }
    }
}
