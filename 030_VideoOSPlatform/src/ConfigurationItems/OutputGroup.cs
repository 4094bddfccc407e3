/*
 * Typed view of an output group item. It finds its OutputFolder and OutputGroupFolder children by
 * item type and reads Id, last-modified time and a built-in flag, all read-only.
 */
using System;
using VideoOS.ConfigurationApi.ClientService;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class OutputGroup : IConfigurationItem
    {
        public OutputGroup(ServerId serverId, ConfigurationItem outputGroup) : base(serverId, outputGroup) {}

        public OutputGroup(ServerId serverId, string path) : base(serverId, path) {}

        public OutputGroup(FQID fqid) : base(fqid) {}

        /// <summary>
        /// Searches Children() on every read for the first "OutputFolder" child and wraps it,
        /// returning null when there is none.
        /// </summary>
        public OutputFolder OutputFolder
        {
            get
            {
                foreach (ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "OutputFolder")
                    {
                        return new OutputFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same first-match search for "OutputGroupFolder", with null if none is present.
        /// </summary>
        public OutputGroupFolder OutputGroupFolder
        {
            get
            {
                foreach (ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "OutputGroupFolder")
                    {
                        return new OutputGroupFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Falls back to DateTime.MinValue when the stored text does not parse under the current
        /// culture.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                string value = Wrapper.GetPropertyValue("LastModified");
                DateTime returnValue;
                if (DateTime.TryParse(value, out returnValue))
                    return returnValue;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// A read-only flag parsed case-insensitively from "True"/"False" text; a missing or
        /// unparsable value reads as false.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool BuiltIn
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("BuiltIn");
                bool returnValue = false;
                if (bool.TryParse(value, out returnValue))
                    return returnValue;
                return false;
            }
        }
    }
}
