/*
 * Exposes one stream-usage child entry as typed properties over its Wrapper. String properties
 * pass values straight through. Boolean properties store "True" or "False" text and parse it back,
 * falling back to false on anything unparsable. Each ...Values property returns the enumeration
 * values the wrapper reports for the matching string field, so a caller can pick a value before
 * assigning it. Every setter marks the wrapper dirty. The obsolete Record property derives its
 * answer from RecordTo when the server reports no Record value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item type StreamUsageChild from Management Server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StreamUsageChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// StreamDefinition.StreamUsageChildItems builds these with its own Wrapper as
        /// parentWrapper, so each child is tied to the stream it was listed under.
        /// </summary>
        internal StreamUsageChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem streamUsage, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, streamUsage, parentWrapper)
        {
        }

        /// <summary>
        /// Create a StreamUsageChildItem configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public StreamUsageChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a StreamUsageChildItem configuration item
        /// </summary>
        /// <param name="fqid">The fqid to where this instance should point.</param>
        public StreamUsageChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Get StreamReferenceId enumeration values
        /// </summary>
        public Dictionary<string, string> StreamReferenceIdValues
        {
            get
            {
                // Each read asks the wrapper again; the dictionary is not cached here.
                return Wrapper.GetEnumValues("StreamReferenceId");
            }
        }

        /// <summary>
        /// StreamReferenceId
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string StreamReferenceId
        {
            get
            {
                return Wrapper.GetPropertyValue("StreamReferenceId");
            }
            set
            {
                // No check is made against StreamReferenceIdValues, so any string is stored as
                // given.
                Wrapper.SetPropertyValue("StreamReferenceId", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// LiveDefault
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool LiveDefault
        {
            get
            {
                string stringValue = Wrapper.GetPropertyValue("LiveDefault");
                bool boolValue = false;
                // A missing or unparsable value reads as false. For example, null or "1" both give
                // false.
                if (bool.TryParse(stringValue, out boolValue))
                    return boolValue;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("LiveDefault", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get LiveMode enumeration values
        /// </summary>
        public Dictionary<string, string> LiveModeValues
        {
            get
            {
                // Options for LiveMode. Use one of these when assigning LiveMode.
                return Wrapper.GetEnumValues("LiveMode");
            }
        }

        /// <summary>
        /// LiveMode
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string LiveMode
        {
            get
            {
                return Wrapper.GetPropertyValue("LiveMode");
            }
            set
            {
                Wrapper.SetPropertyValue("LiveMode", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get RecordTo enumeration values
        /// </summary>
        public Dictionary<string, string> RecordToValues
        {
            get
            {
                // Options for RecordTo. The Record getter also compares against RecordTo.
                return Wrapper.GetEnumValues("RecordTo");
            }
        }

        /// <summary>
        /// RecordTo
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecordTo
        {
            get
            {
                return Wrapper.GetPropertyValue("RecordTo");
            }
            set
            {
                Wrapper.SetPropertyValue("RecordTo", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// DefaultPlayback
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool DefaultPlayback
        {
            get
            {
                string stringValue = Wrapper.GetPropertyValue("DefaultPlayback");
                bool boolValue = false;
                // Same parsing rule as LiveDefault: only "true" or "false", in any case, parse,
                // and anything else gives false.
                if (bool.TryParse(stringValue, out boolValue))
                    return boolValue;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("DefaultPlayback", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// UseEdge
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool UseEdge
        {
            get
            {
                string stringValue = Wrapper.GetPropertyValue("UseEdge");
                bool boolValue = false;
                // Same parsing rule as LiveDefault: unparsable text gives false.
                if (bool.TryParse(stringValue, out boolValue))
                    return boolValue;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("UseEdge", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Record
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [Obsolete("Deprecated. Please use 'RecordTo' instead")]
        public bool Record
        {
            get
            {
                // A null result here is what switches the getter to the RecordTo fallback below.
                string stringValue = Wrapper.GetPropertyValue("Record");
                // The fallback runs only when Record is null and RecordTo is not null. Each
                // RecordTo read goes through its getter to the wrapper.
                if (stringValue == null && RecordTo != null)
                {
                    // Fixed identifier that RecordTo is compared with.
                    string recordingServerId = "16CE3AA1-5F93-458A-ABE5-5C95D9ED1372";
                    // The comparison is ordinal and ignores case, so the same identifier in lower
                    // case still gives true, and any other RecordTo gives false.
                    return string.Equals(RecordTo, recordingServerId, StringComparison.OrdinalIgnoreCase);
                }
                // Reached when Record has text, or when both Record and RecordTo are null. In the
                // latter case TryParse(null) fails and the result is false.
                bool boolValue = false;
                if (bool.TryParse(stringValue, out boolValue))
                    return boolValue;
                return false;
            }
            set
            {
                // Writes only the Record field and leaves RecordTo unchanged.
                Wrapper.SetPropertyValue("Record", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
