using System;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// A hardware driver set up on new hardware from its definition, as a driver reference creates
    /// it by name from the driver's file.
    /// </summary>
    public interface IDriverSetup : IDriver
    {
        void SetupNewDriver(string activationDefinitionXml, Uri uri, string userName, string password,
            string driverProxyName, string customDriverData, string initialDriverSettings, Action stillAlive);

        void SetupNewTransientDriver(string activationDefinitionXml, Uri uri, string userName, string password,
            string driverProxyName, string customDriverData, string initialDriverSettings);
    }
}
