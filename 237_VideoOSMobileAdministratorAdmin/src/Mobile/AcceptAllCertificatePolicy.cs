/*
 * Certificate validation hooks for the legacy ICertificatePolicy interface and for a method shaped
 * like RemoteCertificateValidationCallback. Each hook accepts a server certificate only when the
 * framework reported no problem with it.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public class AcceptAllCertificatePolicy : ICertificatePolicy
    {
        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            // A nonzero certificateProblem code means the framework found an error, so such a
            // certificate is rejected.
            return certificateProblem == 0;
        }

        public bool RemoteCertificateValidationCallback(object sender,
                                                        X509Certificate certificate,
                                                        X509Chain chain,
                                                        System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // SslPolicyErrors is a flags value, so any set flag, for example a name mismatch,
            // makes this return false.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
