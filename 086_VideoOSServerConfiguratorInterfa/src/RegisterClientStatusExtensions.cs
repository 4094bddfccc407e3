namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class RegisterClientStatusExtensions
    {
        public static RegistrationResultType ResultType(this RegisterClientStatus registerClientStatus)
        {
            // Every outcome other than Success, including credential failures, is an error.
            return registerClientStatus == RegisterClientStatus.Success ? RegistrationResultType.Success : RegistrationResultType.Error;
        }
    }
}
