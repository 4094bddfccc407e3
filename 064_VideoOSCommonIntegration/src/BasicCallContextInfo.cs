namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The call context of a command as given: the caller's SID, domain account and address.
    /// </summary>
    public sealed class BasicCallContextInfo : ICallContextInfo
    {
        public BasicCallContextInfo(string userSid, string userDomainAccountName, string locationIPAddress)
        {
            UserSid = userSid;
            UserDomainAccountName = userDomainAccountName;
            LocationIPAddress = locationIPAddress;
        }

        public string LocationIPAddress { get; }

        public string UserDomainAccountName { get; }

        public string UserSid { get; }
    }
}
