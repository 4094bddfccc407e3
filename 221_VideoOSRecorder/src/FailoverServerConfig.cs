/*
 * Reads the failover server section into properties that start from the constructor's defaults: an
 * empty Guid, false flags and zero for the port and token size. The id, installed flag, hot
 * standby flag and port are optional elements that keep their defaults when absent, and
 * tokenmaxsize is read through the shared helper. Each element uses its own parsing rule, so bad
 * text is rejected, ignored or thrown on depending on which element it is in.
 */
using System;
using System.Globalization;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class FailoverServerConfig : IFailoverServerConfig
    {
        #region Implementation of IConfigSection
        /// <exception cref="System.ArgumentNullException">Thrown when the value of <paramref name="failoverServerNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement failoverServerNode)
        {
            if (failoverServerNode == null)
            {
                throw new ArgumentNullException(nameof(failoverServerNode));
            }
            XmlNode node = failoverServerNode["failoverid"];
            if (node != null)
            {
                // new Guid throws FormatException when the text is not in a recognised Guid
                // format.
                FailoverId = new Guid(node.InnerText);
            }
            XmlNode node2 = failoverServerNode["installedasfailoverserver"];
            // Only the text "true", in any letter case, sets the flag. "1", "yes" or "true" with
            // surrounding whitespace leaves it false.
            if (node2 != null && string.Compare(node2.InnerText, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                InstalledAsFailoverServer = true;
            }

            var xnHotStandby = failoverServerNode["isHotStandby"];
            // A value that bool.TryParse rejects is ignored, and the property keeps its current
            // value.
            if (xnHotStandby != null && bool.TryParse(xnHotStandby.InnerText, out var isHotStandby))
            {
                IsHotStandby = isHotStandby;
            }

            XmlNode node3 = failoverServerNode["port"];
            if (node3 != null)
            {
                // Unlike the flags, a non-numeric port is not ignored: Convert.ToInt32 throws
                // FormatException.
                Port = Convert.ToInt32(node3.InnerText, CultureInfo.InvariantCulture);
            }
            TokenMaxSize = failoverServerNode.ReadChildElementValueAsInt32("tokenmaxsize");
        }
        #endregion

        #region Implementation of IFailoverServerConfig
        public Guid FailoverId
        {
            get; private set;
        }
        public bool InstalledAsFailoverServer
        {
            get; private set;
        }
        public bool IsHotStandby
        {
            get; private set;
        }
        public int Port
        {
            get; set;
        }
        public int TokenMaxSize
        {
            get; private set;
        }
        #endregion

        public FailoverServerConfig()
        {
            FailoverId = Guid.Empty;
            InstalledAsFailoverServer = false;
            IsHotStandby = false;
            Port = 0;
            TokenMaxSize = 0;
        }
    }
}
