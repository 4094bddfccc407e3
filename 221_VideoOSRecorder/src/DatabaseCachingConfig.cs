/*
 * Reads two cache timeouts from the caching section: the 'TimeoutSeconds' attribute on the
 * 'DiskUsageInformationBank' child element and on the 'ListFileSystemDiskUsage' child element.
 * Each attribute must parse as a whole number of seconds and is stored as a TimeSpan. Any value
 * that does not parse aborts Initialize with a RecorderConfigurationInvalidException.
 */
using System;
using System.Xml.XPath;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class DatabaseCachingConfig : IDatabaseCachingConfig
    {
        #region Initialization
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="cachingNode"/> is <see langword="null"/>.</exception>
        public void Initialize(IXPathNavigable cachingNode)
        {
            if (cachingNode == null)
            {
                throw new ArgumentNullException(nameof(cachingNode));
            }

            XPathNavigator n = cachingNode.CreateNavigator();

            //DiskUsageInformationBank
            var diskUsageInformationBankNode = n.SelectSingleNode("DiskUsageInformationBank");
            // XPathNavigator itself has no one-argument GetAttribute, so this call resolves to an
            // extension from the PrivateConfigXmlExtensions namespace imported above.
            var timeout = diskUsageInformationBankNode.GetAttribute("TimeoutSeconds");
            if (int.TryParse(timeout, out var timeoutParsed) == false)
            {
                throw new RecorderConfigurationInvalidException("The timeout specified for 'DiskUsageInformationBank' is invalid.");
            }
            // For example, TimeoutSeconds="30" becomes a 30-second TimeSpan, while a decimal such
            // as "1.5" fails int.TryParse and raises the configuration error.
            DiskUsageInformationBankTimeout = TimeSpan.FromSeconds(timeoutParsed);

            //ListFileSystemDiskUsage
            var listFileSystemDiskUsageNode = n.SelectSingleNode("ListFileSystemDiskUsage");
            timeout = listFileSystemDiskUsageNode.GetAttribute("TimeoutSeconds");
            if (int.TryParse(timeout, out timeoutParsed) == false)
            {
                throw new RecorderConfigurationInvalidException("The timeout specified for 'ListFileSystemDiskUsage' is invalid.");
            }
            ListFileSystemDiskUsageTimeout = TimeSpan.FromSeconds(timeoutParsed);
        }
        #endregion

        #region IDatabaseCachingConfig members
        public TimeSpan DiskUsageInformationBankTimeout
        {
            get; private set;
        }
        public TimeSpan ListFileSystemDiskUsageTimeout
        {
            get; private set;
        }
        #endregion
    }
}
