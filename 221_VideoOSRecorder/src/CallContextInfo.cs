/*
 * Holds the caller's SID, domain account name and IP address as given, nulls included. It
 * implements ICallContextInfo explicitly, so the values can only be read through that interface.
 * The command handler passes this type to the Management Server when forwarding a request.
 */
namespace VideoOS.Recorder
{
    internal sealed class CallContextInfo : VideoOS.Common.Integration.ICallContextInfo
    {
        private string userSid;
        private string userDomainAccountName;
        private string locationIPAddress;

        public CallContextInfo(string userSid, string userDomainAccountName, string locationIPAddress)
        {
            this.userSid = userSid;
            this.userDomainAccountName = userDomainAccountName;
            this.locationIPAddress = locationIPAddress;
        }
        string Common.Integration.ICallContextInfo.LocationIPAddress
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.locationIPAddress; }
        }
        string Common.Integration.ICallContextInfo.UserDomainAccountName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.userDomainAccountName; }
        }
        string Common.Integration.ICallContextInfo.UserSid
        {
            get { return this.userSid; }
        }
    }
}
