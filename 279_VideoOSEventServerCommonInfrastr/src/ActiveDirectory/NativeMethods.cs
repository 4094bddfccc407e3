namespace VideoOS.EventServer.Common.Infrastructure.ActiveDirectory
{
    public static class NativeMethods
    {
        /// <summary>
        /// The SID_NAME_USE values of an account that the identity accessors read.
        /// </summary>
        public enum AccountType
        {
            SidTypeUser = 1,
            SidTypeGroup = 2,
            SidTypeWellKnownGroup = 5,
            SidTypeInvalid = 7,
        }
    }
}
