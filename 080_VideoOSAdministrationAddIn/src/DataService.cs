// Stand-in for the generated proxy of the licence owner's account information web service (the
// maker's service, which cannot be had here; its SOAP namespace and actions are not in the source).
// Every call refuses as an unreachable service does, with a WebException that the callers catch.
using System.ComponentModel;
using System.Net;
using System.Web.Services.Protocols;

namespace VideoOS.Administration.AddIn
{
    public class DataService : SoapHttpClientProtocol
    {
        public void GetAccountInformation(string encryptedSlcKey, out string result)
        {
            result = null;
            throw Refused();
        }

        public string GetEditUrl()
        {
            throw Refused();
        }

        public void GetSiteInformation(string encryptedSlcKey, out string result)
        {
            result = null;
            throw Refused();
        }

        private WebException Refused()
        {
            return new WebException("The account information service at " + Url + " is not available.", WebExceptionStatus.ConnectFailure);
        }
    }

    public class GetAccountInformationCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetAccountInformationCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class GetEditUrlCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetEditUrlCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class GetSiteInformationCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetSiteInformationCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
}
