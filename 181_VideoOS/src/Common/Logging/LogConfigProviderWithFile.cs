/*
 * Makes the base class's file-path constructor public, so the JSON file is read on first use.
 */
namespace VideoOS.Common.Logging
{
    public class LogConfigProviderWithFile : LogConfigurationProvider
    {
        public LogConfigProviderWithFile(IAdHocLogConfiguration adHocLogConfiguration, string configFilePath) : base(adHocLogConfiguration, configFilePath)
        {
        }
    }
}
