/*
 * Holds media decoding settings: hardware decoding mode, software decoding thread count and
 * toolkit forking as text, plus a frame counter logging flag. The text settings are only sanitized
 * on the way in and copied as they are on the way out. The flag goes through
 * CharactersSanitizer.IsTrue on read and is written as "True" or "False".
 */
using System.Collections.Specialized;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{
    [System.Runtime.Serialization.DataContract]
    public class MediaProcessingConfig : IConfigSection
    {
        /// <summary>
        /// The decoding mode comes from the caller, for example "Auto" from
        /// ServerSettingsConfigGroup; the thread count and forking settings start null.
        /// </summary>
        public MediaProcessingConfig(string hardwareDecodingMode)
        {
            HardwareDecodingMode = hardwareDecodingMode;
            FrameCounterLogEnabled = false;
        }

        [System.Runtime.Serialization.DataMember]
        public string HardwareDecodingMode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string SoftwareDecodingThreads { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool FrameCounterLogEnabled { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string ToolkitForkingEnabled { get; set; }

        public const string NameHardwareDecodingMode = "HardwareDecodingMode";
        public const string NameSoftwareDecodingThreads = "SoftwareDecodingThreads";

        public const string NameFrameCounterLogEnabled = "FrameCounterLogEnabled";
        public const string NameToolkitForkingEnabled = "ToolkitForkingEnabled";

        #region IConfigSection Members

        public string SectionName
        {
            get { return "MediaProcessing"; }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // The three text settings share one try block, so an exception on one skips those
                // after it in this order and makes the result false.
                HardwareDecodingMode = CharactersSanitizer.Sanitized(section[NameHardwareDecodingMode]);
                SoftwareDecodingThreads = CharactersSanitizer.Sanitized(section[NameSoftwareDecodingThreads]);
                ToolkitForkingEnabled = CharactersSanitizer.Sanitized(section[NameToolkitForkingEnabled]);
            }
            catch
            {
                result = false;
            }
            try
            {
                // The flag has its own try block so it is still read when a text setting fails.
                FrameCounterLogEnabled = CharactersSanitizer.IsTrue(CharactersSanitizer.Sanitized(section[NameFrameCounterLogEnabled]));
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                // An exception here skips the remaining text settings but not the flag below.
                serverSection[NameHardwareDecodingMode] = HardwareDecodingMode;
                serverSection[NameSoftwareDecodingThreads] = SoftwareDecodingThreads;
                serverSection[NameToolkitForkingEnabled] = ToolkitForkingEnabled;
            }
            catch
            {
                result = false;
            }
            try
            {
                // Writes the literal text "True" or "False", which IsTrue is expected to read
                // back.
                serverSection[NameFrameCounterLogEnabled] = FrameCounterLogEnabled ? "True" : "False";
            }
            catch
            {
                result = false;
            }
            return result;
        }

        #endregion
    }
}
