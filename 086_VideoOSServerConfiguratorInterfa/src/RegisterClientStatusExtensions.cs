namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class RegisterClientStatusExtensions
    {
        public static RegistrationResultType ResultType(this RegisterClientStatus registerClientStatus)
        {
            // Every outcome other than Success and Warning, including credential failures, is an error.
            if (registerClientStatus == RegisterClientStatus.Warning) return RegistrationResultType.Warning;
            return registerClientStatus == RegisterClientStatus.Success ? RegistrationResultType.Success : RegistrationResultType.Error;
        }
    }
}
