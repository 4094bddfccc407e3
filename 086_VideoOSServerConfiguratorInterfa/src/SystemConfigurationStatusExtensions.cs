namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class SystemConfigurationStatusExtensions
    {
        public static RegistrationResultType ResultType(this SystemConfigurationStatus setServerAddressStatus)
        {
            // Every outcome other than Success is an error.
            return setServerAddressStatus == SystemConfigurationStatus.Success
                ? RegistrationResultType.Success
                : RegistrationResultType.Error;
        }
    }
}
