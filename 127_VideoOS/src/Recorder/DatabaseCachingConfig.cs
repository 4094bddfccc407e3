/*
 * Turns two timeout attributes of the cache management section into TimeSpan values. Each value is
 * the 'TimeoutSeconds' attribute of a named child element, parsed as a whole number of seconds.
 * Text that is empty or not an integer ends reading with a configuration exception.
 */
using System;
using System.Xml.XPath;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'cachemanagement' node type.
    /// </summary>
    internal sealed class DatabaseCachingConfig : IDatabaseCachingConfig
    {
        /// <inheritdoc />
        public TimeSpan DiskUsageInformationBankTimeout { get; private set; }

        /// <inheritdoc />
        public TimeSpan ListFileSystemDiskUsageTimeout { get; private set; }

        /// <inheritdoc />
        public void Initialize(IXPathNavigable cachingNode)
        {
            if (cachingNode == null)
                throw new ArgumentNullException(nameof(cachingNode));

            XPathNavigator navigator = cachingNode.CreateNavigator();
            // GetAttribute returns an empty string when the attribute is absent, and TryParse
            // rejects it. A leading minus sign is accepted, which gives a negative span.
            if (!Int32.TryParse(navigator.SelectSingleNode("DiskUsageInformationBank").GetAttribute("TimeoutSeconds"), out int diskUsageInformationBankTimeout))
                throw new RecorderConfigurationInvalidException("The timeout specified for 'DiskUsageInformationBank' is invalid.");
            // For example, TimeoutSeconds="30" gives 00:00:30.
            DiskUsageInformationBankTimeout = TimeSpan.FromSeconds(diskUsageInformationBankTimeout);

            if (!Int32.TryParse(navigator.SelectSingleNode("ListFileSystemDiskUsage").GetAttribute("TimeoutSeconds"), out int listFileSystemDiskUsageTimeout))
                throw new RecorderConfigurationInvalidException("The timeout specified for 'ListFileSystemDiskUsage' is invalid.");
            ListFileSystemDiskUsageTimeout = TimeSpan.FromSeconds(listFileSystemDiskUsageTimeout);
        }
    }
}
