/*
 * Makes the stream constructor public, so the JSON is parsed at once from the stream.
 */
using System.IO;

namespace VideoOS.Common.Logging
{
    public class LogConfigProviderWithStream : LogConfigurationProvider
    {
        public LogConfigProviderWithStream(IAdHocLogConfiguration adHocLogConfiguration, Stream configStream) : base(adHocLogConfiguration, configStream)
        {
        }
    }
}
