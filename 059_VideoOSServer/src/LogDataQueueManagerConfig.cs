/*
 * Reads the NumberOfLogsToRead setting, which defaults to 20. Initialize requires the element
 * itself, but a missing or unparsable child keeps the current value.
 */
using System.Xml;

namespace VideoOS.Server
{
    internal sealed class LogDataQueueManagerConfig : ILogDataQueueManagerConfig
    {
        private const int DEFULTVALUENUMBEROFLOGSTOREAD = 20;

        public int NumberOfLogsToRead { get; private set; }

        public LogDataQueueManagerConfig()
        {
            NumberOfLogsToRead = DEFULTVALUENUMBEROFLOGSTOREAD;
        }

        public void Initialize(XmlElement node)
        {
            if (node == null)
            {
                throw new ServerConfigInvalidException("LogDataQueueManager configuration missing.");
            }

            var numberOfLogsToRead = node["NumberOfLogsToRead"];
            if (numberOfLogsToRead == null)
            {
                return;
            }

            // int.TryParse without a culture argument uses the current culture, and any integer,
            // including zero or a negative one, is stored.
            var res = int.TryParse(numberOfLogsToRead.InnerText, out var myNumber);
            if (res)
            {
                NumberOfLogsToRead = myNumber;
            }
        }
    }
}
