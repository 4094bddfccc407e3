namespace VideoOS.Common.Integration.Oem
{
    /// <summary>
    /// The OEM resources of the management failover server, as ManagementFailoverResources reads them.
    /// </summary>
    public interface IManagementFailoverResources
    {
        string FailoverManagementServerName { get; }

        string FailoverManagementServerNameSimple { get; }

        string ProductNameWithoutCompany { get; }

        string LogServiceNameSimple { get; }

        string ManagementServerNameSimple { get; }

        string EventServerApplicationNameShort { get; }
    }
}
