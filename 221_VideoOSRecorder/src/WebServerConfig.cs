/*
 * Reads the web server section: host and port, certificate settings from a nested 'encryption'
 * element, two flags, thread stack and request size limits, and a set of accounts ignored for live
 * client feeds. Size values are given in kilobytes and stored in bytes. The accounts set is
 * created with the object and is only added to, never cleared.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Represents definition of the 'webserver' node in <see cref="RecorderConfig"/>.
    /// </summary>
    internal sealed class WebServerConfig : IWebServerConfig
    {
        /// <inheritdoc />
        public string Host { get; private set; }

        /// <inheritdoc />
        public int Port { get; set; }

        /// <inheritdoc />
        public ICertificateConfig Certificate { get; private set; }

        /// <inheritdoc />
        public int RequestThreadMaxStackSize { get; private set; }

        /// <inheritdoc />
        public int RequestMaxSize { get; private set; }

        /// <inheritdoc />
        public bool AllowConnectIfPrivacyMaskNotSupported { get; private set; }

        /// <inheritdoc />
        public bool UseRelaxedTokenCheck { get; private set; }

        /// <inheritdoc />
        public int ImageServerLiveThreadMaxStackSize { get; private set; }

        /// <inheritdoc />
        public ISet<string> LiveClientFeedIgnoredAccounts { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <see cref="IWebServerConfig.Initialize"/>
        public void Initialize(XmlElement webServerNode)
        {
            if (webServerNode == null)
                throw new ArgumentNullException(nameof(webServerNode));

            Host = webServerNode.ReadChildElementValueAsString("host");
            Port = webServerNode.ReadChildElementValueAsInt32("port");

            // The certificate settings are built in a fresh CertificateConfig and assigned only
            // after its Initialize returns, so a failure there leaves Certificate unchanged.
            CertificateConfig certificateconfig = new CertificateConfig();
            certificateconfig.Initialize(webServerNode.GetChildElement("encryption"));
            Certificate = certificateconfig;

            AllowConnectIfPrivacyMaskNotSupported = webServerNode.ReadChildElementValueAsBoolean("allowConnectIfPrivacyMaskNotSupported");

            UseRelaxedTokenCheck = webServerNode.ReadChildElementValueAsBoolean("useRelaxedTokenCheck");

            var requestThread = webServerNode.GetChildElement("requestThread");
            // Stack sizes are bounded 0–1024 KB, so 256 KB becomes 262144 bytes.
            RequestThreadMaxStackSize = 1024 * requestThread.ReadAttributeAsInt32("maxStackSizeKB", 0, 1024);
            // Request size is bounded 1024–1048576 KB, which is 1048576 to 1073741824 bytes and
            // still below int.MaxValue.
            RequestMaxSize = 1024 * requestThread.ReadAttributeAsInt32("maxRequestSizeKb", 1024, 1048576);

            var imageServerLiveThread = webServerNode.GetChildElement("imageServerLiveThread");
            ImageServerLiveThreadMaxStackSize = 1024 * imageServerLiveThread.ReadAttributeAsInt32("maxStackSizeKB", 0, 1024);

            PopulateClientLiveFeedIgnoredRequesters(LiveClientFeedIgnoredAccounts, webServerNode["liveFeedIgnoredAccounts"]);
        }

        private static void PopulateClientLiveFeedIgnoredRequesters(ISet<string> accounts, XmlNode accountCollection)
        {
            // A missing 'liveFeedIgnoredAccounts' element leaves the set as it was.
            if(accountCollection != null && accountCollection.HasChildNodes == true)
            {
                foreach(XmlNode currentNode in accountCollection)
                {
                    // Only element children count, and their names are not checked; comments and
                    // text nodes are skipped.
                    if(currentNode.NodeType == XmlNodeType.Element)
                    {
                        string currentRequesterAccount = currentNode.InnerText;
                        // Text is added untrimmed, so ' admin' and 'admin' are distinct entries.
                        // The ignore-case comparer folds 'Admin' and 'admin' into one entry.
                        if(string.IsNullOrWhiteSpace(currentRequesterAccount) == false && currentRequesterAccount.Length <= 64) // 64 Is max length from StatInterface
                            accounts.Add(currentNode.InnerText);
                    }
                }
            }
        }
    }
}
