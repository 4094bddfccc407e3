/*
 * Names the steps that create or delete a certificate, a certificate configuration or an SSL
 * binding.
 */
namespace VideoOS.Server.Admin.Utilities
{
    public enum SslStatusStep
    {
        CreateSelfSignedCertificate,
        CreateSslCertificateConfiguration,
        DeleteSslCertificateConfiguration,
        CreateSslBinding,
        DeleteSslBinding,
    }
}
