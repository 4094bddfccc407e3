using Microsoft.Web.Administration;
using System.Linq;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Helper class for making information about bindings available to clients.
    /// This is a thin abstraction over Microsoft.Web.Administration.Binding.
    /// It is needed because Binding objects need the object that created the bindings to be alive.
    /// To provide information about IIS bindings Server Admin needs to read them from IIS, and then close
    /// the object used.
    /// (Actually we are only interested in the Port - and CertificateStore properties for binding things, but
    /// just to be safe, let's include everything)
    /// </summary>
    public class HttpsBindingInformation : BindingInformation
    {
        /// <summary>
        /// Copies only port and binding flag, so the copy stays readable after the object that read
        /// the bindings is closed.
        /// </summary>
        public HttpsBindingInformation(BindingInformation binding)
        {
            Port = binding.Port;
            HasBinding = binding.HasBinding;
        }

        /// <summary>
        /// With no binding read, the port defaults to 443 and the binding flag stays false.
        /// </summary>
        public HttpsBindingInformation()
        {
            Port = 443;
        }
    }

    public class HttpBindingInformation : BindingInformation
    {
        public HttpBindingInformation(BindingInformation binding)
        {
            Port = binding.Port;
            HasBinding = binding.HasBinding;
        }

        /// <summary>
        /// With no binding read, the port defaults to 80 and the binding flag stays false.
        /// </summary>
        public HttpBindingInformation()
        {
            Port = 80;
        }
    }

    /// <summary>
    /// Port 0 and a false flag mean no binding information has been set.
    /// </summary>
    public class BindingInformation
    {
        public bool HasBinding { get; set; } = false;
        public int Port { get; set; } = 0;
    }

    /// <summary>
    /// Both flags default to false, so a fresh instance reports no usable certificate binding until
    /// they are set.
    /// </summary>
    public class SslCertificateBindingInformation
    {
        /// <summary>
        /// Indicates if Certificate Http has exactly one binding
        /// </summary>
        public bool HasCertificateBinding { get; set; } = false;

        /// <summary>
        /// Indicates if the certificate is in store. If the certificate is not in store, any binding is unreliable.
        /// This is due to IIS storing this in registry.
        /// In normal scenarios - this could be checked from the CertficateHash and this property would not be needed.
        /// </summary>
        public bool CertificateExistsInStore { get; set; } = false;

        /// <summary>
        /// Actual Current FoundHttpsPort
        /// </summary>
        public string FoundHttpsPortString { get; set; }

        /// <summary>
        /// The certificate hash
        /// </summary>
        public string CertificateHash { get; set; }

        /// <summary>
        /// The certificate name
        /// </summary>
        public string CertificateName { get; set; }
    }
}
