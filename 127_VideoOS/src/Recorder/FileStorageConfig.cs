using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Holds the file storage quota and how long stored entries are kept. All three values are
    /// required in the recorder element.
    /// </summary>
    internal sealed class FileStorageConfig : IFileStorageConfig
    {
        /// <summary>
        /// Represent the attribute storageQuotaMBLimit defined in configuration file RecorderServer.exe.config
        /// </summary>
        public uint FileStorageQuotaMBLimit { get; private set; }

        /// <summary>
        /// Represent the attribute persistedEntryDurationInSeconds defined in configuration file RecorderServer.exe.config
        /// </summary>
        public TimeSpan PersistedEntryDuration { get; private set; }

        /// <summary>
        /// Represent the attribute temporaryEntryDurationInSeconds defined in configuration file RecorderServer.exe.config
        /// </summary>
        public TimeSpan TemporaryEntryDuration { get; private set; }

        public void Initialize(XmlElement recorderNode)
        {
            // The quota has no range check beyond being a UInt32, so 0 is accepted.
            FileStorageQuotaMBLimit = recorderNode.ReadChildElementValueAsUInt32("storageQuotaMBLimit");
            // Both durations are limited to 60 through 86400 seconds, that is one minute to one
            // day.
            PersistedEntryDuration = TimeSpan.FromSeconds(recorderNode.ReadChildElementValueAsUInt32("persistedEntryDurationInSeconds", 60U, 86400U));
            TemporaryEntryDuration = TimeSpan.FromSeconds(recorderNode.ReadChildElementValueAsUInt32("temporaryEntryDurationInSeconds", 60U, 86400U));
        }
    }
}
